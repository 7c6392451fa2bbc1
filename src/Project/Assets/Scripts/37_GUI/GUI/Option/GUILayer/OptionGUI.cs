/*
 * Drives the options screen drawn with Unity's immediate-mode GUI. It has a main menu leading to
 * control, sound, language and information pages, plus a scrolling credits page reached from
 * information. Start first runs GUIResourcesLoad to pull textures and build GUIStyles from four
 * asset bundles, then sets the fixed layout rectangles and copies saved values from
 * DataMng.m_GameOption.m_OptionData into the sliders and toggles; only after that does it set
 * m_bLoadDone so OnGUI begins drawing. Each OnGUI call rebuilds the screen-dependent rectangles if
 * the width changed, draws the back button, and dispatches on m_eOtionType to one Draw method,
 * which writes changed values straight back into the shared option data. Update and CheckSlide
 * share the credits scroll state: Update auto-scrolls the credits and CheckSlide drags them with
 * the mouse.
 */
using System.Collections;
using UnityEngine;

public class OptionGUI : MonoBehaviour
{
    /// <summary>
    /// Values of the page state m_eOtionType; Main is the page shown when the screen opens.
    /// </summary>
    public enum OptionType
    {
        Main = 0,
        Control,
        Sound,
        Language,
        Information,
        Credits,
    }

    /// <summary>
    /// Pairs a language value with its display name; the nine entries are filled in
    /// GUIResourcesLoad and indexed in step with m_retLanguageButton.
    /// </summary>
    struct LanguageButtonMenu
    {
        public _LANGUAGETYPE_ eType;
        public string Name;
    }

    // BASE ================

    int m_CurHorizontalRes = 0;
    /// <summary>
    /// m_CurHorizontalRes above holds the screen width the layout was last built for, and its start
    /// value of 0 makes the first OnGUI call build it. This flag stays false until Start has
    /// finished loading and layout, and OnGUI draws nothing before then, so no style or rectangle
    /// is read while still unset.
    /// </summary>
    bool m_bLoadDone = false;

    /// <summary>
    /// Second gate in OnGUI; while false nothing is drawn and no input is handled.
    /// </summary>
    bool m_bDraw = true;

    /// <summary>
    /// Rectangles set in ReSetGUIPosition or InitGUIPostion are in screen space; those set in Start
    /// are relative to the GUI group they are drawn inside.
    /// </summary>
    public Rect m_retSceneName;

    public Rect m_retBasePlaneGroup;
    public Rect m_retBackButton;
    public Rect m_retBase;

    public Rect m_retControlGroup;
    public Rect m_retSoundGroup;
    public Rect m_retLanguageGroup;
    public Rect m_retInformationGroup;
    public Rect m_retMyMusicGroup;
    public Rect m_retCreditsButtonGroup;

    public Rect m_retMenuNameGroup;

    public Rect m_retMenuBase;
    public Rect m_retMenuControl;
    public Rect m_retMenuSound;
    public Rect m_retMenuLanguage;
    public Rect m_retMenuInformation;
    public Rect m_retMenuMyMusic;
    public Rect m_retMenuCredits;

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

    public Rect m_retControlOptionKey;

    public Rect m_retSoundMasterName;
    public Rect m_retSoundMusicName;
    public Rect m_retSoundSFXName;

    public Rect m_retSoundMaster;
    public Rect m_retSoundMusic;
    public Rect m_retSoundSFX;

    public Rect m_retSoundMasterData;
    public Rect m_retSoundMusicData;
    public Rect m_retSoundSFXData;

    /// <summary>
    /// Nine slots, one per m_eLanguageButtonMenu entry at the same index.
    /// </summary>
    public Rect[] m_retLanguageButton;

    public Rect m_retInformation;
    public Rect m_retCreditsMainGroup;
    public Rect m_retCreditsNameGroup;
    /// <summary>
    /// Clipping window for the scrolling credits, 64 pixels below the top of m_retCreditsMainGroup
    /// to leave room for the title.
    /// </summary>
    public Rect m_retCreditsView;
    /// <summary>
    /// Only its y changes after Start: it is the scroll offset of the 1024-pixel-tall credits strip
    /// inside m_retCreditsView.
    /// </summary>
    public Rect m_retCreditsMoveGroup;

    Texture2D m_texOption;
    Texture2D m_texBase;

    Texture2D m_texMenuBase;

    /// <summary>
    /// Texture pairs for the three handle buttons; SetHandleType picks which of each pair is the
    /// normal background.
    /// </summary>
    Texture2D m_texAccel_n;
    Texture2D m_texAccel_c;

    Texture2D m_texAccelTouch_n;
    Texture2D m_texAccelTouch_c;

    Texture2D m_texAccelButton_n;
    Texture2D m_texAccelButton_c;

    /// <summary>
    /// Shared by the vibration check style; SetVibrations swaps the two between normal and active.
    /// </summary>
    Texture2D m_texCheckIcon_n;
    Texture2D m_texCheckIcon_c;

    GUIStyle m_StyleCheck;
    GUIStyle m_StyleControlCheckTypeA;
    GUIStyle m_StyleControlCheckTypeB;
    GUIStyle m_StyleControlCheckTypeC;

    GUIStyle m_StyleNormalText;
    GUIStyle m_StyleControl;
    GUIStyle m_StyleSound;
    GUIStyle m_StyleLanguage;
    GUIStyle m_StyleInformation;
    GUIStyle m_StyleCredits;

    GUIStyle m_StyleLanguage_n;
    GUIStyle m_StyleLanguage_c;

    GUIStyle m_StyleBackButton;

    GUIStyle m_StyleAccel;
    GUIStyle m_StyleAccel_Touch;
    GUIStyle m_StyleAccel_Button;

    GUIStyle m_StyleSens;

    GUIStyle m_StyleSensThumb;

    /// <summary>
    /// Overwritten in Start from saved option data, so this initializer only matters before loading
    /// ends.
    /// </summary>
    Handle_Type m_eHandleType = Handle_Type.BType;

    // 컨트롤.

    float m_fSens = 50;

    /// <summary>
    /// Slider values here and in m_fSens are on a 0 to 100 scale; the option data stores them
    /// divided by 100.
    /// </summary>
    float m_fMaster = 100;
    float m_fMusic = 100;
    float m_fSFX = 100;

    /// <summary>
    /// Current page; it changes only through ChangeOptionType.
    /// </summary>
    OptionType m_eOtionType = OptionType.Main;

    string m_strInformation = string.Empty;

    string m_strAccelName = string.Empty;
    string m_strAccelTouchName = string.Empty;
    string m_strTwoButtonName = string.Empty;

    string m_strSensName = string.Empty;

    string m_strVibrationsName = string.Empty;

    /// <summary>
    /// Mirrors the Vibrations flag in the option data; SetVibrations keeps both and the check style
    /// in step.
    /// </summary>
    bool m_bVibrations = false;

    //========================
    public Rect m_retCredits1;
    /// <summary>
    /// m_retCredits1 above and this rect stack the two 512-pixel credit images into one 1024-pixel
    /// column, matching m_retCreditsMoveGroup's height.
    /// </summary>
    public Rect m_retCredits2;

    Texture2D m_texCredits1;
    Texture2D m_texCredits2;

    GUIStyle m_StyleColorText;
    GUIStyle m_StyleColorText30;

    /// <summary>
    /// Time accumulated toward the next auto-scroll step in Update.
    /// </summary>
    float m_fMoveTime = 0f;

    /// <summary>
    /// Scroll offset the credits start from: the view height, so the strip begins below the visible
    /// window.
    /// </summary>
    float m_fStartPosY = 0f;

    /// <summary>
    /// Mouse y at MouseDown, relative to the credits main group. A value of 0 means no drag is in
    /// progress, so a press exactly at y 0 starts no drag.
    /// </summary>
    float m_fStartMousePos = 0f;

    /// <summary>
    /// Mouse y at the last drag step; each step moves the credits by the distance since then.
    /// </summary>
    float m_fCurMousePos = 0f;

    /// <summary>
    /// Auto-scroll switch. It is cleared when the user presses the mouse or the strip reaches its
    /// lowest offset, and no code in this class sets it back.
    /// </summary>
    bool m_bMoveCredits = true;

    /// <summary>
    /// Read once near the end of Start, where the values 6, 7 and 9 turn vibration support off, so
    /// it must be set before Start finishes, for example in the Inspector.
    /// </summary>
    public int m_iPhoneGen = 0;

    /// <summary>
    /// When false, the vibration label and check button are drawn disabled.
    /// </summary>
    public bool m_bVibrationsMode = true;

    /// <summary>
    /// Copied from ClientMain.LANGUAGETYPE at load; the language page compares against
    /// ClientMain.LANGUAGETYPE directly instead.
    /// </summary>
    _LANGUAGETYPE_ m_eLType;

    LanguageButtonMenu[] m_eLanguageButtonMenu;

    void Awake()
    {
    }

    void OnDestroy()
    {
        // Releases the four bundles GUIResourcesLoad opens; keep the two lists matching.
        AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Home.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Option.unity3d");
    }

    /// <summary>
    /// Loads the four bundles one after another, each awaited through a nested coroutine, before
    /// any asset is fetched from them. Textures are cast with as, so a missing or wrong-typed asset
    /// leaves a null texture here rather than throwing. Normal and active backgrounds give each
    /// button its idle and pressed look.
    /// </summary>
    IEnumerator GUIResourcesLoad()
    {
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Home.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Option.unity3d"));

        m_texOption = AssetBundleMng.LoadAsset("GUI/Home", "menu_option_n") as Texture2D;
        m_texBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;

        m_texMenuBase = AssetBundleMng.LoadAsset("GUI/Option", "option_menubase") as Texture2D;

        // Plain white centered text used for most labels.
        m_StyleNormalText = new GUIStyle();
        m_StyleNormalText.font = MngGUI.GetFont(30);
        m_StyleNormalText.normal.textColor = Color.white;
        m_StyleNormalText.alignment = TextAnchor.MiddleCenter;

        m_StyleControl = new GUIStyle();
        m_StyleControl.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_control_n") as Texture2D;
        m_StyleControl.active.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_control_c") as Texture2D;

        m_StyleSound = new GUIStyle();
        m_StyleSound.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_sound_n") as Texture2D;
        m_StyleSound.active.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_sound_c") as Texture2D;

        m_StyleLanguage = new GUIStyle();
        m_StyleLanguage.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_language_n") as Texture2D;
        m_StyleLanguage.active.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_language_c") as Texture2D;

        m_StyleInformation = new GUIStyle();
        m_StyleInformation.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_information_n") as Texture2D;
        m_StyleInformation.active.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_information_c") as Texture2D;

        m_StyleCredits = new GUIStyle();
        m_StyleCredits.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_credits_n") as Texture2D;
        m_StyleCredits.active.background = AssetBundleMng.LoadAsset("GUI/Option", "menu_credits_c") as Texture2D;

        // Idle language button, whose pressed state shows the selected texture. m_StyleLanguage_c
        // below uses the selected texture for both states and marks the current language.
        m_StyleLanguage_n = new GUIStyle();
        m_StyleLanguage_n.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "language_base_n") as Texture2D;
        m_StyleLanguage_n.active.background = AssetBundleMng.LoadAsset("GUI/Option", "language_base_c") as Texture2D;
        m_StyleLanguage_n.font = MngGUI.GetFont(24);
        m_StyleLanguage_n.normal.textColor = Color.white;
        m_StyleLanguage_n.active.textColor = Color.white;
        m_StyleLanguage_n.alignment = TextAnchor.MiddleCenter;

        m_StyleLanguage_c = new GUIStyle();
        m_StyleLanguage_c.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "language_base_c") as Texture2D;
        m_StyleLanguage_c.active.background = AssetBundleMng.LoadAsset("GUI/Option", "language_base_c") as Texture2D;
        m_StyleLanguage_c.font = MngGUI.GetFont(24);
        m_StyleLanguage_c.normal.textColor = Color.white;
        m_StyleLanguage_c.active.textColor = Color.white;
        m_StyleLanguage_c.alignment = TextAnchor.MiddleCenter;

        m_StyleBackButton = new GUIStyle();
        m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
        m_StyleBackButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;

        m_texCheckIcon_n = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_checkbox_n") as Texture2D;
        m_texCheckIcon_c = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_checkbox_c") as Texture2D;

        // Vibration toggle; SetVibrations later rewrites its backgrounds to show the saved state.
        // The TypeA to TypeC styles share the same two textures.
        m_StyleCheck = new GUIStyle();
        m_StyleCheck.normal.background = m_texCheckIcon_n;
        m_StyleCheck.active.background = m_texCheckIcon_c;

        m_StyleControlCheckTypeA = new GUIStyle();
        m_StyleControlCheckTypeA.normal.background = m_texCheckIcon_n;
        m_StyleControlCheckTypeA.active.background = m_texCheckIcon_c;

        m_StyleControlCheckTypeB = new GUIStyle();
        m_StyleControlCheckTypeB.normal.background = m_texCheckIcon_n;
        m_StyleControlCheckTypeB.active.background = m_texCheckIcon_c;

        m_StyleControlCheckTypeC = new GUIStyle();
        m_StyleControlCheckTypeC.normal.background = m_texCheckIcon_n;
        m_StyleControlCheckTypeC.active.background = m_texCheckIcon_c;

        m_texAccel_n = AssetBundleMng.LoadAsset("GUI/Option", "control_accel_n") as Texture2D;
        m_texAccel_c = AssetBundleMng.LoadAsset("GUI/Option", "control_accel_c") as Texture2D;

        m_texAccelTouch_n = AssetBundleMng.LoadAsset("GUI/Option", "control_touch_n") as Texture2D;
        m_texAccelTouch_c = AssetBundleMng.LoadAsset("GUI/Option", "control_touch_c") as Texture2D;

        m_texAccelButton_n = AssetBundleMng.LoadAsset("GUI/Option", "control_touchbutton_n") as Texture2D;
        m_texAccelButton_c = AssetBundleMng.LoadAsset("GUI/Option", "control_touchbutton_c") as Texture2D;

        // These three start with the _c texture in both states; SetHandleType switches the chosen
        // one's normal background to _n.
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

        // Slider thumb fixed at 64 by 64, shared by the control and sound sliders.
        m_StyleSensThumb = new GUIStyle();
        m_StyleSensThumb.overflow = new RectOffset(0, 5, 0, 0);
        m_StyleSensThumb.fixedWidth = 64;
        m_StyleSensThumb.fixedHeight = 64;
        m_StyleSensThumb.normal.background = AssetBundleMng.LoadAsset("GUI/Option", "control_button_n") as Texture2D;
        m_StyleSensThumb.active.background = AssetBundleMng.LoadAsset("GUI/Option", "control_button_c") as Texture2D;

        m_StyleColorText = new GUIStyle();

        m_StyleColorText.font = MngGUI.GetFont(24);
        // Orange text in 24 and 30 point variants; the 24 point one draws the information page
        // text with word wrap.
        m_StyleColorText.normal.textColor = new Color(1.0f, 0.6823f, 0f);
        m_StyleColorText.alignment = TextAnchor.MiddleCenter;
        m_StyleColorText.wordWrap = true;

        m_StyleColorText30 = new GUIStyle();

        m_StyleColorText30.font = MngGUI.GetFont(30);
        m_StyleColorText30.normal.textColor = new Color(1.0f, 0.6823f, 0f);
        m_StyleColorText30.alignment = TextAnchor.MiddleCenter;
        m_StyleColorText30.wordWrap = true;

        m_texCredits1 = AssetBundleMng.LoadAsset("GUI/Common", "Credits/credit01") as Texture2D;
        m_texCredits2 = AssetBundleMng.LoadAsset("GUI/Common", "Credits/credit02") as Texture2D;

        m_eLType = ClientMain.LANGUAGETYPE;

        // Index order here sets button placement: entries 0 to 4 fill the left column of
        // m_retLanguageButton and 5 to 8 the right. Names are read only here, so they keep the
        // strings from load time even after the language changes.
        m_eLanguageButtonMenu = new LanguageButtonMenu[9];

        m_eLanguageButtonMenu[0].eType = _LANGUAGETYPE_.en;
        m_eLanguageButtonMenu[0].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_EN");

        m_eLanguageButtonMenu[1].eType = _LANGUAGETYPE_.fr;
        m_eLanguageButtonMenu[1].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_FR");

        m_eLanguageButtonMenu[2].eType = _LANGUAGETYPE_.de;
        m_eLanguageButtonMenu[2].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_DE");

        m_eLanguageButtonMenu[3].eType = _LANGUAGETYPE_.es;
        m_eLanguageButtonMenu[3].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_ES");

        m_eLanguageButtonMenu[4].eType = _LANGUAGETYPE_.it;
        m_eLanguageButtonMenu[4].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_IT");

        m_eLanguageButtonMenu[5].eType = _LANGUAGETYPE_.ru;
        m_eLanguageButtonMenu[5].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_RU");

        m_eLanguageButtonMenu[6].eType = _LANGUAGETYPE_.kr;
        m_eLanguageButtonMenu[6].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_KR");

        m_eLanguageButtonMenu[7].eType = _LANGUAGETYPE_.jp;
        m_eLanguageButtonMenu[7].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_JP");

        m_eLanguageButtonMenu[8].eType = _LANGUAGETYPE_.cn;
        m_eLanguageButtonMenu[8].Name = DataMng.m_StringTable.GetMsgString("GUI_OPTION_LANGUAGE_MENU_CN");


    }

    /// <summary>
    /// Screen-size layout used when MngGUI.GUIRatio() is true. It runs only when Screen.width
    /// differs from the stored width, so a height-only change keeps the old layout. On a 1280 by
    /// 720 screen the credits group sits at (240, 60) and is 660 tall, the view is 596 tall, and
    /// the credits start at offset 596.
    /// </summary>
    void ReSetGUIPosition()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;

            m_retSceneName = new Rect(Screen.width / 2 - 128, 10, 256, 64);
            m_retBasePlaneGroup = new Rect(Screen.width / 2 - 425, Screen.height / 2 - 236, 1024, 512);

            m_retCreditsMainGroup = new Rect(Screen.width / 2 - 400, Screen.height / 2 - 300, 800, Screen.height - (Screen.height / 2 - 300));
            m_retCreditsView = new Rect(0, 64, 800, m_retCreditsMainGroup.height - 64);

            m_fStartPosY = m_retCreditsView.height;

            // Rebuilding the layout also puts the credits back at their start offset.
            m_retCreditsMoveGroup.y = m_fStartPosY;
        }
    }

    /// <summary>
    /// Same layout as ReSetGUIPosition but sized from MngGUI's native resolution instead of the
    /// screen. It shares m_CurHorizontalRes with ReSetGUIPosition, so switching between the two
    /// modes at an unchanged screen width rebuilds nothing.
    /// </summary>
    void InitGUIPostion()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;

            m_retSceneName = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 128, 10, 256, 64);
            m_retBasePlaneGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 425, MngGUI.m_nativeVerticalRes / 2 - 236, 1024, 512);

            m_retCreditsMainGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 400, MngGUI.m_nativeVerticalRes / 2 - 300, 800, MngGUI.m_nativeVerticalRes - (MngGUI.m_nativeVerticalRes / 2 - 300));
            m_retCreditsView = new Rect(0, 64, 800, m_retCreditsMainGroup.height - 64);

            m_fStartPosY = m_retCreditsView.height;

            m_retCreditsMoveGroup.y = m_fStartPosY;
        }
    }

    /// <summary>
    /// Unity runs Start as a coroutine, so everything after the first yield waits for all assets.
    /// m_bLoadDone is set last, so OnGUI never sees a half-built layout.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(GUIResourcesLoad());

        // Apart from the back button, which OnGUI draws outside any group, these rectangles are
        // relative to the group they are drawn in.
        m_retBase = new Rect(0, 0, 1024, 512);
        m_retBackButton = new Rect(0, 0, 128, 64);

        m_retControlGroup = new Rect(169, 70, 512, 64);
        m_retSoundGroup = new Rect(169, 170, 512, 64);
        m_retLanguageGroup = new Rect(169, 265, 512, 64);
        m_retInformationGroup = new Rect(169, 360, 512, 64);
        m_retMyMusicGroup = new Rect(169, 400, 512, 64);
        m_retCreditsButtonGroup = new Rect(169, 400, 512, 64);


        m_retMenuNameGroup = new Rect(169, 50, 512, 64);

        m_retMenuBase = new Rect(0, 0, 512, 64);
        m_retMenuControl = new Rect(128, 5, 256, 64);
        m_retMenuSound = new Rect(145, 5, 256, 64);
        m_retMenuLanguage = new Rect(105, 5, 512, 64);
        m_retMenuInformation = new Rect(80, 5, 512, 64);
        m_retMenuMyMusic = new Rect(110, 5, 512, 64);
        m_retMenuCredits = new Rect(128, 5, 256, 64);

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

        m_retLanguageButton = new Rect[9];

        m_retLanguageButton[0] = new Rect(120, 135, 256, 50);
        m_retLanguageButton[1] = new Rect(120, 200, 256, 50);
        m_retLanguageButton[2] = new Rect(120, 265, 256, 50);
        m_retLanguageButton[3] = new Rect(120, 330, 256, 50);
        m_retLanguageButton[4] = new Rect(120, 395, 256, 50);
        m_retLanguageButton[5] = new Rect(485, 135, 256, 50);
        m_retLanguageButton[6] = new Rect(485, 200, 256, 50);
        m_retLanguageButton[7] = new Rect(485, 265, 256, 50);
        m_retLanguageButton[8] = new Rect(485, 330, 256, 50);



        m_retControlNameTypeA = new Rect(105, 200, 128, 30);
        m_retControlNameTypeB = new Rect(360, 200, 128, 30);
        m_retControlNameTypeC = new Rect(620, 200, 128, 30);

        m_retControlInfoTypeA = new Rect(60, 235, 256, 256);
        m_retControlInfoTypeB = new Rect(315, 235, 256, 256);
        m_retControlInfoTypeC = new Rect(570, 235, 256, 256);

        m_retControlCheckButtonTypeA = new Rect(145, 425, 64, 64);
        m_retControlCheckButtonTypeB = new Rect(400, 425, 64, 64);
        m_retControlCheckButtonTypeC = new Rect(660, 425, 64, 64);

        m_retControlOptionKey = new Rect(200, 125, 512, 64);

        m_retSoundMasterName = new Rect(30, 162, 128, 32);
        m_retSoundMusicName = new Rect(30, 252, 128, 32);
        m_retSoundSFXName = new Rect(30, 345, 128, 32);

        m_retSoundMaster = new Rect(169, 146, 512, 64);
        m_retSoundMusic = new Rect(169, 236, 512, 64);
        m_retSoundSFX = new Rect(169, 326, 512, 64);

        m_retSoundMasterData = new Rect(705, 162, 64, 32);
        m_retSoundMusicData = new Rect(705, 252, 64, 32);
        m_retSoundSFXData = new Rect(705, 345, 64, 32);

        m_retInformation = new Rect(75, 125, 700, 260);

        m_retCreditsNameGroup = new Rect(144, 0, 512, 64);
        // Height 1024 equals the two stacked credit images, and MoveCredits derives its scroll
        // limits from it. Its y is set again on the first OnGUI layout pass.
        m_retCreditsMoveGroup = new Rect(0, 0, 800, 1024);

        m_retCredits1 = new Rect(151, 0, 512, 512);
        m_retCredits2 = new Rect(151, 512, 512, 512);

        // Saved values are 0 to 1, and scaling by 100 gives slider positions, so 0.75 becomes 75.
        m_fSens = DataMng.m_GameOption.m_OptionData.ControlValue * 100;

        m_fMaster = DataMng.m_GameOption.m_OptionData.MasterVolume * 100;
        m_fMusic = DataMng.m_GameOption.m_OptionData.BGMVolume * 100;
        m_fSFX = DataMng.m_GameOption.m_OptionData.SFXVolume * 100;

        // Going through the setters also writes the values back to the option data and updates the
        // button and check styles to match.
        SetHandleType((Handle_Type)DataMng.m_GameOption.m_OptionData.HandleType);

        SetVibrations(DataMng.m_GameOption.m_OptionData.Vibrations);

        m_strInformation = DataMng.m_StringTable.GetMsgString("GUI_OPTION_MSG_MOBILE");

        m_strAccelName = DataMng.m_StringTable.GetMsgString("GUI_OPTION_MSG_1");
        m_strAccelTouchName = DataMng.m_StringTable.GetMsgString("GUI_OPTION_MSG_2");
        m_strTwoButtonName = DataMng.m_StringTable.GetMsgString("GUI_OPTION_MSG_3");

        m_strSensName = DataMng.m_StringTable.GetMsgString("GUI_OPTION_MSG_4");

        m_strVibrationsName = DataMng.m_StringTable.GetMsgString("GUI_OPTION_MSG_5");

        // 폰별 진동 지원 불가
        if (m_iPhoneGen == 6 || m_iPhoneGen == 7 || m_iPhoneGen == 9)
        {
            m_bVibrationsMode = false;
        }

     // On Android, ClientMain.EnableAds is called before drawing starts.
     if(Application.platform == RuntimePlatform.Android) {  ClientMain.EnableAds(); }

        m_bLoadDone = true;
    }

    /// <summary>
    /// Auto-scrolls the credits upward 5 pixels each time more than 0.05 s has built up, only while
    /// the credits page is open and auto-scroll is on. Resetting the timer to 0 drops the
    /// overshoot, so the rate depends slightly on frame length.
    /// </summary>
    void Update()
    {
        if (m_eOtionType == OptionType.Credits && m_bMoveCredits == true)
        {
            m_fMoveTime += Time.deltaTime;

            if (m_fMoveTime > 0.05f)
            {
                m_fMoveTime = 0;
                MoveCredits(-5);
            }
        }
    }

    /// <summary>
    /// Stores the handle type in the option data and marks the chosen button: the chosen one shows
    /// its _n texture while the other two show _c. The accel button selects AType, the touch button
    /// BType and the two-button CType. Any other value is stored but leaves the styles as they
    /// were.
    /// </summary>
    void SetHandleType(Handle_Type eHandleType)
    {
        m_eHandleType = eHandleType;

        DataMng.m_GameOption.m_OptionData.HandleType = (int)m_eHandleType;

        switch (m_eHandleType)
        {
            case Handle_Type.BType:
                {
                    m_StyleAccel.normal.background = m_texAccel_c;
                    m_StyleAccel_Touch.normal.background = m_texAccelTouch_n;
                    m_StyleAccel_Button.normal.background = m_texAccelButton_c;
                }
                break;
            case Handle_Type.AType:
                {
                    m_StyleAccel.normal.background = m_texAccel_n;
                    m_StyleAccel_Touch.normal.background = m_texAccelTouch_c;
                    m_StyleAccel_Button.normal.background = m_texAccelButton_c;
                }
                break;
            case Handle_Type.CType:
                {
                    m_StyleAccel.normal.background = m_texAccel_c;
                    m_StyleAccel_Touch.normal.background = m_texAccelTouch_c;
                    m_StyleAccel_Button.normal.background = m_texAccelButton_n;
                }
                break;
        }

    }

    /// <summary>
    /// When vibration is on, normal shows the _c icon and active shows _n, so the pressed look
    /// previews the opposite state; off reverses the pair.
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
    /// Unity calls this once per GUI event, several times a frame, so everything below, including
    /// the writes to option data, repeats for layout, repaint and input events.
    /// </summary>
    void OnGUI()
    {
        if (m_bLoadDone == false)
        {
            return;
        }

        if (m_bDraw == false)
        {
            return;
        }

        // Picks screen-sized or native-sized layout; either one does nothing unless the width
        // changed.
        if (MngGUI.GUIRatio() == true)
        {
            ReSetGUIPosition();
        }
        else
        {
            InitGUIPostion();
        }

        // Drawn before the page so it sits at (0, 0) in screen space, outside every group; its
        // action depends on the page.
        if (GUI.Button(m_retBackButton, string.Empty, m_StyleBackButton))
        {
            BackButton();
        }

        switch (m_eOtionType)
        {
            case OptionType.Main:
                {
                    GUI.DrawTexture(m_retSceneName, m_texOption);
                    DrawOptionMain();
                }
                break;
            case OptionType.Control:
                {
                    GUI.DrawTexture(m_retSceneName, m_texOption);
                    
                        DrawOptionControlMobile();
                    
                }
                break;
            case OptionType.Sound:
                {
                    GUI.DrawTexture(m_retSceneName, m_texOption);
                    DrawOptionSound();
                }
                break;
            case OptionType.Language:
                {
                    GUI.DrawTexture(m_retSceneName, m_texOption);
                    DrawOptionLanguage();
                }
                break;
            case OptionType.Information:
                {
                    GUI.DrawTexture(m_retSceneName, m_texOption);
                    DrawOptionInformation();
                }
                break;
            case OptionType.Credits:
                {
                    // The credits draw their own title, so the scene name texture is skipped here.
                    DrawCredits();
                }
                break;
        }
    }

    void ChangeOptionType(OptionType eType)
    {
        m_eOtionType = eType;
    }

    /// <summary>
    /// Draws four menu buttons, each inside its own group so that the shared m_texMenuBase and the
    /// button rect are offset by that group's position, all nested in the base plane group. Every
    /// BeginGroup must be matched by an EndGroup in the same call.
    /// </summary>
    void DrawOptionMain()
    {
        GUI.BeginGroup(m_retBasePlaneGroup);

        GUI.DrawTexture(m_retBase, m_texBase);

        GUI.BeginGroup(m_retControlGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);

        if (GUI.Button(m_retMenuControl, string.Empty, m_StyleControl))
        {
            SoundGUI.PlayEffect("ButtonClick");
            ChangeOptionType(OptionType.Control);
        }

        GUI.EndGroup();

        GUI.BeginGroup(m_retSoundGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);

        if (GUI.Button(m_retMenuSound, string.Empty, m_StyleSound))
        {
            SoundGUI.PlayEffect("ButtonClick");
            ChangeOptionType(OptionType.Sound);
        }

        GUI.EndGroup();

        GUI.BeginGroup(m_retLanguageGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);

        if (GUI.Button(m_retMenuLanguage, string.Empty, m_StyleLanguage))
        {
            SoundGUI.PlayEffect("ButtonClick");
            ChangeOptionType(OptionType.Language);
        }

        GUI.EndGroup();

        GUI.BeginGroup(m_retInformationGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);

        if (GUI.Button(m_retMenuInformation, string.Empty, m_StyleInformation))
        {
            SoundGUI.PlayEffect("ButtonClick");
            ChangeOptionType(OptionType.Information);
        }

        GUI.EndGroup();

        GUI.EndGroup();
    }

    /// <summary>
    /// The three handle buttons select a type. The sensitivity slider is written to ControlValue on
    /// every call, scaled to 0 to 1, so 42 on the slider stores 0.42.
    /// </summary>
    void DrawOptionControlMobile()
    {
        GUI.BeginGroup(m_retBasePlaneGroup);

        GUI.DrawTexture(m_retBase, m_texBase);

        GUI.BeginGroup(m_retMenuNameGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);
        // The title reuses the control button's current normal texture as a plain picture.
        GUI.DrawTexture(m_retMenuControl, m_StyleControl.normal.background);

        GUI.EndGroup();

        GUI.Label(m_retAccelName, m_strAccelName, m_StyleNormalText);

        if (GUI.Button(m_retAccelButton, string.Empty, m_StyleAccel))
        {
            SoundGUI.PlayEffect("ButtonClick");
            SetHandleType(Handle_Type.AType);
        }

        GUI.Label(m_retAccelTouchName, m_strAccelTouchName, m_StyleNormalText);

        if (GUI.Button(m_retAccelTouchButton, string.Empty, m_StyleAccel_Touch))
        {
            SoundGUI.PlayEffect("ButtonClick");
            SetHandleType(Handle_Type.BType);
        }

        GUI.Label(m_retTwoButtonName, m_strTwoButtonName, m_StyleNormalText);

        if (GUI.Button(m_retTwoButton, string.Empty, m_StyleAccel_Button))
        {
            SoundGUI.PlayEffect("ButtonClick");
            SetHandleType(Handle_Type.CType);
        }

        GUI.Label(m_retSensName, m_strSensName, m_StyleNormalText);
        m_fSens = GUI.HorizontalSlider(m_retSens, m_fSens, 0f, 100f, m_StyleSens, m_StyleSensThumb);
        DataMng.m_GameOption.m_OptionData.ControlValue = m_fSens * 0.01f;
        GUI.Label(m_retSensData, ((int)m_fSens).ToString(), m_StyleNormalText);


        // GUI.enabled stays false through the label and button and is restored after the outer
        // EndGroup, so later GUI code on the same event is enabled again.
        if (m_bVibrationsMode == false)
        {
            GUI.enabled = false;
        }

        GUI.Label(m_retVibrationsName, m_strVibrationsName, m_StyleNormalText);

        if (GUI.Button(m_retVibrationsButton, string.Empty, m_StyleCheck))
        {
              SetVibrations(!m_bVibrations);
                SoundGUI.PlayEffect("ButtonClick");
            
        }

        GUI.EndGroup();

        GUI.enabled = true;

    }

    /// <summary>
    /// Master volume goes to AudioListener.volume and music to SoundGUI.SetBGMvolume on each call,
    /// so changes are heard while dragging.
    /// </summary>
    void DrawOptionSound()
    {
        GUI.BeginGroup(m_retBasePlaneGroup);

        GUI.DrawTexture(m_retBase, m_texBase);

        GUI.BeginGroup(m_retMenuNameGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);
        GUI.DrawTexture(m_retMenuSound, m_StyleSound.normal.background);

        GUI.EndGroup();

        GUI.Label(m_retSoundMasterName, "Master", m_StyleNormalText);
        m_fMaster = GUI.HorizontalSlider(m_retSoundMaster, m_fMaster, 0f, 100f, m_StyleSens, m_StyleSensThumb);
        DataMng.m_GameOption.m_OptionData.MasterVolume = m_fMaster * 0.01f;

        AudioListener.volume = DataMng.m_GameOption.m_OptionData.MasterVolume;

        GUI.Label(m_retSoundMasterData, ((int)m_fMaster).ToString(), m_StyleNormalText);

        GUI.Label(m_retSoundMusicName, "Music", m_StyleNormalText);
        m_fMusic = GUI.HorizontalSlider(m_retSoundMusic, m_fMusic, 0f, 100f, m_StyleSens, m_StyleSensThumb);
        DataMng.m_GameOption.m_OptionData.BGMVolume = m_fMusic * 0.01f;

        SoundGUI.SetBGMvolume(DataMng.m_GameOption.m_OptionData.BGMVolume);

        GUI.Label(m_retSoundMusicData, ((int)m_fMusic).ToString(), m_StyleNormalText);

        // The SFX row is drawn disabled, so its slider cannot be moved and the stored SFXVolume is
        // rewritten with the value loaded in Start.
        GUI.enabled = false;

        GUI.Label(m_retSoundSFXName, "SFX", m_StyleNormalText);
        m_fSFX = GUI.HorizontalSlider(m_retSoundSFX, m_fSFX, 0f, 100f, m_StyleSens, m_StyleSensThumb);
        DataMng.m_GameOption.m_OptionData.SFXVolume = m_fSFX * 0.01f;

        GUI.Label(m_retSoundSFXData, ((int)m_fSFX).ToString(), m_StyleNormalText);

        GUI.enabled = true;

        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the nine language buttons in m_eLanguageButtonMenu order. The entry matching
    /// ClientMain.LANGUAGETYPE uses the selected style and its click result is ignored, so pressing
    /// the current language does nothing.
    /// </summary>
    void DrawOptionLanguage()
    {
        GUI.BeginGroup(m_retBasePlaneGroup);

        GUI.DrawTexture(m_retBase, m_texBase);

        GUI.BeginGroup(m_retMenuNameGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);
        GUI.DrawTexture(m_retMenuLanguage, m_StyleLanguage.normal.background);

        GUI.EndGroup();

        // The bound 9 must match the length of both m_eLanguageButtonMenu and m_retLanguageButton.
        for (int i = 0; i < 9; i++)
        {
            if (ClientMain.LANGUAGETYPE == m_eLanguageButtonMenu[i].eType)
            {
                GUI.Button(m_retLanguageButton[i],
                    m_eLanguageButtonMenu[i].Name, m_StyleLanguage_c);
            }
            else
            {
                if (GUI.Button(m_retLanguageButton[i], m_eLanguageButtonMenu[i].Name, m_StyleLanguage_n))
                {
                    SoundGUI.PlayEffect("ButtonClick");

                    MngGUI.ChangeLanguage(m_eLanguageButtonMenu[i].eType);

                    // The choice is also saved as an int in the option data.
                    DataMng.m_GameOption.m_OptionData.LanguageType = (int)m_eLanguageButtonMenu[i].eType;
                }
            }
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Shows the information text and a credits button placed at (169, 400) inside the base plane.
    /// </summary>
    void DrawOptionInformation()
    {
        GUI.BeginGroup(m_retBasePlaneGroup);

        GUI.DrawTexture(m_retBase, m_texBase);

        GUI.BeginGroup(m_retMenuNameGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);
        GUI.DrawTexture(m_retMenuInformation, m_StyleInformation.normal.background);

        GUI.EndGroup();

        GUI.Label(m_retInformation, m_strInformation, m_StyleColorText);

        GUI.BeginGroup(m_retCreditsButtonGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);

        if (GUI.Button(m_retMenuCredits, string.Empty, m_StyleCredits))
        {
            SoundGUI.PlayEffect("ButtonClick");
            ChangeOptionType(OptionType.Credits);
        }

        GUI.EndGroup();

        GUI.EndGroup();
    }

    /// <summary>
    /// Nesting order matters. CheckSlide runs inside m_retCreditsMainGroup, so mouse positions are
    /// relative to it. The strip is drawn in m_retCreditsMoveGroup inside m_retCreditsView, which
    /// clips whatever is scrolled out of the view.
    /// </summary>
    void DrawCredits()
    {
        GUI.BeginGroup(m_retCreditsMainGroup);

        // Called on every event type; its return value is not used.
        CheckSlide();

        GUI.BeginGroup(m_retCreditsNameGroup);

        GUI.DrawTexture(m_retMenuBase, m_texMenuBase);
        GUI.DrawTexture(m_retMenuCredits, m_StyleCredits.normal.background);

        GUI.EndGroup();

        GUI.BeginGroup(m_retCreditsView);

        GUI.BeginGroup(m_retCreditsMoveGroup);

        GUI.DrawTexture(m_retCredits1, m_texCredits1);
        GUI.DrawTexture(m_retCredits2, m_texCredits2);

        GUI.EndGroup();

        GUI.EndGroup();

        GUI.EndGroup();
    }

    /// <summary>
    /// Shifts the credits strip by fPos and clamps it to plus or minus (strip height minus view
    /// height). With the 720-pixel example the limits are 428 and -428. The start offset 596 lies
    /// above the upper limit, so the first step snaps it to 428, and reaching -428 stops
    /// auto-scroll.
    /// </summary>
    void MoveCredits(float fPos)
    {
        m_retCreditsMoveGroup.y += fPos;

        if (m_retCreditsMoveGroup.y > m_retCreditsMoveGroup.height - m_retCreditsView.height)
        {
            m_retCreditsMoveGroup.y = m_retCreditsMoveGroup.height - m_retCreditsView.height;
        }

        else if (m_retCreditsMoveGroup.y < -(m_retCreditsMoveGroup.height - m_retCreditsView.height))
        {
            m_retCreditsMoveGroup.y = -(m_retCreditsMoveGroup.height - m_retCreditsView.height);
            m_bMoveCredits = false;
        }
    }

    /// <summary>
    /// Handles dragging of the credits. MouseDown stops auto-scroll and records the press point,
    /// any later event while a press is recorded moves the strip by the mouse's change in y, and
    /// MouseUp clears the record. A press anywhere on screen, including on the back button, counts,
    /// since no bounds are checked. It returns true for a press, a drag step or a release of 10
    /// pixels or more, and false for a shorter release or when no press is recorded.
    /// </summary>
    bool CheckSlide()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            m_bMoveCredits = false;
            m_fStartMousePos = Event.current.mousePosition.y;
            m_fCurMousePos = m_fStartMousePos;
            return true;
        }

        if (Event.current.type == EventType.MouseUp)
        {
            if (Mathf.Abs(Event.current.mousePosition.y - m_fStartMousePos) < 10)
            {
                m_fStartMousePos = 0;
                m_fCurMousePos = 0;
                return false;
            }
            m_fStartMousePos = 0;
            m_fCurMousePos = 0;
            return true;
        }

        // Events such as MouseDrag, Layout or Repaint each apply the change since the last step;
        // updating m_fCurMousePos afterwards keeps repeated events from moving the strip twice.
        if (m_fStartMousePos != 0)
        {
            MoveCredits((Event.current.mousePosition.y - m_fCurMousePos));
            m_fCurMousePos = Event.current.mousePosition.y;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plays the back sound, then leaves for the home scene from Main, returns Control, Sound,
    /// Language and Information to Main, and returns Credits to Information.
    /// </summary>
    void BackButton()
    {
        SoundGUI.PlayEffect("ButtonClick_Back");

        switch (m_eOtionType)
        {
            case OptionType.Main:
                {
                    MoveSceneMng.MoveScene(ESceneID.EScene_Home);
                }
                break;
            case OptionType.Control:
                {
                    ChangeOptionType(OptionType.Main);
                }
                break;
            case OptionType.Sound:
                {
                    ChangeOptionType(OptionType.Main);
                }
                break;
            case OptionType.Language:
                {
                    ChangeOptionType(OptionType.Main);
                }
                break;
            case OptionType.Information:
                {
                    ChangeOptionType(OptionType.Main);
                }
                break;
            case OptionType.Credits:
                {
                    // The credits keep their scroll offset and auto-scroll state when left; only a
                    // layout rebuild resets the offset.
                    ChangeOptionType(OptionType.Information);
                }
                break;
        }
    }
}
