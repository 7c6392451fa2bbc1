/*
 * Shows a pause overlay built with Unity's immediate-mode GUI, with a root menu, a
 * control-settings screen and a sound screen. Start waits for GUIResourcesLoad to load four asset
 * bundles and build the styles. It then lays out fixed rects, copies saved option values into
 * local fields and sets m_bLoadDone, after which OnGUI may draw. SetDraw shows or hides the
 * overlay, pausing the client and car sound outside multiplayer and saving options on hide. While
 * the overlay is visible, DrawPause picks a screen from m_eMenu, sliders and toggles write into
 * DataMng option data on every draw, and an Escape release steps back one level through
 * ExitPauseOption.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseGUI : MonoBehaviour
{
    /// <summary>
    /// Replaced in Start by GetInstanceID(), so each instance passes its own id to GUI.Window.
    /// </summary>
    int m_iWindowID = 0;

    /// <summary>
    /// Screen chosen by DrawPause; Menu is the root, and ExitPauseOption returns Control or Sound
    /// to Menu.
    /// </summary>
    public enum PauseMenu
    {
        Menu,
        Control,
        Sound
    }

    /// <summary>
    /// Last screen size used for layout; the width starts at 0, so the first OnGUI with a real
    /// width builds the layout. Only the width is compared, so a change in height alone does not
    /// trigger a relayout.
    /// </summary>
    int m_CurHorizontalRes = 0;
    int m_CurVerticalRes = 0;
    /// <summary>
    /// Visibility flag, changed only through SetDraw; it gates both Escape handling in Update and
    /// drawing in OnGUI.
    /// </summary>
    bool m_bDraw = false;

    // Check Load
    bool m_bLoadDone = false;

    // Retsize
    public Rect m_retWindowGroup;
    /// <summary>
    /// Holds the five root buttons, each 64 high and 74 apart: the last starts at 4*74 = 296 and
    /// ends at 360, inside the 370 height.
    /// </summary>
    public Rect m_retButtonGroup;
    public Rect m_retResume;
    public Rect m_retControl;
    public Rect m_retSound;
    public Rect m_retRetire;
    public Rect m_retRestart;
    public Rect m_retMenuBack;
    /// <summary>
    /// 1024x512 panel used by the Control and Sound screens; the rects drawn inside its group are
    /// relative to its top-left corner.
    /// </summary>
    public Rect m_retMenuBase;

    /// <summary>
    /// Title strip inside the panel; the title texture rects are relative to this group.
    /// </summary>
    public Rect m_retMenuNameGroup;
    public Rect m_retMenuNameBase;
    public Rect m_retMenuControl;

    public Rect m_retMenuSound;

    public Rect m_retAccelName;
    public Rect m_retAccelTouchName;
    public Rect m_retAccelButton;    
    public Rect m_retAccelTouchButton;
    public Rect m_retTwoButton;
    public Rect m_retTwoButtonName;

    public Rect m_retSens;            
    public Rect m_retSensName;        
    public Rect m_retSensData;        

    public Rect m_retVibrationsName;  
    public Rect m_retVibrationsButton;

    public Rect m_retControlNameTypeA;
    public Rect m_retControlNameTypeB;
    public Rect m_retControlNameTypeC;
    public Rect m_retControlInfoTypeA;
    public Rect m_retControlInfoTypeB;
    public Rect m_retControlInfoTypeC;
    public Rect m_retControlCheckButtonTypeA;
    public Rect m_retControlCheckButtonTypeB;
    public Rect m_retControlCheckButtonTypeC;

    public Rect m_retSoundMasterName;
    public Rect m_retSoundMusicName;
    public Rect m_retSoundSFXName;
    public Rect m_retSoundMaster;
    public Rect m_retSoundMusic;
    public Rect m_retSoundSFX;
    public Rect m_retSoundMasterData;
    public Rect m_retSoundMusicData;
    public Rect m_retSoundSFXData;

    public Rect m_retMyMusicGroup;
    public Rect m_retMenuMyMusic;

    // Textures.
    Texture2D m_texMenuBase;
    Texture2D m_texMenuNameBase;
    Texture2D m_texMenuControlName;
    Texture2D m_texMenuSoundName;

    /// <summary>
    /// Paired textures where _n and _c are two looks of the same control; SetUseTilt swaps them
    /// into the normal state to mark the selected control type.
    /// </summary>
    Texture2D m_texAccel_n;
    Texture2D m_texAccel_c;
    Texture2D m_texAccelTouch_n;
    Texture2D m_texAccelTouch_c;
    Texture2D m_texAccelButton_n;
    Texture2D m_texAccelButton_c;
    Texture2D m_texCheckIcon_n;
    Texture2D m_texCheckIcon_c;

    // Styles.
    GUIStyle m_StyleWindow;
    GUIStyle m_StylePauseButton;
    GUIStyle m_StyleExitButton;
    GUIStyle m_StyleNormalText;
    GUIStyle m_StyleColorText30;
    
    GUIStyle m_StyleAccel;
    GUIStyle m_StyleAccel_Touch;
    GUIStyle m_StyleAccel_Button;
    GUIStyle m_StyleSens;
    GUIStyle m_StyleSensThumb;
    GUIStyle m_StyleCheck;

    GUIStyle m_StyleControlCheckTypeA;
    GUIStyle m_StyleControlCheckTypeB;
    GUIStyle m_StyleControlCheckTypeC;
    
    // Handle Option.
    Handle_Type m_eHandleType = Handle_Type.BType;
    /// <summary>
    /// Kept in slider units 0..100, while the stored option uses 0..1; for example, a ControlValue
    /// of 0.35 loads as 35.
    /// </summary>
    float m_fSens = 50.0f;

    //Sound Option
    float m_fMaster = 100.0f;
    /// <summary>
    /// Like m_fSens, the volume fields hold 0..100 and are written back multiplied by 0.01.
    /// </summary>
    float m_fMusic = 100.0f;
    float m_fSFX = 100.0f;

    // Vibrations Option
    bool m_bVibrations = false;

    /// <summary>
    /// Stays true unless Start finds a non-multi game type outside MODE_BACK. While true, Retire
    /// and Restart are disabled and SetDraw leaves the client running.
    /// </summary>
    bool m_bMulti = true;
    
    PauseMenu m_eMenu = PauseMenu.Menu;

    /// <summary>
    /// Start forces this false when m_iPhoneGen is 6, 7 or 9; when false, the vibrations toggle is
    /// drawn disabled.
    /// </summary>
    public bool m_bVibrationsMode = true;
    public int m_iPhoneGen = 0;

    /// <summary>
    /// Set when Escape goes down while the overlay is visible, so the action fires once on release
    /// and not on every frame the key is held.
    /// </summary>
    bool m_bEseKey = false;

    void Awake()
    {
    }

    /// <summary>
    /// Releases the same four bundle paths that GUIResourcesLoad loads.
    /// </summary>
    void OnDestroy()
    {
        AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Garage.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Option.unity3d");
    }

    /// <summary>
    /// Loads the four bundles one after another, since each yield waits for the previous coroutine.
    /// Assets are fetched only after all four are loaded; the bundle is named with ".unity3d" on
    /// load but without it in LoadAsset. The "as Texture2D" casts give null if an asset is missing
    /// or of another type.
    /// </summary>
    IEnumerator GUIResourcesLoad()
    {
        // BundleLoad.

        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Garage.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Option.unity3d"));
        

        m_texMenuBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;
        m_texMenuNameBase = AssetBundleMng.LoadAsset("GUI/Option", "option_menubase") as Texture2D;


        m_StyleWindow = new GUIStyle();
        m_StyleWindow.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "BackGround/blackbase") as Texture2D;


        m_StylePauseButton = new GUIStyle();
        m_StylePauseButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_n") as Texture2D;
        m_StylePauseButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_c") as Texture2D;
        // Size-30 font from MngGUI; the pause buttons use the same text colour as
        // m_StyleColorText30 in both normal and pressed states.
        m_StylePauseButton.font = MngGUI.GetFont(30);
        m_StylePauseButton.normal.textColor = new Color(1f, 0.6823f, 0.0f);
        m_StylePauseButton.active.textColor = new Color(1f, 0.6823f, 0.0f);
        m_StylePauseButton.alignment = TextAnchor.MiddleCenter;

        m_StyleExitButton = new GUIStyle();
        m_StyleExitButton.normal.background = AssetBundleMng.LoadAsset("GUI/Garage", "techwin_closed_n") as Texture2D;
        m_StyleExitButton.active.background = AssetBundleMng.LoadAsset("GUI/Garage", "techwin_closed_c") as Texture2D;

        m_texMenuControlName = AssetBundleMng.LoadAsset("GUI/Option", "menu_control_n") as Texture2D;
        m_texMenuSoundName = AssetBundleMng.LoadAsset("GUI/Option", "menu_sound_n") as Texture2D;

        m_StyleNormalText = new GUIStyle();
        m_StyleNormalText.font = MngGUI.GetFont(30); 
        m_StyleNormalText.normal.textColor = UnityEngine.Color.white;
        m_StyleNormalText.alignment = TextAnchor.MiddleCenter;

        m_StyleColorText30 = new GUIStyle();
        m_StyleColorText30.font = MngGUI.GetFont(30);
        m_StyleColorText30.normal.textColor = new Color(1f, 0.6823f, 0.0f);
        m_StyleColorText30.alignment = TextAnchor.MiddleCenter;
        m_StyleColorText30.wordWrap = true;

        m_texAccel_n = AssetBundleMng.LoadAsset("GUI/Option", "control_accel_n") as Texture2D;
        m_texAccel_c = AssetBundleMng.LoadAsset("GUI/Option", "control_accel_c") as Texture2D;
        m_texAccelTouch_n = AssetBundleMng.LoadAsset("GUI/Option", "control_touch_n") as Texture2D;
        m_texAccelTouch_c = AssetBundleMng.LoadAsset("GUI/Option", "control_touch_c") as Texture2D;
        m_texAccelButton_n = AssetBundleMng.LoadAsset("GUI/Option", "control_touchbutton_n") as Texture2D;
        m_texAccelButton_c = AssetBundleMng.LoadAsset("GUI/Option", "control_touchbutton_c") as Texture2D;

        // All three control styles start with the _c texture in both states; SetUseTilt, called
        // later in Start, then sets the normal state that marks the saved choice.
        m_StyleAccel = new GUIStyle();
        m_StyleAccel.normal.background = m_texAccel_c;
        m_StyleAccel.active.background = m_texAccel_c;

        m_StyleAccel_Touch = new GUIStyle();
        m_StyleAccel_Touch.normal.background = m_texAccelTouch_c;
        m_StyleAccel_Touch.active.background = m_texAccelTouch_c;

        m_StyleAccel_Button = new GUIStyle();
        m_StyleAccel_Button.normal.background = m_texAccelButton_c;
        m_StyleAccel_Button.active.background = m_texAccelButton_c;

        m_StyleSens = new GUIStyle();
        m_StyleSens.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "control_bar_n") as Texture2D;
        m_StyleSens.active.background = AssetBundleMng.LoadAsset("GUI/Option", "control_bar_c") as Texture2D;

        m_StyleSensThumb = new GUIStyle();
        // The thumb is fixed at 64x64 to match the 64-high slider rects and extends 5 px to the
        // right through its overflow.
        m_StyleSensThumb.overflow = new RectOffset(0, 5, 0, 0);
        m_StyleSensThumb.fixedWidth = 64.0f;
        m_StyleSensThumb.fixedHeight = 64.0f;
        m_StyleSensThumb.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "control_button_n") as Texture2D;
        m_StyleSensThumb.active.background = AssetBundleMng.LoadAsset("GUI/Option", "control_button_c") as Texture2D;

        m_texCheckIcon_n = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_checkbox_n") as Texture2D;
        m_texCheckIcon_c = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_checkbox_c") as Texture2D;

        // Initial check-box look; SetVibrations then swaps normal and active to show the current
        // on/off state.
        m_StyleCheck = new GUIStyle();
        m_StyleCheck.normal.background = m_texCheckIcon_n;
        m_StyleCheck.active.background = m_texCheckIcon_c;

        // For PC.

        m_StyleControlCheckTypeA = new GUIStyle();
        // Check styles for the three control types on non-mobile platforms; SetUseTilt gives the
        // selected one the _c look.
        m_StyleControlCheckTypeA.normal.background = m_texCheckIcon_n;
        m_StyleControlCheckTypeA.active.background = m_texCheckIcon_c;
        m_StyleControlCheckTypeB = new GUIStyle();
        m_StyleControlCheckTypeB.normal.background = m_texCheckIcon_n;
        m_StyleControlCheckTypeB.active.background = m_texCheckIcon_c;
        m_StyleControlCheckTypeC = new GUIStyle();
        m_StyleControlCheckTypeC.normal.background = m_texCheckIcon_n;
        m_StyleControlCheckTypeC.active.background = m_texCheckIcon_c;
    }


    /// <summary>
    /// Used when MngGUI.GUIRatio() is true: positions come from real screen pixels with integer
    /// halving. For example, at 1280x720 the button group lands at (512,175) and the panel at
    /// (205,104). Rects are rebuilt only when Screen.width differs from the cached width.
    /// </summary>
    void ReSetGUIPosition()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;
            m_CurVerticalRes = Screen.height;

       
            m_retWindowGroup = new Rect(0, 0, m_CurHorizontalRes, m_CurVerticalRes);
            m_retButtonGroup = new Rect(m_CurHorizontalRes / 2 - 128, m_CurVerticalRes / 2 - 185, 256, 370);
            m_retMenuBase = new Rect(m_CurHorizontalRes / 2 - 435, m_CurVerticalRes / 2 - 256, 1024, 512);
        }
    }

    /// <summary>
    /// Used when GUIRatio() is false: centres on MngGUI's native resolution in floats instead of on
    /// the screen. It still rebuilds only when Screen.width changes, and it shares the cached width
    /// with ReSetGUIPosition.
    /// </summary>
    void InitGUIPostion()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;
            m_CurVerticalRes = Screen.height;


            m_retWindowGroup = new Rect(0, 0, MngGUI.m_nativeHorizontalRes, MngGUI.m_nativeVerticalRes);
            m_retButtonGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2f - 128, MngGUI.m_nativeVerticalRes / 2f - 185, 256, 370);
            m_retMenuBase = new Rect(MngGUI.m_nativeHorizontalRes / 2f - 435, MngGUI.m_nativeVerticalRes / 2f - 256, 1024, 512);
        }
    }

	/// <summary>
	/// Runs as a coroutine: it waits for the resources first, so the styles exist before SetUseTilt
	/// and SetVibrations write to them. m_bLoadDone is set last, so OnGUI draws nothing until the
	/// rects, styles and option values are all ready.
	/// </summary>
	IEnumerator Start()
    {
        yield return StartCoroutine(GUIResourcesLoad());
        m_retResume = new Rect(0, 0, 256, 64);
        m_retControl = new Rect(0, 74, 256, 64);
        m_retSound = new Rect(0, 148, 256, 64);
        m_retRetire = new Rect(0, 222, 256, 64);
        m_retRestart = new Rect(0, 296, 256, 64);

        m_retMenuBack = new Rect(760, 20, 64, 64);
        m_retMenuNameGroup = new Rect(169, 50, 512, 64);
        m_retMenuNameBase = new Rect(0, 0, 512, 64);
        m_retMenuControl = new Rect(128, 5, 256, 64);
        m_retMenuSound = new Rect(145, 5, 256, 64);
        m_retAccelName = new Rect(55, 140, 256, 32);
        m_retAccelTouchName = new Rect(307, 140, 256, 32);
        m_retAccelButton = new Rect(100, 190, 179, 89);
        m_retAccelTouchButton = new Rect(350, 190, 179, 89);
        m_retTwoButton = new Rect(585, 190, 179, 89);
        m_retTwoButtonName = new Rect(550, 140, 256, 32);
        m_retSens = new Rect(169, 355, 512, 64);
        m_retSensName = new Rect(169, 322, 512, 32);
        m_retSensData = new Rect(700, 373, 64, 32);
        m_retVibrationsName = new Rect(220, 430, 256, 32);
        m_retVibrationsButton = new Rect(495, 413, 64, 64);

        m_retControlNameTypeA = new Rect(105, 150, 128, 30);
        m_retControlNameTypeB = new Rect(360, 150, 128, 30);
        m_retControlNameTypeC = new Rect(620, 150, 128, 30);
        m_retControlInfoTypeA = new Rect(60, 190, 256, 256);
        m_retControlInfoTypeB = new Rect(315, 190, 256, 256);
        m_retControlInfoTypeC = new Rect(570, 190, 256, 256);
        m_retControlCheckButtonTypeA = new Rect(145, 385, 64, 64);
        m_retControlCheckButtonTypeB = new Rect(405, 385, 64, 64);
        m_retControlCheckButtonTypeC = new Rect(660, 385, 64, 64);

        m_retSoundMasterName = new Rect(30, 162, 128, 32);
        m_retSoundMusicName = new Rect(30, 252, 128, 32);
        m_retSoundSFXName = new Rect(30, 345, 128, 32);
        m_retSoundMaster = new Rect(169, 146, 512, 64);
        m_retSoundMusic = new Rect(169, 236, 512, 64);
        m_retSoundSFX = new Rect(169, 326, 512, 64);
        m_retSoundMasterData = new Rect(705, 162, 64, 32);
        m_retSoundMusicData = new Rect(705, 252, 64, 32);
        m_retSoundSFXData = new Rect(705, 345, 64, 32);

        m_retMyMusicGroup = new Rect(169, 400, 512, 64);
        m_retMenuMyMusic = new Rect(110, 5, 512, 64);

        // The stored 0..1 options are converted to the 0..100 range of the sliders.
        m_fSens = DataMng.m_GameOption.m_OptionData.ControlValue * 100f;
        m_fMaster = DataMng.m_GameOption.m_OptionData.MasterVolume * 100f;
        m_fMusic = DataMng.m_GameOption.m_OptionData.BGMVolume * 100f;
        m_fSFX = DataMng.m_GameOption.m_OptionData.SFXVolume * 100f;

        m_iWindowID = GetInstanceID();
        // In MODE_BACK the game type is not read, so m_bMulti keeps its default of true.
        if (ClientMain.PLAYMODE != PLAY_MODE.MODE_BACK)
        {
            if (PlayMng.GetGameType() == _GameType_.GAMETYPE_MULTI)
                m_bMulti = true;
            else
                m_bMulti = false;
        }

        // Applies the saved handle type and vibration flag to the styles; both calls also write
        // the same values back into the option data.
        SetUseTilt((Handle_Type)DataMng.m_GameOption.m_OptionData.HandleType);
        SetVibrations(DataMng.m_GameOption.m_OptionData.Vibrations);


        if (m_iPhoneGen == 6 || m_iPhoneGen == 7 || m_iPhoneGen == 9) m_bVibrationsMode = false;

        // Last step; OnGUI returns early until this is true.
        m_bLoadDone = true;
    }


    /// <summary>
    /// Escape counts only if it goes down while the overlay is visible and then comes up. Each
    /// press-release steps back once: from a sub-screen to Menu, then from Menu to hidden.
    /// </summary>
    void Update()
    {
        if (m_bDraw)
        {            
            if (m_bEseKey)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    m_bEseKey = false;
                    ExitPauseOption();
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    m_bEseKey = true;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the layout before drawing, so a change in screen width is applied on the same
    /// pass.
    /// </summary>
    void OnGUI()
    {
        if (!m_bLoadDone)
            return;
        if (m_bDraw == true)
        {
            if (MngGUI.GUIRatio())
            {
                ReSetGUIPosition();
            }
            else
            {
                InitGUIPostion();
            }

            // In MODE_BACK the layout is still refreshed but no window is drawn, even though
            // m_bDraw stays true.
            if (ClientMain.PLAYMODE == PLAY_MODE.MODE_BACK)
                return;
                            
            // Full-screen window with the blackbase background; DrawPause draws its contents.
            GUI.Window(m_iWindowID, m_retWindowGroup, DrawPause, string.Empty, m_StyleWindow);
        }
    }

    /// <summary>
    /// Draws only the screen selected by m_eMenu; the buttons on each screen change m_eMenu, and
    /// the switch takes effect on the next GUI pass.
    /// </summary>
    void DrawPause(int windowID)
    {
        switch (m_eMenu)
        {
            case PauseMenu.Menu:
                {
                    DrawPauseMenu();
                    break;
                }
            case PauseMenu.Control:
                {
                    DrawControlMobile();
                    break;
                }
            case PauseMenu.Sound:
                {
                    DrawSound();
                    break;
                }
        }
        
    }

    void SetDrawMenuType(PauseMenu eMenu)
    {             
        m_eMenu = eMenu;
    }

    /// <summary>
    /// At the root, pushes the handle settings to PlayGUI and then hides through SetDraw, which
    /// unpauses and saves. On a sub-screen it only returns to Menu, without calling PlayGUI.
    /// </summary>
    void ExitPauseOption()
    {
        if (m_eMenu == PauseMenu.Menu)
        {
            SetHandleOption();
            SetDraw(false);
        }
        else
        {
            SetDrawMenuType(PauseMenu.Menu);
        }
    }
    
    /// <summary>
    /// Button rects are relative to m_retButtonGroup. Resume uses the same path as an Escape
    /// release at the root.
    /// </summary>
    void DrawPauseMenu()
    {
        GUI.BeginGroup(m_retButtonGroup);

        if (GUI.Button(m_retResume, "Resume", m_StylePauseButton))
        {
            ExitPauseOption();
        }
        if (GUI.Button(m_retControl, "Control", m_StylePauseButton))
        {
            SetDrawMenuType(PauseMenu.Control);
        }
        if (GUI.Button(m_retSound, "Sound", m_StylePauseButton))
        {
            SetDrawMenuType(PauseMenu.Sound);
        }
        // Disables only the buttons after this point; GUI.enabled is set back to true before
        // EndGroup so later GUI stays active.
        if (m_bMulti == true)
            GUI.enabled = false;
        if (GUI.Button(m_retRetire, "Retire", m_StylePauseButton))
        {
            // Unpauses before asking the game scene to retire; if no SceneGame is found, only the
            // unpause happens.
            ClientMain.UnPauseClient();
            SceneGame scene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
            if (scene != null)
                scene.SetRetire();
        }
        if (GUI.Button(m_retRestart, "Restart", m_StylePauseButton))
        {
            ClientMain.UnPauseClient();
            SceneGame scene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
            if (scene != null)
                scene.SetReStart();
        }

        GUI.enabled = true;

        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the panel background outside the group, then draws everything else inside it with
    /// panel-relative rects. The three control buttons keep no state of their own; the selected
    /// type shows only through the backgrounds SetUseTilt assigns.
    /// </summary>
    void DrawControlMobile()
    {
        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);

        GUI.BeginGroup(m_retMenuBase);

        GUI.BeginGroup(m_retMenuNameGroup);
        GUI.DrawTexture(m_retMenuNameBase, m_texMenuNameBase);
        GUI.DrawTexture(m_retMenuControl, m_texMenuControlName);
        GUI.EndGroup();

        GUI.Label(m_retAccelName, "Accelerometer", m_StyleNormalText);
        if (GUI.Button(m_retAccelButton, string.Empty, m_StyleAccel))
        {
            SoundGUI.PlayEffect("ButtonClick");
            SetUseTilt(Handle_Type.AType);
        }

        GUI.Label(m_retAccelTouchName, "Touch Wheel", m_StyleNormalText);
        if (GUI.Button(m_retAccelTouchButton, string.Empty, m_StyleAccel_Touch))
        {
            SoundGUI.PlayEffect("ButtonClick");
            SetUseTilt(Handle_Type.BType);
        }

        GUI.Label(m_retTwoButtonName, "Touch Button", m_StyleNormalText);
        if (GUI.Button(m_retTwoButton, string.Empty, m_StyleAccel_Button))
        {
            SoundGUI.PlayEffect("ButtonClick");
            SetUseTilt(Handle_Type.CType);
        }
        
        GUI.Label(m_retSensName, "Control Sensitivity", m_StyleNormalText);
        // The slider value is written into the option data on every draw, not only when it
        // changes. For example, 42.7 stores ControlValue 0.427 and the label shows 42, because the
        // cast truncates.
        m_fSens = GUI.HorizontalSlider(m_retSens, m_fSens, 0.0f, 100.0f, m_StyleSens, m_StyleSensThumb);
        DataMng.m_GameOption.m_OptionData.ControlValue = m_fSens * 0.01f;
        GUI.Label(m_retSensData, ((int)m_fSens).ToString(), m_StyleNormalText);


        // Disables the vibrations label and toggle when m_bVibrationsMode is false; GUI.enabled is
        // restored right after.
        if(m_bVibrationsMode == false) GUI.enabled = false;
        GUI.Label(m_retVibrationsName, "Vibrations", m_StyleNormalText);
        if (GUI.Button(m_retVibrationsButton, string.Empty, m_StyleCheck))
        {
            SetVibrations(!m_bVibrations);
        }
        GUI.enabled = true;

        // Returns to the root without calling SetHandleOption; PlayGUI is updated only when the
        // overlay closes through ExitPauseOption.
        if (GUI.Button(m_retMenuBack, string.Empty, m_StyleExitButton))
        {
            SetDrawMenuType(PauseMenu.Menu);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Same panel layout as the control screen. Each slider is applied as soon as it is drawn, so
    /// changes are heard while the overlay is still open.
    /// </summary>
    void DrawSound()
    {
        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);

        GUI.BeginGroup(m_retMenuBase);

        GUI.BeginGroup(m_retMenuNameGroup);
        GUI.DrawTexture(m_retMenuNameBase, m_texMenuNameBase);
        GUI.DrawTexture(m_retMenuSound, m_texMenuSoundName);
        GUI.EndGroup();
        
        GUI.Label(m_retSoundMasterName, "Master", m_StyleNormalText);
        m_fMaster = GUI.HorizontalSlider(m_retSoundMaster, m_fMaster, 0.0f, 100.0f, m_StyleSens, m_StyleSensThumb);
        DataMng.m_GameOption.m_OptionData.MasterVolume = m_fMaster * 0.01f;
        // The master volume goes straight to AudioListener.volume, which scales all audio, using
        // the same 0..1 value that is saved.
        AudioListener.volume = DataMng.m_GameOption.m_OptionData.MasterVolume;
        GUI.Label(m_retSoundMasterData, ((int)m_fMaster).ToString(), m_StyleNormalText);

        GUI.Label(m_retSoundMusicName, "Music", m_StyleNormalText);
        m_fMusic = GUI.HorizontalSlider(m_retSoundMusic, m_fMusic, 0.0f, 100.0f, m_StyleSens, m_StyleSensThumb);
        DataMng.m_GameOption.m_OptionData.BGMVolume = m_fMusic * 0.01f;
        // Music volume is passed to SoundGUI as well as stored in the option data.
        SoundGUI.SetBGMvolume(DataMng.m_GameOption.m_OptionData.BGMVolume);
        GUI.Label(m_retSoundMusicData, ((int)m_fMusic).ToString(), m_StyleNormalText);

        // The SFX row is drawn disabled, so the slider cannot be moved, but its current value is
        // still written back to SFXVolume on every draw.
        GUI.enabled = false;
        GUI.Label(m_retSoundSFXName, "SFX", m_StyleNormalText);
        m_fSFX = GUI.HorizontalSlider(m_retSoundSFX, m_fSFX, 0.0f, 100.0f, m_StyleSens, m_StyleSensThumb);
        DataMng.m_GameOption.m_OptionData.SFXVolume = m_fSFX * 0.01f;
        GUI.Label(m_retSoundSFXData, ((int)m_fSFX).ToString(), m_StyleNormalText);
        GUI.enabled = true;

        if (GUI.Button(m_retMenuBack, string.Empty, m_StyleExitButton))
        {
            SetDrawMenuType(PauseMenu.Menu);
        }

        GUI.EndGroup();
    }

    // Tilt
    void SetUseTilt(Handle_Type eHandleType)
    {
        // Stores the type and mirrors it into the option data as an int. On mobile the selected
        // type gets the _n texture and the others get _c; for example, AType leaves only the
        // accelerometer at _n. Elsewhere all three check styles are reset first, and then only the
        // selected one gets the _c look.
        m_eHandleType = eHandleType;
        DataMng.m_GameOption.m_OptionData.HandleType = (int)m_eHandleType;
        
        if (MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE)
        {
            switch (m_eHandleType)
            {
                case Handle_Type.BType:
                    m_StyleAccel.normal.background = m_texAccel_c;
                    m_StyleAccel_Touch.normal.background = m_texAccelTouch_n;
                    m_StyleAccel_Button.normal.background = m_texAccelButton_c;
                    break;
                case Handle_Type.AType:
                    m_StyleAccel.normal.background = m_texAccel_n;
                    m_StyleAccel_Touch.normal.background = m_texAccelTouch_c;
                    m_StyleAccel_Button.normal.background = m_texAccelButton_c;
                    break;
                case Handle_Type.CType:
                    m_StyleAccel.normal.background = m_texAccel_c;
                    m_StyleAccel_Touch.normal.background = m_texAccelTouch_c;
                    m_StyleAccel_Button.normal.background = m_texAccelButton_n;
                    break;
            }
        }
        else
        {
            m_StyleControlCheckTypeA.normal.background = m_texCheckIcon_n;
            m_StyleControlCheckTypeA.active.background = m_texCheckIcon_c;
            m_StyleControlCheckTypeB.normal.background = m_texCheckIcon_n;
            m_StyleControlCheckTypeB.active.background = m_texCheckIcon_c;
            m_StyleControlCheckTypeC.normal.background = m_texCheckIcon_n;
            m_StyleControlCheckTypeC.active.background = m_texCheckIcon_c;

            switch (m_eHandleType)
            {
                case Handle_Type.BType:
                    m_StyleControlCheckTypeB.normal.background = m_texCheckIcon_c;
                    break;
                case Handle_Type.AType:
                    m_StyleControlCheckTypeA.normal.background = m_texCheckIcon_c;
                    break;
                case Handle_Type.CType:
                    m_StyleControlCheckTypeC.normal.background = m_texCheckIcon_c;
                    break;
            }
        }
    }

    /// <summary>
    /// Stores the flag in the field and the option data. When it is on, normal shows the _c icon
    /// and active shows _n; when it is off, the two are swapped, so pressing always previews the
    /// other state.
    /// </summary>
    void SetVibrations(bool bType)
    {
        m_bVibrations = bType;
        DataMng.m_GameOption.m_OptionData.Vibrations = m_bVibrations;
        if (m_bVibrations == true)
        {
            m_StyleCheck.normal.background = m_texCheckIcon_c;
            m_StyleCheck.active.background = m_texCheckIcon_n;
        }
        else
        {
            m_StyleCheck.normal.background = m_texCheckIcon_n;
            m_StyleCheck.active.background = m_texCheckIcon_c;
        }
    }
    /// <summary>
    /// Finds PlayGUI through Util.FindComponent and passes it the handle type and sensitivity read
    /// from the option data, which SetUseTilt and the slider keep in step with the fields.
    /// </summary>
    void SetHandleOption()
    {
        PlayGUI gui;
        gui = Util.FindComponent("PlayGUI", typeof(PlayGUI)) as PlayGUI;
        gui.SetHandleOption((Handle_Type)DataMng.m_GameOption.m_OptionData.HandleType, DataMng.m_GameOption.m_OptionData.ControlValue);
    }
    /// <summary>
    /// Public entry for showing and hiding. In multiplayer only visibility changes and the game
    /// keeps running. Hiding saves the options in every mode, and m_eMenu is not reset, so the next
    /// show opens whichever screen was last selected.
    /// </summary>
    public void SetDraw(bool bDraw)
    {
        m_bDraw = bDraw;

        if (bDraw == true)
        {
            if (m_bMulti == false)
            {
                ClientMain.PauseClient();
                SceneGame scene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
                if (scene != null)
                {
                    scene.PauseCarSound();
                }
            }
        }
        else
        {
            if (m_bMulti == false)
            {
                ClientMain.UnPauseClient();
                SceneGame scene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
                if (scene != null)
                    scene.ResumeCarSound();
            }
            // Saves the option data changed by the sliders and toggles while the overlay was open.
            DataMng.m_GameOption.WriteOption();
        }
    }
}
