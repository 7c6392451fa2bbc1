/*
 * Shows a tutorial popup drawn with Unity's immediate-mode GUI, with one page for each
 * TutorialStep value. Start first waits on GUIResourcesLoad, which loads four asset bundles,
 * textures and text styles. It then lays out fixed rectangles inside a 1024x512 panel, pulls the
 * page texts from the string table and sets m_bLoadDone. Other code calls SetStep to pick a page
 * and switch drawing on. From then on, OnGUI opens a full-screen window whose DrawTutorial
 * callback draws the panel and the page for m_eTutorialStep. The OK button or the Return key calls
 * OkButton, which reports back to the game scene, and OnDestroy unloads the same four bundles.
 */
using UnityEngine;
using System.Collections;

public class TutorialGUI : MonoBehaviour
{
    /// <summary>
    /// Last Screen.width the layout was computed for. It starts at 0, so the first OnGUI pass after
    /// loading computes the panel position.
    /// </summary>
    private int         m_CurHorizontalRes;
    /// <summary>
    /// Changed only through SetDraw. It gates both the Return-key check in Update and all drawing
    /// in OnGUI.
    /// </summary>
    private bool        m_bDraw             = false;
    /// <summary>
    /// Set as the final step of Start, so OnGUI never runs against textures, styles or strings that
    /// have not been assigned yet.
    /// </summary>
    private bool        m_bLoadDone         = false;

	/// <summary>
	/// Chooses the page in DrawTutorial and the branch in OkButton. Any inspector value is replaced
	/// as soon as SetStep is called.
	/// </summary>
	public TutorialStep m_eTutorialStep     = TutorialStep.TutorialStep_1;
	
    /// <summary>
    /// Read once, near the end of Start, and appended to the welcome title. It must be set before
    /// loading finishes, because later changes are never shown.
    /// </summary>
    public string       m_strNickName       = string.Empty;
    
    /// <summary>
    /// Taken from GetInstanceID in Start, so each TutorialGUI component opens its own GUI.Window.
    /// </summary>
    int  m_iWindowID;
    
    /// <summary>
    /// Screen-space group that holds the whole panel, recomputed by ReSetGUIPosition or
    /// InitGUIPostion. The x offset is 435 rather than half of 1024, so the panel sits 77 pixels
    /// right of centre.
    /// </summary>
    public Rect  m_retBaseGroup;
    /// <summary>
    /// This and every page rectangle below are relative to the top-left corner of m_retBaseGroup,
    /// because they are drawn between GUI.BeginGroup and GUI.EndGroup.
    /// </summary>
    public Rect  m_retBase;
    /// <summary>
    /// Inside the panel at (565, 400), 256x64, set in Start.
    /// </summary>
    public Rect  m_retOkButton;
    /// <summary>
    /// Covers the whole screen or the native resolution. It is both the window rectangle and the
    /// rectangle of the invisible click-catching button.
    /// </summary>
    public Rect  m_retBackButton;
    
    public Rect  m_retTutorialStepName;

    //  Welcome
    public Rect m_retWelcome_Content;

    //  Control
    public Rect m_retControl_IphoneIcon2;
    public Rect m_retControl_Control;

    public Rect m_retControl_IphoneIcon;
    public Rect m_retControl_BrakeIcon;
    public Rect m_retControl_Break;

    //  Control Mac
    public Rect m_retControl_Key_Mac;
    /// <summary>
    /// The rectangles and strings with the _Mac suffix are assigned only inside the PC platform
    /// branch of Start. On other platforms they keep their default values.
    /// </summary>
    public Rect m_retControl_Content1_Mac;

    // Booster
    public Rect m_retBooster_On;
    public Rect m_retBooster_Off;

    public Rect m_retBooster_IphoneIcon;
    public Rect m_retBooster_IphoneIcon2;
    /// <summary>
    /// Both booster arrows are drawn with the same arrow texture. The down arrow gets its direction
    /// from a negative height set in Start.
    /// </summary>
    public Rect m_retBooster_UpArrow;
    public Rect m_retBooster_DownArrow;

    public Rect m_retBooster_Content1;
    public Rect m_retBooster_Content2;

    //  Booster Mac
    public Rect m_retBooster_Key_Mac;
    public Rect m_retBooster_Content1_Mac;
    public Rect m_retBooster_Content2_Mac;

    // Cube
    public Rect m_retCube_HyperCube;
    public Rect m_retCube_IceCube;
    public Rect m_retCube_BlackCube;
    public Rect m_retCube_Shield;

    public Rect m_retCube_Content1;
    public Rect m_retCube_Content2;
    public Rect m_retCube_Content3;
    public Rect m_retCube_Content4;
    public Rect m_retCube_Content5;

    // Drift
    public Rect m_retDrift_IphoneIcon;
    public Rect m_retDrift_DriftIcon;
    public Rect m_retDrift_Content;

    //  Drift Mac
    public Rect m_retDrift_Mac;
    public Rect m_retDrift_Content_Mac;

    // Hyper
    public Rect m_retHyper_IphoneIcon;
    public Rect m_retHyper_Gauge;
    public Rect m_retHyper_Content;

    //  Hyper Mac
    public Rect m_retHyper_Icon_Mac;
    public Rect m_retHyper_Key_Mac;
    public Rect m_retHyper_Content_Mac;

    // Electrical
    public Rect m_retElectronic_Image;
    public Rect m_retElectronic_Content;

    // Overheat
    public Rect m_retOverheat_Image;
    public Rect m_retOverheat_Content;

    /// <summary>
    /// Filled by GUIResourcesLoad after the bundles are loaded. The panel background comes from the
    /// Garage bundle and m_texIphoneIcon2 from the Option bundle; the rest come from the Tutorial
    /// bundle.
    /// </summary>
    private Texture2D   m_texBase;
    private Texture2D   m_texIphoneIcon;
    private Texture2D   m_texIphoneIcon2;
    private Texture2D   m_texArrowIcon;
    private Texture2D   m_texBlackCubeIcon;
    private Texture2D   m_texBrakeIcon;
    private Texture2D   m_texDriftIcon;
    private Texture2D   m_texGaugeIcon;
    private Texture2D   m_texHyperCubeIcon;
    private Texture2D   m_texIceCubeIcon;
    private Texture2D   m_texShieldCubeIcon;
    private Texture2D   m_texElectronic;
    private Texture2D   m_texOverheat;
    private Texture2D   m_texExplosion;

    /// <summary>
    /// Styles built in GUIResourcesLoad. Several draw methods change the alignment of these shared
    /// instances for a few labels and must put it back to MiddleCenter afterwards.
    /// </summary>
    private GUIStyle    m_StyleColorText;
    private GUIStyle    m_StyleColor24Text;
    private GUIStyle    m_StyleNormalText;
    private GUIStyle    m_StyleOkButton;
    private GUIStyle    m_StyleEmpty;

    /// <summary>
    /// Filled from the string table in Start. The welcome title later has m_strNickName appended.
    /// </summary>
    public string       m_strWelcome_Name       = string.Empty;
    public string       m_strWelcome_Content    = string.Empty;

    public string       m_strControl_Name       = string.Empty;
    public string       m_strControl_Control    = string.Empty;
    public string       m_strControl_Break      = string.Empty;

    public string       m_strBooster_Name       = string.Empty;
    public string       m_strBooster_Content1   = string.Empty;
    public string       m_strBooster_Content2   = string.Empty;

    public string       m_strCube_Name          = string.Empty;
    public string       m_strCube_Content1      = string.Empty;
    public string       m_strCube_Content2      = string.Empty;
    public string       m_strCube_Content3      = string.Empty;
    public string       m_strCube_Content4       = string.Empty;
    public string       m_strCube_Content5      = string.Empty;

    public string       m_strDrift_Name         = string.Empty;
    public string       m_strDrift_Content      = string.Empty;

    public string       m_strHyper_Name         = string.Empty;
    public string       m_strHyper_Content      = string.Empty;

    public string       m_strElectronic_Name        = string.Empty;
    public string       m_strElectronic_Content     = string.Empty;
    public string       m_strOverheat_Name          = string.Empty;
    public string       m_strOverheat_Content       = string.Empty;

    //  Mac
    public string       m_strControl_Content_Mac    = string.Empty;
    public string       m_strBooster_Content1_Mac   = string.Empty;
    public string       m_strBooster_Content2_Mac   = string.Empty;
    public string       m_strDrift_Content_Mac      = string.Empty;
    public string       m_strHyper_Content_Mac      = string.Empty;

    //  Overheat
    private float       m_fTime             = 0.0f;
    private bool        m_bChangeOverheat   = true;

	//=================================================================================================================================

	private void SetDraw ( bool bDraw )
	{
        // The only writer of m_bDraw. SetStep turns drawing on and OkButton turns it off after
        // steps other than the first.
        m_bDraw     = bDraw;
    }

    //=================================================================================================================================

    void Awake ( )
    {

	}

	//=================================================================================================================================

    void OnDestroy ( )
    {
        // Releases the same four bundle paths that GUIResourcesLoad loads, so the names must stay
        // in step with that method.
        AssetBundleMng.DestroyBundle ( "GUI/Common.unity3d" );
        AssetBundleMng.DestroyBundle ( "GUI/Garage.unity3d" );
        AssetBundleMng.DestroyBundle ( "GUI/Option.unity3d" );
        AssetBundleMng.DestroyBundle ( "GUI/Tutorial.unity3d" );
    }

    //=================================================================================================================================

    IEnumerator GUIResourcesLoad ( )
    {
        // Each yield waits for one bundle to finish loading before starting the next. All four
        // must be loaded before the LoadAsset calls below run.
        yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Common.unity3d"  ) );
        yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Garage.unity3d"   ) );
        yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Option.unity3d"   ) );
        yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Tutorial.unity3d" ) );

        
        // Asset lookups name the bundle without its .unity3d suffix. The as cast gives null if an
        // asset is missing or is not a Texture2D.
        m_texBase                   = AssetBundleMng.LoadAsset( "GUI/Garage", "techex_base" ) as Texture2D;
        m_texIphoneIcon             = AssetBundleMng.LoadAsset( "GUI/Tutorial", "iphone_image" ) as Texture2D;
        m_texIphoneIcon2            = AssetBundleMng.LoadAsset( "GUI/Option", "control_accel_n" ) as Texture2D;
        m_texArrowIcon              = AssetBundleMng.LoadAsset( "GUI/Tutorial", "tutorial_arrow" ) as Texture2D;
        m_texBlackCubeIcon          = AssetBundleMng.LoadAsset( "GUI/Tutorial", "tutorial_blackcubeico" ) as Texture2D;
        m_texBrakeIcon              = AssetBundleMng.LoadAsset( "GUI/Tutorial", "tutorial_brakepedal" ) as Texture2D;
        m_texDriftIcon              = AssetBundleMng.LoadAsset( "GUI/Tutorial", "tutorial_drift" ) as Texture2D;
        m_texGaugeIcon              = AssetBundleMng.LoadAsset( "GUI/Tutorial", "tutorial_gaugebase" ) as Texture2D;
        m_texHyperCubeIcon          = AssetBundleMng.LoadAsset( "GUI/Tutorial", "tutorial_hypercubeico" ) as Texture2D;
        m_texIceCubeIcon            = AssetBundleMng.LoadAsset( "GUI/Tutorial", "tutorial_icecubeico" ) as Texture2D;
        m_texShieldCubeIcon         = AssetBundleMng.LoadAsset( "GUI/Tutorial", "tutorial_shieldcubeico" ) as Texture2D;
        m_texElectronic             = AssetBundleMng.LoadAsset( "GUI/Tutorial", "electronic_image" ) as Texture2D;
        m_texOverheat               = AssetBundleMng.LoadAsset( "GUI/Tutorial", "overheat_image01" ) as Texture2D;
        m_texExplosion              = AssetBundleMng.LoadAsset( "GUI/Tutorial", "overheat_image02" ) as Texture2D;


        // Title style: font size 30, orange text (1, 0.6823, 0), centred and word-wrapped.
        // DrawBooster briefly switches it to MiddleLeft.
        m_StyleColorText                                    = new GUIStyle();
        m_StyleColorText.font                               = MngGUI.GetFont ( 30 );
        m_StyleColorText.normal.textColor                   = new Color ( 1.0f, 0.6823f, 0.0f );
        m_StyleColorText.active.textColor                   = new Color ( 1.0f, 0.6823f, 0.0f );
        m_StyleColorText.alignment                          = TextAnchor.MiddleCenter;
        m_StyleColorText.wordWrap                           = true;

        // Same font size, colour and alignment as m_StyleColorText. Only DrawCube uses it, for the
        // first cube line.
        m_StyleColor24Text                                  = new GUIStyle();
        m_StyleColor24Text.font                             = MngGUI.GetFont ( 30 );
        m_StyleColor24Text.normal.textColor                 = new Color ( 1.0f, 0.6823f, 0.0f );
        m_StyleColor24Text.active.textColor                 = new Color ( 1.0f, 0.6823f, 0.0f );
        m_StyleColor24Text.alignment                        = TextAnchor.MiddleCenter;
        m_StyleColor24Text.wordWrap                         = true;

        // Body text style with font size 24 and white text. It is also passed to GUI.Window as the
        // window style, and it has no background texture.
        m_StyleNormalText                                   = new GUIStyle();
        m_StyleNormalText.font                              = MngGUI.GetFont ( 24 );
        m_StyleNormalText.normal.textColor                  = Color.white;
        m_StyleNormalText.active.textColor                  = Color.white;
        m_StyleNormalText.alignment                         = TextAnchor.MiddleCenter;
        m_StyleNormalText.wordWrap                          = true;

        // Normal and pressed backgrounds come from the Common bundle. The OK text uses the same
        // orange as the titles.
        m_StyleOkButton                                     = new GUIStyle();
        m_StyleOkButton.normal.background                   = AssetBundleMng.LoadAsset ( "GUI/Common", "Button/shop_button_n" ) as Texture2D;
        m_StyleOkButton.active.background                   = AssetBundleMng.LoadAsset ( "GUI/Common", "Button/shop_button_c" ) as Texture2D;
        m_StyleOkButton.font                                = MngGUI.GetFont ( 30 );
        m_StyleOkButton.normal.textColor                    = new Color ( 1.0f, 0.6823f, 0.0f );
        m_StyleOkButton.active.textColor                    = new Color ( 1.0f, 0.6823f, 0.0f );
        m_StyleOkButton.alignment                           = TextAnchor.MiddleCenter;
        // A style with no background and no text settings, so the full-screen button drawn with it
        // is invisible.
        m_StyleEmpty                                        = new GUIStyle();


    }
    
    //=================================================================================================================================

    private void ReSetGUIPosition ( )
    {
        // Used when MngGUI.GUIRatio() is true, and centres the panel on the real screen size. Only
        // a change in width triggers a new layout; a change in height alone keeps the old
        // position.
        if ( m_CurHorizontalRes != Screen.width )
        {
            m_CurHorizontalRes  = Screen.width;
            // For a 1024x768 screen this gives a group at (512-435, 384-256) = (77, 128), 1024x512
            // in size.
            m_retBaseGroup      = new Rect ( Screen.width / 2 - 435, Screen.height / 2 - 256, 1024, 512 );
            m_retBackButton     = new Rect ( 0, 0, Screen.width, Screen.height );
        }
    }

    //=================================================================================================================================

    private void InitGUIPostion ( )
    {
        // Used when MngGUI.GUIRatio() is false, and places the panel from MngGUI's native
        // resolution instead of the real screen. The recompute is still keyed on Screen.width,
        // although the result does not depend on it.
        if ( m_CurHorizontalRes != Screen.width )
        {
            m_CurHorizontalRes  = Screen.width;
            // For a native 960x640 this gives a group at (480-435, 320-256) = (45, 64).
            m_retBaseGroup      = new Rect ( MngGUI.m_nativeHorizontalRes / 2 - 435, MngGUI.m_nativeVerticalRes / 2 - 256, 1024, 512 );
            m_retBackButton     = new Rect ( 0, 0, MngGUI.m_nativeHorizontalRes, MngGUI.m_nativeVerticalRes );
        }
    }

    //=================================================================================================================================

    IEnumerator Start ( )
    {
        // Start is a coroutine, so layout and strings are set only after every bundle, texture and
        // style has loaded.
        yield return StartCoroutine( GUIResourcesLoad() );

        m_iWindowID                 = GetInstanceID ( );
        // Fills the whole 1024x512 group with the base texture. Every rectangle below uses the
        // group's top-left as (0, 0).
        m_retBase                   = new Rect ( 0, 0, 1024, 512 );
        m_retOkButton               = new Rect ( 565, 400, 256, 64 );
        m_retTutorialStepName       = new Rect ( 180, 60, 512, 64 );

        m_retWelcome_Content        = new Rect ( 60, 130, 750, 260 );
        m_retControl_IphoneIcon2    = new Rect ( 120, 145, 256, 128 );
        m_retControl_Control        = new Rect ( 67, 280, 370, 128 );
        m_retControl_IphoneIcon     = new Rect ( 500, 145, 256, 128 );
        m_retControl_BrakeIcon      = new Rect ( 630, 210, 64, 32 );
        m_retControl_Break          = new Rect ( 460, 280, 370, 128 );

        m_retBooster_On             = new Rect ( 90, 175, 64, 32 );
        m_retBooster_Off            = new Rect ( 90, 320, 64, 32 );
        m_retBooster_IphoneIcon     = new Rect ( 150, 140, 256, 128 );
        m_retBooster_IphoneIcon2    = new Rect ( 150, 280, 256, 128 );
        m_retBooster_UpArrow        = new Rect ( 300, 160, 32, 64 );
        // The negative height makes GUI.DrawTexture draw upward from y=360 to y=296, which flips
        // the arrow texture so it points down.
        m_retBooster_DownArrow      = new Rect ( 300, 360, 32, -64 );
        m_retBooster_Content1       = new Rect ( 400, 150, 430, 110 );
        m_retBooster_Content2       = new Rect ( 400, 290, 430, 110 );

        m_retCube_HyperCube         = new Rect ( 100, 140, 64, 64 );
        m_retCube_IceCube           = new Rect ( 100, 204, 64, 64 );
        m_retCube_BlackCube         = new Rect ( 100, 268, 64, 64 );
        m_retCube_Shield            = new Rect ( 100, 332, 64, 64 );
        m_retCube_Content1          = new Rect ( 40, 110, 780, 32 );
        m_retCube_Content2          = new Rect ( 180, 140, 650, 64 );
        m_retCube_Content3          = new Rect ( 180, 204, 650, 64 );
        m_retCube_Content4          = new Rect ( 180, 268, 650, 64 );
        m_retCube_Content5          = new Rect ( 180, 332, 650, 64 );

        m_retDrift_IphoneIcon       = new Rect ( 310, 150, 256, 128 );
        m_retDrift_DriftIcon        = new Rect ( 445, 190, 64, 64 );
        m_retDrift_Content          = new Rect ( 110, 270, 650, 128 );

        // At 512x256 this picture is larger than the phone images on other pages. The gauge at
        // (125, 260) is drawn over it.
        m_retHyper_IphoneIcon       = new Rect ( 0, 160, 512, 256 );
        m_retHyper_Gauge            = new Rect ( 125, 260, 256, 64 );
        m_retHyper_Content          = new Rect ( 460, 170, 380, 200 );

        m_retElectronic_Image       = new Rect ( 80, 147, 256, 256 );
        m_retElectronic_Content     = new Rect ( 360, 147, 450, 256 );

        m_retOverheat_Image         = new Rect ( 80, 147, 256, 256 );
        m_retOverheat_Content       = new Rect ( 360, 147, 450, 256 );

        //  Strings
        m_strWelcome_Name           = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_0" );
        m_strWelcome_Content        = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_1" );

        m_strControl_Name           = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_2" );
        m_strControl_Control        = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_3" );
        m_strControl_Break          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_4" );

        m_strBooster_Name           = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_5" );
        m_strBooster_Content1        = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_6" );
        m_strBooster_Content2        = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_7" );

        m_strCube_Name              = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_8" );
        m_strCube_Content1          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_9" );
        m_strCube_Content2          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_10" );
        m_strCube_Content3          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_11" );
        m_strCube_Content4          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_12" );
        m_strCube_Content5          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_13" );

        m_strDrift_Name             = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_14" );
        m_strDrift_Content          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_15" );

        m_strHyper_Name             = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_16" );
        m_strHyper_Content          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_17" );

        m_strElectronic_Name        = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_18" );
        m_strElectronic_Content     = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_19" );

        m_strOverheat_Name          = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_20" );
        m_strOverheat_Content       = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MSG_21" );


        //  Mac
        if ( MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC )
        {
            m_retControl_Key_Mac = new Rect ( 310, 140, 256, 128 );
            m_retControl_Content1_Mac = new Rect ( 256, 290, 450, 256 );

            m_retDrift_Mac = new Rect ( 305, 140, 256, 128 );
            m_retDrift_Content_Mac = new Rect ( 190, 280, 495, 100 );

            m_retBooster_Key_Mac = new Rect ( 90, 200, 256, 128 );
            m_retBooster_Content1_Mac = new Rect ( 420, 150, 360, 64 );
            m_retBooster_Content2_Mac = new Rect ( 420, 280, 380, 80 );

            m_retHyper_Icon_Mac = new Rect ( 120, 120, 256, 128 );
            m_retHyper_Key_Mac = new Rect ( 120, 260, 256, 128 );
            m_retHyper_Content_Mac = new Rect ( 410, 220, 400, 128 );


            m_strControl_Content_Mac = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MAC_MSG_0" );
            m_strBooster_Content1_Mac = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MAC_MSG_1" );
            m_strBooster_Content2_Mac = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MAC_MSG_2" );
            m_strDrift_Content_Mac = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MAC_MSG_3" );
            m_strHyper_Content_Mac = DataMng.m_StringTable.GetMsgString ( "GUI_TUTORIAL_MAC_MSG_4" );
        }

        // Appended once, after the title has been fetched. Because Start runs only once, the name
        // is not appended twice.
        m_strWelcome_Name   += m_strNickName;

		// Set last, so OnGUI starts drawing only once every field it reads has been assigned.
		m_bLoadDone = true;
    }
    
    //=================================================================================================================================

    void Update ( )
    {
        // While the popup is visible, Return acts like the OK button, with the same click sound.
        // GetKeyDown is true only on the frame the key goes down, so holding the key fires once.
        if ( m_bDraw )
        {
            if ( Input.GetKeyDown ( KeyCode.Return ) )
            {
                SoundGUI.PlayEffect ( "ButtonClick" );
                OkButton ( );
            }

        }
    }

    //=================================================================================================================================

    void OnGUI ( )
    {
        // Drawing is skipped until Start has finished, even if SetStep was already called.
        if ( !m_bLoadDone )
            return;

        if ( m_bDraw )
        {
            // The layout mode is chosen on every OnGUI call. Both helpers skip work while
            // Screen.width matches m_CurHorizontalRes.
            if ( MngGUI.GUIRatio ( ) ) 
                ReSetGUIPosition ( );
            else
                InitGUIPostion ( );

            // The window covers m_retBackButton. Its origin is therefore the screen or native
            // origin, and m_retBaseGroup coordinates land where intended.
            GUI.Window ( m_iWindowID, m_retBackButton, DrawTutorial, string.Empty, m_StyleNormalText );
        }
    }
    
    //=================================================================================================================================

    void DrawTutorial ( int WindowID )
    {
        // Everything up to GUI.EndGroup is clipped to the group and placed relative to its corner.
        GUI.BeginGroup ( m_retBaseGroup );
        GUI.DrawTexture ( m_retBase, m_texBase );

        // Page order: 1 welcome, 2 control, 3 electrical, 4 drift, 5 cube, 6 booster, 7 overheat,
        // 8 hyper. Any other value shows only the base texture and the OK button.
        switch ( m_eTutorialStep )
        {
            case TutorialStep.TutorialStep_1:
                DrawWelcome ( );
                break;
            case TutorialStep.TutorialStep_2:
                DrawControl ( );
                break;
            case TutorialStep.TutorialStep_3:
                DrawElectrical ( );
                break;
            case TutorialStep.TutorialStep_4:
                DrawDrift ( );
                break;
            case TutorialStep.TutorialStep_5:
                DrawCube ( );
                break;
            case TutorialStep.TutorialStep_6:
                DrawBooster ( );
                break;
            case TutorialStep.TutorialStep_7:
                DrawOverheat ( );
                break;
            case TutorialStep.TutorialStep_8:
                DrawHyper ( );
                break;
        }
        
        // Drawn after the page content, so it sits on top of it. A click plays the sound and runs
        // the same OkButton logic as the Return key.
        if ( GUI.Button ( m_retOkButton, "OK", m_StyleOkButton ) )
        {
            SoundGUI.PlayEffect ( "ButtonClick" );
            OkButton ( );
        }

        GUI.EndGroup ( );

        // Drawn after the group with an empty body. Clicks anywhere else in the window land on
        // this invisible button and have no effect.
        if ( GUI.Button ( m_retBackButton, string.Empty, m_StyleEmpty ) )
        {
        }
    }

    private void DrawWelcome ( )
    {
        GUI.Label ( m_retTutorialStepName, m_strWelcome_Name, m_StyleColorText );
        GUI.Label ( m_retWelcome_Content, m_strWelcome_Content, m_StyleNormalText );
    }
	
	//=================================================================================================================================

    private void DrawControl ( )
    {
        GUI.Label ( m_retTutorialStepName, m_strControl_Name, m_StyleColorText );
        // The shared body style is switched to top-left for the two control captions. It is reset
        // at the end, because later pages and the window use the same style instance.
        m_StyleNormalText.alignment = TextAnchor.UpperLeft;
        
        GUI.DrawTexture ( m_retControl_IphoneIcon2, m_texIphoneIcon2 );
        GUI.Label ( m_retControl_Control, m_strControl_Control, m_StyleNormalText );

        GUI.DrawTexture ( m_retControl_IphoneIcon, m_texIphoneIcon );
        GUI.DrawTexture ( m_retControl_BrakeIcon, m_texBrakeIcon );
        GUI.Label ( m_retControl_Break, m_strControl_Break, m_StyleNormalText );

        m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
    }
    
    //=================================================================================================================================

    private void DrawBooster ( )
    {
        GUI.Label ( m_retTutorialStepName, m_strBooster_Name, m_StyleColorText );

        // Only the On and Off labels are left-aligned. The title style goes back to centred before
        // any other title is drawn.
        m_StyleColorText.alignment = TextAnchor.MiddleLeft;
        GUI.Label ( m_retBooster_On, "On", m_StyleColorText );
        GUI.Label ( m_retBooster_Off, "Off", m_StyleColorText );
        m_StyleColorText.alignment = TextAnchor.MiddleCenter;

        GUI.DrawTexture ( m_retBooster_IphoneIcon, m_texIphoneIcon );
        GUI.DrawTexture ( m_retBooster_UpArrow, m_texArrowIcon );

        // The lower phone uses m_texIphoneIcon, the same texture as the upper one. Only the arrow
        // below it differs.
        GUI.DrawTexture ( m_retBooster_IphoneIcon2, m_texIphoneIcon );
        GUI.DrawTexture ( m_retBooster_DownArrow, m_texArrowIcon );

        m_StyleNormalText.alignment = TextAnchor.UpperLeft;
        GUI.Label ( m_retBooster_Content1, m_strBooster_Content1, m_StyleNormalText );
        GUI.Label ( m_retBooster_Content2, m_strBooster_Content2, m_StyleNormalText );

        m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
    }
    
    //=================================================================================================================================

    private void DrawCube ( )
    {
        GUI.Label ( m_retTutorialStepName, m_strCube_Name, m_StyleColorText );

        GUI.DrawTexture ( m_retCube_HyperCube, m_texHyperCubeIcon );
        GUI.DrawTexture ( m_retCube_IceCube, m_texIceCubeIcon );
        GUI.DrawTexture ( m_retCube_BlackCube, m_texBlackCubeIcon );
        GUI.DrawTexture ( m_retCube_Shield, m_texShieldCubeIcon );
        
        GUI.Label ( m_retCube_Content1, m_strCube_Content1, m_StyleColor24Text );

        // The four cube descriptions are left-aligned next to their icons. The style is reset
        // afterwards.
        m_StyleNormalText.alignment = TextAnchor.MiddleLeft;
        GUI.Label ( m_retCube_Content2, m_strCube_Content2, m_StyleNormalText );
        GUI.Label ( m_retCube_Content3, m_strCube_Content3, m_StyleNormalText );
        GUI.Label ( m_retCube_Content4, m_strCube_Content4, m_StyleNormalText );
        GUI.Label ( m_retCube_Content5, m_strCube_Content5, m_StyleNormalText );

        m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
    }

    //=================================================================================================================================

    private void DrawDrift ( )
    {
        GUI.Label ( m_retTutorialStepName, m_strDrift_Name, m_StyleColorText );

        GUI.DrawTexture ( m_retDrift_IphoneIcon, m_texIphoneIcon );
        GUI.DrawTexture ( m_retDrift_DriftIcon, m_texDriftIcon );
        // Drift text keeps the default centred alignment, because this page does not change
        // m_StyleNormalText.
        GUI.Label ( m_retDrift_Content, m_strDrift_Content, m_StyleNormalText );
    }

    //=================================================================================================================================

    private void DrawHyper ( )
    {
        GUI.Label ( m_retTutorialStepName, m_strHyper_Name, m_StyleColorText );

        GUI.DrawTexture ( m_retHyper_IphoneIcon, m_texIphoneIcon );
        GUI.DrawTexture ( m_retHyper_Gauge, m_texGaugeIcon );

        m_StyleNormalText.alignment = TextAnchor.UpperLeft;
        GUI.Label ( m_retHyper_Content, m_strHyper_Content, m_StyleNormalText );

        m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
    }
    
    //=================================================================================================================================

    private void DrawElectrical ( )
    {
        GUI.Label ( m_retTutorialStepName, m_strElectronic_Name, m_StyleColorText  );
        GUI.DrawTexture ( m_retElectronic_Image, m_texElectronic );
        GUI.Label ( m_retElectronic_Content, m_strElectronic_Content, m_StyleNormalText );
    }
    
    //=================================================================================================================================

    private void DrawOverheat ( )
    {
        // DrawTutorial calls this only for step 7, so the timer always advances here. The rate
        // depends on how often OnGUI runs, since Unity can call it several times per frame for
        // different events.
        if ( m_eTutorialStep == TutorialStep.TutorialStep_7 )
        {
            m_fTime         += 0.01f;
            
            // At 0.01 per call the timer passes 2.0 after about 200 calls. The image then flips
            // and the count starts again from 0.
            if ( m_fTime > 2.0f )
            {
                m_bChangeOverheat   = !m_bChangeOverheat;
                m_fTime             = 0.0f;
            }
        }
        
        GUI.Label ( m_retTutorialStepName, m_strOverheat_Name, m_StyleColorText  );

        // The flag starts true, so the page opens on the overheat image and switches to the
        // explosion image after the first toggle. SetStep does not reset the timer or the flag.
        if ( m_bChangeOverheat )
            GUI.DrawTexture ( m_retOverheat_Image, m_texOverheat );
        else
            GUI.DrawTexture ( m_retOverheat_Image, m_texExplosion );

        GUI.Label ( m_retOverheat_Content, m_strOverheat_Content, m_StyleNormalText );
    }
    
    //=================================================================================================================================

    public void SetStep ( TutorialStep eStep )
	{
        // Public entry point: chooses the page and shows the popup. While loading is unfinished,
        // the popup appears once m_bLoadDone is set.
        m_eTutorialStep = eStep;
        SetDraw ( true );
    }

    //  ======================================================================================================================================

    private void OkButton ( )
    {
        // Step 1 asks the game scene to move to step 2 and leaves m_bDraw true, so the popup stays
        // visible. Every other step calls ContinueTutorial and hides it.
        if ( m_eTutorialStep == TutorialStep.TutorialStep_1 )
        {
            SceneGame sceneGame = ClientMain.GetScene ( ESceneID.EScene_Game ) as SceneGame;
            if ( sceneGame != null )
                sceneGame.SetTutorialStep ( TutorialStep.TutorialStep_2 );
        }
        else
        {
            // If the game scene cannot be found or is not a SceneGame, nothing is reported, but
            // the popup is still hidden.
            SceneGame sceneGame = ClientMain.GetScene ( ESceneID.EScene_Game ) as SceneGame;
            if ( sceneGame != null )
                sceneGame.ContinueTutorial ( );
            SetDraw ( false );
        }
    }

    //  ======================================================================================================================================

}
