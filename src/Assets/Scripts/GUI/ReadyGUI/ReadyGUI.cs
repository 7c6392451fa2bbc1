/*
 * Runs the multiplayer ready-room screen. Start loads asset bundles and styles, builds the layout,
 * reads room, track and car data from the ready scene and data managers, and only then sets
 * m_bLoadDone so that OnGUI starts drawing. Each frame, Update copies fresh room member data and
 * slides the main panel up or down. OnGUI draws either the room member slots or the car selector,
 * with an optional track list on top. Page changes happen through SetPlaneMove: the panel drops to
 * the bottom, the pending page is applied, and the panel slides back up.
 */
using UnityEngine;
using System.Collections;

/*
 * Ready GUI
 */
public class ReadyGUI : MonoBehaviour
{
    /// <summary>
    /// Screen width the current layout was built for; it starts at 0, so the first OnGUI pass
    /// always builds the layout.
    /// </summary>
    int m_CurHorizontalRes;
    
    /// <summary>
    /// The local player's entry, copied from the room member manager in Start and again in each
    /// Update.
    /// </summary>
    GS_ST.GC_RoomMemberList        m_MyInfo;
    GS_ST.GC_RoomMemberList[]    	m_RoomMemberList;
    /// <summary>
    /// One entry per room slot, indexed the same way as m_retUserGroup; each slot's eState chooses
    /// how DrawUserList draws it.
    /// </summary>
    RoomSlot[]			m_pRoomSlot;
    RoomMemberMng       m_pRoomMemberMng = null;
    SceneReady          m_pSceneReady	 = null;
    /// <summary>
    /// Master switch for OnGUI; nothing in this class clears it.
    /// </summary>
    bool m_bDraw = true;
    /// <summary>
    /// Set only at the end of Start; OnGUI draws nothing until every resource, rect and helper
    /// object exists.
    /// </summary>
    bool m_bLoadDone;

    //position
    public Rect m_retSceneName;//위치
    /// <summary>
    /// Rect of the sliding main panel; Update changes only its y to animate it between m_fUpPosY
    /// and m_fDownPosY.
    /// </summary>
    public Rect m_retBasePlaneGroup;
    public Rect m_retBase;
    public Rect m_retBackButton;
    public Rect m_retRefreshButton;
    public Rect m_retModeBase;
    public Rect m_retMapBase;
    public Rect m_retModeTexture;
    public Rect m_retMapTexture;
    public Rect m_retModeName;
    public Rect m_retMapName;
    /// <summary>
    /// Four member slot rects, in the two-by-two grid built in Start; DrawUserList draws this many
    /// slots.
    /// </summary>
    public Rect[] m_retUserGroup;
    public Rect m_retUserButton;
    public Rect m_retUserGrade;
    public Rect m_retUserClosed;
    public Rect m_retMapSelectButton;
    public Rect m_retRaceSelectButton;
    public Rect m_retSelectMapGroup;
    public Rect m_retSelectMapBase;
    public Rect m_retTrackViewGroup;
    public Rect m_retTrackBaseGroup;
    public Rect m_retTrackBase;
    public Rect m_retTrackSelect;
    public Rect m_retMapBaseView;
    public Rect m_retSelectOK;
    public Rect m_retTrackName;
    public Rect m_retGradeIcon;
    public Rect m_retEnergyIcon;
    public Rect m_retArrowButtonL;
    public Rect m_retArrowButtonR;

    //texture
    Texture2D m_texMultiPlay;
    Texture2D m_texBase;
    Texture2D m_texTextBase;
    Texture2D m_texClosedIcon;
    Texture2D m_texMode;
    Texture2D m_texMap;
    Texture2D m_texReadyBase;
    Texture2D m_texMapBase;
    Texture2D m_texTrackBase;
    Texture2D m_texTrackSelect;
    Texture2D m_texTrackStarIcon;
    
    //GUIStyle
    GUIStyle m_StyleNormalText;
    GUIStyle m_StyleColorText;
    GUIStyle m_StyleBackButton;
    GUIStyle m_StyleUserNormal;
    GUIStyle m_StyleUserRed;
    GUIStyle m_StyleUserBlue;
    GUIStyle m_StyleRefresh;
    GUIStyle m_StyleButton;
    GUIStyle m_StyleArrowButton;
    GUIStyle m_StyleArrowButton2;
    
    //ResourceInfo
    Texture2D[] m_texEnergyIconS;
    /// <summary>
    /// All assets from the grade icon bundle, kept as Object and cast to Texture2D when drawn;
    /// GetGradeIndex finds entries by name.
    /// </summary>
    Object[] m_texGradeIconS;
    
    //==========================Member Variable============================
    bool m_bCarMode;
    bool m_bTeamMode;
    
    string m_strMode = string.Empty;
    string m_strMap  = string.Empty;

    //========================Map Variable=================================
    bool m_bSelectMap;
    
    /// <summary>
    /// MapDown while a press inside the track list is being dragged, None otherwise.
    /// </summary>
    CreateSliderType m_eCreateSlider;
    /// <summary>
    /// Last mouse y in screen coordinates, which count upward from the bottom, unlike GUI
    /// coordinates.
    /// </summary>
    float m_fSliderStartPosY;
    
    /// <summary>
    /// Tracks allowed by the license; m_SliderTrackList holds these plus one extra "Random" entry.
    /// </summary>
    TrackInfo[] m_Tracklist;
    SliderTrackList[] m_SliderTrackList;
    /// <summary>
    /// Total height of the scrolling track column, 64 per entry.
    /// </summary>
    float m_fMapSliderHeight;
    /// <summary>
    /// Index into m_SliderTrackList of the entry chosen for the OK button.
    /// </summary>
    int m_iMapIndex;

    //======================Car Variable==================================
    CarAblilityGUI m_CarAblilityGUI;

    //==============================Move=================================
    public enum PLANEMOVETYPE{NONE, UP, DOWN, MOVEUP, MOVEDOWN, };
    /// <summary>
    /// NONE means idle. MOVEUP and MOVEDOWN are slides in progress. UP and DOWN are resting ends
    /// set by SetPlaneMove.
    /// </summary>
    PLANEMOVETYPE m_eMoveType;
    
    //==============================Page=================================
    public enum PageType{Room, Car};
    /// <summary>
    /// m_ePageType is the page being drawn; m_eTempPageType is the page to switch to the next time
    /// the panel reaches the bottom.
    /// </summary>
    PageType m_ePageType, m_eTempPageType;

    /// <summary>
    /// Resting y of the panel when shown; m_fDownPosY is just below the visible area.
    /// </summary>
    float m_fUpPosY;
    float m_fDownPosY;
    /// <summary>
    /// Pixels the panel moves per animation step.
    /// </summary>
    float m_fSpeed = 20f;
    
    /// <summary>
    /// Time gathered since the last animation step.
    /// </summary>
    float m_fPlaneTime;

    //========================Select Car========================
    uint[] m_uiCarIDList;
    /// <summary>
    /// Position of the current car in m_uiCarIDList; the arrow buttons clamp it to the list bounds.
    /// </summary>
    int m_iCarIDListIndex;
    bool m_bSelectedMyCar;
    
    /// <summary>
    /// Set once a race start request is accepted, so further RACE clicks send nothing.
    /// </summary>
    bool m_bRaceButtonDown;
    
    /// <summary>
    /// Scale applied to nickname labels around their button centre.
    /// </summary>
    public float fFontSize = 2f;
    
    //========================For Car Animation==============================
    GS_ST.EfExternalInfo m_EfExternalInfo;
    ReadyStarter   m_pReadyStarterPointer;

    //========================Font=========================
    public Font m_FontNickName;
    GUIStyle m_StyleNickName;

    /// <summary>
    /// Ratio of the real screen to the native layout resolution; ReSetGUIPosition sets both to 1.
    /// </summary>
    float m_fSizeX;
    float m_fSizeY;
	
	/// <summary>
	/// Switches to the TITLE music only if it is not already playing, so coming back to this screen
	/// does not restart the track.
	/// </summary>
	void Awake()
	{
        if (SoundGUI.GetCurrentBGMName() != "TITLE")
        {
            SoundGUI.PlayBGM("TITLE", SoundGUI.PlayBGMType.LOOP);
        }
	}
	
	/// <summary>
	/// Unloads the same seven bundles that GUIResourcesLoad loads, and lets the car ability panel
	/// release its own resources.
	/// </summary>
	void OnDestroy()
	{
	    AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
	    AssetBundleMng.DestroyBundle("GUI/Home.unity3d");
	    AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
	    AssetBundleMng.DestroyBundle("GUI/Ready.unity3d");
	    AssetBundleMng.DestroyBundle("GUI/Wait.unity3d");
	    AssetBundleMng.DestroyBundle("GUI/Garage.unity3d");
	    AssetBundleMng.DestroyBundle("GUI/GradeIconS.unity3d");
        m_CarAblilityGUI.OnDestroy();
	}
	

    /// <summary>
    /// Loads each bundle in turn, waiting for each to finish, before any asset is read from it; a
    /// LoadAsset call needs its bundle to be loaded already. It then builds the textures and
    /// GUIStyles that the draw methods use.
    /// </summary>
    IEnumerator GUIResourcesLoad()
    {
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Home.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Ready.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Wait.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Garage.unity3d"));
	    yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/GradeIconS.unity3d"));
		
        m_texMultiPlay        = AssetBundleMng.LoadAsset("GUI/Home", "menu_multi_n") as Texture2D;
        m_texBase             = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;
        m_texTextBase         = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_textbase") as Texture2D;
        m_texClosedIcon       = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_closedicon") as Texture2D;
        
        m_texMode             = AssetBundleMng.LoadAsset("GUI/Wait", "multi_mode") as Texture2D;
        m_texMap              = AssetBundleMng.LoadAsset("GUI/Wait", "multi_map") as Texture2D;

        m_texReadyBase        = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_namebase_Ready") as Texture2D;

        m_texMapBase          = AssetBundleMng.LoadAsset("GUI/Garage", "techex_base") as Texture2D;

        m_texTrackBase        = AssetBundleMng.LoadAsset("GUI/Wait", "makeroom_mapbase") as Texture2D;
        m_texTrackSelect      = AssetBundleMng.LoadAsset("GUI/Wait", "makeroom_map_h") as Texture2D;

        //GUIStyle
        m_StyleNormalText              = new GUIStyle();
        m_StyleNormalText.font         = MngGUI.GetFont(30);
        m_StyleNormalText.normal.textColor = Color.white;
        m_StyleNormalText.alignment    = TextAnchor.MiddleCenter;
        
        m_StyleBackButton              = new GUIStyle();
        m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
        m_StyleBackButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;

        m_StyleUserNormal              = new GUIStyle();
        m_StyleUserNormal.font         = MngGUI.GetFont(30);
        m_StyleUserNormal.normal.textColor   = Color.white;
        m_StyleUserNormal.alignment          = TextAnchor.MiddleCenter;
        m_StyleUserNormal.normal.background  = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_namebase_n") as Texture2D;
        m_StyleUserNormal.active.background  = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_namebase_c") as Texture2D;
        
        m_StyleUserRed                 = new GUIStyle();
        m_StyleUserRed.font            = MngGUI.GetFont(30);
        m_StyleUserRed.normal.textColor      = Color.white;
        m_StyleUserRed.alignment             = TextAnchor.MiddleCenter;
        m_StyleUserRed.normal.background     = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_namebasered_n") as Texture2D;
        m_StyleUserRed.active.background     = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_namebasered_c") as Texture2D;

        m_StyleUserBlue                = new GUIStyle();
        m_StyleUserBlue.font           = MngGUI.GetFont(30);
        m_StyleUserBlue.normal.textColor     = Color.white;
        m_StyleUserBlue.alignment            = TextAnchor.MiddleCenter;
        m_StyleUserBlue.normal.background    = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_namebaseblue_n") as Texture2D;
        m_StyleUserBlue.active.background    = AssetBundleMng.LoadAsset("GUI/Ready", "multiroom_namebaseblue_c") as Texture2D;

        m_StyleRefresh                 = new GUIStyle();
        m_StyleRefresh.normal.background     = AssetBundleMng.LoadAsset("GUI/Common", "Button/multi_changeinfo_n") as Texture2D;
        m_StyleRefresh.active.background     = AssetBundleMng.LoadAsset("GUI/Common", "Button/multi_changeinfo_c") as Texture2D;

        m_StyleButton                  = new GUIStyle();
        m_StyleButton.normal.background      = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_n") as Texture2D;
        m_StyleButton.active.background      = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_c") as Texture2D;
        m_StyleButton.font                   = MngGUI.GetFont(30);
        // Orange text: 255/255 = 1 for red, 174/255 ≈ 0.68 for green, no blue; the same colour
        // appears in m_StyleColorText and m_StyleNickName.
        m_StyleButton.normal.textColor       = new Color(255f/255f, 174f/255f, 0f);
        m_StyleButton.active.textColor       = m_StyleButton.normal.textColor;
        m_StyleButton.alignment              = TextAnchor.MiddleCenter;    
        
        m_StyleColorText               = new GUIStyle();
        m_StyleColorText.font          = MngGUI.GetFont(30);
        m_StyleColorText.normal.textColor    = new Color(1f, 174f/255f, 0f);
        m_StyleColorText.alignment           = TextAnchor.MiddleCenter;
        
        m_StyleArrowButton             = new GUIStyle();
        m_StyleArrowButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton_n") as Texture2D;
        m_StyleArrowButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton_c") as Texture2D;

        m_StyleArrowButton2            = new GUIStyle();
        m_StyleArrowButton2.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton02_n") as Texture2D;
        m_StyleArrowButton2.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton02_c") as Texture2D;
        
        //ResourcesInfo
        m_texEnergyIconS           = new Texture2D[4];
        
        m_texEnergyIconS[0]        = AssetBundleMng.LoadAsset("GUI/Common", "EnergyIconS/ewicon")  as Texture2D;
        m_texEnergyIconS[1]        = AssetBundleMng.LoadAsset("GUI/Common", "EnergyIconS/mhicon")  as Texture2D;
        m_texEnergyIconS[2]        = AssetBundleMng.LoadAsset("GUI/Common", "EnergyIconS/sapicon") as Texture2D;
        m_texEnergyIconS[3]        = AssetBundleMng.LoadAsset("GUI/Common", "EnergyIconS/sgicon")  as Texture2D;

	    m_texGradeIconS            = AssetBundleMng.LoadAllAsset("GUI/GradeIconS");
        m_texTrackStarIcon         = AssetBundleMng.LoadAsset("GUI/Wait", "makeroom_starico") as Texture2D;

        // The nickname font is read from Resources instead of an asset bundle, so it does not
        // depend on the bundles above.
        m_FontNickName      = Resources.Load("Fonts/gulim", typeof(Font)) as Font;

        m_StyleNickName                 = new GUIStyle();
        m_StyleNickName.font            = m_FontNickName;
        m_StyleNickName.normal.textColor      = new Color(1f, 174f/255f, 0f);
        m_StyleNickName.alignment             = TextAnchor.MiddleCenter;
    }
    
    
    /// <summary>
    /// Layout used when MngGUI.GUIRatio() is true: positions come from the real screen size and the
    /// nickname scale factors are 1. It runs only when the screen width changes.
    /// </summary>
    void ReSetGUIPosition()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;
            m_retSceneName = new Rect(Screen.width/2 - 170f, 0f, 512f, 64f);
            m_retBasePlaneGroup = new Rect(Screen.width/2 - 475, Screen.height/2 - 236, 1124, 512);
            m_retRefreshButton = new Rect(Screen.width-128, 0, 128, 64);
            m_retSelectMapGroup = new Rect(Screen.width/2-425, Screen.height/2-236, 1024, 512);
            
            m_fUpPosY = m_retBasePlaneGroup.y;
            m_fDownPosY = Screen.height;

            m_CarAblilityGUI.SetDrawPos(new Vector2(30, Screen.height - 130));
            
            // Snaps the panel below the screen, applies the pending page and starts the slide up;
            // every layout rebuild therefore replays the entry animation.
            SetPlaneMove(PLANEMOVETYPE.DOWN);

            m_fSizeX = 1f;
            m_fSizeY = 1f;
        }
    }

    /// <summary>
    /// Layout used when MngGUI.GUIRatio() is false: positions come from the native resolution in
    /// MngGUI, and m_fSizeX/Y keep the screen-to-native ratio for nickname scaling. It runs only
    /// when the screen width changes.
    /// </summary>
    void InitGUIPostion()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;
            m_retSceneName = new Rect(MngGUI.m_nativeHorizontalRes/2f - 170f, 0f, 512f, 64f);
            m_retBasePlaneGroup = new Rect(MngGUI.m_nativeHorizontalRes/2f - 475f, MngGUI.m_nativeVerticalRes/2f - 236f, 1124, 512);
            m_retRefreshButton = new Rect(MngGUI.m_nativeHorizontalRes-128f, 0, 128, 64);
            m_retSelectMapGroup = new Rect(MngGUI.m_nativeHorizontalRes/2f-425f, MngGUI.m_nativeVerticalRes/2f-236f, 1024, 512);
            
            m_fUpPosY = m_retBasePlaneGroup.y;
            m_fDownPosY = MngGUI.m_nativeVerticalRes;
            
            m_CarAblilityGUI.SetDrawPos(new Vector2(30, MngGUI.m_nativeVerticalRes - 130f));
            
            SetPlaneMove(PLANEMOVETYPE.DOWN);

            m_fSizeX = Screen.width/MngGUI.m_nativeHorizontalRes;
            m_fSizeY = Screen.height/MngGUI.m_nativeVerticalRes;
        }
    }
    
    /// <summary>
    /// Runs as a coroutine so that bundle loading finishes before rects, helper objects and data
    /// are set up. OnGUI is held back by m_bLoadDone until the final line.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(GUIResourcesLoad());
            
        // These rects are in native layout pixels and are relative to the group they are drawn in
        // (panel, slot or track list), not to the screen.
        m_retBase = new Rect(50f, 0f, 1024f, 512f);
        m_retBackButton = new Rect(0, 0, 128, 64);
        m_retModeBase = new Rect(220, 40, 512, 64);
        m_retMapBase = new Rect(220, 104, 512, 64);
        m_retModeTexture = new Rect(280, 54, 128, 32);
        m_retMapTexture = new Rect(291, 119, 128, 32);
        
        m_retModeName = new Rect(434, 40, 298, 53);
        m_retMapName = new Rect(434, 104, 298, 53);
        
        m_retUserGroup = new Rect[4];
        m_retUserGroup[0] = new Rect(189, 220, 256, 64);
        m_retUserGroup[1] = new Rect(505, 220, 256, 64);
        m_retUserGroup[2] = new Rect(189, 304, 256, 64);
        m_retUserGroup[3] = new Rect(505, 304, 256, 64);
        m_retUserButton = new Rect(0, 0, 256, 64);
        m_retUserClosed = new Rect(108, 8, 64, 64);
        m_retMapSelectButton = new Rect(149, 420, 256, 64);
        m_retRaceSelectButton = new Rect(545, 420, 256, 64);

        //========================Map Select===============================
        m_retSelectMapBase = new Rect(0, 0, 1024, 512);
        m_retTrackViewGroup = new Rect(213, 70, 440, 337);
        m_retTrackBaseGroup = new Rect(0, 0, 438, 512);
        m_retTrackBase = new Rect(5, 0, 512, 512);
        m_retTrackSelect = new Rect(0, 135, 512, 64);
        m_retSelectOK = new Rect(305, 438, 256, 64);
        m_retTrackName = new Rect(0, 0, 316, 64);
        m_retGradeIcon = new Rect(0, 14, 64, 32);
        
        //=========================Car Select=============================
        m_retEnergyIcon = new Rect(12, 12, 32, 32);
        m_retArrowButtonL = new Rect(50f, 200f, 64f, 128f);
        m_retArrowButtonR = new Rect(845f, 200f, 64f, 128f);
        
        //=========================Create Class
        m_CarAblilityGUI = new CarAblilityGUI(this);
        yield return StartCoroutine(m_CarAblilityGUI.GUIResourcesLoad());

        m_CarAblilityGUI.SetDrawCarAblility(true);

        //========================Data Init=============================
        if (NetMng.IsConnected())
        {
            m_pSceneReady = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
            if (m_pSceneReady != null)
            {
                m_pRoomMemberMng = m_pSceneReady.GetRoomMemberMng();
                if (m_pRoomMemberMng != null)
                {
                    m_MyInfo = m_pRoomMemberMng.GetMySelfInfo();
                    m_RoomMemberList = m_pRoomMemberMng.GetRoomMemberList();
                    // Fetched through the scene again rather than through m_pRoomMemberMng, and
                    // only when that manager is not null.
                    m_pRoomSlot			= m_pSceneReady.GetRoomMemberMng().GetRoomSlotArray();
                }
                m_bTeamMode = m_pSceneReady.IsTeamGame();
            }

            //TrackInit
            m_Tracklist = DataMng.GetTrackList().GetTrackInfoListByLicense(_LICENSE_.LICENSE_EF5);
            // One more entry than there are tracks, to hold the "Random" entry placed in the
            // middle.
            m_SliderTrackList = new SliderTrackList[m_Tracklist.Length + 1];

            //========================Map Init=========================
            int indexPlus = 0;
            int iCurMap = 0;
            int iRandomMap = 0;
            
            for (int i = 0; i < m_Tracklist.Length; i++)
            {
                // Random goes at index Length/2. With 4 tracks the list has 5 entries and Random
                // lands at 2: tracks 0 and 1 keep their index, and tracks 2 and 3 move to 3 and 4.
                if (m_SliderTrackList.Length / 2 == i)
                {
                    m_SliderTrackList[i].LabelPos = new Rect(0, i * 64, 437, 64);
                    m_SliderTrackList[i].TrackName = "Random";
                    // TrackIndex 0 marks the Random entry; the OK handler in DrawTrackList swaps
                    // it for a real random track.
                    m_SliderTrackList[i].TrackIndex = 0;
                    m_SliderTrackList[i].Difficult = 0;

                    indexPlus = 1;
                    iRandomMap = i;
                }

                // Array elements of the struct are changed in place, which works because each
                // element is an array slot and not a copy.
                m_SliderTrackList[i+indexPlus].LabelPos = new Rect(0, (i+indexPlus) * 64, 437, 64);
                m_SliderTrackList[i + indexPlus].TrackName = m_Tracklist[i].TrackName;
                m_SliderTrackList[i + indexPlus].TrackIndex = m_Tracklist[i].Index;
                m_SliderTrackList[i + indexPlus].Difficult = m_Tracklist[i].Difficult;

                // When the current track is random, iCurMap follows iRandomMap on every pass, so
                // it ends on the Random entry once that entry has been inserted.
                if (DataMng.GetTrackList().IsRandomTrack())
                {
                    iCurMap = iRandomMap;
                }
                else if (m_Tracklist[i].Index == DataMng.GetTrackList().GetCurrentTrackInfo().Index)
                {
                    iCurMap = i + indexPlus;
                }

                // Overwritten each pass, so the last pass decides the value. With 4 tracks the
                // last entry is at index 4, giving 4*64+64 = 320.
                m_fMapSliderHeight = (i + indexPlus) * 64 + 64;
            }

            m_retMapBaseView = new Rect(0, 0, 512, m_fMapSliderHeight);

            // Scrolls the list so the current track sits in the selection band at startup.
            SelectMapIndex(iCurMap);
            //==========================Car Init=============================
            m_uiCarIDList = DataMng.GetItemMng().FindCarIDListByType(ItemMng.ITEMTYPE.IT_CAR);
            if (m_uiCarIDList != null)
            {
                // If the equipped car appears more than once the last match wins; if it is absent
                // the index stays 0.
                for (int i = 0; i < m_uiCarIDList.Length; i++)
                {
                    if (DataMng.m_UserInfo.uiCarID == m_uiCarIDList[i])
                    {
                        m_iCarIDListIndex = i;
                    }
                }
            }
        }
        //============================Car=========================
        GameObject pGoPtr = GameObject.Find("ReadyStarter");
        if (pGoPtr == null)
        {
            Debug.LogError("Not found ReadyStarter Go...calling Sam!!!");
        }
        m_pReadyStarterPointer = pGoPtr.GetComponent(typeof(ReadyStarter)) as ReadyStarter;
        if (m_pReadyStarterPointer == null)
        {
            Debug.LogError("Not found ReadyStareter Script...calling Sam!!!");
        }

        m_bLoadDone = true;
    }
    
    
    /// <summary>
    /// Copies the member list and slots again every frame so that the drawing code sees changes the
    /// manager made since the last frame. It then advances any panel slide in progress.
    /// </summary>
    void Update ()
    {
        if (m_pRoomMemberMng != null && m_pSceneReady != null)
        {
            m_MyInfo = m_pRoomMemberMng.GetMySelfInfo();
            m_RoomMemberList 	= m_pRoomMemberMng.GetRoomMemberList();
            m_pRoomSlot			= m_pSceneReady.GetRoomMemberMng().GetRoomSlotArray();
        }

        if (m_eMoveType != PLANEMOVETYPE.NONE)
        {
            if (m_eMoveType == PLANEMOVETYPE.MOVEDOWN)
            {
                m_fPlaneTime += Time.deltaTime;
                
                // One step of 20 pixels is taken once more than 0.01 s has gathered, and at most
                // one step per frame, so the speed follows the frame rate. At 60 fps that is about
                // 1200 pixels per second.
                if (m_fPlaneTime > 0.01f)
                {
                    m_retBasePlaneGroup.y += m_fSpeed;

                    m_fPlaneTime = 0f;

                    // On reaching the bottom, SetPlaneMove(DOWN) applies the pending page and at
                    // once starts MOVEUP, so a downward slide always comes back up.
                    if (m_retBasePlaneGroup.y >= m_fDownPosY)
                    {
                        SetPlaneMove(PLANEMOVETYPE.DOWN);
                    }
                }
            }
            else if (m_eMoveType == PLANEMOVETYPE.MOVEUP)
            {
                m_fPlaneTime += Time.deltaTime;
                
                if (m_fPlaneTime > 0.01f)
                {
                    m_retBasePlaneGroup.y -= m_fSpeed;
                    
                    m_fPlaneTime = 0f;
                    
                    // On reaching the top, the panel is snapped exactly to m_fUpPosY and the
                    // movement stops.
                    if (m_retBasePlaneGroup.y <= m_fUpPosY)
                    {   
                        SetPlaneMove(PLANEMOVETYPE.UP);
                    }
                }
            }
        }
    }



    /// <summary>
    /// Immediate-mode GUI that Unity may call several times per frame, once per event. It rechecks
    /// the layout, then draws the back and refresh buttons, the current page, and finally the track
    /// list if it is open.
    /// </summary>
    void OnGUI()
    {
        if (!m_bLoadDone)
        {
            return;
        }

        if (m_bDraw)
        {
            if (MngGUI.GUIRatio())
            {
                ReSetGUIPosition();
            }
            else
            {
                InitGUIPostion();
            }

            // While the track list is open, everything drawn before GUI.enabled is reset is greyed
            // out and ignores clicks, so only the list can be used.
            if (m_bSelectMap)
            {
                GUI.enabled = false;
            }

            //backButton
            if (GUI.Button(m_retBackButton, "", m_StyleBackButton))
            {
                BackButton();
            }
            
            GUI.DrawTexture(m_retSceneName, m_texMultiPlay);
            

            //refreshButton
            if (GUI.Button(m_retRefreshButton, "", m_StyleRefresh))
            {
                // Switches every member slot between player view and car view; the switch is local
                // and sends nothing.
                m_bCarMode = !m_bCarMode;
                SoundGUI.PlayEffect("ButtonClick");
            }
            
            //GUI by page type
            switch (m_ePageType)
            {
                case PageType.Room:
                    DrawUserList();
                    break;
                case PageType.Car:
                    DrawSelectCar();
                    break;
            }
            
            //disable off
            GUI.enabled = true;

            if (m_bSelectMap)
            {
                DrawTrackList();
            }
        }       
    }
    
    /// <summary>
    /// Draws the room page inside the sliding panel group. For each of the four slots it draws an
    /// occupied member, an open slot or a closed slot. Clicks become requests through
    /// RoomMemberMng; nothing is changed locally. The RACE button is shown only to the room master.
    /// </summary>
    void DrawUserList()
    {
        Vector2 v2WindowPos;
        
        GUI.BeginGroup(m_retBasePlaneGroup);
        GUI.DrawTexture(m_retBase, m_texBase);
        
        // Refreshes the mode and map labels from live room and track data on every draw.
        ChangeRoomInfo();
        //GameModeBase&Text
        GUI.DrawTexture(m_retModeBase, m_texTextBase);
        GUI.DrawTexture(m_retModeTexture, m_texMode);

        //MapBase&Text
        GUI.DrawTexture(m_retMapBase, m_texTextBase);
        GUI.DrawTexture(m_retMapTexture, m_texMap);

        //GameModeName 
        GUI.Label(m_retModeName, m_strMode, m_StyleNormalText);

        //MapName
        GUI.Label(m_retMapName, m_strMap, m_StyleNormalText);

        // If the slots or the scene are missing, only the panel background and the labels are
        // drawn.
        if (m_pRoomSlot != null && m_pSceneReady != null)
        {
            bool bMaster = m_pSceneReady.IsIamRoomMaster();
            for (int i = 0; i < m_retUserGroup.Length; i++)
            {
                if (m_pRoomSlot[i].eState == RoomSlot.ERoomSlotState.ERSS_USER_IN)
                {
                    GUI.BeginGroup(m_retUserGroup[i]);
                    
                    // Finds the member whose btSlotIndex matches this slot; the break after
                    // drawing stops at the first match.
                    for (int j = 0; j < m_RoomMemberList.Length; j++)
                    {
                        if (m_RoomMemberList[j].btSlotIndex == i)
                        {
                            string strNickName = string.Empty;
                            int iEnergyIconIndex = -1;
                            int iGradeIconIndex = -1;
                            
                            if (m_bCarMode) //For Car
                            {
                                // The car's visual name goes on the slot button; in player view
                                // the button text stays empty and the nickname is drawn later as a
                                // scaled label.
                                strNickName = DataMng.GetItemMng().GetItemData(m_RoomMemberList[j].stInfo.uiCarItem).VisualName;;

                                // Energy types 1–4 map to icon slots 0–3; any other value leaves
                                // -1, so no energy icon is drawn.
                                switch (DataMng.GetItemMng().GetItemData(m_RoomMemberList[j].stInfo.uiCarItem).EnergyType)
                                {
                                    case 1:     //EW
                                        iEnergyIconIndex = 0;
                                        break;
                                    case 2:     //MH
                                        iEnergyIconIndex = 1;
                                        break;
                                    case 3:     //SAP
                                        iEnergyIconIndex = 2;
                                        break;
                                    case 4:     //SG
                                        iEnergyIconIndex = 3;
                                        break;
                                }
                            }
                            else    //For NickName
                            {
                                strNickName = string.Empty;
                                // iGrade is passed plus one because GetGradeIndex accepts levels
                                // 1–55.
                                iGradeIconIndex = GetGradeIndex(m_RoomMemberList[j].iGrade + 1);
                            }
                            
                            if (m_bTeamMode)
                            {
                                // Team 0 uses the blue style; any other value uses red.
                                if (m_RoomMemberList[j].btTeam == 0) //BLUE
                                {
                                    if (GUI.Button(m_retUserButton, strNickName, m_StyleUserBlue))
                                    {
                                        if (m_bCarMode){}
                                        else
                                        {
                                            // Clicking one's own slot asks to change team; only
                                            // the room master may move to another slot by clicking
                                            // it. In car view, clicks just play the sound.
                                            if (m_MyInfo.btSlotIndex == i)
                                            {
                                                RoomMemberMng.AskForChangeTeam();
                                            }
                                            else
                                            {
                                                if (bMaster)
                                                {
                                                    m_pRoomMemberMng.AskForChangeRoomSlot(i);
                                                }
                                            }
                                        }
                                        SoundGUI.PlayEffect("ButtonClick");
                                    }
                                }
                                else    //RED
                                {
                                    if (GUI.Button(m_retUserButton, strNickName, m_StyleUserRed))
                                    {
                                        if (m_bCarMode){}
                                        else
                                        {
                                            if (m_MyInfo.btSlotIndex == i)
                                            {
                                                RoomMemberMng.AskForChangeTeam();
                                            }
                                            else
                                            {
                                                if (bMaster)
                                                {
                                                    m_pRoomMemberMng.AskForChangeRoomSlot(i);
                                                }
                                            }
                                        }
                                        SoundGUI.PlayEffect("ButtonClick");
                                    }
                                }
                            }
                            else
                            {
                                if (GUI.Button(m_retUserButton, strNickName, m_StyleUserNormal))
                                {
                                    if (m_bCarMode){}
                                    else
                                    {
                                        // Without teams, clicking one's own slot does nothing; the
                                        // master clicking another slot asks for a slot change.
                                        if (m_MyInfo.btSlotIndex != i)
                                        {
                                            if (bMaster)
                                            {
                                                m_pRoomMemberMng.AskForChangeRoomSlot(i);
                                            }
                                        }
                                    }
                                    SoundGUI.PlayEffect("ButtonClick");
                                }
                            }

                            if (!m_bCarMode)
                            {
                                strNickName = NetMng.GetByteToString(m_RoomMemberList[j].btNickname);
                                
                                // The current GUI matrix is saved so it can be restored after the
                                // scaled nickname label.
                                Matrix4x4 guiMatrix = GUI.matrix;
                                
                                // Centre of this slot's button in native coordinates: panel
                                // origin, plus slot offset, plus half the button size.
                                v2WindowPos = new Vector2(m_retBasePlaneGroup.x + m_retUserGroup[i].x + m_retUserButton.x + m_retUserButton.width/2, m_retBasePlaneGroup.y + m_retUserGroup[i].y + m_retUserButton.y + m_retUserButton.height/2);
                                
                                v2WindowPos.x = v2WindowPos.x * m_fSizeX; //1280 * 960 -> 1440
                                v2WindowPos.y = v2WindowPos.y * m_fSizeY; // 720 * 540 -> 810
                                
                                // Translating by p − p·s before scaling by s keeps point p in
                                // place. With fFontSize 2 and sizes 1, a centre at x = 300 gives
                                // an offset of −300, and 2·300 − 300 = 300, so the label grows
                                // around the button centre.
                                v2WindowPos.x = v2WindowPos.x - v2WindowPos.x * fFontSize;
                                v2WindowPos.y = v2WindowPos.y - v2WindowPos.y * fFontSize;
                                
                                GUI.matrix = Matrix4x4.TRS(new Vector3(v2WindowPos.x, v2WindowPos.y, 0), 
                                                           Quaternion.identity, 
                                                           new Vector3(fFontSize * m_fSizeX, fFontSize * m_fSizeY, 1));


                                GUI.Label(m_retUserButton, strNickName, m_StyleNickName);
                                
                                GUI.matrix = guiMatrix;
                            }

                            if (m_bCarMode)
                            {
                                if (iEnergyIconIndex != -1)
                                {
                                    GUI.DrawTexture(m_retEnergyIcon, m_texEnergyIconS[iEnergyIconIndex]);   
                                }
                            }
                            else
                            {
                                if (iGradeIconIndex != -1)
                                {
                                    GUI.DrawTexture(m_retGradeIcon, m_texGradeIconS[iGradeIconIndex] as Texture2D);
                                }
                            }
                            
                            // Any non-zero btReady lays the ready texture over the whole button.
                            if (m_RoomMemberList[j].btReady != 0)
                            {
                                GUI.DrawTexture(m_retUserButton, m_texReadyBase);
                            }
                                                        
                            break;
                        }
                    }

                    GUI.EndGroup();
                }
                else if (m_pRoomSlot[i].eState == RoomSlot.ERoomSlotState.ERSS_OPEN)
                {
                    GUI.BeginGroup(m_retUserGroup[i]);
                    if (GUI.Button(m_retUserButton, "Wait...", m_StyleUserNormal))
                    {
                        if (bMaster)
                        {
                            m_pRoomMemberMng.AskForChangeRoomSlot(i);
                        }
                        SoundGUI.PlayEffect("ButtonClick");
                    }
                    GUI.EndGroup();
                }
                else //case : m_pRoomSlot[i].eState == RoomSlot.ERoomSlotState.ERSS_USER_CLOSE
                {
                    GUI.BeginGroup(m_retUserGroup[i]);
                    if (GUI.Button(m_retUserButton, string.Empty, m_StyleUserNormal))
                    {
                        if (bMaster)
                        {
                            m_pRoomMemberMng.AskForChangeRoomSlot(i);
                        }
                        SoundGUI.PlayEffect("ButtonClick");
                    }
                    GUI.DrawTexture(m_retUserClosed, m_texClosedIcon);
                    GUI.EndGroup();
                }
            }

            if (bMaster)
            {
                // RACE is drawn only when the scene reports everyone ready.
                if (m_pSceneReady.IsAllReady())
                {
                    if (GUI.Button(m_retRaceSelectButton, "RACE", m_StyleButton))
                    {
                        if (!m_bRaceButtonDown)
                        {
                            // With one member or fewer, a message is shown and no start is
                            // requested; m_bRaceButtonDown stays false, so the master can try
                            // again later.
                            if (m_pSceneReady.GetRoomMemberMng().GetMemberCount() <= 1)
                            {
                                ClientMain.ShowMessage("IPHONE_COMMON_MSG_7");
                            }
                            else
                            {
                                // m_bRaceButtonDown is set only when the start request is
                                // accepted.
                                if (m_pSceneReady.GetRoomMemberMng().AskForStartLoading())
                                {
                                    m_bRaceButtonDown = true;
                                }
                            }
                        }
                            
                        SoundGUI.PlayEffect("ButtonClick");
                    }
                }
            }
        }

        // Closes the panel group opened at the top; it runs even when the slot block is skipped.
        GUI.EndGroup();
    }
    

    /// <summary>
    /// The ability panel always draws; the arrows for cycling through owned cars appear only when
    /// m_bSelectedMyCar is set.
    /// </summary>
    void DrawSelectCar()
    {
        m_CarAblilityGUI.DrawGUI();
        
        if (m_bSelectedMyCar)
        {
            GUI.BeginGroup(m_retBasePlaneGroup);

            if (GUI.Button(m_retArrowButtonL, "", m_StyleArrowButton))
            {
                ChangeCarButton(-1);
                SoundGUI.PlayEffect("ButtonClick");
            }
            if (GUI.Button(m_retArrowButtonR, "", m_StyleArrowButton2))
            {
                ChangeCarButton(1);
                SoundGUI.PlayEffect("ButtonClick");
            }

            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Draws the scrolling track picker as nested groups. The outer groups clip the visible window.
    /// m_retMapBaseView is the whole column, and its y moves while dragging. m_retTrackSelect at y
    /// 135 is the band that marks the chosen entry. Mouse input drives SetCreateSlider and
    /// SelectSliderPos after the groups are closed.
    /// </summary>
    void DrawTrackList()
    {
        GUI.BeginGroup(m_retSelectMapGroup);
        
        GUI.DrawTexture(m_retSelectMapBase, m_texMapBase);
        
        GUI.BeginGroup(m_retTrackViewGroup);
        
        GUI.BeginGroup(m_retTrackBaseGroup);
        
        // A mouse press arms dragging and records the start y; the press position is not checked
        // against the list area.
        if (Event.current.type == EventType.MouseDown)
        {
            m_eCreateSlider = CreateSliderType.MapDown;
            m_fSliderStartPosY = Input.mousePosition.y; 
        }
        
        GUI.DrawTexture(m_retTrackBase, m_texTrackBase);
        GUI.DrawTexture(m_retTrackSelect, m_texTrackSelect);
        
        GUI.BeginGroup(m_retMapBaseView);
        
        for (int i = 0; i < m_SliderTrackList.Length; i++)
        {
            GUI.BeginGroup(m_SliderTrackList[i].LabelPos);
            GUI.Label(m_retTrackName, m_SliderTrackList[i].TrackName, m_StyleColorText);

            // One star per difficulty level, 25 pixels apart from x 305: difficulty 3 puts stars
            // at 305, 330 and 355.
            for (int j = 0; j < m_SliderTrackList[i].Difficult; j++)
            {
                GUI.DrawTexture(new Rect(305 + 25 * j, 16, 32, 32), m_texTrackStarIcon);
            }
            GUI.EndGroup();
        }
            
        GUI.EndGroup();
        
        GUI.EndGroup();
        
        GUI.EndGroup();
        
        if (GUI.Button(m_retSelectOK, "OK", m_StyleButton))
        {
            SceneReady scene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
            
            // The entry chosen last by a drag release or by startup decides the track.
            int iTrackIndex = (int)m_SliderTrackList[m_iMapIndex].TrackIndex;
            if (m_SliderTrackList[m_iMapIndex].TrackIndex == 0)
            {
                // TrackIndex 0 is the Random entry, so a concrete random track index is sent in
                // its place.
                iTrackIndex = DataMng.GetTrackList().GetRandomTrack();
            }
            
            scene.GetRoomMemberMng().AskForTrackChange(iTrackIndex);

            m_bSelectMap = false;
            
            SoundGUI.PlayEffect("ButtonClick");
        }
        
        GUI.EndGroup();
        
        // Drags scroll the list; releasing the left button snaps to the entry in the band. Both
        // are handled after every group is closed.
        if (Event.current.type == EventType.MouseDrag)
        {
            SetCreateSlider();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            SelectSliderPos();
        }
    }
    
    /// <summary>
    /// Scrolls the column by the mouse movement since the last drag event. Screen y counts upward,
    /// so the start y minus the current y is positive when the mouse moves down, and the column
    /// moves down with it.
    /// </summary>
    void SetCreateSlider()
    {
        if (m_eCreateSlider == CreateSliderType.None)
        {
            return;
        }
        
        float fy;
        fy = m_fSliderStartPosY;
        float fReCalyY = fy - Input.mousePosition.y;
        
        m_fSliderStartPosY = Input.mousePosition.y;
        
        switch (m_eCreateSlider)
        {
            case CreateSliderType.MapDown:
                m_retMapBaseView.y += fReCalyY;
            
                // Clamped so that the first entry cannot go below the band and the last entry
                // cannot rise above it. With a column height of 320, y stays between 199 − 320 =
                // −121 and 135.
                if (m_retMapBaseView.y > m_retTrackSelect.y)
                {
                    m_retMapBaseView.y = m_retTrackSelect.y;
                }
                else if (m_retMapBaseView.y + m_retMapBaseView.height < m_retTrackSelect.y + m_retTrackSelect.height)
                {
                    m_retMapBaseView.y = m_retTrackSelect.y + m_retTrackSelect.height - m_retMapBaseView.height;
                }   
                break;
        }
    }
    
    /// <summary>
    /// On release, picks the first entry whose centre is below the top of the band. With view y
    /// −57, entry 2's centre is 128 + 32 − 57 = 103 and entry 3's is 192 + 32 − 57 = 167, so entry
    /// 3 is chosen. Dragging is then disarmed.
    /// </summary>
    void SelectSliderPos()
    {
        switch (m_eCreateSlider)
        {
            case CreateSliderType.MapDown:
                for (int i = 0; i < m_SliderTrackList.Length; i++)
                {
                    float fLabelCenter = m_SliderTrackList[i].LabelPos.y + 32f + m_retMapBaseView.y;

                    if (m_retTrackSelect.y < fLabelCenter)
                    {
                        SelectMapIndex(i);
                        break;
                    }
                }
                break;
        }

        m_eCreateSlider = CreateSliderType.None;
    }
    
    /// <summary>
    /// Records the chosen entry and scrolls so its top edge lines up with the band.
    /// </summary>
    void SelectMapIndex(int index)
    {
        if (index < 0 && index > (m_SliderTrackList.Length - 1))
        {
            index = 0;
        }

        m_iMapIndex = index;

        // Works out to y = band top − label top. Entry 3, whose label is at 192, gives 135 − 192 =
        // −57, whatever the earlier scroll position was.
        m_retMapBaseView.y -= m_SliderTrackList[m_iMapIndex].LabelPos.y + m_retMapBaseView.y - m_retTrackSelect.y;
    }

    /// <summary>
    /// Builds the mode and map label text. Modes other than BOOSTER and EXTREME give an empty mode
    /// label, and without a scene the mode text is left unchanged.
    /// </summary>
    void ChangeRoomInfo()
    {
        if (m_pSceneReady != null)
        {
            m_strMode = string.Empty; 
            switch ((_GameMode_)m_pSceneReady.GetRoomInfo().btGameMode)
            {
                case _GameMode_.MODE_BOOSTER:
                    m_strMode = "BOOSTER";
                    break;
                case _GameMode_.MODE_EXTREAM:
                    m_strMode = "EXTREME";
                    break;
            }
        }

        if (DataMng.GetTrackList().IsRandomTrack())
        {
            m_strMap = "Random";
        }
        else
        {
            m_strMap = DataMng.GetTrackList().GetCurrentTrackInfo().TrackName;
        }
    }

    /// <summary>
    /// Called when the panel reaches the bottom, with the pending page. For the car page it either
    /// applies the selected owned car or shows the car described by m_EfExternalInfo; otherwise it
    /// hides the 3D car.
    /// </summary>
    void SetChangePage(PageType eTyepe)
    {
        m_ePageType = eTyepe;

        if (m_eTempPageType == PageType.Car)
        {
            if (m_bSelectedMyCar)
            {
                if (m_uiCarIDList != null && m_iCarIDListIndex >= 0 && m_iCarIDListIndex < m_uiCarIDList.Length)
                {
                    SetChangeCar(m_uiCarIDList[m_iCarIDListIndex]);   
                }
            }
            else
            {
                m_pReadyStarterPointer.ShowCar(ref m_EfExternalInfo); 
            }
        }
        else
        {
            m_pReadyStarterPointer.HiddenCar();
        }
    }
    
    /// <summary>
    /// Records the page to switch to; it takes effect only when SetPlaneMove(DOWN) next runs.
    /// </summary>
    void SetTempChangePage(PageType eType)
    {
        m_eTempPageType = eType;
    }
    
    /// <summary>
    /// Sets the movement state. MOVEUP and MOVEDOWN are then handled by Update. UP snaps the panel
    /// to the shown position. DOWN snaps it below the screen, applies the pending page and at once
    /// starts sliding back up.
    /// </summary>
    void SetPlaneMove(PLANEMOVETYPE eType)
    {
        m_eMoveType = eType;
        
        switch (m_eMoveType)
        {
            case PLANEMOVETYPE.NONE:
                
                break;
            case PLANEMOVETYPE.MOVEUP:
                
                break;
            case PLANEMOVETYPE.MOVEDOWN:
                
                break;
            case PLANEMOVETYPE.UP:
                m_retBasePlaneGroup.y = m_fUpPosY;
                break;
            case PLANEMOVETYPE.DOWN:
                m_retBasePlaneGroup.y = m_fDownPosY;
                
                SetChangePage(m_eTempPageType);
                
                SetPlaneMove(PLANEMOVETYPE.MOVEUP);
                break;
        }
    }
    
    
    /// <summary>
    /// Steps through the owned car list by the given offset and clamps at both ends. Stepping left
    /// at index 0 stays at 0 and sends the same car again.
    /// </summary>
    void ChangeCarButton(int iListIndex)
    {
        if (m_uiCarIDList.Length < 1)
        {
            return;
        }
        
        m_iCarIDListIndex += iListIndex;
        
        if (m_iCarIDListIndex < 0)
        {
            m_iCarIDListIndex = 0;
        }
        if (m_iCarIDListIndex >= m_uiCarIDList.Length)
        {
            m_iCarIDListIndex = m_uiCarIDList.Length - 1;
        }
        
        SetChangeCar(m_uiCarIDList[m_iCarIDListIndex]);
    }

    /// <summary>
    /// Car ID 0 is ignored. Otherwise the ability panel is updated and the garage is asked to make
    /// this the default car.
    /// </summary>
    void SetChangeCar(uint uiCarID)
    {
        if (uiCarID != 0)
        {   
            m_CarAblilityGUI.SetCarID(uiCarID);
            
            DataMng.GetGarageMng().AskForSelectDefaultCar(uiCarID);
        }
    }
    
    /// <summary>
    /// Maps a grade level to the index of its icon in m_texGradeIconS by building the icon name,
    /// with a leading zero below 10. Level 7 looks for "smallgradeicon_07" and level 12 for
    /// "smallgradeicon_12". Out-of-range levels, a missing array or an unmatched name all give -1.
    /// </summary>
    int GetGradeIndex(int iLevel)
    {
        if (iLevel < 1 || iLevel > 55)
        {
            return -1;
        }

        if (m_texGradeIconS != null)
        {
            string strGradeName = "smallgradeicon_";

            if (iLevel < 10)
            {
                strGradeName = "smallgradeicon_0";
            }
            else
            {
                strGradeName = "smallgradeicon_";
            }

            string strCompareName = strGradeName + iLevel.ToString();

            for (int i = 0; i < m_texGradeIconS.Length; i++)
            {
                if (m_texGradeIconS[i].name == strCompareName)
                {
                    return i;
                }
            }
        }
        
        return -1;
    }

    /// <summary>
    /// On the room page, back asks to leave the room. On the car page it sets Room as the pending
    /// page and slides the panel down, and the page changes when the panel reaches the bottom.
    /// </summary>
    void BackButton()
    {
        SoundGUI.PlayEffect("ButtonClick_Back");
        switch (m_ePageType)
        {
            //===================================User(in room)==================================
            case PageType.Room:
                RoomMemberMng.AskForExitRoom();
                break;
            //===================================Car=============================================
            case PageType.Car:
                SetTempChangePage(PageType.Room);
                SetPlaneMove(PLANEMOVETYPE.MOVEDOWN);
                break;
        }
    }

    public enum CreateSliderType
    {
        None,
        MapDown
    }
    
    /// <summary>
    /// One row of the track picker. TrackIndex 0 means Random, LabelPos is the row's rect within
    /// the scrolling column, and Difficult is the number of stars drawn.
    /// </summary>
    public struct SliderTrackList
    {
        public Rect LabelPos;
        public string TrackName;
        public uint TrackIndex;
        public int Difficult;
    }
}
