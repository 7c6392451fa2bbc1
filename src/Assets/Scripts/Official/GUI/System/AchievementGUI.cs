/*
 * Shows the achievements screen. Start runs as a coroutine that loads the GUI asset bundles,
 * builds styles and layout rectangles, and builds one 87-pixel row per achievement, then sets
 * m_bLoadDone. Until that flag is set, OnGUI draws nothing. Once it is set, each OnGUI call
 * refreshes the screen-dependent rectangles, draws the back button and title, then draws the
 * scrollable list. Drag and wheel input move either the list or the scrollbar handle, and the
 * other is derived from it. OnDestroy unloads the same bundles, and the back button returns to the
 * home scene.
 */
using UnityEngine;
using System.Collections;

public class AchievementGUI : MonoBehaviour
{
	/// <summary>
	/// Last Screen.width the layout was built for; starts at 0, so the first OnGUI always builds
	/// it.
	/// </summary>
	private int					m_CurHorizontalRes;						//GUI position setting need variable	
	private bool				m_bLoadDone = false;
	
	public	Rect				m_retSceneName;
	public	Rect				m_retBasePlaneGroup;
	public	Rect				m_retPlaneGroup1;
	public	Rect				m_retPlaneGroup2;
	public	Rect				m_retBackButton;
	public	Rect				m_retBase;
	public	Rect[]				m_retAchiveButtonGroup;
	public	Rect				m_retAchiveButton;
	public	Rect				m_retAchiveName;
	public	Rect				m_retAchiveExplain;
	public	Rect				m_retAchiveScroll_base;
	public	Rect				m_retAchiveScroll_h;
	public	Rect				m_retAchiveIcon;
	public	Rect				m_retGamePoint;
	public Rect					m_retGameCenterPoint;
	public Rect					m_retGameCenter;
	public	Rect				m_retGameCenterText;
	
	private Texture2D			m_texAchieve;
	private Texture2D			m_texBase;
	private Texture2D			m_texAchiveScroll_base;
	private Texture2D			m_texAchiveScroll_h;
	private Object[]			m_texAchieveIcon;
	private GUIStyle			m_StyleBackButton;
	private GUIStyle			m_StyleBaseButton;
	private GUIStyle			m_StyleColorText;
	private GUIStyle			m_StyleNormalText;	
	private GUIStyle			m_StyleColorText24;
	private GUIStyle			m_StyleColorText16;
	
	private AchiveMng			m_pAchiveMng;
	private AchivementData[]	m_pAchiveData;
	
	/// <summary>
	/// Per-row index into m_texAchieveIcon, or -1 when no loaded icon has the row's icon name.
	/// </summary>
	private int[]				m_iAchiveIconIndex;
	private int					m_iQuestionIconIndex;
	
	/// <summary>
	/// A value of 0 means no drag is in progress; CheckSlide resets both fields to 0 on mouse up.
	/// </summary>
	private float				m_fSliderStartPos;
	private float				m_fSliderCurPos;
	
	private bool	m_bDraw = true;
	
	/// <summary>
	/// Travel range of the scrollbar handle, set in Start to 435 - 100 = 335 pixels.
	/// </summary>
	private float	m_fScrollMaxSize;
		
	private void Awake()
	{
	}
	
	/// <summary>
	/// Releases the same five bundles that GUIResourcesLoad opens.
	/// </summary>
	private void OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Home.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Achievement.unity3d");
		AssetBundleMng.DestroyBundle("GUI/AchievementIcon.unity3d");
	}

	// 리소스 로드
	private IEnumerator GUIResourcesLoad()
	{
		// Each yield waits for that bundle to finish before the next starts, so all five are
		// loaded before any LoadAsset call below.
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Home.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Achievement.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/AchievementIcon.unity3d"));

		m_texAchieve = AssetBundleMng.LoadAsset("GUI/Home", "menu_achievement_n") as Texture2D;
		m_texBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;
		// Every asset in the icon bundle is kept, and GetAchiveIconIndex later finds icons by
		// matching their asset name.
		m_texAchieveIcon = AssetBundleMng.LoadAllAsset("GUI/AchievementIcon");
		m_texAchiveScroll_base = AssetBundleMng.LoadAsset("GUI/Achievement", "achive_scroll_base") as Texture2D;
		m_texAchiveScroll_h = AssetBundleMng.LoadAsset("GUI/Achievement", "achive_scroll_h") as Texture2D;
		
		m_StyleBackButton = new GUIStyle();
		m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
		m_StyleBackButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;
		
		m_StyleBaseButton = new GUIStyle();
		m_StyleBaseButton.normal.background = AssetBundleMng.LoadAsset("GUI/Achievement", "achive_base_n") as Texture2D;
		m_StyleBaseButton.active.background = AssetBundleMng.LoadAsset("GUI/Achievement", "achive_base_c") as Texture2D;
		
		m_StyleColorText = new GUIStyle();
		m_StyleColorText.font = MngGUI.GetFont(30);
		m_StyleColorText.normal.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleColorText.active.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleColorText.alignment = TextAnchor.MiddleLeft;
		
		m_StyleColorText24 = new GUIStyle();
		m_StyleColorText24.font = MngGUI.GetFont(24);
		m_StyleColorText24.normal.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleColorText24.active.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleColorText24.alignment = TextAnchor.MiddleLeft;
		
		m_StyleColorText16 = new GUIStyle();
		m_StyleColorText16.font = MngGUI.GetFont(18);
		m_StyleColorText16.normal.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleColorText16.active.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleColorText16.alignment = TextAnchor.MiddleLeft;
		
		m_StyleNormalText = new GUIStyle();
		m_StyleNormalText.font = MngGUI.GetFont(18);
		m_StyleNormalText.normal.textColor = Color.white;
		m_StyleNormalText.active.textColor = Color.white;
		m_StyleNormalText.alignment = TextAnchor.MiddleLeft;
		m_StyleNormalText.wordWrap = true;
	}
	
	private void ReSetGUIPosition()
	{
		// Rebuilds only when the width has changed since the last build. With a 1280-pixel screen,
		// the title goes to x = 640 - 180 = 460.
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			m_retSceneName = new Rect(Screen.width/2 - 180 , 10, 512, 64);
			m_retBasePlaneGroup = new Rect(Screen.width/2 - 425, Screen.height/2 - 236, 1024, 512);
			m_retGameCenter = new Rect(Screen.width - 192, 10, 64, 64);
			m_retGameCenterText = new Rect(Screen.width - 128, 12, 128, 64);			
		}
	}		
	
	private void InitGUIPostion()
	{
		// Same check as ReSetGUIPosition, but positions come from MngGUI's native resolution. Both
		// share m_CurHorizontalRes, so neither rebuilds while the width stays the same.
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			m_retSceneName = new Rect(MngGUI.m_nativeHorizontalRes/2 - 180 , 10, 512, 64);	
			m_retBasePlaneGroup = new Rect(MngGUI.m_nativeHorizontalRes/2 - 425, MngGUI.m_nativeVerticalRes/2 - 236, 1024, 512);
			m_retGameCenter = new Rect(MngGUI.m_nativeHorizontalRes - 192, 10, 64, 64);
			m_retGameCenterText = new Rect(MngGUI.m_nativeHorizontalRes - 128, 12, 128, 64);			
		}
	}		

	//==============================================================
	// Use this for initialization
	private IEnumerator Start()
	{
		// Waits for every bundle and style to be ready before any layout or data lookup below.
		yield return StartCoroutine(GUIResourcesLoad());
		
		m_retBase						= new Rect(0, 0, 1024, 512);		
		
		m_retBackButton = new Rect(0, 0 , 128, 64);
		
		m_retPlaneGroup1				= new Rect(30, 35, 840, 435);
		m_retPlaneGroup2				= new Rect(0, 0, 840, 2000);
		
		m_retAchiveButton				= new Rect(0, 0, 1024, 128);
		
		m_retAchiveName					= new Rect(100, 4, 480, 40);
		m_retAchiveExplain				= new Rect(100, 44, 480, 40);
		
		m_retAchiveScroll_base			= new Rect(800, 35, 16, 435);
		m_retAchiveScroll_h				= new Rect(800, 35, 16, 100);
		
		// The handle can move from the top of the track down to 435 - 100 = 335 pixels below it.
		m_fScrollMaxSize = m_retAchiveScroll_base.height - m_retAchiveScroll_h.height;		
		
		m_retAchiveIcon					= new Rect(12, 11, 64, 64);
		
		m_retGamePoint	 				= new Rect(620, 12, 160, 64);
		m_retGameCenterPoint			= new Rect(500, 6, 100, 30);

		m_pAchiveMng = DataMng.GetAchiveMng();
		if( m_pAchiveMng != null)
		{
			m_pAchiveData = m_pAchiveMng.GetAchivementDataArray();
			if( m_pAchiveData != null)
			{
				// Row rectangles and icon indices are built once here, so data added later is not
				// shown.
				m_retAchiveButtonGroup = new Rect[m_pAchiveData.Length];
				
				m_iAchiveIconIndex = new int[m_pAchiveData.Length];
				
				for(int i = 0; i < m_pAchiveData.Length; ++i)
				{
					// Rows stack in content-group coordinates: row 0 at y 0, row 1 at 87, row 2 at
					// 174.
					m_retAchiveButtonGroup[i] = new Rect(0, 87 * i, 767, 87);
					
					m_iAchiveIconIndex[i] = GetAchiveIconIndex(m_pAchiveData[i].IconName);
				}
				
				// Content height is exactly the sum of the rows; without data it stays 2000.
				m_retPlaneGroup2.height = m_pAchiveData.Length * 87;
				
				m_iQuestionIconIndex = GetAchiveIconIndex("achive_question");
			}	
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			ClientMain.EnableAds ();
		}
			
		// Opens the OnGUI gate only after loading and layout are finished.
		m_bLoadDone = true;
	}
	
	//---------------------------------------
	private void OnGUI()
	{
		if(!m_bLoadDone)
			return;
		
		if(!m_bDraw)	return;
		
		// MngGUI.GUIRatio decides whether layout follows the live screen size or the native
		// resolution.
		if(MngGUI.GUIRatio())
		{
			ReSetGUIPosition();
		}
		else
		{
			InitGUIPostion();	
		}		
		
		if(GUI.Button(m_retBackButton,string.Empty, m_StyleBackButton))
		{
			BackButton();	
		}
		
		GUI.DrawTexture(m_retSceneName, m_texAchieve);
		
		DrawAchive();
	}

	/// <summary>
	/// CheckSlide runs first so this frame's drag or wheel offset is already applied to the content
	/// group before it is drawn.
	/// </summary>
	private void DrawAchive()
	{
		CheckSlide();

		// Group nesting sets the coordinates: the base panel is centred on screen,
		// m_retPlaneGroup1 is the 840x435 viewport, and m_retPlaneGroup2 is the full content,
		// whose negative y scrolls rows up inside the viewport.
		GUI.BeginGroup(m_retBasePlaneGroup);
			GUI.DrawTexture(m_retBase, m_texBase);
			
			GUI.DrawTexture(m_retAchiveScroll_base, m_texAchiveScroll_base);
			
			GUI.DrawTexture(m_retAchiveScroll_h, m_texAchiveScroll_h);
			
			GUI.BeginGroup(m_retPlaneGroup1);
				
				GUI.BeginGroup(m_retPlaneGroup2);
				
				if(m_pAchiveMng != null && m_pAchiveData != null)
				{
					for(int i = 0; i < m_pAchiveData.Length; ++i)
					{
						GUI.BeginGroup(m_retAchiveButtonGroup[i]);
					
						// Cleared rows use the pressed background and their own icon; the icon is
						// skipped when its index is -1.
						if(m_pAchiveData[i].IsClear == true)
						{
							GUI.DrawTexture(m_retAchiveButton, m_StyleBaseButton.active.background);
							
							if(m_iAchiveIconIndex[i] != -1)
								GUI.DrawTexture(m_retAchiveIcon, m_texAchieveIcon[m_iAchiveIconIndex[i]] as Texture2D);

							GUI.Label(m_retAchiveName, m_pAchiveData[i].AchiveName, m_StyleColorText);
							GUI.Label(m_retAchiveExplain, m_pAchiveData[i].GetExplain(), m_StyleNormalText);
							GUI.Label(m_retGameCenterPoint, m_pAchiveData[i].GameCenterPoint.ToString() + " pts", m_StyleColorText16);	
							GUI.Label(m_retGamePoint, m_pAchiveData[i].RewardGP.ToString() + " GP", m_StyleColorText);	
						}
						else
						{
							// Locked rows are drawn greyed, with the question icon. GUI.enabled is
							// turned back on so the following rows and groups are not affected.
							GUI.enabled = false;
							
							GUI.DrawTexture(m_retAchiveButton, m_StyleBaseButton.normal.background);
							
							GUI.DrawTexture(m_retAchiveIcon, m_texAchieveIcon[m_iQuestionIconIndex] as Texture2D);
							
							GUI.Label(m_retAchiveName, m_pAchiveData[i].AchiveName, m_StyleColorText);
							GUI.Label(m_retAchiveExplain, m_pAchiveData[i].GetExplain(), m_StyleNormalText);
							GUI.Label(m_retGameCenterPoint, m_pAchiveData[i].GameCenterPoint.ToString() + " pts", m_StyleColorText16);	
							GUI.Label(m_retGamePoint, m_pAchiveData[i].RewardGP.ToString() + " GP", m_StyleColorText);	
								
							GUI.enabled = true;
						}
						
						GUI.EndGroup();
					}
				}
			
			GUI.EndGroup();
		
			GUI.EndGroup();
		
		GUI.EndGroup();
	}
	
	private bool CheckSlide()
	{
		// Mouse down stores the y position as both the start and the last position of a drag.
		if(Event.current.type == EventType.MouseDown)
		{
			m_fSliderStartPos = Event.current.mousePosition.y;
			m_fSliderCurPos = m_fSliderStartPos;
			return true;	
		}
		else if(Event.current.type == EventType.MouseUp)
		{
			// Less than 10 pixels of vertical travel between down and up counts as a tap, not a
			// drag, and returns false.
			if(Mathf.Abs(Event.current.mousePosition.y - m_fSliderStartPos) < 10)
			{
				m_fSliderStartPos = 0;
				m_fSliderCurPos = 0;
				return false;
			}
			else
			{
				m_fSliderStartPos = 0;
				m_fSliderCurPos = 0;
				return true;
			}
		}
		else if(m_fSliderStartPos != 0)
		{
			if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE)
				AchiveSlider(Event.current.mousePosition.y  - m_fSliderCurPos);
			else
				AchiveScroll(Event.current.mousePosition.y - m_fSliderCurPos);
			
			m_fSliderCurPos = Event.current.mousePosition.y;
			return true;
		}
		else if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_DESKTOP && Event.current.type == EventType.ScrollWheel)
		{
			if(Event.current.delta.y > 0)
				AchiveScroll(20);
			else if(Event.current.delta.y < 0)
				AchiveScroll(-20);
		}
		
		return false;
	}
	
	private void AchiveScroll(float fHeight)
	{
		// The handle is clamped to its track, 35 to 370, and the content offset is derived from
		// it. With 10 rows (870 high), a handle at 202.5 gives scroll 0.5, so the content y is
		// -(870 - 435) * 0.5 = -217.5.
		m_retAchiveScroll_h.y += fHeight;
		
		if(m_retAchiveScroll_h.y < m_retAchiveScroll_base.y)
		{
			m_retAchiveScroll_h.y = m_retAchiveScroll_base.y;	
		}
		else if(m_retAchiveScroll_h.y + m_retAchiveScroll_h.height > m_retAchiveScroll_base.y + m_retAchiveScroll_base.height)
		{
			m_retAchiveScroll_h.y =  m_retAchiveScroll_base.y + m_retAchiveScroll_base.height - m_retAchiveScroll_h.height;
		}
		
		float scroll = 0;
		if(m_retAchiveScroll_h.y > m_retAchiveScroll_base.y)
		{
			scroll = (m_retAchiveScroll_h.y - m_retAchiveScroll_base.y) / m_fScrollMaxSize;
		}
		
		m_retPlaneGroup2.y = -((m_retPlaneGroup2.height - m_retPlaneGroup1.height) * scroll);
		
		
	}
	
	
	private void AchiveSlider(float fHeight)
	{
		// Moves the content by the drag delta, clamps it between -(content height - 435) and 0,
		// and then places the handle proportionally. With 870-high content at y -435, the handle
		// goes to 335 * 1 + 35 = 370.
		m_retPlaneGroup2.y += fHeight;
				
		if(	m_retPlaneGroup2.y > 0)
		{
			m_retPlaneGroup2.y = 0;
		}
		else if(	m_retPlaneGroup2.y - m_retPlaneGroup1.height < - m_retPlaneGroup2.height)
		{
			m_retPlaneGroup2.y = -(m_retPlaneGroup2.height - m_retPlaneGroup1.height);
		}

		m_retAchiveScroll_h.y = m_fScrollMaxSize * (-m_retPlaneGroup2.y/(m_retPlaneGroup2.height - m_retPlaneGroup1.height)) + m_retAchiveScroll_base.y; 
	}
	
	private int GetAchiveIconIndex(string name)
	{
		// Linear search by asset name. It returns -1 for an empty name, when no icons are loaded,
		// or when nothing matches.
		if(name != string.Empty && m_texAchieveIcon != null)
		{
			for(int i = 0; i < m_texAchieveIcon.Length; ++i)
			{
				if(m_texAchieveIcon[i].name == name)		
					return i;	
			}
		}
		
		return -1;
	}	
	
	//==============================================================
	// Interface	
	private void BackButton()
	{
		// Plays the back sound, then asks MoveSceneMng for the home scene.
		SoundGUI.PlayEffect("ButtonClick_Back");
		MoveSceneMng.MoveScene(ESceneID.EScene_Home);
	}
	//==============================================================	

	
}
