/*
 * Drives the pro-race lobby screen, drawn with Unity's immediate-mode GUI across three pages: tier
 * selection, waiting in a room, and a timed requeue after returning from a race. Start runs as a
 * coroutine that loads asset bundles and textures, fixes the group-relative layout, clears the
 * slot data and only then sets m_bLoadDone, which OnGUI checks before drawing anything. Each OnGUI
 * call first recomputes the screen-dependent rectangles when the width changed, then draws the
 * page named by m_ePageType. Update runs the countdown on the Reset page and, on the Wait page,
 * refreshes the slot data once everyone has joined. BackButton unwinds the pages, and OnDestroy
 * unloads the same bundles that were loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProRaceGUI : MonoBehaviour 
{
	#region Field
	/// <summary>
	/// Width the current layout was computed for. It starts at 0, so the first OnGUI after loading
	/// builds the screen-dependent rectangles.
	/// </summary>
	private int m_CurHorizontalRes;
	
	/// <summary>
	/// OnGUI draws only while this is true.
	/// </summary>
	private bool m_bDraw = true;
	/// <summary>
	/// Set as the last step of Start, so OnGUI never draws with textures, styles or rectangles that
	/// are still null.
	/// </summary>
	private bool m_bLoadDone = false;
	
	public enum PageType	{	Level = 0,	Wait, Reset };		// 0: 레벨 선택, 1: 레이스 대기, 2: 씬이동 또는 대기지연 등의 이유로 대기 메시지 출력
	/// <summary>
	/// Current page. As an enum field it starts as Level (0) unless Start switches it to Reset.
	/// ChangePage only assigns it, so Update and OnGUI see the new page on their next call.
	/// </summary>
	public PageType m_ePageType;
	
	// 슬롯에 들어오는 유저 정보
	private struct RoomSlotData
	{
		public int GradeIconIndex;		// 등급 아이콘 번호
		public string NickName;			// 닉네임
		public string CarName;			// 차량 이름
		public int CarIconIndex;		// 차량 아이콘 번호
		
		/// <summary>
		/// Builds a slot entry. An icon index of -1 tells DrawWait to skip that icon.
		/// </summary>
		public RoomSlotData(int index, string Nick, string Name, int CarIndex)
		{
			GradeIconIndex = index;
			NickName = Nick;
			CarName = Name;
			CarIconIndex = CarIndex;
		}
	}
			
	private SceneProRace m_pSceneProRace;
	
	/// <summary>
	/// Always four entries after ClearRoomSlotData, indexed by room slot number.
	/// </summary>
	private RoomSlotData[] m_RoomSlotData = null;			// 각 슬롯에 들어오는 유저의 랭크, 이름, 차량, 차량 이미지
	private SceneReady m_pSceneReady;						// 방정보
	private RoomMemberMng m_pRoomMemberMng;					// 룸멤버 매니저
	private GS_ST.GC_RoomMemberList[] m_RoomMemberList;		// 룸멤버 정보
	private GS_ST.GC_CreateRoom_OK m_RoomInfo;				// 방정보 리스트
	/// <summary>
	/// Number of slot rows DrawWait draws. It must not exceed the four entries of m_RoomSlotData or
	/// of m_retRoomSlotBaseGroup.
	/// </summary>
	private int m_iMaxSlot = 4;							// 슬롯의 갯수
	private RoomSlot[] m_pRoomSlot;							// 룸 슬롯 정보
	private string m_strGameMode = "";						// 모드에 따른 타이틀 명
	private string m_strTrackName = "";						// 트랙에 따른 타이틀 명
	
	/// <summary>
	/// Seconds left on the Reset page before a room is created automatically. Update counts it down
	/// from 5.
	/// </summary>
	private float m_fWaitCount = 5f;									// 상대를 기다리는 시간 제한
	/// <summary>
	/// Index into m_texCount for the digit shown on the Reset page. Update keeps it at the
	/// whole-second part of m_fWaitCount, so it stays inside the 10-entry array.
	/// </summary>
	private int m_iWaitCountIndex = 5;							// 상대를 기다리는 시간 텍스쳐 번호
	private string m_strWaitMsg = "Participating in a next Race...";	// 대기 메시지
	
	private GUIStyle m_StyleBackButton = null;						// 되돌아가기 버튼 스타일
	private GUIStyle m_StyleLeveButton = null;						// 레벨버튼 스타일
	private GUIStyle m_StyleNormalText = null;						// 일반적인 글시체 스타일
	private GUIStyle m_StyleColorText = null;						// 컬러 글씨체 스타일
	private GUIStyle m_StyleColorText30 = null;						// 컬러 글씨체 스타일
	private GUIStyle m_StyleStartButton = null;						// 시작버튼 스타일
	private GUIStyle m_StyleNickName = null;						// 닉네임 글씨체 스타일
	
	public Font m_FontNickName = null;								// 닉네임 폰트
	public float fFontSize = 2.0f;									// 폰트 비율
	#endregion
	
	#region Position
	// == 공통 좌표 == //
	public Rect m_retSceneNameGroup;		// 씬 이름 그룹
	public Rect m_retNameProRace;			// 씬 이름
	public Rect m_retNameRaceontoday;		// 씬 이름
	public Rect m_retBasePlaneGroup;		// 기본 판 위치
	public Rect m_retBase;					// 기본 판 영역
	public Rect m_retBackButton;			// 되돌아가기 버튼
	public Rect m_retResetBase;				// 기본 판 영역
	
	public Rect[] m_retBasePattern;			// 반투명 기본 바탕
	
	// == 레벨설정용 == //
	public Rect m_retBack;							// 뒷 배경
	public Rect[] m_retEFLevelGroup;				// EF 레벨 위치
	public Rect m_retEFLevelButton;					// EF 레벨 버튼 영역
	public Rect m_retEFLevelIcon;					// EF 레벨 아이콘 영역
	public Rect m_retEFOpenText;					// EF 오픈 텍스트 영역
	public Rect m_retEFRockIcon;					// EF 락 아이콘 영역
		
	public Rect m_retEFTotal;						// 하루 하나만
	public Rect m_retEFRecent;						// 하루하나만
	public Rect m_retEFTotalGames;					// 만년기록 게임횟수
	public Rect m_retEFRecentGames;					// 2주간 게임횟수
	public Rect m_retEFTotalWins;					// 만년기록 우승횟수
	public Rect m_retEFRecentWins;					// 2주 우승횟수
	public Rect m_retEFTotalGamesData;				// 만년기록 게임횟수
	public Rect m_retEFRecentGamesData;				// 2주간 게임횟수
	public Rect m_retEFTotalWinsData;				// 만년기록 우승횟수
	public Rect m_retEFRecentWinsData;				// 2주 우승횟수
	
	// == 레이스 대기 순서 == //
	public Rect m_retRoomGroup;					// 방 그룹
	public Rect m_retRoomGameModeBase;			// 모드명 배경
	public Rect m_retRoomGameMode;				// 모드명
	public Rect m_retRoomTrackNameBase;			// 트랙명 배경
	public Rect m_retRoomTrackName;				// 트랙명
	
	public Rect[] m_retRoomSlotBaseGroup;		// 슬롯 그룹
	public Rect m_retRoomSlotBase;				// 슬롯 배경 영역
	public Rect m_retGradeIcon;					// 레벨 아이콘
	public Rect m_retNickName;					// 닉네임
	public Rect m_retCarName;					// 차량 이름
	public Rect m_retCarIcon;					// 차량 아이콘
	public Rect m_retRoomStartButton;			// 레이스 시작하기 버튼
	
	public Rect m_retCancelButton;				// 대기 취소하기
	public Rect m_retWaitMsg;					// 대기 메시지
	public Rect m_retWaitCount;					// 대기 카운트
	public Rect m_retWaitProRaceType;			// 프로레이스 타입
	#endregion
	
	#region Resource
	// == 레벨 배경 == //
	private Texture2D m_texBase = null;							// 기본 판
	private Texture2D m_texResetBase = null;						// 모달 판
	private Texture2D m_texBasePattern = null;					// 바탕
	private Texture2D m_texBack = null;							// 뒷 바탕
	private Texture2D m_texProRace = null;							// ProRace
	private Texture2D m_texRaceontoday = null;						// Raceontoday
	private Texture2D m_texEFLevelButtonNoraml = null;			// EF 레벨 버튼 노말
	private Texture2D m_texEF1LevelIcon_n = null;					// EF 1 레벨 아이콘 락
	private Texture2D m_texEF1LevelIcon_h = null;					// EF 1 레벨 아이콘 언락
	private Texture2D m_texEF3LevelIcon_n = null;					// EF 3 레벨 아이콘 락
	private Texture2D m_texEF3LevelIcon_h = null;					// EF 3 레벨 아이콘 언락
	private Texture2D m_texEF5LevelIcon_n = null;					// EF 5 레벨 아이콘 락
	private Texture2D m_texEF5LevelIcon_h = null;					// EF 5 레벨 아이콘 언락
	private Texture2D m_texEFRockIcon = null;						// EF 락 아이콘
	
	// == 레이스 대기 순서 == //
	private Texture2D m_texRoomModeBase = null;					// 모드명 배경
	private Texture2D m_texRoomSlotBase = null;					// 슬롯 배경 이미지
	private Object[] m_objCarIcon = null;							// 차량마크
	private Object[] m_objGradeIcon = null;						// 등급아이콘
	
	// == 레이스 대기 카운트 == //
	private Texture2D[] m_texCount;								// 카운트
	#endregion
	
	#region Function
	private void Awake () 
	{
	}
	
	void OnDestroy()
	{
		// Unloads the same seven bundles, by the same paths, that GUIResourcesLoad loads. A bundle
		// added there needs a matching line here.
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Home.unity3d");
		AssetBundleMng.DestroyBundle("GUI/ProRace.unity3d");
		AssetBundleMng.DestroyBundle("GUI/HUD.unity3d");
		AssetBundleMng.DestroyBundle("GUI/CarIcon.unity3d");
		AssetBundleMng.DestroyBundle("GUI/GradeIconS.unity3d");
	}

	/// <summary>
	/// Each bundle load is awaited before the next starts, so every bundle is in place before any
	/// LoadAsset call below. Asset lookups then use the bundle path without the .unity3d suffix.
	/// </summary>
	private IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Home.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/ProRace.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/HUD.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/CarIcon.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/GradeIconS.unity3d"));
		
		// == 배경 == //
		m_texBase			= AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;
		m_texProRace		= AssetBundleMng.LoadAsset("GUI/Home", "menu_prorace_n") as Texture2D;
		m_texRaceontoday	= AssetBundleMng.LoadAsset("GUI/ProRace", "menu_raceontoday_n") as Texture2D;
		m_texBasePattern	= AssetBundleMng.LoadAsset("GUI/Common", "BackGround/basepattern") as Texture2D;
		m_texBack			= AssetBundleMng.LoadAsset("GUI/Common", "BackGround/greybase") as Texture2D;
		m_texResetBase		= AssetBundleMng.LoadAsset("GUI/Common", "BackGround/popup_base") as Texture2D;
		
		// == 버튼 스타일 == //
		m_StyleBackButton = new GUIStyle();
		m_StyleBackButton.normal.background		= AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
		m_StyleBackButton.active.background		= AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;
		m_StyleLeveButton = new GUIStyle();
		m_StyleLeveButton.normal.background		= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_base_h") as Texture2D;
		m_StyleLeveButton.active.background		= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_base_c") as Texture2D;
		
		// == 레벨용 == //	
		m_texEFLevelButtonNoraml	= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_base_n") as Texture2D;
		
		m_texEF1LevelIcon_n			= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_ef1_n") as Texture2D;
		m_texEF1LevelIcon_h			= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_ef1_h") as Texture2D;
		m_texEF3LevelIcon_n			= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_ef3_n") as Texture2D;
		m_texEF3LevelIcon_h			= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_ef3_h") as Texture2D;
		m_texEF5LevelIcon_n			= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_ef5_n") as Texture2D;
		m_texEF5LevelIcon_h			= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_ef5_h") as Texture2D;
		m_texEFRockIcon				= AssetBundleMng.LoadAsset("GUI/Career", "career_lockicon") as Texture2D;
		
		// == 레이스 대기 순서 == //
		m_texRoomModeBase			= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_titlebase") as Texture2D;
		m_texRoomSlotBase			= AssetBundleMng.LoadAsset("GUI/ProRace", "prorace_userbase_n") as Texture2D;
		// The car and grade icon bundles are loaded whole. GetCarIconIndex and GetGradeIndex later
		// search these arrays by asset name, and DrawWait indexes them with the result.
		m_objCarIcon    			= AssetBundleMng.LoadAllAsset("GUI/CarIcon");
		m_objGradeIcon				= AssetBundleMng.LoadAllAsset("GUI/GradeIconS");

		// == 글씨체 == //
		m_StyleNormalText				= new GUIStyle();
		m_StyleNormalText.font			= MngGUI.GetFont( 24 );
		m_StyleNormalText.normal.textColor = Color.white;
		m_StyleNormalText.alignment 	= TextAnchor.MiddleCenter;
		m_StyleNormalText.wordWrap 		= true;
		
		// 컬러 글씨체
		m_StyleColorText				= new GUIStyle();
		m_StyleColorText.font			= MngGUI.GetFont( 24 );
		// The same colour (1, 0.6823, 0) is shared by the colour text styles, the start button
		// text and the nickname style.
		m_StyleColorText.normal.textColor = new Color( 1.0f, 0.6823f, 0.0f );
		m_StyleColorText.alignment 		= TextAnchor.MiddleRight;
		m_StyleColorText.wordWrap 		= true;
		
		// 컬러 글씨체 30
		m_StyleColorText30				= new GUIStyle();
		m_StyleColorText30.font			= MngGUI.GetFont( 30 );
		m_StyleColorText30.normal.textColor = new Color( 1.0f, 0.6823f, 0.0f );
		m_StyleColorText30.alignment 	= TextAnchor.MiddleCenter;
		m_StyleColorText30.wordWrap 		= true;

		// == 대기 순서 == //
		// 시작 버튼 스타일
		m_StyleStartButton							= new GUIStyle();
		m_StyleStartButton.normal.background		= AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_n") as Texture2D;
		m_StyleStartButton.active.background		= AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_c") as Texture2D;
		m_StyleStartButton.font				    = MngGUI.GetFont( 30 );
		m_StyleStartButton.normal.textColor		= new Color( 1.0f, 0.6823f, 0.0f );
		m_StyleStartButton.active.textColor		= new Color( 1.0f, 0.6823f, 0.0f );
		m_StyleStartButton.alignment 				= TextAnchor.MiddleCenter;
		
		// 닉네임 폰트 설정
		m_FontNickName = Resources.Load("Fonts/gulim", typeof(Font)) as Font;
		m_StyleNickName							= new GUIStyle();
		m_StyleNickName.font					= m_FontNickName;
		m_StyleNickName.normal.textColor		= new Color( 1.0f, 0.6823f, 0.0f );
		m_StyleNickName.alignment 				= TextAnchor.MiddleCenter;
		
		// == 카운트 이미지 == //
		m_texCount		= new Texture2D[10];
		for(int i = 0; i < 10; i++)
		{
			m_texCount[i]	= Resources.Load("GUI/Count/hud_count_" + i.ToString()) as Texture2D;
		}
	}
	
	// 조건에 따른 GUI 위치 초기화
	private void ReSetGUIPosition()
	{
		// Fixed-ratio layout in real screen pixels. It recomputes only when Screen.width differs
		// from the cached width, so a change of height alone keeps the old rectangles.
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			// 레벨 설정용
			m_retBasePattern = null;
			// Horizontal stripes 4 pixels tall, one every 8 pixels. For example, a 640-pixel-high
			// screen gets 80 stripes at y = 0, 8, …, 632.
			m_retBasePattern = new Rect[Screen.height / 8];
			for(int i = 0; i < (Screen.height / 8); i++)
			{
				m_retBasePattern[i] = new Rect( 0.0f, 8 * i,  Screen.width, 4 );
			}
			m_retBack						= new Rect( 0, 0,  Screen.width, Screen.height );
			// The 1024×512 board is placed 425 pixels left of the screen centre rather than 512.
			// Its top is centred vertically and then moved 20 pixels down.
			m_retBasePlaneGroup				= new Rect( Screen.width / 2 - 425, Screen.height / 2 - (512 / 2) + 20,  1024, 512 );
			m_retResetBase					= new Rect( Screen.width / 2 - 256, Screen.height / 2 - 128, 512, 256 );
			
			// 대기 순서용
			m_retSceneNameGroup				= new Rect( Screen.width / 2 - 256, 0, 512, 64 );
			// Cancel sits 308 pixels below the top of the 256-high popup, which leaves 52 pixels
			// between the popup and the button. The tier icon at the next line sits 114 pixels
			// above the popup.
			m_retCancelButton				= new Rect( Screen.width / 2 - 128, m_retResetBase.y + 308, 256, 64 );
			m_retWaitProRaceType			= new Rect( Screen.width / 2 - 128, m_retResetBase.y - 114, 256, 64 );
			
			// In this mode the rectangles are already in screen pixels, so the nickname scaling in
			// DrawWait uses no extra factor.
			m_fSizeX = 1.0f;
			m_fSizeY = 1.0f;
			
		}
	}
	
	/// <summary>
	/// Flexible-ratio layout built in the native resolution from MngGUI, with the same width-change
	/// guard and the same shapes as ReSetGUIPosition.
	/// </summary>
	private void InitGUIPostion()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			// 레벨 설정용
			m_retBasePattern = null;
			m_retBasePattern = new Rect[(int)(MngGUI.m_nativeVerticalRes / 8.0f)];
			for(int i = 0; i < (MngGUI.m_nativeVerticalRes / 8.0f); i++)
			{
				m_retBasePattern[i] = new Rect( 0.0f, 8 * i ,  MngGUI.m_nativeHorizontalRes, 4 );
			}
			m_retBack						= new Rect( 0.0f, 0.0f,  MngGUI.m_nativeHorizontalRes, MngGUI.m_nativeVerticalRes );
			m_retBasePlaneGroup				= new Rect( MngGUI.m_nativeHorizontalRes/2.0f - 425.0f, MngGUI.m_nativeVerticalRes/2.0f - 512.0f/2.0f + 20.0f, 1024.0f, 512.0f );
			m_retResetBase					= new Rect( MngGUI.m_nativeHorizontalRes/2.0f - 256.0f, MngGUI.m_nativeVerticalRes/2.0f - 128.0f, 512.0f, 256.0f );
			
			// 대기 순서용
			m_retSceneNameGroup				= new Rect( MngGUI.m_nativeHorizontalRes/2.0f - 256.0f, 0.0f, 512.0f, 64.0f );
			m_retCancelButton				= new Rect( MngGUI.m_nativeHorizontalRes/2.0f - 128.0f, m_retResetBase.y + 308.0f, 256.0f, 64.0f );
			m_retWaitProRaceType			= new Rect( MngGUI.m_nativeHorizontalRes/2.0f - 128.0f, m_retResetBase.y - 114.0f, 256.0f, 64.0f );
			
			// Ratio of the real screen to the native resolution. For example, 1920 wide over a
			// native 960 gives 2. Only the slot-0 nickname transform in DrawWait uses these
			// factors.
			m_fSizeX = Screen.width  / MngGUI.m_nativeHorizontalRes;
			m_fSizeY = Screen.height / MngGUI.m_nativeVerticalRes;
		}
	}
	
	/// <summary>
	/// Runs as a coroutine, so everything after the first yield waits until all bundles and
	/// textures are loaded.
	/// </summary>
	private IEnumerator Start()
	{
		// 공용 이미지 리소스 로드
		yield return StartCoroutine(GUIResourcesLoad());

		m_pSceneProRace = ClientMain.GetScene(ESceneID.EScene_ProRace) as SceneProRace;
		if(m_pSceneProRace != null)
		{
			// Coming back from a race opens the Reset page, whose countdown rejoins the same tier
			// without any input.
			if(m_pSceneProRace.m_ePreviousScene == ESceneID.EScene_Game)
			{
				ChangePage(PageType.Reset);
			}
		}
		
		// 백버튼
		m_retBackButton		= new Rect( 0, 0, 128, 64 );
		
		// 기본 판
		m_retBase			= new Rect( 0, 0, 1024, 512 );
		
		// 모드명
		m_retNameProRace	= new Rect( 110, 0, 512, 64 );
		m_retNameRaceontoday = new Rect( 30, 0, 512, 64 );
		
		// 4. EF 레벨 위치
		m_retEFLevelGroup				= new Rect[3];
		// Three tier rows, 122 high, at y = 41, 190 and 340 inside the board group. The 1024-wide
		// button at the next line is clipped to each 767-wide row.
		m_retEFLevelGroup[0]			= new Rect( 41, 41, 767, 122 );
		m_retEFLevelGroup[1]			= new Rect( 41, 190, 767, 122 );
		m_retEFLevelGroup[2]			= new Rect( 41, 340, 767, 122 );
		
		// 5. EF 레벨 선택 버튼
		m_retEFLevelButton				= new Rect( 0, 0, 1024, 128 );
		m_retEFLevelIcon				= new Rect( 0, 29, 256, 64 );
		m_retEFOpenText					= new Rect( 265, 46, 400, 32 );
		m_retEFRockIcon					= new Rect( 680, 30, 64, 64 );
		
		// 7. 프로레이스 텍스트 리셋버튼
		m_retEFTotal					= new Rect( 300, 17, 64, 32 );
		m_retEFRecent					= new Rect( 300, 74, 82, 32 );
		m_retEFTotalGames				= new Rect( 495, 17, 80, 32 );
		m_retEFRecentGames				= new Rect( 495, 74, 80, 32 );
		m_retEFTotalWins				= new Rect( 681, 17, 65, 32 );
		m_retEFRecentWins				= new Rect( 681, 74, 65, 32 );
		m_retEFTotalGamesData			= new Rect( 387, 17, 105, 32 );
		m_retEFRecentGamesData			= new Rect( 387, 74, 105, 32 );
		m_retEFTotalWinsData			= new Rect( 580, 17, 105, 32 );
		m_retEFRecentWinsData			= new Rect( 580, 74, 105, 32 );
		
		// == 대기 순서 == //
		// 슬롯 정보
		m_retRoomGroup					= new Rect( 52, 45, 746, 430 );
		m_retRoomGameModeBase			= new Rect( 0, 0, 512, 64 );
		m_retRoomGameMode				= new Rect( 45, 5, 300, 40 );
		m_retRoomTrackNameBase			= new Rect( 0, 55, 512, 64 );
		m_retRoomTrackName				= new Rect( 45, 60, 300, 40 );
		
		m_retRoomSlotBase				= new Rect( 0, 0, 1024, 64 );
		m_retGradeIcon					= new Rect( 40, 16, 64, 32 );
		m_retNickName					= new Rect( 140, 12, 230, 40 );
		m_retCarName					= new Rect( 375, 12, 170, 40 );
		m_retCarIcon					= new Rect( 520, 0, 256, 64 );
		
		m_retRoomSlotBaseGroup			= new Rect[4];
		// Four slot rows, 60 high and 65 apart (110, 175, 240, 305) inside the room group. The
		// start button at y = 370 sits below the last row.
		m_retRoomSlotBaseGroup[0]		= new Rect( 0, 110, 746, 60 );
		m_retRoomSlotBaseGroup[1]		= new Rect( 0, 175, 746, 60 );
		m_retRoomSlotBaseGroup[2]		= new Rect( 0, 240, 746, 60 );
		m_retRoomSlotBaseGroup[3]		= new Rect( 0, 305, 746, 60 );
		
		m_retRoomStartButton			= new Rect( 248, 370, 256, 64 );
		
		// 대기 메시지
		m_retWaitMsg					= new Rect( 25, 45, 460, 64 );
		m_retWaitCount					= new Rect( 192, 130, 128, 64 );

		// Fills the slot array with empty entries before the first draw, because DrawWait indexes
		// it without a null check.
		ClearRoomSlotData();
		
		// 광고호출
		if(Application.platform == RuntimePlatform.Android)		
		{
			ClientMain.EnableAds();
		}
		
		m_bLoadDone	= true;	
	}
	
	void Update()
	{
		if(m_ePageType == PageType.Reset)
		{
			// Counts down in real time. For example, at 3.7 seconds left the digit index is 3.
			// Because the timer starts at 5, the under-10 test always passes and the index stays
			// within 0 to 9.
			m_fWaitCount -= Time.deltaTime;
			if(m_fWaitCount < 10.0f)
			{
				m_iWaitCountIndex = (int)m_fWaitCount;
				// When the timer passes zero it is clamped so the digit shows 0. The room is then
				// created with the tier stored on the scene, and the page moves to Wait. If the
				// scene is missing, the page stays on Reset showing 0.
				if(m_fWaitCount < 0.0f)
				{
					m_fWaitCount = 0.0f;
					m_iWaitCountIndex = (int)m_fWaitCount;
					
					if(m_pSceneProRace != null)
					{
						m_pSceneProRace.CreateRoom(m_pSceneProRace.m_eProRaceType);
						ChangePage(PageType.Wait);
					}
				}
			}
		}
		else if(m_ePageType == PageType.Wait)
		{
			// While every member has joined, the slot data is rebuilt on every frame from the room
			// manager, so name, car or grade changes appear without extra calls.
			if(m_pSceneProRace.IsAllJoin())
			{
				SetRoomSlotData();
			}
		}	
	}
	
	void OnGUI()
	{
		if(m_bLoadDone == false)
		{
			return;
		}
	
		if(m_bDraw)
		{
			// Picks the layout mode each frame. Both layout methods return early unless the screen
			// width has changed.
			if(MngGUI.GUIRatio() == true)
			{
				// 비율고정
				ReSetGUIPosition();
			}
			else
			{
				// 비율유동
				// 해상도 변경에 의한 Position 재조정
				InitGUIPostion();
			}		
			
			switch (m_ePageType)
			{
				case PageType.Level:
				{
					// The Level and Wait pages both draw the back button in the top-left corner.
					// The Reset page has no back button and uses its own Cancel button, which also
					// calls BackButton.
					if(GUI.Button(m_retBackButton, string.Empty, m_StyleBackButton))
					{
						BackButton();
					}
					
					DrawSelectLevel();
				}
				break;
				
				case PageType.Wait:
				{
					if(GUI.Button(m_retBackButton, string.Empty, m_StyleBackButton))
					{
						BackButton();
					}
					
					DrawWait();
				}
				break;
			
				case PageType.Reset:
				{
					DrawReset();
				}
				break;
			}
		}
	}
	
	// == 레벨 선택 == //
	void DrawSelectLevel()
	{
		// BeginGroup and EndGroup calls must balance. Every rectangle drawn between them is
		// relative to the group's top-left corner.
		GUI.BeginGroup(m_retSceneNameGroup);				// 모드명 그룹
		GUI.DrawTexture(m_retNameProRace, m_texProRace);	// 모드명
		GUI.EndGroup();										// 모드명 그룹 끝
		
		GUI.BeginGroup(m_retBasePlaneGroup);				// 기본 판 그룹
		GUI.DrawTexture(m_retBase, m_texBase);				// 기본 판
		// EF1
		GUI.BeginGroup(m_retEFLevelGroup[0]);				// EF 1 레벨 위치 그룹
		// The first row unlocks at player level 26, the second at level 11, and the third at 200
		// career medal points. A locked row draws static textures, the requirement text and a lock
		// icon, and it has no button.
		if(DataMng.m_UserInfo.GetLevel() >= 26)
		{
			if(GUI.Button(m_retEFLevelButton, string.Empty, m_StyleLeveButton))
			{
				SoundGUI.PlayEffect("ButtonClick");
				
				if(m_pSceneProRace != null)
				{
					m_pSceneProRace.CreateRoom(PRORACE_TYPE.PRORACE_EF1);
				}
				
				// The page moves to Wait even if no room was created because the scene reference
				// is null.
				ChangePage(PageType.Wait);
			}
			GUI.DrawTexture(m_retEFLevelIcon, m_texEF1LevelIcon_h);
			// 텍스트들
			GUI.Label(m_retEFTotal, "Total", m_StyleColorText);							// 하루 하나만
			GUI.Label(m_retEFRecent, "Recent", m_StyleColorText);						// 하루하나만
			GUI.Label(m_retEFTotalGames, "games", m_StyleColorText);					// 만년기록 게임횟수
			GUI.Label(m_retEFRecentGames, "games", m_StyleColorText);					// 2주간 게임횟수
			GUI.Label(m_retEFTotalWins, "wins", m_StyleColorText);						// 만년기록 우승횟수
			GUI.Label(m_retEFRecentWins, "wins", m_StyleColorText);						// 2주 우승횟수
			// 텍스트들 넣어줌
			GUI.Label(m_retEFTotalGamesData, DataMng.m_GameRecord.m_RecordData.EF1_ProRaace.TotalProRaceCount.ToString(), m_StyleColorText);		// 만년기록 게임횟수
			GUI.Label(m_retEFRecentGamesData, DataMng.m_GameRecord.m_RecordData.EF1_ProRaace.TodayProRaceCount.ToString(), m_StyleColorText);		// 2주간 게임횟수
			GUI.Label(m_retEFTotalWinsData, DataMng.m_GameRecord.m_RecordData.EF1_ProRaace.ProRaceTotalMedalCount[0].ToString(), m_StyleColorText);	// 만년기록 우승횟수
			GUI.Label(m_retEFRecentWinsData, DataMng.m_GameRecord.m_RecordData.EF1_ProRaace.ProRaceTodayMedalCount[0].ToString(), m_StyleColorText);	// 2주 우승횟수
		}
		else
		{
			GUI.DrawTexture(m_retEFLevelButton, m_texEFLevelButtonNoraml);
			GUI.DrawTexture(m_retEFLevelIcon, m_texEF1LevelIcon_n);
			GUI.Label(m_retEFOpenText, "From 26 Levels", m_StyleNormalText);
			GUI.DrawTexture(m_retEFRockIcon, m_texEFRockIcon);
		}
		GUI.EndGroup();										// EF 1 레벨 위치 그룹 끝
		
		// EF3
		GUI.BeginGroup(m_retEFLevelGroup[1]);				// EF 2 레벨 위치 그룹
		if(DataMng.m_UserInfo.GetLevel() >= 11)
		{
			if(GUI.Button(m_retEFLevelButton, string.Empty, m_StyleLeveButton))
			{
				SoundGUI.PlayEffect("ButtonClick");
				
				if(m_pSceneProRace != null)
				{
					m_pSceneProRace.CreateRoom(PRORACE_TYPE.PRORACE_EF3);
				}
				
				ChangePage(PageType.Wait);
			}
			GUI.DrawTexture(m_retEFLevelIcon, m_texEF3LevelIcon_h);
			// 텍스트들
			GUI.Label(m_retEFTotal, "Total", m_StyleColorText);							// 하루 하나만
			GUI.Label(m_retEFRecent, "Recent", m_StyleColorText);						// 하루하나만
			GUI.Label(m_retEFTotalGames, "games", m_StyleColorText);					// 만년기록 게임횟수
			GUI.Label(m_retEFRecentGames, "games", m_StyleColorText);					// 2주간 게임횟수
			GUI.Label(m_retEFTotalWins, "wins", m_StyleColorText);						// 만년기록 우승횟수
			GUI.Label(m_retEFRecentWins, "wins", m_StyleColorText);						// 2주 우승횟수
			// 텍스트들 넣어줌
			GUI.Label(m_retEFTotalGamesData, DataMng.m_GameRecord.m_RecordData.EF3_ProRaace.TotalProRaceCount.ToString(), m_StyleColorText);		// 만년기록 게임횟수
			GUI.Label(m_retEFRecentGamesData, DataMng.m_GameRecord.m_RecordData.EF3_ProRaace.TodayProRaceCount.ToString(), m_StyleColorText);		// 2주간 게임횟수
			GUI.Label(m_retEFTotalWinsData, DataMng.m_GameRecord.m_RecordData.EF3_ProRaace.ProRaceTotalMedalCount[0].ToString(), m_StyleColorText);	// 만년기록 우승횟수
			GUI.Label(m_retEFRecentWinsData, DataMng.m_GameRecord.m_RecordData.EF3_ProRaace.ProRaceTodayMedalCount[0].ToString(), m_StyleColorText);	// 2주 우승횟수
		}
		else
		{
			GUI.DrawTexture(m_retEFLevelButton, m_texEFLevelButtonNoraml);
			GUI.DrawTexture(m_retEFLevelIcon, m_texEF3LevelIcon_n);
			GUI.Label(m_retEFOpenText, "From 11 Levels", m_StyleNormalText);
			GUI.DrawTexture(m_retEFRockIcon, m_texEFRockIcon);
		}
		GUI.EndGroup();										// EF 2 레벨 위치 그룹 끝
		
		// EF5
		GUI.BeginGroup(m_retEFLevelGroup[2]);				// EF 3 레벨 위치 그룹
		if(DataMng.GetCareerMng().GetAllMedalPoint() >= 200)
		{
			if(GUI.Button(m_retEFLevelButton, string.Empty, m_StyleLeveButton))
			{
				SoundGUI.PlayEffect("ButtonClick");
				
				if(m_pSceneProRace != null)
				{
					m_pSceneProRace.CreateRoom(PRORACE_TYPE.PRORACE_EF5);
				}
				
				ChangePage(PageType.Wait);
			}
			GUI.DrawTexture(m_retEFLevelIcon, m_texEF5LevelIcon_h);
			// 텍스트들
			GUI.Label(m_retEFTotal, "Total", m_StyleColorText);							// 하루 하나만
			GUI.Label(m_retEFRecent, "Recent", m_StyleColorText);						// 하루하나만
			GUI.Label(m_retEFTotalGames, "games", m_StyleColorText);					// 만년기록 게임횟수
			GUI.Label(m_retEFRecentGames, "games", m_StyleColorText);					// 2주간 게임횟수
			GUI.Label(m_retEFTotalWins, "wins", m_StyleColorText);						// 만년기록 우승횟수
			GUI.Label(m_retEFRecentWins, "wins", m_StyleColorText);						// 2주 우승횟수
			// 텍스트들 넣어줌
			GUI.Label(m_retEFTotalGamesData, DataMng.m_GameRecord.m_RecordData.EF5_ProRaace.TotalProRaceCount.ToString(), m_StyleColorText);		// 만년기록 게임횟수
			GUI.Label(m_retEFRecentGamesData, DataMng.m_GameRecord.m_RecordData.EF5_ProRaace.TodayProRaceCount.ToString(), m_StyleColorText);		// 2주간 게임횟수
			GUI.Label(m_retEFTotalWinsData, DataMng.m_GameRecord.m_RecordData.EF5_ProRaace.ProRaceTotalMedalCount[0].ToString(), m_StyleColorText);	// 만년기록 우승횟수
			GUI.Label(m_retEFRecentWinsData, DataMng.m_GameRecord.m_RecordData.EF5_ProRaace.ProRaceTodayMedalCount[0].ToString(), m_StyleColorText);	// 2주 우승횟수
		}
		else
		{
			GUI.DrawTexture(m_retEFLevelButton, m_texEFLevelButtonNoraml);
			GUI.DrawTexture(m_retEFLevelIcon, m_texEF5LevelIcon_n);
			GUI.Label(m_retEFOpenText, "From 200pt in the Career mode", m_StyleNormalText);
			GUI.DrawTexture(m_retEFRockIcon, m_texEFRockIcon);
		}
		GUI.EndGroup();										// EF 3 레벨 위치 그룹 끝

		GUI.EndGroup();										// 기본판 그룹 끝
	}
	
	private float m_fSizeX = 1.0f;
	private float m_fSizeY = 1.0f;
	
	// 레이스 대기 화면 출력
	private void DrawWait()
	{
		GUI.BeginGroup(m_retSceneNameGroup);				// 모드명 그룹
		GUI.DrawTexture(m_retNameRaceontoday, m_texRaceontoday);	// 모드명
		GUI.EndGroup();										// 모드명 그룹 끝

		GUI.BeginGroup(m_retBasePlaneGroup);				// 기본 판 그룹
		GUI.DrawTexture(m_retBase, m_texBase);				// 기본 판

		// == 모드, 트랙 명 들어갈 자리 == //
		GUI.BeginGroup(m_retRoomGroup);						// 기본 그룹
		GUI.DrawTexture(m_retRoomGameModeBase, m_texRoomModeBase);	// 모드명 배경
		GUI.Label(m_retRoomGameMode, m_strGameMode, m_StyleColorText30);			// 모드명
		
		GUI.DrawTexture(m_retRoomTrackNameBase, m_texRoomModeBase);	// 트랙명 배경
		GUI.Label(m_retRoomTrackName, m_strTrackName, m_StyleColorText30);			// 트랙명	
		
		for(int i = 0; i < m_iMaxSlot; ++i)
		{
			// Each slot row is its own group, so the grade, nickname, car name and car icon
			// rectangles are shared by all four rows.
			GUI.BeginGroup(m_retRoomSlotBaseGroup[i]);			// 방 슬롯 그룹
			GUI.DrawTexture(m_retRoomSlotBase, m_texRoomSlotBase);	// 방 배경

			
			
			// A grade index of -1 marks an empty slot or a grade with no matching icon, so nothing
			// is drawn.
			if(m_RoomSlotData[i].GradeIconIndex != -1)
			{
				GUI.DrawTexture(m_retGradeIcon, m_objGradeIcon[m_RoomSlotData[i].GradeIconIndex] as Texture2D);// 등급 마크
			}
			
			// 닉네임 출력
			if(i == 0 )
			{
				Matrix4x4 matBackup = GUI.matrix;
				// Adds up the offsets of every enclosing group to get the absolute centre of slot
				// 0's nickname rectangle, then multiplies by the screen-to-native ratio.
				float fPosX = m_retBasePlaneGroup.x + m_retRoomGroup.x + m_retRoomSlotBaseGroup[i].x + m_retNickName.x + m_retNickName.width / 2.0f;
				float fPosY = m_retBasePlaneGroup.y + m_retRoomGroup.y + m_retRoomSlotBaseGroup[i].y + m_retNickName.y + m_retNickName.height / 2.0f;
				fPosX *= m_fSizeX;
				fPosY *= m_fSizeY;
				
				// The translation pos − pos·fFontSize keeps that centre fixed while the matrix
				// scales by fFontSize. For example, with pos 500 and fFontSize 2, the point scales
				// to 1000 and the −500 shift puts it back at 500.
				fPosX = fPosX - fPosX*fFontSize;
				fPosY = fPosY - fPosY*fFontSize;
				GUI.matrix = Matrix4x4.TRS( new Vector3( fPosX, fPosY, 0 ), Quaternion.identity, new Vector3( fFontSize*m_fSizeX , fFontSize*m_fSizeY , 1 ) );
				GUI.Label(m_retNickName, m_RoomSlotData[i].NickName, m_StyleNickName);
				// The previous matrix is restored so the remaining slots and controls draw without
				// the enlargement.
				GUI.matrix = matBackup;
			}
			else
			{
				GUI.Label(m_retNickName, m_RoomSlotData[i].NickName, m_StyleColorText30);
			}
			
			GUI.Label(m_retCarName, m_RoomSlotData[i].CarName, m_StyleNormalText);		// 차량 이름
			if(m_RoomSlotData[i].CarIconIndex != -1)
			{
				GUI.DrawTexture(m_retCarIcon, m_objCarIcon[m_RoomSlotData[i].CarIconIndex] as Texture2D);		// 차량마크
			}
			GUI.EndGroup();
		}
		// The click plays a sound in any case, but the race starts only once everyone has joined.
		if(GUI.Button(m_retRoomStartButton, "Start", m_StyleStartButton))
		{
			SoundGUI.PlayEffect("ButtonClick");
			
			if(m_pSceneProRace != null)
			{
				if(m_pSceneProRace.IsAllJoin())
				{
					m_pSceneProRace.StartGame();
				}
			}
		}
		// These two EndGroup calls close the room group and then the board group. The scene-name
		// group was already closed above.
		GUI.EndGroup();										// 기본판 그룹 끝
		GUI.EndGroup();
	}
	
	void DrawReset()
	{
		// Full-screen grey background, overlaid with the stripe rectangles built by the layout
		// methods.
		GUI.DrawTexture(m_retBack, m_texBack);
		
		for(int i = 0; i < m_retBasePattern.Length; i++)
		{
			GUI.DrawTexture(m_retBasePattern[i], m_texBasePattern);
		}
		
		// Shows the icon of the tier that will be requeued, taken from the scene's current
		// pro-race type.
		switch (m_pSceneProRace.m_eProRaceType)
		{
			case PRORACE_TYPE.PRORACE_EF1: GUI.DrawTexture(m_retWaitProRaceType, m_texEF1LevelIcon_h); break;
			case PRORACE_TYPE.PRORACE_EF3: GUI.DrawTexture(m_retWaitProRaceType, m_texEF3LevelIcon_h); break;
			case PRORACE_TYPE.PRORACE_EF5: GUI.DrawTexture(m_retWaitProRaceType, m_texEF5LevelIcon_h); break;
		}
		
		// 리셋 기본판
		GUI.DrawTexture(m_retResetBase, m_texResetBase);
		GUI.BeginGroup(m_retResetBase);
		GUI.Label(m_retWaitMsg, m_strWaitMsg, m_StyleColorText30);	// 대기 메시지
		// Shows the digit for the whole seconds left, updated by Update.
		GUI.DrawTexture(m_retWaitCount, m_texCount[m_iWaitCountIndex]);	// 대기 카운트
		GUI.EndGroup();
		if(GUI.Button(m_retCancelButton, "Cancel", m_StyleStartButton))
		{
			BackButton();	
		}
	}

	void ChangePage(PageType eType)
	{
		m_ePageType = eType;
	}
	
	/// <summary>
	/// Runs every frame while Update sees everyone joined. In standalone play mode only the
	/// clearing happens, so the slots stay empty.
	/// </summary>
	private void SetRoomSlotData()
	{
		// 초기화
		ClearRoomSlotData();
		
		if(ClientMain.PLAYMODE != EPLAYMODE.EPLAYMODE_STANDALONE)
		{
			// 1. 방정보
			m_pSceneReady = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
			if(m_pSceneReady != null)
			{
				// 2. 방 슬롯, 멤버 정보 가져옴
				m_pRoomMemberMng = m_pSceneReady.GetRoomMemberMng();
				if(m_pRoomMemberMng != null)
				{
					m_RoomMemberList = m_pRoomMemberMng.GetRoomMemberList();	// 멤버 정보 어레이
					m_pRoomSlot = m_pSceneReady.GetRoomMemberMng().GetRoomSlotArray();	// 방 슬롯 정보 리스트
					
					// 3. 방정보에서 모드 및 트랙명
					m_RoomInfo = m_pSceneReady.GetRoomInfo();
					// Game mode values other than the four listed leave the mode title empty, as
					// it was just cleared.
					m_strTrackName = DataMng.GetTrackList().GetCurrentTrackInfo().TrackName;
					switch((_GameMode_)m_RoomInfo.btGameMode)
					{
					case _GameMode_.MODE_BOOSTER:m_strGameMode = "BOOSTER";break;
					case _GameMode_.MODE_EXTREAM:m_strGameMode = "EXTREME"; break;
					case _GameMode_.MODE_BURNOUT:m_strGameMode = "BURNOUT"; break;
					case _GameMode_.MODE_THUNDERBOLT:m_strGameMode = "THUNDERBOLT"; break;
					}
					// 4. 슬롯 넘버 순서로 보면서 정보 입력
					for(int i = 0; i < m_pRoomSlot.Length; i++)
					{
						if(m_pRoomSlot[i].eState == RoomSlot.ERoomSlotState.ERSS_USER_IN)	// 슬롯에 유저가 있으면
						{
							for(int j = 0; j < m_RoomMemberList.Length; j++)
							{
								if(m_RoomMemberList[j].btSlotIndex == i)	// 멤버 리스트 슬롯과 같으면
								{
									// The grade is shifted up by one before the icon lookup, so
									// grade 0 maps to icon level 1.
									m_RoomSlotData[i].GradeIconIndex = GetGradeIndex(m_RoomMemberList[j].iGrade+1);
									m_RoomSlotData[i].NickName = NetMng.GetByteToString(m_RoomMemberList[j].btNickname);
									m_RoomSlotData[i].CarName = DataMng.GetItemMng().GetItemData(m_RoomMemberList[j].stInfo.uiCarItem).VisualName;
									m_RoomSlotData[i].CarIconIndex = GetCarIconIndex(DataMng.GetItemMng().GetItemData(m_RoomMemberList[j].stInfo.uiCarItem).Name);
								}
							}
						}
					}
				}
			}
		}
	}
	
	// 룸슬롯 데이타 초기화
	private void ClearRoomSlotData()
	{
		// Allocates a new array on each call, so the previous slot entries are discarded. Every
		// entry gets -1 icon indices and empty strings, which DrawWait treats as an empty slot.
		m_strGameMode = string.Empty;
		m_strTrackName = string.Empty;
		m_RoomSlotData = new RoomSlotData[4];
		m_RoomSlotData[0] = new RoomSlotData(-1, string.Empty, string.Empty, -1);
		m_RoomSlotData[1] = new RoomSlotData(-1, string.Empty, string.Empty, -1);
		m_RoomSlotData[2] = new RoomSlotData(-1, string.Empty, string.Empty, -1);
		m_RoomSlotData[3] = new RoomSlotData(-1, string.Empty, string.Empty, -1);
	}
	
	// 색인값 리턴
	private int GetGradeIndex(int iLevel)
	{
		// Levels outside 1 to 55 have no icon and return -1.
		if(iLevel < 1 || iLevel > 55)
		{
			return -1;	
		}
		
		if(m_objGradeIcon != null)
		{
			string strLevel = "smallgradeicon_";
			// Levels below 10 are zero-padded to two digits. For example, level 7 looks for
			// "smallgradeicon_07" and level 12 for "smallgradeicon_12".
			if(iLevel < 10)
			{
				strLevel = "smallgradeicon_0";
			}
			else
			{
				strLevel = "smallgradeicon_";
			}
			
			string strGradeIconName = strLevel + iLevel.ToString();
			// Linear search by asset name. It returns the first match, or -1 when nothing matches
			// or the icons were not loaded.
			for(int i = 0; i < m_objGradeIcon.Length; i++)
			{
				if(m_objGradeIcon[i].name == strGradeIconName)
				{
					return i;	
				}
			}			
		}

		return -1;
	}

	// 차량아이콘
	private int GetCarIconIndex(string name)
	{
		// An empty item name returns -1 at once. A null name falls through, matches nothing and
		// also returns -1.
		if(name == string.Empty)
		{
			return -1;	
		}

		if(m_objCarIcon != null)
		{
			for(int i = 0; i < m_objCarIcon.Length; i++)
			{
				// Only asset names that split into exactly three parts on '_' are compared. For
				// example, an asset named x_y_z matches only the item name z.
				string[] Temp = m_objCarIcon[i].name.Split('_'); 
				
				if(Temp.Length == 3)	// car_mark _ CarIconName
				{
					if(name == Temp[2])
					{
						return i;
					}
				}
			}
		}
		
		return -1;
	}
	
	// 되돌아가기 버튼 함수
	void BackButton()
	{	
		SoundGUI.PlayEffect("ButtonClick_Back");
		
		switch (m_ePageType)
		{
			// From tier selection, back leaves for the home scene.
			case PageType.Level:
			{
				MoveSceneMng.MoveScene(ESceneID.EScene_Home);	
			}
			break;
			
			case PageType.Wait:
			{
				// 룸 나가기 패킷 전송
				ChangePage(PageType.Level);
				
				SceneReady scene = (SceneReady)ClientMain.GetScene(ESceneID.EScene_Ready);
				scene.SetMoveSceneID(ESceneID.EScene_ProRace);
				
				RoomMemberMng.AskForExitRoom();
				ClearRoomSlotData();
			}
			break;
			
			case PageType.Reset:
			{
				// Returning to Level stops the countdown, because Update counts down only on the
				// Reset page, so no room is created automatically.
				ChangePage(PageType.Level);	
				ClearRoomSlotData();
			}
			break;
		}
	}

	#endregion
}
