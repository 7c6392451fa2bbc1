/*
 * Runs a new-user flow across three GUI pages: a warning, a welcome text and a car picker. Start
 * waits for the bundles, textures and styles, then loads localized strings. It then creates a
 * CarAblilityGUI, waits for that object's resources, selects the first offered car, and only then
 * sets m_bLoadDone. OnGUI picks real or native layout through MngGUI.GUIRatio, draws the title and
 * then the current page. OK buttons move the page forward, the arrows step through
 * m_iDefaultCarIndex via SetChangeCar, and the last OK requests nickname creation for the chosen
 * car.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUIscripts/NewUserGUI")]
public class NewUserGUI : MonoBehaviour {
	/// <summary>
	/// Pages advance from None (the warning) to Welcome and then to CarSelect.
	/// </summary>
	public enum NewUserPageType {
		None = 0,
		Welcome,
		CarSelect,
	}

	int m_CurHorizontalRes = 0;
	
	bool m_bDraw = true;
	bool m_bLoadDone = false;

	public string	m_strWarning	= string.Empty;
	public string	m_strInfo		= string.Empty;
	public string	m_strContent	= string.Empty;
	
	public Rect	m_retMainGroup;
	public Rect	m_retInfo;
	public Rect	m_retContent;
	
	public Rect	m_retOkButton;
	public Rect	m_retSelectOkButton;
	
	public Rect	m_retArrowButtonL;
	public Rect	m_retArrowButtonR;
	
	Texture2D	m_texMapBase;
	Texture2D	m_texSelectYourCar;
	
	GUIStyle m_StyleOkButton;
	
	GUIStyle m_StyleArrowButton;
	GUIStyle m_StyleArrowButton2;
	
	GUIStyle m_StyleColorText;		// 슬림한 폰트 오렌지 색상 사용
	GUIStyle m_StyleNormalText;
	
	CarAblilityGUI m_CarAblilityGUI;
	
	public Rect m_retSelectYourCarText;

	NewUserPageType	m_ePageType = NewUserPageType.None;
	/// <summary>
	/// Car indices offered to a new user; m_iSelectListIndex indexes this array, not cars directly.
	/// </summary>
	int[]							m_iDefaultCarIndex	= { 2, 3 };
	int								m_iSelectListIndex	= 0;
	/// <summary>
	/// Looked up on the first SetChangeCar call and reused after that.
	/// </summary>
	NewUserStarter					m_pStarterPointer	= null;
	
	void	Awake()
	{
	}
	
	void	OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Garage.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		// The CarAblilityGUI created in Start is cleaned up here along with the bundles.
		m_CarAblilityGUI.OnDestroy();
	}
	
	
	IEnumerator GUIResourcesLoad()
	{
		// Both bundles are loaded before LoadAsset pulls textures from them.
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Garage.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));

		m_texMapBase		= AssetBundleMng.LoadAsset("GUI/Garage", "techex_base") as Texture2D;
		m_texSelectYourCar	= AssetBundleMng.LoadAsset("GUI/Common", "MenuName/menu_selectcar") as Texture2D;
		
		m_StyleOkButton									= new GUIStyle();
		m_StyleOkButton.normal.background				= AssetBundleMng.LoadAsset( "GUI/Common", "Button/shop_button_n") as Texture2D;
		m_StyleOkButton.active.background				= AssetBundleMng.LoadAsset( "GUI/Common", "Button/shop_button_c" ) as Texture2D;
		// Fonts come from MngGUI's static fields, so they are whatever FontResourcesLoad loaded
		// last.
		m_StyleOkButton.font							= MngGUI.GetFont(30);
		m_StyleOkButton.normal.textColor				= new Color(1,0.6823f,0);
		m_StyleOkButton.active.textColor				= new Color(1,0.6823f,0);
		m_StyleOkButton.alignment						= TextAnchor.MiddleCenter;
		
		m_StyleArrowButton								= new GUIStyle();
		m_StyleArrowButton.normal.background			= AssetBundleMng.LoadAsset( "GUI/Common", "Button/arrowbutton_n") as Texture2D; 
		m_StyleArrowButton.active.background			= AssetBundleMng.LoadAsset( "GUI/Common", "Button/arrowbutton_c") as Texture2D; 
		
		m_StyleArrowButton2								= new GUIStyle();
		m_StyleArrowButton2.normal.background			= AssetBundleMng.LoadAsset( "GUI/Common", "Button/arrowbutton02_n") as Texture2D; 
		m_StyleArrowButton2.active.background			= AssetBundleMng.LoadAsset( "GUI/Common", "Button/arrowbutton02_c") as Texture2D; 
		
		m_StyleColorText								= new GUIStyle();
		m_StyleColorText.font							= MngGUI.GetFont(30);
		m_StyleColorText.normal.textColor				= new Color(1,0.6823f,0);
		m_StyleColorText.alignment						= TextAnchor.MiddleCenter;
		
		m_StyleNormalText								= new GUIStyle();
		m_StyleNormalText.font							= MngGUI.GetFont(24);
		m_StyleNormalText.normal.textColor				= Color.white;
		m_StyleNormalText.alignment						= TextAnchor.MiddleCenter;
		m_StyleNormalText.wordWrap						= true;
	}
	
	
	void ReSetGUIPosition()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;

			// Real-pixel layout: the arrows sit at the left and right edges at mid-height, and the
			// select OK sits 30 px from the right and 8 px from the bottom. At 1280x720 the group
			// is at (205, 124) and the right arrow at x=1216.
			m_retMainGroup	= new Rect(	Screen.width / 2 - 435,
										Screen.height / 2 - 236,
										1024, 512);
			
			m_CarAblilityGUI.SetDrawPos( new Vector2( 30, Screen.height - 130 ) );
			
			m_retArrowButtonL	= new Rect( 0, Screen.height / 2 - 64, 64, 128 );
			m_retArrowButtonR	= new Rect( Screen.width - 64, Screen.height / 2 - 64, 64, 128 );
			
			m_retSelectOkButton	= new Rect( Screen.width - 286, Screen.height - 72, 256, 64 );
			m_retSelectYourCarText = new Rect( Screen.width / 2 - 512 / 2, 0, 512, 64 );
		}
	}
	
	void InitGUIPostion()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;

			// Same layout in the 960x640 native space that GUIRatio's matrix scales: the group is
			// at (45, 84), the right arrow at x=896 and the select OK at (674, 568).
			m_retMainGroup	= new Rect(	(MngGUI.m_nativeHorizontalRes/2)-435,
										(MngGUI.m_nativeVerticalRes/2)-236,
										1024, 512);
			
			m_CarAblilityGUI.SetDrawPos( new Vector2( 30, MngGUI.m_nativeVerticalRes - 130 ) );
			
			m_retArrowButtonL	= new Rect( 0, (MngGUI.m_nativeVerticalRes / 2) - 64, 64, 128 );
			m_retArrowButtonR	= new Rect( MngGUI.m_nativeHorizontalRes - 64, (MngGUI.m_nativeVerticalRes / 2) - 64, 64, 128 );
			
			m_retSelectOkButton	= new Rect( MngGUI.m_nativeHorizontalRes - 286, MngGUI.m_nativeVerticalRes - 72, 256, 64 );
			m_retSelectYourCarText = new Rect( MngGUI.m_nativeHorizontalRes / 2 - 512 / 2, 0, 512, 64 );
		}
	}
	
	
	IEnumerator Start()
	{
 		yield return StartCoroutine(GUIResourcesLoad());

		// These rects are relative to m_retMainGroup, because the warning and welcome pages draw
		// them inside BeginGroup.
		m_retInfo			= new Rect(0, 100, 870, 64);
		m_retContent		= new Rect(100, 165, 670, 165);
		
		m_retOkButton		= new Rect ( 306, 370, 256, 64 ); 
		
		m_strWarning		= DataMng.m_StringTable.GetMsgString("GUI_NEWUSER_MSG_0");
		m_strInfo			= DataMng.m_StringTable.GetMsgString("GUI_NEWUSER_MSG_1");
		m_strContent		= DataMng.m_StringTable.GetMsgString("GUI_NEWUSER_MSG_2");
		
		m_CarAblilityGUI = new CarAblilityGUI(this);
		yield return StartCoroutine( m_CarAblilityGUI.GUIResourcesLoad() );
		
		m_CarAblilityGUI.SetDrawCarAblility( true );
		
		// m_iSelectListIndex is still 0 here, so the offset is 0 and entry 0 (car index 2) is
		// placed and shown.
		SetChangeCar(m_iSelectListIndex);
		
		// Mobile starts on the None page and shows the warning first; PC goes straight to Welcome.
		if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC)
			m_ePageType = NewUserPageType.Welcome;

		m_bLoadDone = true;
	}
	
	void	SetChangeCar( int listIndex )
	{
		// listIndex is an offset from the current selection. From entry 0, an offset of -1 gives
		// -1 and is ignored, while +1 gives entry 1 (car 3). From entry 1, +1 gives 2, past the
		// two-entry array, so nothing changes.
		int	iSelect	= m_iSelectListIndex + listIndex;
		
		if( null != m_iDefaultCarIndex && iSelect >= 0 && iSelect < m_iDefaultCarIndex.Length )
		{
			if( null == m_pStarterPointer )
			{
				GameObject	StarterGo	= GameObject.Find( "Starter" );
				if( null == StarterGo )
				{
					Debug.LogError( "Not found Starter Go...calling Sam!!!" );
				}
				
				m_pStarterPointer	= StarterGo.GetComponent(typeof(NewUserStarter)) as NewUserStarter;
				if( null == m_pStarterPointer )
				{
					Debug.LogError( "Not found Starter Script...calling Sam!!!" );
				}
			}
		
			// The index is stored only after the range check, so it stays within the array.
			m_iSelectListIndex	= iSelect;
			
			// The same car index goes to the starter, which places the model, and to the ability
			// GUI, which shows its stats.
			m_pStarterPointer.LocateCar( (uint)m_iDefaultCarIndex[m_iSelectListIndex] );
			m_CarAblilityGUI.SetCarIndex( (ushort)m_iDefaultCarIndex[m_iSelectListIndex]);
		}
	}
	
	void	SetChangePage( NewUserPageType eType )
	{
		m_ePageType	= eType;
	}

	void	OnGUI()
	{
		if(false == m_bLoadDone)
			return;
		
		if(false == m_bDraw)
			return;
		
		if(true == MngGUI.GUIRatio())
		{
			ReSetGUIPosition();
		}
		else
		{
			InitGUIPostion();
		}
		
		// The title texture is drawn outside any group, on every page.
		GUI.DrawTexture( m_retSelectYourCarText, m_texSelectYourCar );
		
		switch( m_ePageType )
		{
			case NewUserPageType.None:
			{
				DrawWarning();
			}
			break;
			
			case NewUserPageType.Welcome:
			{
				DrawNewUser();
			}
			break;
			
			case NewUserPageType.CarSelect:
			{
				DrawSelectCar();
			}
			break;
		}
	}
	
	void	DrawWarning()
	{
		// The background is drawn at the group rect in outer coordinates before BeginGroup, so it
		// covers the area the group's contents use.
		GUI.DrawTexture( m_retMainGroup, m_texMapBase );
		
		GUI.BeginGroup(m_retMainGroup);
		
		GUI.Label( m_retContent, m_strWarning, m_StyleNormalText );
		
		if(GUI.Button( m_retOkButton, "OK", m_StyleOkButton ))
		{
			SetChangePage( NewUserPageType.Welcome );
			
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		GUI.EndGroup();
	}
	
	void	DrawNewUser()
	{
		GUI.DrawTexture( m_retMainGroup, m_texMapBase );
		
		GUI.BeginGroup(m_retMainGroup);
		
		GUI.Label( m_retInfo, m_strInfo, m_StyleColorText );
		GUI.Label( m_retContent, m_strContent, m_StyleNormalText );
		
		if(GUI.Button( m_retOkButton, "OK", m_StyleOkButton ))
		{
			SetChangePage( NewUserPageType.CarSelect );
			
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		GUI.EndGroup();
	}
	
	void	DrawSelectCar()
	{
		// The car page draws without a group, using the edge-anchored rects from the layout
		// methods.
		m_CarAblilityGUI.DrawGUI();
		
		if(GUI.Button( m_retArrowButtonL, string.Empty, m_StyleArrowButton ))
		{
			SetChangeCar( -1 );
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		if(GUI.Button( m_retArrowButtonR, string.Empty, m_StyleArrowButton2 ))
		{
			SetChangeCar( 1 );
			SoundGUI.PlayEffect("ButtonClick");
		}

		if(GUI.Button( m_retSelectOkButton, "OK", m_StyleOkButton ))
		{
			// The chosen car's default colour and index are sent with NetMng.m_GameCenterNickName
			// to request nickname creation.
			int iDefaultColor	= BoResourceManager.GetDefaultColor( (uint)m_iDefaultCarIndex[m_iSelectListIndex] );
			SceneNewUser.AskForCreateNickName( NetMng.m_GameCenterNickName, (ushort)m_iDefaultCarIndex[m_iSelectListIndex], iDefaultColor );
			
			SoundGUI.PlayEffect("ButtonClick");
		}
	}
}
