/*
 * Drives the career menu as three pages (a grid of career entries, the detail view of one entry's
 * stage, and car selection), drawn with immediate-mode OnGUI once Start has loaded every bundle,
 * texture and style. Pages never change directly: a caller stores the target with
 * SetTempChangePage and starts MOVEDOWN, Update slides the panel off the bottom,
 * SetPlaneMove(DOWN) swaps m_ePageType through SetChangePage and starts MOVEUP, and Update slides
 * the panel back to its resting y. The grid scrolls inside a clipped group, by touch drag on
 * mobile and by thumb drag or wheel on PC, and its offset is kept in SceneCareer so it can be
 * restored after a race. Choosing an entry pushes the tree and stage sub-index into CareerMng
 * through ChangeTrackData, which also fills the strings the detail page draws.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Expects the scene to hold a GameObject named CareerStarter with a CareerStarter component; Start
/// looks it up so SetChangePage can show or hide the car per page.
/// </summary>
public class CareerGUI : MonoBehaviour
{
	/// <summary>
	/// Screen width the layout rects were last built for; starting at 0 makes the first OnGUI build
	/// them, and any later width change rebuilds them and replays the panel slide-in.
	/// </summary>
	private int			m_CurHorizontalRes = 0;
	
	/// <summary>
	/// Set from outside through SetDraw; OnGUI draws nothing while it is false, even after loading
	/// has finished.
	/// </summary>
	private bool  	m_bDraw;
	/// <summary>
	/// Set only as the last step of Start, so OnGUI never touches assets, rects or m_CarAblilityGUI
	/// before they exist.
	/// </summary>
	private bool  	m_bLoadDone;
	// GUI Rect
	public  Rect	m_retSceneNameGroup;
	public	Rect	m_retCareerModeName;
	public  Rect    m_retBasePlaneGroup;
	public Rect m_retCareer;
	public Rect m_retRace;
	public Rect m_retRaceNum1;
	public Rect m_retRaceNum2;
	public Rect m_retSelect;
	public Rect m_retTotalMedalPoint;
	public Rect 	m_retBase;
	/// <summary>
	/// Visible window of the career grid inside the base plane; its height (435) is what the
	/// content height is clamped against when scrolling.
	/// </summary>
	public 	Rect m_retPlaneGroup;	// For Mouse Hendling
	public Rect m_retCareerInfoPlaneGroup;
	/// <summary>
	/// Content rect of the grid: its height is rows times m_fCareerheight and its y is the scroll
	/// offset, 0 at the top and negative as the list scrolls down.
	/// </summary>
	public	Rect m_retPlaneGroup2;	// For Drawing Group
	public Rect m_retBackButton;
	public Rect m_retCareerline;
	public Rect m_retMedal;
	public Rect m_retLocked;
	public Rect m_retTrackMap;
	public Rect m_retTrackRaceButton;
	public Rect m_retTrackLocked;
	public Rect m_retTrackClear;
	public Rect m_retTrackLockedIcon;
	public Rect m_retTrackMedal;
	public Rect m_retTrackTrophy;
	public Rect m_retGoldExplainIconT;
	public Rect m_retSilverExplainIconT;
	public Rect m_retBronzeExplainIconT;
	public Rect m_retGoldExplainIconM;
	public Rect m_retSilverExplainIconM;
	public Rect m_retBronzeExplainIconM;
	public Rect m_retGoldExplain;
	public Rect m_retSilverExplain;
	public Rect m_retBronzeExplain;
	public Rect m_retArrowL;
	public Rect m_retArrowR;
	public Rect m_retArrowButtonL;
	public Rect m_retArrowButtonR;
	public Rect m_retNeededRankPoint;
	public Rect m_retTrackExplain;
	public Rect m_retSelectRaceButton;
	/// <summary>
	/// Scrollbar track and thumb, drawn only on PC; the thumb's y inside the track mirrors the grid
	/// scroll position.
	/// </summary>
	public Rect m_retAchiveScroll_base;
	public Rect m_retAchiveScroll_h;
	
	// Assets
	private Texture2D m_texBase;
	private Texture2D m_texCareerline;
	private Texture2D m_texLockicon;
	private Texture2D m_texMedal_gold;
	private Texture2D m_texMedal_silver;
	private Texture2D m_texMedal_bronze;
	private Texture2D m_texTrophy_gold;
	private Texture2D m_texTrophy_silver;
	private Texture2D m_texTrophy_bronze;
	private Texture2D m_texCareer;
	private Texture2D m_texSelect;
	/// <summary>
	/// Track map textures from Resources; ChangeTrackData picks one by name and DrawRaceInfo
	/// indexes it with m_iTrackIndex.
	/// </summary>
	private UnityEngine.Object[] m_ObjTrackMap;
	private Texture2D m_texTrackLockedBack;
	private Texture2D m_texTrackLocked;
	private Texture2D m_texTrackClear;
	private Texture2D m_texArrow;
	/// <summary>
	/// Mode icons matched by asset name against a game-mode string in DrawCareerPlane.
	/// </summary>
	private UnityEngine.Object[] m_objCareerModeIcon;
	private Texture2D m_texAchiveScroll_base;
	private Texture2D m_texAchiveScroll_h;
	
	// GUIStyle
	private GUIStyle m_StyleTotalPoint;
	private GUIStyle m_StyleBackButton;
	private GUIStyle m_StyleCareerButton;
	private GUIStyle m_StyleCareerColorButton;
	private GUIStyle m_StyleRaceButton;
	private GUIStyle m_StylePreRaceButton;
	private GUIStyle m_StyleTrackInfo;
	private GUIStyle m_StyleArrowButton;
	private GUIStyle m_StyleArrowButton2;
	private GUIStyle m_StyleColorText;
	private GUIStyle m_StyleColorText20;
	private GUIStyle m_StyleNormalText;
	
	// GameInfo
	private float[] m_fCareerPosX;
	/// <summary>
	/// Vertical pitch of one grid row; the x of each of the five columns is held in m_fCareerPosX,
	/// filled in Start.
	/// </summary>
	private float m_fCareerheight;
	
	private CareerMng m_pCareerMng;
	private CareerTree m_pCareerTree;
	private CareerTreeData m_pCareerTreeData;
	
	private SceneCareer m_pSceneCareer;
	
	/// <summary>
	/// Index into m_ObjTrackMap of the map for the current stage; 0 when no name matched.
	/// </summary>
	private int m_iTrackIndex;
	private int m_iTotalCareerCount;
	/// <summary>
	/// Number of five-entry grid rows, rounded up from m_iTotalCareerCount.
	/// </summary>
	private int m_iLineCareerCount;
	
	private int m_iTotalMedalPoint;
	
	/// <summary>
	/// Per-tier goal texts of the shown stage; an empty string hides that tier's icon and text on
	/// the detail page.
	/// </summary>
	public string m_strGoldExplain = string.Empty;
	public string m_strSilverExplain = string.Empty;
	public string m_strBronzeExplain = string.Empty;
	
	private string m_strCareerMode = string.Empty;
	private string m_strNeededRankPoint = string.Empty;
	private string m_strTrackExplain = string.Empty;
	
	/// <summary>
	/// Page currently drawn; it changes only inside SetChangePage.
	/// </summary>
	private PAGETYPE m_ePageType;
	/// <summary>
	/// Page to switch to once the slide-out completes; applied by SetPlaneMove(DOWN).
	/// </summary>
	private PAGETYPE m_eTempPageType;
	
	private CarAblilityGUI m_CarAblilityGUI;
	
	/// <summary>
	/// UP and DOWN are the two end positions, MOVEUP and MOVEDOWN the animated legs that Update
	/// advances.
	/// </summary>
	private PLANEMOVETYPE m_eMoveType;
	/// <summary>
	/// Resting y of the panel; m_fDownPosY is the bottom edge of the screen, where the panel is
	/// fully hidden.
	/// </summary>
	private float m_fUpPosY;
	private float m_fDownPosY;
	/// <summary>
	/// Seconds elapsed in the current leg; m_fSpeed is the length of one leg in seconds, so each
	/// slide lasts 0.5 s.
	/// </summary>
	private float m_fPlaneTime = 0.0f;
	private float m_fSpeed = 0.5f;
	
	/// <summary>
	/// Press position of the current drag: y on the grid page (CheckSlide), x for the swipe on the
	/// detail page; 0 means no drag is in progress. m_fSliderCurPos holds the last y seen, so each
	/// event scrolls by its own delta.
	/// </summary>
	private float m_fSliderStartPos;
	private float m_fSliderCurPos;
	
	/// <summary>
	/// Ids of owned cars; m_iCarIDListIndex points at the one currently chosen on the car page.
	/// </summary>
	private uint[]	m_uiCarIDList;
	private int		m_iCarIDListIndex;
	
	private CareerStarter		m_pStarterPointer;
	
	/// <summary>
	/// Distance the scrollbar thumb can travel: track height minus thumb height.
	/// </summary>
	private float m_fScrollMaxSize;
	
	public enum PAGETYPE
	{
		CAREERSELECT = 0,
		TRACKINFO = 1,
		CARSELECT = 2,
	}
	
	public enum PLANEMOVETYPE
	{
		NONE = 0,
		UP = 1,
		DOWN = 2,
		MOVEUP = 3,
		MOVEDOWN = 4,
	}
	
	/// <summary>
	/// Starts the looping TITLE music only when GetCurrentBGMName reports something else, so
	/// entering this scene while it already plays doesn't restart it.
	/// </summary>
	private void Awake()
	{
		if( SoundGUI.GetCurrentBGMName() != "TITLE" )
		{
			SoundGUI.PlayBGM( "TITLE", SoundGUI.PlayBGMType.LOOP );
		}
	}
	
	/// <summary>
	/// Releases the five bundles opened by GUIResourcesLoad and lets m_CarAblilityGUI release its
	/// own resources; textures and styles taken from those bundles are not drawn after this.
	/// </summary>
	private void OnDestroy()
	{
		AssetBundleMng.DestroyBundle	("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle	("GUI/Career.unity3d");
		AssetBundleMng.DestroyBundle	("GUI/Home.unity3d");
		AssetBundleMng.DestroyBundle	("GUI/Achievement.unity3d");
		AssetBundleMng.DestroyBundle	("GUI/CareerModeIcon.unity3d");
		
		m_CarAblilityGUI.OnDestroy();
	}
	
	/// <summary>
	/// Opens the five GUI bundles one after another, each awaited before the next, and only then
	/// reads textures, since LoadAsset takes them from bundles already opened by LoadBundle. Track
	/// maps are the exception and come from Resources.
	/// </summary>
	IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine( AssetBundleMng.LoadBundle("GUI/Common.unity3d") );
		yield return StartCoroutine( AssetBundleMng.LoadBundle("GUI/Career.unity3d") );
		yield return StartCoroutine( AssetBundleMng.LoadBundle("GUI/Home.unity3d") );
		yield return StartCoroutine( AssetBundleMng.LoadBundle("GUI/Achievement.unity3d") );
		yield return StartCoroutine( AssetBundleMng.LoadBundle("GUI/CareerModeIcon.unity3d") );
		
		m_texBase = AssetBundleMng.LoadAsset("GUI/Career","ui_base") as Texture2D;
		
		m_StyleBackButton = new GUIStyle();
		m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common","Button/backbutton_n") as Texture2D;
		m_StyleBackButton.active.background = AssetBundleMng.LoadAsset("GUI/Common","Button/backbutton_c") as Texture2D;
		
		m_StyleCareerButton = new GUIStyle();
		m_StyleCareerButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common","Button/itembase_n") as Texture2D;
		m_StyleCareerButton.active.background = AssetBundleMng.LoadAsset("GUI/Common","Button/itembase_c") as Texture2D;
		
		m_StyleCareerColorButton = new GUIStyle();
		m_StyleCareerColorButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common","Button/careerbase_n") as Texture2D;
		m_StyleCareerColorButton.active.background = AssetBundleMng.LoadAsset("GUI/Common","Button/careerbase_c") as Texture2D;
		
		m_texLockicon = AssetBundleMng.LoadAsset("GUI/Career","career_lockicon") as Texture2D;
		m_texMedal_gold = AssetBundleMng.LoadAsset("GUI/Career","career_medal_gold") as Texture2D;
		m_texMedal_silver = AssetBundleMng.LoadAsset("GUI/Career","career_medal_silver") as Texture2D;
		m_texMedal_bronze = AssetBundleMng.LoadAsset("GUI/Career","career_medal_bronze") as Texture2D;
		m_texTrophy_gold = AssetBundleMng.LoadAsset("GUI/Career","career_trophy_gold") as Texture2D;
		m_texTrophy_silver = AssetBundleMng.LoadAsset("GUI/Career","career_trophy_silver") as Texture2D;
		m_texTrophy_bronze = AssetBundleMng.LoadAsset("GUI/Career","career_trophy_bronze") as Texture2D;
		m_texCareerline = AssetBundleMng.LoadAsset("GUI/Career","career_line") as Texture2D;
		m_texCareer = AssetBundleMng.LoadAsset("GUI/Home","menu_career_n") as Texture2D;
		m_texSelect = AssetBundleMng.LoadAsset("GUI/Career","career_carselect") as Texture2D;
		m_ObjTrackMap = Resources.LoadAll("GUI/TrackMap");
		m_texTrackLockedBack = AssetBundleMng.LoadAsset("GUI/Common","BackGround/blackbase") as Texture2D;
		m_texTrackLocked = AssetBundleMng.LoadAsset("GUI/Career","career_locked") as Texture2D;
		m_texTrackClear = AssetBundleMng.LoadAsset("GUI/Career","career_clear") as Texture2D;
		
		m_StyleRaceButton = new GUIStyle();
		m_StyleRaceButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common","Button/shop_button_n") as Texture2D;
		m_StyleRaceButton.active.background = AssetBundleMng.LoadAsset("GUI/Common","Button/shop_button_c") as Texture2D;
		m_StyleRaceButton.font = MngGUI.GetFont(30);
		m_StyleRaceButton.normal.textColor = new Color(1.0f,0.6823f,0.0f);
		m_StyleRaceButton.active.textColor = new Color(1.0f,0.6823f,0.0f);
		m_StyleRaceButton.alignment = TextAnchor.MiddleCenter;
		
		m_StylePreRaceButton = new GUIStyle();
		m_StylePreRaceButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common","Button/shop_buy_n") as Texture2D;
		m_StylePreRaceButton.active.background = AssetBundleMng.LoadAsset("GUI/Common","Button/shop_buy_c") as Texture2D;
		m_StylePreRaceButton.font = MngGUI.GetFont(30);
		m_StylePreRaceButton.normal.textColor = new Color(1.0f,0.6823f,0.0f);
		m_StylePreRaceButton.active.textColor = new Color(1.0f,0.6823f,0.0f);
		m_StylePreRaceButton.alignment = TextAnchor.MiddleCenter;
		
		m_StyleTotalPoint = new GUIStyle();
		m_StyleTotalPoint.normal.textColor = Color.white;
		m_StyleTotalPoint.font = MngGUI.GetFont(30);
		m_StyleTotalPoint.alignment = TextAnchor.MiddleRight;
		
		m_StyleTrackInfo = new GUIStyle();
		m_StyleTrackInfo.normal.textColor = Color.white;
		m_StyleTrackInfo.font = MngGUI.GetFont(30);
		m_StyleTrackInfo.alignment = TextAnchor.MiddleCenter;
		
		m_texArrow = AssetBundleMng.LoadAsset("GUI/Common","Button/career_arrow") as Texture2D;
		
		// All icons of the bundle are kept; DrawCareerPlane finds one per cell by comparing asset
		// names.
		m_objCareerModeIcon = AssetBundleMng.LoadAllAsset("GUI/CareerModeIcon");
		
		m_StyleColorText = new GUIStyle();
		m_StyleColorText.font = MngGUI.GetFont(40);
		m_StyleColorText.normal.textColor = new Color(1.0f,0.6823f,0.0f);
		m_StyleColorText.alignment = TextAnchor.MiddleCenter;
		m_StyleColorText.wordWrap = true;
		
		m_StyleColorText20 = new GUIStyle();
		m_StyleColorText20.font = MngGUI.GetFont(24);
		m_StyleColorText20.normal.textColor = new Color(1.0f,0.6823f,0.0f);
		m_StyleColorText20.alignment = TextAnchor.MiddleLeft;
		m_StyleColorText20.wordWrap = true;
		
		m_StyleArrowButton = new GUIStyle();
		m_StyleArrowButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common","Button/arrowbutton_n") as Texture2D;
		m_StyleArrowButton.active.background = AssetBundleMng.LoadAsset("GUI/Common","Button/arrowbutton_c") as Texture2D;
		
		m_StyleArrowButton2 = new GUIStyle();
		m_StyleArrowButton2.normal.background = AssetBundleMng.LoadAsset("GUI/Common","Button/arrowbutton02_n") as Texture2D;
		m_StyleArrowButton2.active.background = AssetBundleMng.LoadAsset("GUI/Common","Button/arrowbutton02_c") as Texture2D;
		
		m_StyleNormalText = new GUIStyle();
		m_StyleNormalText.font = MngGUI.GetFont(24);
		m_StyleNormalText.normal.textColor = Color.white;
		m_StyleNormalText.active.textColor = Color.white;
		m_StyleNormalText.alignment = TextAnchor.UpperLeft;
		m_StyleNormalText.wordWrap = true;
		
		m_texAchiveScroll_base = AssetBundleMng.LoadAsset("GUI/Achievement","achive_scroll_base") as Texture2D;
		m_texAchiveScroll_h = AssetBundleMng.LoadAsset("GUI/Achievement","achive_scroll_h") as Texture2D;
	}
	
	/// <summary>
	/// Layout for the case where MngGUI.GUIRatio() is true: rects come from the live Screen size
	/// and are rebuilt only when the width changes. SetPlaneMove(DOWN) parks the panel below the
	/// screen, applies the pending page and starts the slide-up, so each rebuild replays the entry
	/// animation.
	/// </summary>
	void ReSetGUIPosition()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			m_retSceneNameGroup = new Rect(Screen.width / 2 - 256, 10, 512, 64);
			m_retCareerModeName = new Rect(Screen.width / 2 - 256, 0, 512, 95);
			
			m_retBasePlaneGroup = new Rect(Screen.width / 2 - 465, Screen.height / 2 - 236, 1124, 512);
			m_fUpPosY = m_retBasePlaneGroup.y;
			m_fDownPosY = Screen.height;
			SetPlaneMove( PLANEMOVETYPE.DOWN );
			
			m_retTotalMedalPoint = new Rect( Screen.width - 256, 0, 256, 64 );
			
			m_CarAblilityGUI.SetDrawPos( new Vector2( 30.0f, Screen.height - 130 ) );
		}
	}
	
	/// <summary>
	/// Same layout as ReSetGUIPosition but built from MngGUI's native resolution instead of Screen,
	/// for when GUIRatio() is false; it is still triggered by a change of Screen.width.
	/// </summary>
	void InitGUIPostion()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			m_retSceneNameGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2f - 256, 10, 512, 64);
			m_retCareerModeName = new Rect(MngGUI.m_nativeHorizontalRes / 2f - 256, 0, 512, 95);
			
			m_retBasePlaneGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2f - 465, MngGUI.m_nativeVerticalRes / 2f - 236, 1124, 512);
			m_fUpPosY = m_retBasePlaneGroup.y;
			m_fDownPosY = MngGUI.m_nativeVerticalRes;
			SetPlaneMove( PLANEMOVETYPE.DOWN );
			
			m_retTotalMedalPoint = new Rect( MngGUI.m_nativeHorizontalRes - 256f, 0, 256, 64 );
			
			m_CarAblilityGUI.SetDrawPos( new Vector2( 30.0f, MngGUI.m_nativeVerticalRes - 130f ) );
		}
	}
	
	// Use this for initialization
	IEnumerator Start ()
	{
		// Runs as a coroutine: resources first, then fixed rects, grid geometry, the ability panel
		// and scene lookups; m_bLoadDone is set only at the end, so OnGUI stays idle for the
		// frames this takes.
		yield return StartCoroutine(GUIResourcesLoad());
		
		// 해상도 비율에 상관없는 설정 ***********************
		m_retBase			= new Rect( 40, 0, 1024, 512);
		
		m_retBackButton = new Rect( 0, 0, 128, 64 );
		
		m_retCareer = new Rect( 128, 0, 256, 64);
		m_retRace = new Rect( 128, 6, 256, 64);
		m_retRaceNum1 = new Rect( 290, 0, 64, 64);
		m_retRaceNum2 = new Rect( 336, 0, 64, 64);
		m_retSelect = new Rect( 128, 0, 256, 64);
		
		// 해상도 비율에 따른 변동 값 적용 설정 *****************
		m_fCareerPosX = new float[5];
		
		// On mobile the five columns are 168 apart starting at 0 * 168 + 84 - 64 = 20, giving 20,
		// 188, 356, 524, 692; PC uses a fixed 156 pitch from 34. For any other platform type the
		// array stays all zero.
		if( MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE )
		{
			for( int xIndex = 0 ; xIndex < 5 ; xIndex++ )
			{
				m_fCareerPosX[xIndex] = xIndex * 168 + 84 - 64;
			}
		}
		else if( MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC )
		{
			m_fCareerPosX[0] = 34.0f;
			m_fCareerPosX[1] = 190.0f;
			m_fCareerPosX[2] = 346.0f;
			m_fCareerPosX[3] = 502.0f;
			m_fCareerPosX[4] = 658.0f;
		}
		m_fCareerheight = 204.0f;
		
		m_pCareerMng = DataMng.GetCareerMng();
		m_pCareerTree = m_pCareerMng.GetCareerTreePtr();
		m_iTotalCareerCount = m_pCareerTree.GetCount();
		if( m_pCareerMng != null )
			m_iTotalMedalPoint = m_pCareerMng.GetAllMedalPoint();
		
		float NewHeight = 0;
		// Rows are the career count over five, rounded up: 12 careers give 12 / 5 = 2 (integer
		// division) plus 1 for the remainder, so 3 rows and a content height of 3 * 204 = 612.
		// With no careers the height stays 0 and no rows are drawn.
		if( m_iTotalCareerCount > 0 )
		{
			NewHeight = m_iTotalCareerCount / 5;
			if( (m_iTotalCareerCount % 5) != 0 )
				NewHeight = NewHeight + 1;
			m_iLineCareerCount = (int)NewHeight;
			
			NewHeight = m_fCareerheight * NewHeight;
		}
		
		// Plane Group
		m_retPlaneGroup = new Rect( 45, 35, 840, 16 + 419);
		m_retCareerInfoPlaneGroup = new Rect( 32 + 8, 0, 850, 550);
		// Content height is the row total from above; y starts at 0 (top) and is moved only by
		// CareerSlider and CareerScroll.
		m_retPlaneGroup2 = new Rect( 0.0f, 0.0f, 16 + 824, NewHeight);
		
		// Plane Group 상의 Object Rect
		m_retMedal = new Rect( 0, 0, 128, 64 );
		m_retLocked = new Rect( 0, 0, 64, 64 );
		
		// TreeInfo Object Ret
		m_retTrackMap = new Rect( 40 + 122, 30, 512, 256 );
		m_retTrackRaceButton = new Rect( 40 + 323, 490, 128, 64 );
		m_retTrackLocked = new Rect( 350, 130, 256, 64 );
		m_retTrackClear = new Rect( 350, 130, 256, 64 );
		m_retTrackLockedIcon = new Rect( 220, 85, 128, 128 );
		m_retTrackMedal = new Rect( 220, 142, 128, 64 );
		m_retNeededRankPoint = new Rect( 20, 410, 450, 64 );
		m_retTrackTrophy = new Rect( 260, 128, 64, 64 );
		
		m_retGoldExplainIconT = new Rect( 34, 380, 32, 32 );
		m_retSilverExplainIconT = new Rect( 34, 412, 32, 32 );
		m_retBronzeExplainIconT = new Rect( 34, 444, 32, 32 );
		
		m_retGoldExplainIconM = new Rect( 18, 380, 64, 32 );
		m_retSilverExplainIconM = new Rect( 18, 412, 64, 32 );
		m_retBronzeExplainIconM = new Rect( 18, 444, 64, 32 );
		
		m_retGoldExplain = new Rect( 85, 380, 750, 32 );
		m_retSilverExplain = new Rect( 85, 412, 750, 32 );
		m_retBronzeExplain = new Rect( 85, 444, 750, 32 );
		
		m_retArrowL = new Rect( 0, 210, 32, 128 );
		// The negative width makes this rect extend leftward from x 930, so the left arrow's
		// texture is drawn mirrored on the right.
		m_retArrowR = new Rect(	930, 210, -32, 128 );
		
		m_retArrowButtonL = new Rect( 10 + 40, 200, 64, 128 );
		m_retArrowButtonR = new Rect( 35 + 810, 200, 64, 128 );
		
		m_retSelectRaceButton = new Rect( 650, 480, 256, 64 );
		
		m_retTrackExplain = new Rect( 20 + 30, 300, 760, 76 );
		
		m_retAchiveScroll_base = new Rect( 840, 35, 16, 419 + 16);
		// Thumb starts at the top of the track, matching a content y of 0.
		m_retAchiveScroll_h = new Rect( 840, 35, 16, 100);
		
		// With a 435 high track and a 100 high thumb, the thumb can travel 335 pixels;
		// CareerScroll and CareerSlider map that travel onto the grid's scroll range.
		m_fScrollMaxSize = m_retAchiveScroll_base.height - m_retAchiveScroll_h.height;
		
		// Built only after this class's own assets; the layout methods set its draw position on
		// the first OnGUI.
		m_CarAblilityGUI = new CarAblilityGUI( this );
		yield return StartCoroutine( m_CarAblilityGUI.GUIResourcesLoad() );
		m_CarAblilityGUI.SetDrawCarAblility( true );
		
		m_pSceneCareer = ClientMain.GetScene( ESceneID.EScene_Career ) as SceneCareer;
		// When coming back from a race, the grid offset saved in SceneCareer is restored;
		// CareerSlider(0) then clamps it to the current content range and moves the thumb to
		// match.
		if( m_pSceneCareer != null )
		{
			if( m_pSceneCareer.m_PreviousScene == ESceneID.EScene_Game )
			{
				m_retPlaneGroup2.y = m_pSceneCareer.m_fCareerPlanePosY;
				CareerSlider(0.0f);
			}
		}
		
		// Only when connected: the ability panel shows the user's current car and
		// m_iCarIDListIndex is set to that car's position in the owned list, left at 0 if it isn't
		// there.
		if( NetMng.IsConnected() == true )
		{
			m_CarAblilityGUI.SetCarID( DataMng.m_UserInfo.uiCarID );
			m_uiCarIDList = DataMng.GetItemMng().FindCarIDListByType( ItemMng.ITEMTYPE.IT_CAR );
			if( m_uiCarIDList != null )
			{
				for( var nCount =0; nCount < m_uiCarIDList.Length; nCount++ )
				{
					if( DataMng.m_UserInfo.uiCarID == m_uiCarIDList[nCount] )
						m_iCarIDListIndex = nCount;
				}
			}
		}
		
		// 해당씬에 있는 카스타터 스크립트 객체를 지정
		var pStarterGo = GameObject.Find( "CareerStarter" );
		// A missing object or component is reported through Debug.LogError; the component is what
		// SetChangePage uses to show or hide the car.
		if( pStarterGo == null )
		{
			Debug.LogError("Not found Starter Go...calling Kestrel!!!");
		}
		
		m_pStarterPointer = pStarterGo.GetComponent( typeof( CareerStarter ) ) as CareerStarter;
		if( m_pStarterPointer == null )
		{
			Debug.LogError("Not found Starter Script...calling Kestrel!!!");
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			ClientMain.EnableAds();
		}
		
		m_bLoadDone	= true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Advances the panel slide. Each leg moves y linearly between m_fUpPosY and m_fDownPosY
		// over m_fSpeed seconds; with up 20, down 720 and 0.25 s elapsed, MOVEDOWN gives 20 + 700
		// * 0.5 = 370. UP is a resting state and needs no work here.
		if( m_eMoveType != PLANEMOVETYPE.NONE )
		{
			if( m_eMoveType == PLANEMOVETYPE.MOVEDOWN )
			{
				m_fPlaneTime += Time.deltaTime;
				if( m_fPlaneTime != 0.0f )
					m_retBasePlaneGroup.y = m_fUpPosY + ((m_fDownPosY - m_fUpPosY) * (m_fPlaneTime/m_fSpeed));
				// Once the bottom is reached or overshot by the last frame's delta, the timer is
				// reset and SetPlaneMove(DOWN) swaps the page and starts MOVEUP at once.
				if( m_retBasePlaneGroup.y >= m_fDownPosY )
				{
					m_fPlaneTime = 0.0f;
					SetPlaneMove( PLANEMOVETYPE.DOWN );
				}
			}
			else if( m_eMoveType == PLANEMOVETYPE.MOVEUP )
			{
				m_fPlaneTime += Time.deltaTime;
				if( m_fPlaneTime != 0.0f )
					m_retBasePlaneGroup.y = m_fUpPosY + ((m_fDownPosY - m_fUpPosY) - ((m_fDownPosY - m_fUpPosY) * (m_fPlaneTime/m_fSpeed)));
				if( m_retBasePlaneGroup.y <= m_fUpPosY )
				{
					m_fPlaneTime = 0.0f;
					SetPlaneMove( PLANEMOVETYPE.UP );
				}
			}
		}
	}
	
	public void SetDraw( bool bDraw ) { m_bDraw = bDraw; }
	
	/// <summary>
	/// Called once per GUI event, several times a frame; the layout check runs each time but
	/// rebuilds only when Screen.width has changed.
	/// </summary>
	void OnGUI()
	{
		if( !m_bLoadDone ) return;
		
		if( !m_bDraw ) return;
		
		if( MngGUI.GUIRatio() )
			ReSetGUIPosition();
		else
			InitGUIPostion();
		
		if( GUI.Button( m_retBackButton, string.Empty, m_StyleBackButton) )
		{
			BackButton();
		}
		
		// Shows the medal total fetched once in Start; it is not refreshed while the scene runs.
		GUI.Label( m_retTotalMedalPoint, (m_iTotalMedalPoint).ToString() + " pt", m_StyleTotalPoint );
		
		switch( m_ePageType )
		{
		case PAGETYPE.CAREERSELECT:
			GUI.BeginGroup( m_retSceneNameGroup );
			GUI.DrawTexture(m_retCareer, m_texCareer);
			GUI.EndGroup();
			DrawCareerPlane();
			break;
		case PAGETYPE.TRACKINFO:
			GUI.Label( m_retCareerModeName, m_strCareerMode, m_StyleColorText );
			DrawRaceInfo();
			break;
		case PAGETYPE.CARSELECT:
			GUI.BeginGroup( m_retSceneNameGroup );
			GUI.DrawTexture(m_retSelect, m_texSelect);
			GUI.EndGroup();
			DrawSelectCar();
			break;
		}
	}
	
	/// <summary>
	/// Draws the grid as nested groups: the animated base plane, the fixed viewport m_retPlaneGroup
	/// that clips, and the content group m_retPlaneGroup2 whose negative y scrolls the rows.
	/// CheckSlide runs first, on the same event as the buttons, so its result tells whether a
	/// release was a tap or the end of a drag.
	/// </summary>
	private void DrawCareerPlane()
	{
		bool bSlide = CheckSlide();
		
		GUI.BeginGroup( m_retBasePlaneGroup );
		GUI.DrawTexture( m_retBase, m_texBase );
		
		if( MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC )
		{
			GUI.DrawTexture( m_retAchiveScroll_base, m_texAchiveScroll_base );
			GUI.DrawTexture( m_retAchiveScroll_h, m_texAchiveScroll_h );
		}
		GUI.BeginGroup( m_retPlaneGroup );
		GUI.BeginGroup( m_retPlaneGroup2 );
		for( int yIndex = 0 ; yIndex < m_iLineCareerCount ; yIndex++ )
		{
			GUI.DrawTexture( new Rect( m_fCareerPosX[0] + 64, (m_fCareerheight * yIndex) + 38 + 60, 16 + 884, 8), m_texCareerline );
			
			for( int xIndex = 0 ; xIndex < 5 ; xIndex++ )
			{
				// Career ids are 1-based and run row by row: row 1, column 2 gives 1 * 5 + 2 + 1 =
				// 8.
				int iCount = ( yIndex * 5 ) + xIndex + 1;
				
				CareerTreeData pTreeData = null;
				CareerStageData pStageData = null;
				int nPreviewIndex = -1;
				String strModeName = string.Empty;
				
				bool isGrandPrix = false;
				
				// Cells past the last career still get a button but keep null data, so they show
				// no icon or badge and a click only plays the sound.
				if( iCount <= m_iTotalCareerCount )
				{
					pTreeData = m_pCareerTree.GetCareerTreeData( (uint)iCount );
					
					pStageData = m_pCareerMng.GetCareerStageData( pTreeData.LinkedStage[ 0 ] );
					// The icon name starts from the game mode of the entry's first linked stage;
					// Grand Prix and Triple Dash trees override it, and a stage with LimitType 1
					// overrides both.
					strModeName = ((eGameMode)(pStageData.GameMode)).ToString();
					if( pTreeData.GetTreeType() == CareerTreeType.TreeType_GrandPrix )
					{
						isGrandPrix = true;
						strModeName = "GameMode_GrandPrix";
					}
					else if( pTreeData.GetTreeType() == CareerTreeType.TreeType_TripleDash )
					{
						strModeName = "GameMode_Triple";
					}
					if( pStageData.LimitType == 1 )
					{
						strModeName = "GameMode_Special";
					}
					
					// Linear search by asset name; nPreviewIndex stays -1 and no icon is drawn
					// when nothing matches.
					for( int xTexIndex = 0 ; xTexIndex < m_objCareerModeIcon.Length ; xTexIndex++ )
					{
						if( m_objCareerModeIcon[xTexIndex].name == strModeName )
						{
							nPreviewIndex = xTexIndex;
							break;
						}
					}
				}
				
				Rect retButton = new Rect( m_fCareerPosX[xIndex], (m_fCareerheight * yIndex) + 38, 128, 128 );
				
				if( GUI.Button( retButton, "" , isGrandPrix ? m_StyleCareerColorButton : m_StyleCareerButton ) )
				{
					// GUI.Button reports a click on mouse release; bSlide is false only when that
					// release moved under 10 pixels from the press, so dragging the list never
					// opens an entry.
					if( !bSlide )
					{
						if( pTreeData != null )
						{
							// Opening an entry always starts at its first stage, sub-index 0.
							ChangeTrackData( pTreeData, 0 );
							SetTempChangePage(PAGETYPE.TRACKINFO);
							SetPlaneMove(PLANEMOVETYPE.MOVEDOWN);
						}
						SoundGUI.PlayEffect("ButtonClick");
					}
				}
				
				if( nPreviewIndex != -1 )
					GUI.DrawTexture( new Rect( retButton.x, retButton.y + 60 , retButton.width, 64 ), m_objCareerModeIcon[nPreviewIndex] as Texture2D );
				
				if( pTreeData != null )
				{
					// Locked entries get the lock icon; active and cleared ones get the badge of
					// their best tier, gold before silver before bronze, as a medal for normal
					// trees and a trophy for Grand Prix; active but uncleared ones get none.
					if( pTreeData.IsActive() )
					{
						if( pTreeData.IsClear() )
						{
							if( pTreeData.GetTreeType() != CareerTreeType.TreeType_GrandPrix )
							{
								// Centres the 128 wide medal on the 128 wide button: x + 64 - 64.
								m_retMedal.Set( retButton.x + 64 - m_retMedal.width / 2, retButton.y + 3, m_retMedal.width, m_retMedal.height );
								
								if( pTreeData.GoldNum != 0 )
									GUI.DrawTexture( m_retMedal, m_texMedal_gold );
								else if( pTreeData.SilverNum != 0 )
									GUI.DrawTexture( m_retMedal, m_texMedal_silver );
								else if( pTreeData.CopperNum != 0 )
									GUI.DrawTexture( m_retMedal, m_texMedal_bronze );
							}
							else
							{
								// The trophy reuses the 64 by 64 lock rect, centred at button x +
								// 32.
								m_retLocked.Set( retButton.x + 64 - m_retLocked.width / 2, retButton.y, m_retLocked.width, m_retLocked.height );
								
								if( pTreeData.GoldNum != 0 )
									GUI.DrawTexture( m_retLocked, m_texTrophy_gold );
								else if( pTreeData.SilverNum != 0 )
									GUI.DrawTexture( m_retLocked, m_texTrophy_silver );
								else if( pTreeData.CopperNum != 0 )
									GUI.DrawTexture( m_retLocked, m_texTrophy_bronze );
							}
						}
					}
					else
					{
						m_retLocked.Set( retButton.x + 64 - m_retLocked.width / 2, retButton.y, m_retLocked.width, m_retLocked.height );
						
						GUI.DrawTexture( m_retLocked, m_texLockicon );
					}
				}
			}
		}
		
		GUI.EndGroup();
		
		GUI.EndGroup();
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the detail page for m_pCareerTreeData at the sub-index CareerMng holds, as set by
	/// ChangeTrackData. Locked entries show a darkened map, the lock icon and the needed-rank text
	/// instead of results, tier rows and the Race button.
	/// </summary>
	private void DrawRaceInfo()
	{	
		GUI.BeginGroup( m_retBasePlaneGroup );
		GUI.DrawTexture( m_retBase, m_texBase );
		
		if( m_pCareerTreeData != null )
		{
			GUI.BeginGroup( m_retCareerInfoPlaneGroup );
			
			GUI.DrawTexture( m_retTrackMap, m_ObjTrackMap[m_iTrackIndex] as Texture2D );
			
			if( m_pCareerTreeData.IsActive() )
			{
				if( m_pCareerTreeData.IsClear() )
				{
					if( m_pCareerTreeData.GetTreeType() == CareerTreeType.TreeType_GrandPrix )
					{
						if( m_pCareerTreeData.GoldNum != 0 )
						{
							GUI.DrawTexture( m_retTrackClear, m_texTrackClear );
							GUI.DrawTexture( m_retTrackTrophy, m_texTrophy_gold );
						}
						else if( m_pCareerTreeData.SilverNum != 0 )
						{
							GUI.DrawTexture( m_retTrackClear, m_texTrackClear );
							GUI.DrawTexture( m_retTrackTrophy, m_texTrophy_silver );
						}
						else if( m_pCareerTreeData.CopperNum != 0 )
						{
							GUI.DrawTexture( m_retTrackClear, m_texTrackClear );
							GUI.DrawTexture( m_retTrackTrophy, m_texTrophy_bronze );
						}
					}
					else
					{
						if( m_pCareerTreeData.GoldNum != 0 )
						{
							GUI.DrawTexture( m_retTrackClear, m_texTrackClear );
							GUI.DrawTexture( m_retTrackMedal, m_texMedal_gold );
						}
						else if( m_pCareerTreeData.SilverNum != 0 )
						{
							GUI.DrawTexture( m_retTrackClear, m_texTrackClear );
							GUI.DrawTexture( m_retTrackMedal, m_texMedal_silver );
						}
						else if( m_pCareerTreeData.CopperNum != 0 )
						{
							GUI.DrawTexture( m_retTrackClear, m_texTrackClear );
							GUI.DrawTexture( m_retTrackMedal, m_texMedal_bronze );
						}
					}
				}
				
				// Tier rows appear only for tiers whose text isn't empty, with trophy icons for
				// Grand Prix and medal icons otherwise.
				if( m_pCareerTreeData.GetTreeType() == CareerTreeType.TreeType_GrandPrix )
				{
					if( m_strGoldExplain != string.Empty )
					{
						GUI.DrawTexture( m_retGoldExplainIconT, m_texTrophy_gold );
						GUI.Label( m_retGoldExplain, m_strGoldExplain, m_StyleColorText20 );
					}
					if( m_strSilverExplain != string.Empty )
					{
						GUI.DrawTexture( m_retSilverExplainIconT, m_texTrophy_silver );
						GUI.Label( m_retSilverExplain, m_strSilverExplain, m_StyleColorText20 );
					}
					if( m_strBronzeExplain != string.Empty )
					{						
						GUI.DrawTexture( m_retBronzeExplainIconT, m_texTrophy_bronze );
						GUI.Label( m_retBronzeExplain, m_strBronzeExplain, m_StyleColorText20 );
					}
				}
				else
				{
					if( m_strGoldExplain != string.Empty )
					{
						GUI.DrawTexture( m_retGoldExplainIconM, m_texMedal_gold );
						GUI.Label( m_retGoldExplain, m_strGoldExplain, m_StyleColorText20 );
					}
					if( m_strSilverExplain != string.Empty )
					{
						GUI.DrawTexture( m_retSilverExplainIconM, m_texMedal_silver );
						GUI.Label( m_retSilverExplain, m_strSilverExplain, m_StyleColorText20 );
					}
					if( m_strBronzeExplain != string.Empty )
					{
						GUI.DrawTexture( m_retBronzeExplainIconM, m_texMedal_bronze );
						GUI.Label( m_retBronzeExplain, m_strBronzeExplain, m_StyleColorText20 );
					}
				}
				
				if( m_pCareerMng != null )
				{
					// The Race button is offered only on the entry's first stage (sub-index 0);
					// later stages can be browsed but not started here.
					if(m_pCareerMng.GetCurrentTreeSubIndex() == 0)
					{
						if( GUI.Button( m_retTrackRaceButton, "Race", m_StylePreRaceButton ) )
						{
							SetTempChangePage(PAGETYPE.CARSELECT);
							SetPlaneMove(PLANEMOVETYPE.MOVEDOWN);
							SoundGUI.PlayEffect("ButtonClick");
						}
					}
				}
			}
			else
			{
				GUI.DrawTexture( m_retTrackMap, m_texTrackLockedBack );
				GUI.DrawTexture( m_retTrackLocked, m_texTrackLocked );
				GUI.DrawTexture( m_retTrackLockedIcon, m_texLockicon );
				GUI.Label( m_retNeededRankPoint, m_strNeededRankPoint, m_StyleTrackInfo );
			}
			
			GUI.Label( m_retTrackExplain, m_strTrackExplain, m_StyleNormalText );
			
			GUI.EndGroup();
			
			// Arrows hint at further stages: left unless on the first, right unless on the last;
			// Grand Prix entries show none.
			if( m_pCareerMng != null )
			{
				if( m_pCareerTreeData.GetTreeType() != CareerTreeType.TreeType_GrandPrix )
				{
					if(m_pCareerMng.GetCurrentTreeSubIndex() != 0)
					{
						GUI.DrawTexture(m_retArrowL, m_texArrow);
					}
					
					if(m_pCareerMng.GetCurrentTreeSubIndex() != m_pCareerTreeData.LinkedStage.Length - 1)
					{
						GUI.DrawTexture(m_retArrowR, m_texArrow);
					}
				}
			}
		}
		
		GUI.EndGroup();
		
		// Horizontal swipe, checked after drawing and outside the groups. Pressing at 500 and
		// releasing at 420 gives 80 > 10, so the next stage; releasing at 580 gives -80, the
		// previous one. It shares m_fSliderStartPos with CheckSlide, which runs only on the grid
		// page.
		if( m_pCareerTreeData.GetTreeType() != CareerTreeType.TreeType_GrandPrix )
		{
			if( Event.current.type == EventType.mouseDown )
			{
				m_fSliderStartPos = Event.current.mousePosition.x;
			}
			else if( Event.current.type == EventType.mouseUp )
			{
				float fDistance = m_fSliderStartPos - Event.current.mousePosition.x;
				if( fDistance > 10 )
				{
					NextTrack();
				}
				else if( fDistance < -10 )
				{
					PreviousTrack();
				}
				m_fSliderStartPos = 0;
			}
		}
	}
	
	/// <summary>
	/// Car page: the ability panel, a Race button, and arrows that step through m_uiCarIDList.
	/// </summary>
	private void DrawSelectCar()
	{
		m_CarAblilityGUI.DrawGUI();
		
		// Drawn outside the panel group, so the group's position is added by hand to keep the
		// button moving with the slide.
		if( GUI.Button( new Rect( m_retBasePlaneGroup.x + m_retSelectRaceButton.x, m_retBasePlaneGroup.y + m_retSelectRaceButton.y, m_retSelectRaceButton.width, m_retSelectRaceButton.height ), "Race", m_StyleRaceButton) )
		{
			if( m_pSceneCareer != null )
				m_pSceneCareer.CurExcute();
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		GUI.BeginGroup( m_retBasePlaneGroup );
		
		// GUI.enabled affects every control drawn after it: the left arrow is disabled on the
		// first car, the right one on the last car or with no list, and it is set back to true
		// before leaving so later GUI isn't greyed.
		if( m_iCarIDListIndex == 0 ) GUI.enabled = false;
		
		if( GUI.Button( m_retArrowButtonL, string.Empty, m_StyleArrowButton ) )
		{
			if( m_uiCarIDList != null )
			{
				if( m_iCarIDListIndex > 0 )
				{
					if( m_CarAblilityGUI != null )
					{
						m_iCarIDListIndex--;
						// SetChangeCar updates the panel and asks GarageMng to make this car the
						// default.
						SetChangeCar( m_uiCarIDList[m_iCarIDListIndex] );
					}
				}
				else
				{
					m_iCarIDListIndex = 0;
				}
			}
			
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		if( m_uiCarIDList == null || (m_uiCarIDList.Length) <= (m_iCarIDListIndex + 1) )
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		
		if( GUI.Button( m_retArrowButtonR, string.Empty, m_StyleArrowButton2 ) )
		{
			if( m_uiCarIDList != null )
			{
				if( m_iCarIDListIndex < ( m_uiCarIDList.Length - 1 ) )
				{
					if( m_CarAblilityGUI != null )
					{
						m_iCarIDListIndex++;
						SetChangeCar( m_uiCarIDList[m_iCarIDListIndex] );
					}
				}
			}
			
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		GUI.enabled = true;
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Steps one stage back within the current entry, re-fetching the tree from CareerMng by its
	/// Index; at sub-index 0 it reloads stage 0, so the slide sound plays only on an actual move.
	/// </summary>
	private void PreviousTrack()
	{
		if( m_pCareerMng != null )
		{
			if( m_pCareerTreeData.GetTreeType() != CareerTreeType.TreeType_GrandPrix )
			{
				if( m_pCareerMng.GetCurrentTreeSubIndex() > 0)
				{
					SoundGUI.PlayEffect("Slide");
					ChangeTrackData( m_pCareerMng.GetCareerTreeData(m_pCareerTreeData.Index),(int)(m_pCareerMng.GetCurrentTreeSubIndex() - 1));
				}
				else
				{
					ChangeTrackData( m_pCareerMng.GetCareerTreeData(m_pCareerTreeData.Index),0 );
				}
			}
		}
	}
	
	/// <summary>
	/// Steps one stage forward; at the last stage it reloads that stage instead. With 3 linked
	/// stages and sub-index 2 it stays at 2 without the sound.
	/// </summary>
	private void NextTrack()
	{
		if( m_pCareerMng != null )
		{
			if( m_pCareerTreeData.GetTreeType() != CareerTreeType.TreeType_GrandPrix )
			{
				if(m_pCareerMng.GetCurrentTreeSubIndex() >= m_pCareerTreeData.LinkedStage.Length - 1)
				{
					ChangeTrackData( m_pCareerMng.GetCareerTreeData(m_pCareerTreeData.Index), m_pCareerTreeData.LinkedStage.Length - 1 );
				}
				else
				{
					SoundGUI.PlayEffect("Slide");
					ChangeTrackData( m_pCareerMng.GetCareerTreeData(m_pCareerTreeData.Index),(int)(m_pCareerMng.GetCurrentTreeSubIndex() + 1) );
				}
			}
		}
	}
	
	/// <summary>
	/// Makes tData and iSubIndex current both here and in CareerMng, then fills the detail-page
	/// data from that stage, read back through GetCurrentTreeSubIndex. An early return (no stage,
	/// no track, empty track name) keeps m_iTrackIndex at 0 and leaves the texts of the previous
	/// stage in place.
	/// </summary>
	private void ChangeTrackData( CareerTreeData tData, int iSubIndex )
	{
		if( tData != null )
		{
			m_pCareerMng.SetCurrentTreeIndex( tData.Index );
			m_pCareerMng.SetCurrentTreeSubIndex( (uint)iSubIndex );
			m_pCareerTreeData = tData;
			m_iTrackIndex = 0;
			
			CareerStageData pStageData = m_pCareerMng.GetCareerStageData( tData.LinkedStage[ m_pCareerMng.GetCurrentTreeSubIndex() ] );
			if( pStageData == null )			return;
			
			TrackInfo pTrackInfo = DataMng.GetTrackList().GetTrackInfo( (int)pStageData.TrackIndex );
			if( pTrackInfo == null )			return;
			
			
			if( pTrackInfo.TrackName == string.Empty )	return;
			
			// The second underscore part of the level name must equal the third underscore part of
			// a map asset's name; with no match the first map, index 0, is shown.
			string[] strFileName =pTrackInfo.LevelName.Split( '_' );
			if( m_ObjTrackMap != null && strFileName.Length > 1 )
			{
				for( int xIndex = 0 ; xIndex < m_ObjTrackMap.Length ; xIndex++ )
				{
					string[] strUpperTestName = m_ObjTrackMap[xIndex].name.Split( '_' );
					if( strFileName[1] == strUpperTestName[2] )
					{
						m_iTrackIndex = xIndex;
						break;
					}
				}
			}
		
			m_strTrackExplain = pStageData.GetStageExplain();
			m_strCareerMode = pStageData.GameModeName;
			
			// A "-" from the stage data means no text; it is stored as empty so DrawRaceInfo skips
			// that row or label.
			if( pStageData.GetGoldExplain() != "-" )
				m_strGoldExplain = pStageData.GetGoldExplain();
			else
				m_strGoldExplain = string.Empty;
			
			if( pStageData.GetSilverExplain() != "-" )
				m_strSilverExplain = pStageData.GetSilverExplain();
			else
				m_strSilverExplain = string.Empty;
			
			if( pStageData.GetBronzeExplain() != "-" )
				m_strBronzeExplain = pStageData.GetBronzeExplain();
			else
				m_strBronzeExplain = string.Empty;
			
			if( pStageData.GetRankExplain() == "-" )
			{	
				m_strNeededRankPoint = string.Empty;
			}
			else
			{
				m_strNeededRankPoint = pStageData.GetRankExplain();
			}
		}
	}
	
	/// <summary>
	/// Scrolls the grid vertically and returns whether the current event belongs to a drag.
	/// mouseDown records the press y and returns true; MouseUp clears the drag and returns false
	/// only for a move under 10 pixels, which lets the button click through. Between them, each
	/// event moves the list by its delta from the last position.
	/// </summary>
	private bool CheckSlide()
	{
		if( Event.current.type == EventType.mouseDown )
		{
			m_fSliderStartPos = Event.current.mousePosition.y;
			m_fSliderCurPos = m_fSliderStartPos;
			return true;
		}
		else if( Event.current.type == EventType.MouseUp )
		{
			if( Mathf.Abs( (float)(Event.current.mousePosition.y - m_fSliderStartPos) ) < 10 )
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
		else if( m_fSliderStartPos != 0 )
		{
			if( MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE )
			{
				// Mobile moves the content itself; PC moves the scrollbar thumb, and the content
				// follows through CareerScroll.
				CareerSlider( Event.current.mousePosition.y - m_fSliderCurPos );
			}
			else
			{
				CareerScroll( Event.current.mousePosition.y - m_fSliderCurPos );
			}
			
			m_fSliderCurPos = Event.current.mousePosition.y;
			return true;
		}
		else
		{
			// Without a drag, each PC wheel event scrolls 20 pixels: positive delta.y moves the
			// content up (CareerSlider(-20)), negative moves it down.
			if( MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC )
			{
				if( Event.current.type == EventType.ScrollWheel )
				{
					if( Event.current.delta.y > 0 )
					{
						CareerSlider(-20);
					}
					else if( Event.current.delta.y < 0 )
					{
						CareerSlider(20);
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Moves the thumb by fHeight, clamps it inside the track, and turns its offset into a fraction
	/// of m_fScrollMaxSize that places the content. With 612 content, a 435 viewport and the thumb
	/// 167.5 below the track top, the fraction is 0.5 and the content y is -(612 - 435) * 0.5 =
	/// -88.5.
	/// </summary>
	private void CareerScroll(float fHeight)
	{
		m_retAchiveScroll_h.y += fHeight;
		if( m_retAchiveScroll_h.y < m_retAchiveScroll_base.y )
		{
			m_retAchiveScroll_h.y = m_retAchiveScroll_base.y;
		}
		else if( (m_retAchiveScroll_h.y + m_retAchiveScroll_h.height ) > (m_retAchiveScroll_base.y + m_retAchiveScroll_base.height ))
		{
			m_retAchiveScroll_h.y = (m_retAchiveScroll_base.y + m_retAchiveScroll_base.height) - m_retAchiveScroll_h.height;
		}
		
		float fPercent = 0;
		if( m_retAchiveScroll_h.y > m_retAchiveScroll_base.y ) fPercent = ( m_retAchiveScroll_h.y - m_retAchiveScroll_base.y ) / m_fScrollMaxSize;
		
		m_retPlaneGroup2.y = -((m_retPlaneGroup2.height - m_retPlaneGroup.height) * fPercent);
		
		if( m_pSceneCareer != null )
			m_pSceneCareer.m_fCareerPlanePosY = m_retPlaneGroup2.y;
	}
	
	/// <summary>
	/// Moves the content by fHeight and clamps it between 0 (top row visible) and -(content height
	/// - viewport height), saves it for the return from a race, then places the thumb in
	/// proportion. With 612 content and a 435 viewport the floor is -177, and there the thumb sits
	/// at 335 * 1 + 35 = 370, the bottom of the track.
	/// </summary>
	private void CareerSlider(float fHeight)
	{
		m_retPlaneGroup2.y += fHeight;
		
		if( m_retPlaneGroup2.y > 0 )
		{
			m_retPlaneGroup2.y = 0;
		}
		else if( (m_retPlaneGroup2.y - m_retPlaneGroup.height) < -m_retPlaneGroup2.height )
		{
			m_retPlaneGroup2.y = -(m_retPlaneGroup2.height - m_retPlaneGroup.height);
		}
		
		if( m_pSceneCareer != null )
			m_pSceneCareer.m_fCareerPlanePosY = m_retPlaneGroup2.y;
		
		m_retAchiveScroll_h.y = m_fScrollMaxSize * ( (-m_retPlaneGroup2.y) / ( m_retPlaneGroup2.height - m_retPlaneGroup.height ) ) + m_retAchiveScroll_base.y;
	}
	
	/// <summary>
	/// Id 0 is ignored; any other id is shown in the panel and sent to GarageMng as the new default
	/// car.
	/// </summary>
	private void SetChangeCar( uint uiCarID )
	{
		if( uiCarID != 0 )
		{
			m_CarAblilityGUI.SetCarID( uiCarID );
			DataMng.GetGarageMng().AskForSelectDefaultCar( uiCarID );
		}
	}
	
	/// <summary>
	/// Applies a page: sets the panel height (550 on the detail page, 512 otherwise), enables ads
	/// on Android except on the detail page, and shows the car only on the car page. It is reached
	/// only through SetPlaneMove(DOWN), while the panel is off screen.
	/// </summary>
	private void SetChangePage( PAGETYPE eTyepe )
	{
		m_ePageType = eTyepe;
		switch( m_ePageType )
		{
		case PAGETYPE.CAREERSELECT:
			if (Application.platform == RuntimePlatform.Android)
				ClientMain.EnableAds();
			m_retBasePlaneGroup.height = 512;
			if( m_pStarterPointer != null )
				m_pStarterPointer.ShowCar( false );
			break;
		case PAGETYPE.CARSELECT:
			if (Application.platform == RuntimePlatform.Android)
				ClientMain.EnableAds();
			m_retBasePlaneGroup.height = 512;
			if( m_pStarterPointer != null )
				m_pStarterPointer.ShowCar( true );
			break;
		case PAGETYPE.TRACKINFO:
			if (Application.platform == RuntimePlatform.Android)
				ClientMain.DisableAds();
			m_retBasePlaneGroup.height = 512 + 36 + 2;
			if( m_pStarterPointer != null )
				m_pStarterPointer.ShowCar( false );
			break;
		}
	}
	
	/// <summary>
	/// Only records the target; nothing changes until a MOVEDOWN leg ends.
	/// </summary>
	private void SetTempChangePage( PAGETYPE eType ) { m_eTempPageType = eType; }
	
	/// <summary>
	/// UP snaps to the resting y. DOWN snaps off screen, applies m_eTempPageType and recurses into
	/// MOVEUP, so DOWN never stays the current state. The MOVE states only set the state for Update
	/// to animate.
	/// </summary>
	private void SetPlaneMove( PLANEMOVETYPE eType )
	{
		m_eMoveType = eType;
		switch( m_eMoveType )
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
	/// From the grid it leaves for the home scene; from the other pages it slides back one page:
	/// track info to grid, car select to track info.
	/// </summary>
	private void BackButton()
	{
		SoundGUI.PlayEffect("ButtonClick_Back");
		
		switch( m_ePageType )
		{
		case PAGETYPE.CAREERSELECT:
			MoveSceneMng.MoveScene( ESceneID.EScene_Home );
			break;
		case PAGETYPE.TRACKINFO:
			SetTempChangePage(PAGETYPE.CAREERSELECT);
			SetPlaneMove(PLANEMOVETYPE.MOVEDOWN);
			break;
		case PAGETYPE.CARSELECT:
			SetTempChangePage(PAGETYPE.TRACKINFO);
			SetPlaneMove(PLANEMOVETYPE.MOVEDOWN);
			break;
		}
	}
}
