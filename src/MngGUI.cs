/*
 * Holds GUI state shared by every screen through static members, so callers need no reference to
 * the instance. Awake sets the platform type from the runtime platform and loads the fonts for the
 * current language. GUIRatio is called by screens at the top of OnGUI to choose between real-pixel
 * layout and a scaled native layout. GetFont hands out the loaded fonts by point size, and
 * ChangeLanguage reloads them. The MessageBox overloads spawn GameObjects carrying a MessageBox
 * component and track them by instance ID in MessageBoxList until DestroyMessageBox removes them.
 */
using UnityEngine;
using System.Collections;

public class MngGUI : MonoBehaviour {
	/// <summary>
	/// Parameterless callback type that is passed to message boxes as their OK and Cancel handlers.
	/// </summary>
	public delegate void dele();
	
	/// <summary>
	/// Design resolution for screens narrower than 960 px; GUIRatio scales from this size to the
	/// real screen.
	/// </summary>
	public static float		m_nativeHorizontalRes	= 960;
	public static float		m_nativeVerticalRes		= 640;
	public static Font		m_Font18 = null;
	public static Font		m_Font24 = null;
	public static Font		m_Font30 = null;
	public static Font		m_Font40 = null;
	
	/// <summary>
	/// Screen width the cached matrix was built for, so the matrix is rebuilt only when the width
	/// changes.
	/// </summary>
	static float 			m_fScreenWidth = 0;
	static Matrix4x4		m_matGUI;
	
	public static GUI_PLATFORMTYPE GUIPLATFORMTYPE = GUI_PLATFORMTYPE.TYPE_PC;
	
	/// <summary>
	/// Holds the instance IDs, as boxed ints, of message-box GameObjects. An ID is added by any
	/// MessageBox overload that got a component and removed by DestroyMessageBox.
	/// </summary>
	public static ArrayList MessageBoxList = new ArrayList();
	
	
	void Awake()
	{
		// Android and iPhone count as mobile; every other runtime platform falls to the PC
		// default.
		switch(Application.platform)
		{
			case RuntimePlatform.Android:
				GUIPLATFORMTYPE = GUI_PLATFORMTYPE.TYPE_MOBILE;
				break;
				
			case RuntimePlatform.IPhonePlayer:
				GUIPLATFORMTYPE = GUI_PLATFORMTYPE.TYPE_MOBILE;
				break;
				
			default:
				GUIPLATFORMTYPE = GUI_PLATFORMTYPE.TYPE_PC;
				break;
		}
		
		
		ResourcesLoad();

		// Keeps this component's object alive across scene loads.
		DontDestroyOnLoad(this);
	}
	
	void ResourcesLoad()
	{
		FontResourcesLoad( ClientMain.LANGUAGETYPE );
	}
	
	
	/// <summary>
	/// Returns true and leaves GUI.matrix alone when the screen is at least 960 wide; callers then
	/// lay out in real pixels. Otherwise it installs a scaling matrix and returns false, so callers
	/// lay out in native 960x640 coordinates. Only the width decides the case; the height only
	/// feeds the vertical scale.
	/// </summary>
	public static bool GUIRatio()
	{
		bool bRet = true;
		
		if (m_nativeHorizontalRes > Screen.width)
		{
			if(m_fScreenWidth != Screen.width)
			{
				// On an 800x480 screen the scale is (0.833, 0.75, 1), so a native x of 480 is
				// drawn at screen x 400.
				m_fScreenWidth = (float)Screen.width;
				
				// Set a new matrix for the GUI to use.
				// The GUI will then scale everything accordingly.
				m_matGUI = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / m_nativeHorizontalRes,
																						Screen.height / m_nativeVerticalRes,
																						1));
				
			}
			
			// The cached matrix is assigned on every narrow-screen call, not only when it is
			// rebuilt.
			GUI.matrix = m_matGUI;
			bRet = false;
		}
		
		return bRet;
	}
	
	/// <summary>
	/// Each language maps to a folder prefix, and the four font sizes are appended to it; for
	/// example, en at size 30 loads "Fonts/EN/EN_30".
	/// </summary>
	public static void FontResourcesLoad( _LANGUAGETYPE_ eType )
	{
		string strPath = string.Empty;
		
		switch(eType)
		{			
			case _LANGUAGETYPE_.en:
				strPath = "Fonts/EN/EN_";
				break;
				
			case _LANGUAGETYPE_.jp:
				strPath = "Fonts/JP/JP_";
				break;
				
			case _LANGUAGETYPE_.kr:
				strPath = "Fonts/KR/KR_";
				break;
				
			case _LANGUAGETYPE_.ru:
				strPath = "Fonts/RU/RU_";
				break;
				
			case _LANGUAGETYPE_.de:
				strPath = "Fonts/DE/DE_";
				break;
				
			case _LANGUAGETYPE_.it:
				strPath = "Fonts/IT/IT_";
				break;
				
			case _LANGUAGETYPE_.es:
				strPath = "Fonts/ES/ES_";
				break;
				
			case _LANGUAGETYPE_.cn:
				strPath = "Fonts/CN/CN_";
				break;
				
			case _LANGUAGETYPE_.fr:
				strPath = "Fonts/FR/FR_";
				break;
		}

		// Resources.Load returns null when the asset is missing, and that null is stored for the
		// size.
		m_Font18	= Resources.Load(strPath+"18", typeof(Font)) as Font;
		m_Font24	= Resources.Load(strPath+"24", typeof(Font)) as Font;
		m_Font30	= Resources.Load(strPath+"30", typeof(Font)) as Font;
		m_Font40	= Resources.Load(strPath+"40", typeof(Font)) as Font;
	}
	
	/// <summary>
	/// Stores the language, reloads the fonts, then resets the string table. GUIStyles built
	/// earlier keep the Font objects they were given, because only the static fields are replaced.
	/// </summary>
	public static void ChangeLanguage( _LANGUAGETYPE_ eType )
	{
		ClientMain.LANGUAGETYPE = eType;
		FontResourcesLoad( eType );
		DataMng.ResetStringTable();
	}
	
	public enum e_FontSize
	{
		SIZE_24 = 24,
		SIZE_30 = 30,
	}
	
	public static Font GetFont( e_FontSize eSize )
	{
		// The enum values equal the point sizes, so the cast goes straight to the int overload.
		return GetFont( (int)eSize );
	}
	
	public static Font GetFont( int size )
	{
		// A size other than 18, 24, 30 or 40 falls back to the 18-point font; for example,
		// GetFont(20) returns m_Font18.
		switch(size)
		{
		case 18:
			return m_Font18;
			
		case 24:
			return m_Font24;
			
		case 30:
			return m_Font30;
			
		case 40:
			return m_Font40;

		default:
			return m_Font18;
		}
	}
	
	public static void MessageBox( string strMessage )
	{
		// Each overload follows this pattern: a new GameObject named after its instance ID, a
		// MessageBox component added by type name, then setup and recording of the ID. If
		// AddComponent yields no MessageBox, the object remains but is neither set up nor
		// recorded.
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			// This is the single-button type; only the overloads that take both an OK and a Cancel
			// callback use MB_TWO.
			MB_Script.SetBoxType( MESSAGEBOX_TYPE.MB_ONE );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
	}
	
	public static void MessageBox( string strMessage, float fTime )
	{
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			MB_Script.SetBoxType( MESSAGEBOX_TYPE.MB_ONE );
			MB_Script.SetTime( fTime );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
	}
	
	public static void MessageBox( string strMessage, string strTitle )
	{
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			MB_Script.SetBoxType( MESSAGEBOX_TYPE.MB_ONE );
			MB_Script.SetTitle( strTitle );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
	}
	
	public static void MessageBox( string strMessage, string strTitle, float fTime )
	{
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			MB_Script.SetBoxType( MESSAGEBOX_TYPE.MB_ONE );
			MB_Script.SetTitle( strTitle );
			MB_Script.SetTime( fTime );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
	}
	
	public static void MessageBox( string strMessage, dele Method )
	{
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			MB_Script.SetBoxType( MESSAGEBOX_TYPE.MB_ONE );
			MB_Script.SetOkMethod( Method );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
	}
	
	public static void MessageBox( string strMessage, dele Method, string strTitle )
	{
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			MB_Script.SetBoxType( MESSAGEBOX_TYPE.MB_ONE );
			MB_Script.SetOkMethod( Method );
			MB_Script.SetTitle( strTitle );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
	}
	
	public static void MessageBox( string strMessage, dele Method_OK, dele Method_Cancel  )
	{
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			// Both callbacks are handed to the component, matching the two-button type.
			MB_Script.SetBoxType( MESSAGEBOX_TYPE.MB_TWO );
			MB_Script.SetOkMethod( Method_OK );
			MB_Script.SetCancelMethod( Method_Cancel );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
	}
	
	public static void MessageBox( string strMessage, dele Method_OK, dele Method_Cancel, string strTitle )
	{
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			MB_Script.SetBoxType( MESSAGEBOX_TYPE.MB_TWO );
			MB_Script.SetOkMethod( Method_OK );
			MB_Script.SetCancelMethod( Method_Cancel );
			MB_Script.SetTitle( strTitle );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
	}
	
	/// <summary>
	/// This is the only overload that returns the GameObject name, which is the key
	/// DestroyMessageBox expects; the caller picks the box type.
	/// </summary>
	public static string MessageBox( string strMessage, MESSAGEBOX_TYPE eType )
	{
		GameObject MB_Go = new GameObject();
		MB_Go.name = "MessageBox" + MB_Go.GetInstanceID();
		MessageBox MB_Script = MB_Go.AddComponent("MessageBox") as MessageBox;
		
		if(MB_Script != null)
		{
			MB_Script.SetMessage( strMessage );
			MB_Script.SetInstanceID( MB_Go.GetInstanceID() );
			MB_Script.SetBoxType( eType );
			MessageBoxList.Add( MB_Go.GetInstanceID() );
		}
		
		return MB_Go.name;
	}
	
	/// <summary>
	/// Finds the box by name, removes the first list entry holding its instance ID, and destroys
	/// the object. An empty name, or a name with no live object, changes nothing.
	/// </summary>
	public static void DestroyMessageBox( string name )
	{
		if(name == string.Empty)
			return;
		
		GameObject MB_Go = GameObject.Find(name);
		
		if(MB_Go != null)
		{
			for(int i=0; i<MessageBoxList.Count; i++)
			{
				// List entries are boxed ints, so they are unboxed before the comparison.
				int id = (int)MessageBoxList[i];
				
				if(MB_Go.GetInstanceID() == id)
				{
					MessageBoxList.RemoveAt( i );
					break;
				}
			}
			
			Destroy(MB_Go);
		}
	}
}
