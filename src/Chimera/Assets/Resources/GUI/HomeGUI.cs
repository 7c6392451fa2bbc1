/*
 * Draws and drives the home screen. A coroutine Start loads two asset bundles and builds eight
 * menu items with normal and highlighted icons, the logo and the styles. It then creates the
 * RotationMenuGUI, focuses the item that SceneHome last stored, starts the title music, and only
 * then sets m_bLoadDone so OnGUI begins drawing. Each frame, Update matches item activity to
 * SceneHome's login state and ticks the menu. OnGUI lays out the rects, draws the logo, version
 * label and menu, and passes a clicked item's name to ClickMenu, which changes the scene; the quit
 * button asks for confirmation before quitting.
 */
using System.Collections;
using UnityEngine;

public class HomeGUI : MonoBehaviour {
    /// <summary>
    /// Stays false until Start has finished, so OnGUI draws nothing while textures, styles and the
    /// menu are still unset.
    /// </summary>
    private bool m_bLoadDone = false;
    private bool m_bDraw = true;
    /// <summary>
    /// Screen width the current rects were computed for. Its starting value of 0 makes the first
    /// OnGUI pass build them, and later passes rebuild them only when Screen.width changes.
    /// </summary>
    private int m_CurHorizontalRes = 0;

    public Rect m_retLogo;
    public Rect m_retRotationMenu;
    public Rect m_retGameVersion;
    public Rect m_retQuitButton;

    private Texture2D m_texLogo;
    private SceneHome m_pSceneHome;
    private GUIStyle m_StyleNormalText;
    private GUIStyle m_StyleQuitButton;

    private RotationMenuGUI m_RotationMenu = null;
    /// <summary>
    /// Menu items in display order. Start passes them by ref to RotationMenuGUI.Init and searches
    /// them by name, and Update changes their Active flags.
    /// </summary>
    private RotationMenuGUI.MenuItem[] m_MenuItem;
    /// <summary>
    /// Last login state seen by Update, so item activity is recomputed only when SceneHome reports
    /// a change.
    /// </summary>
    private bool m_bIsLoginSuccess = false;

    private MngGUI.dele m_QuitYes;
    private MngGUI.dele m_QuitNo;

	private void Awake() {
	}

    /// <summary>
    /// Unloads the two bundles that GUIResourcesLoad loaded.
    /// </summary>
    void OnDestroy() {
        AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Login.unity3d");
    }

    // 리소스 로드
    IEnumerator GUIResourcesLoad()
    {
        // Every asset read below comes from these two bundles, so both loads must finish first.
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Login.unity3d"));

        System.Collections.ArrayList arrTempMenu = new System.Collections.ArrayList();
        RotationMenuGUI.MenuItem tempMenu = new RotationMenuGUI.MenuItem();
     
        arrTempMenu.Clear();
        // Items are added in menu order. Only QuickRace and Option start active; these are the two
        // that ClickMenu opens without login and that Update keeps enabled on web after a logout.
        tempMenu.Name = "Profile"; tempMenu.Active = false;
        tempMenu.Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_profile_n") as Texture2D;
        tempMenu.Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_profile_h") as Texture2D;
        arrTempMenu.Add(tempMenu);

        tempMenu.Name = "ProRace"; tempMenu.Active = false;
        tempMenu.Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_prorace_n") as Texture2D;
        tempMenu.Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_prorace_h") as Texture2D;
        arrTempMenu.Add(tempMenu);

        tempMenu.Name = "Career"; tempMenu.Active = false;
        tempMenu.Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_career_n") as Texture2D;
        tempMenu.Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_career_h") as Texture2D;
        arrTempMenu.Add(tempMenu);

        tempMenu.Name = "QuickRace"; tempMenu.Active = true;
        tempMenu.Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_quickrace_n") as Texture2D;
        tempMenu.Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_quickrace_h") as Texture2D;
        arrTempMenu.Add(tempMenu);

        tempMenu.Name = "Garage"; tempMenu.Active = false;
        tempMenu.Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_garage_n") as Texture2D;
        tempMenu.Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_garage_h") as Texture2D;
        arrTempMenu.Add(tempMenu);

        tempMenu.Name = "Shop"; tempMenu.Active = false;
        tempMenu.Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_shop_n") as Texture2D;
        tempMenu.Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_shop_h") as Texture2D;
        arrTempMenu.Add(tempMenu);

        tempMenu.Name = "Achievement"; tempMenu.Active = false;
        tempMenu.Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_achievement_n") as Texture2D;
        tempMenu.Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_achievement_h") as Texture2D;
        arrTempMenu.Add(tempMenu);

        tempMenu.Name = "Option"; tempMenu.Active = true;
        tempMenu.Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_option_n") as Texture2D;
        tempMenu.Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_option_h") as Texture2D;
        arrTempMenu.Add(tempMenu);

        // Copies the ArrayList into a typed array of the same length, eight entries here.
        m_MenuItem = new RotationMenuGUI.MenuItem[arrTempMenu.Count];

		for(int ii = 0; ii < m_MenuItem.Length; ii++)
		{
			m_MenuItem[ii] = (RotationMenuGUI.MenuItem) arrTempMenu[ii];
		}
     
        m_texLogo = AssetBundleMng.LoadAsset("GUI/Login", "logomain") as Texture2D;

        // The quit button is drawn from background images only, using the _n texture normally and
        // the _h texture while pressed.
        m_StyleQuitButton = new GUIStyle();
        m_StyleQuitButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "menu_quit_n") as Texture2D;
        m_StyleQuitButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "menu_quit_h") as Texture2D;

        m_StyleNormalText = new GUIStyle();
        m_StyleNormalText.font = MngGUI.GetFont(24);
        m_StyleNormalText.normal.textColor = Color.white;
        m_StyleNormalText.active.textColor = Color.white;
        // Right alignment keeps the version text flush with the right edge of its 200-pixel rect.
        m_StyleNormalText.alignment = TextAnchor.MiddleRight;        
    }
         
    /// <summary>
    /// Layout in real screen pixels, used when MngGUI.GUIRatio() returns true. The 512x640 menu
    /// hugs the right edge and is centred vertically; on a 1280x720 screen it sits at (768, 40).
    /// </summary>
    void ReSetGUIPosition()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;

            m_retRotationMenu = new Rect(Screen.width - 512, Screen.height / 2 - 320, 512, 640);
            // The menu is still null before Start creates it, so only the rect is stored here;
            // Start applies it with SetPosition.
            if (m_RotationMenu != null)
                m_RotationMenu.SetPosition(m_retRotationMenu);

            m_retGameVersion = new Rect(Screen.width - 200, Screen.height - 32, 200, 32);
            m_retQuitButton = new Rect(20, Screen.height - 84, 64, 64);
        }
    }

    /// <summary>
    /// Layout in MngGUI's native resolution, used when GUIRatio() returns false. The menu sits at a
    /// fixed (448, 0), and the version label and quit button are placed from the native width and
    /// height.
    /// </summary>
    void InitGUIPostion()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;

            m_retRotationMenu = new Rect(448, 0, 512, 640);
            if (m_RotationMenu != null)
                m_RotationMenu.SetPosition(m_retRotationMenu);

            m_retGameVersion = new Rect(MngGUI.m_nativeHorizontalRes - 200, MngGUI.m_nativeVerticalRes - 32, 200, 32);
            m_retQuitButton = new Rect(20, MngGUI.m_nativeVerticalRes - 84, 64, 64);
        }
    }
    	
    /// <summary>
    /// Runs as a coroutine so each load completes before the next step. The menu needs m_MenuItem
    /// built and its own resources loaded before Init and SetPosition are called.
    /// </summary>
    IEnumerator Start () 
    {
        yield return StartCoroutine(GUIResourcesLoad());

        m_pSceneHome = ClientMain.GetScene(ESceneID.EScene_Home) as SceneHome;
      
        m_retLogo = new Rect(0, 0, 512, 128);
     
        // 메뉴
        m_RotationMenu = new RotationMenuGUI(this);

        yield return StartCoroutine(m_RotationMenu.GUIResourcesLoad());
        m_RotationMenu.Init(ref m_MenuItem);
        m_RotationMenu.SetPosition(m_retRotationMenu);

        // 현재 포커스를 잡아준다	
        if (m_pSceneHome != null && m_MenuItem != null)
        {
            // Falls back to the first item when no item matches the stored menu name.
            int iMenuIndex = 0;
            for (int ii = 0; ii < m_MenuItem.Length; ii++)
            {
                if (m_MenuItem[ii].Name == m_pSceneHome.GetHomeMenuName())
                {
                    iMenuIndex = ii;
                    break;
                }
            }
            m_RotationMenu.MoveToIndex(iMenuIndex);
        }

        // BGM 재생
        if (SoundGUI.GetCurrentBGMName() != "TITLE")
        {
            // TITLE is started only when another track is playing, so returning to home does not
            // restart the loop.
            SoundGUI.PlayBGM("TITLE", SoundGUI.PlayBGMType.LOOP);
        }

        // 버튼 딜리게이트 초기화
        m_QuitYes += GameQuit;
        m_QuitNo += GameQuitCansel;

		// 안드로이드 플랫폼이면 광고를 끈다
		if (Application.platform == RuntimePlatform.Android)
		{
			ClientMain.DisableAds();
		}

        // 로딩 완료
        m_bLoadDone = true;
	}

    void Update()
    {
        // Reacts only to a change in login state. On mobile the menu toggles activity itself. On
        // web the items are edited directly: all become active after a login, and after a logout
        // every item except QuickRace and Option is disabled.
        if (m_pSceneHome != null && m_bIsLoginSuccess != m_pSceneHome.IsLoginSuccess())
        {
            m_bIsLoginSuccess = m_pSceneHome.IsLoginSuccess();
			if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE)
			{
            	m_RotationMenu.SetMenuItemActive(m_pSceneHome.IsLoginSuccess());
			}
			else if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_WEB)
			{
				if(m_bIsLoginSuccess == true)
				{
					for(int ii = 0; ii < m_MenuItem.Length; ii++)
						m_MenuItem[ii].Active = true;
				}
				else
				{
					for(int ii = 0; ii < m_MenuItem.Length; ii++)
					{
						if(m_MenuItem[ii].Name != "QuickRace" && m_MenuItem[ii].Name != "Option")
							m_MenuItem[ii].Active = false;
					}
				}
			}
        }

        // Stays null until Start creates the menu; from then on it is ticked every frame.
        if (m_RotationMenu != null)
            m_RotationMenu.Update();
    }

	/// <summary>
	/// Chooses the screen-pixel or the native layout on each pass according to GUIRatio(), then
	/// draws the logo, version, menu and quit button.
	/// </summary>
	void OnGUI()
    {
        if (!m_bLoadDone) return;
        if (m_bDraw == false) return;       
        
        if (MngGUI.GUIRatio())
        {
            ReSetGUIPosition();
        }
        else
        {
            InitGUIPostion();
        }

        MngGUI.GUIRatio();        
        // Logo
        GUI.DrawTexture(m_retLogo, m_texLogo);
        // GameVersion
        GUI.Label(m_retGameVersion, Define.GetVersion(), m_StyleNormalText);
        // RotationMenu
        if (m_RotationMenu != null)
        {
            string s = string.Empty;
            // DrawGUI returns the name of the chosen item, or an empty string when nothing was
            // chosen this pass.
            s = m_RotationMenu.DrawGUI();
            if ( s != string.Empty)
                ClickMenu(s);
        }

        // QuitButton
        if (GUI.Button(m_retQuitButton, string.Empty, m_StyleQuitButton))
        {
            SoundGUI.PlayEffect("ButtonClick");
            // Shows the localized quit text. The yes delegate runs GameQuit; the no delegate runs
            // GameQuitCansel, which does nothing.
            MngGUI.MessageBox(DataMng.m_StringTable.GetMsgString("GUI_COMMON_MSG_QUIT"), m_QuitYes, m_QuitNo);
        }        
	}

    void GameQuit () 
	{
	    Application.Quit();
	}

    void GameQuitCansel () 
	{
	}

    /// <summary>
    /// Ignored while a scene is still loading. Each case stores its name in SceneHome, so that
    /// Start can refocus that item on return, and then moves to its scene. Every case except
    /// QuickRace and Option also requires a successful login; an unknown name matches no case and
    /// does nothing.
    /// </summary>
    void ClickMenu (string Name) 
    {
        if (!ClientMain.GetSceneMgr().IsSceneLoadingComplete()) return;
				
        switch (Name)
        {
            // 프로필
            case ("Profile"):
                if (m_pSceneHome.IsLoginSuccess())  
                {
                    if (m_pSceneHome != null)   m_pSceneHome.SetHomeMenuName("Profile");
                    MoveSceneMng.MoveScene(ESceneID.EScene_Profile);
                }
                break;

            // 프로레이스
            case ("ProRace"):
                if (m_pSceneHome.IsLoginSuccess()) 
                {
                    if (m_pSceneHome != null) m_pSceneHome.SetHomeMenuName("ProRace");
                    MoveSceneMng.MoveScene(ESceneID.EScene_ProRace);
                }
                break;

            // 캐리어 모드
            case ("Career"):
                if (m_pSceneHome.IsLoginSuccess()) 
                {
                    if (m_pSceneHome != null) m_pSceneHome.SetHomeMenuName("Career");
                    MoveSceneMng.MoveScene(ESceneID.EScene_Career);
                }
                break;
                
            // 타임어택
            case ("TimeAttack"):
                if (m_pSceneHome.IsLoginSuccess()) 
                {
					// Leaves ClickMenu without storing the name or moving when the check returns
					// false.
					if(IsGameCenterPlaying("GUI_HOME_MSG_0") == false)	return;

					if (m_pSceneHome != null) m_pSceneHome.SetHomeMenuName("TimeAttack");
                    MoveSceneMng.MoveScene(ESceneID.EScene_TimeAttack);
                }
                break;
				
			// 퀵 레이스
            case ("QuickRace"):
                {
                    if (m_pSceneHome != null) m_pSceneHome.SetHomeMenuName("QuickRace");
                    MoveSceneMng.MoveScene(ESceneID.EScene_QuickRace);
                }
                break;
                
            // 차량 설정   
            case ("Garage"):
                if (m_pSceneHome.IsLoginSuccess()) 
                {
					if (m_pSceneHome != null) m_pSceneHome.SetHomeMenuName("Garage");
                    MoveSceneMng.MoveScene(ESceneID.EScene_Garage);
                }
                break;

            case ("Shop"):
                if (m_pSceneHome.IsLoginSuccess())
                {
                    if (m_pSceneHome != null) m_pSceneHome.SetHomeMenuName("Shop");
					MoveSceneMng.MoveScene(ESceneID.EScene_Shop);
				}
				break;

            // 업적
            case ("Achievement"):
                if (m_pSceneHome.IsLoginSuccess()) 
                {
                    if (m_pSceneHome != null) m_pSceneHome.SetHomeMenuName("Achievement");
                    MoveSceneMng.MoveScene(ESceneID.EScene_Achivement);
                }
                break;

            // 환경설정
            case ("Option"):
                {
                    if (m_pSceneHome != null) m_pSceneHome.SetHomeMenuName("Option");
                    MoveSceneMng.MoveScene(ESceneID.EScene_Option);
                }
                break;    
        }
    }

    public bool IsGameCenterPlaying(string ErrorMsg)
    {
        return true; 
    }
}
