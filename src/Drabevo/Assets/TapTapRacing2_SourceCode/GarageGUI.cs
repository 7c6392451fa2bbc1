/*
 * Draws the garage screen with Unity's immediate-mode GUI. A rotating top menu picks Cars,
 * PowerUP, DressUP or Paint. Each menu fills a paged list of five slots from the item manager and
 * sends select, equip, paint or sell requests to the garage manager. Start loads the asset bundles
 * and builds styles and rects, and it sets m_bLoadDone last, so OnGUI draws nothing until loading
 * is complete. Update drives the side-menu slide and the hold timer. The list builders,
 * ReSetItemlist and DrawItemList share m_ItemIndexList, m_ItemIconIndexList, m_iSelectIndex and
 * the page counters, and the two sell delegates clear the sell flags when the confirmation box
 * closes.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;

using System.Reflection;

using UnityEngine;


/// <summary>
/// Unity calls Start, Update, OnGUI and OnDestroy. The private methods run from those and from the
/// two message-box delegates. SetRefreshCarAblillity and RefreshItemList are public entry points
/// for rebuilding the list from outside.
/// </summary>
public class GarageGUI : MonoBehaviour
{
    //
    // Private
    //
    private bool m_bDraw = true;

    // 임시 - 튜닝상태 GUI
    private string[] m_strSideMenuCar   = new string[2] { "Tech-Tree", "Tuning Status" };
    /// <summary>
    /// Labels for the PowerUP side buttons. The order must match POWERUPMENUTYPE because
    /// DrawSideMenu casts the clicked button index straight to that enum. DrawTuningStatus reuses
    /// the labels as column captions.
    /// </summary>
    private string[] m_strSideMenuPower = new string[5] { "Engine", "Body", "Booster", "Steering", "Brake" };
    /// <summary>
    /// Labels for the DressUP side buttons, in DRESSUPMENUTYPE order (Front 0 through Wheel 4). The
    /// clicked index is cast to that enum, and the status window shows the labels under the dress
    /// icons.
    /// </summary>
    private string[] m_strSideMenuDress = new string[5] { "Front", "Rear", "Side", "Wing", "Wheel" };

    /// <summary>
    /// Screen position passed to CarAblilityGUI.SetDrawPos whenever Cars or PowerUP is chosen. Both
    /// layout methods recompute it at about 10% of the screen height.
    /// </summary>
    public Vector2 m_vec2Ablility = new Vector2();  //! 차량 성능 UI 위치
    /// <summary>
    /// Start of the row of page dots, inside the item list group. ReSetItemlist recomputes it on
    /// every rebuild so the dots stay centred.
    /// </summary>
    public Vector2 m_vec2PagePos = new Vector2();   //! Item list 하단에 출력할 페이지 진행도 시작 위치

    // Item Main
    private ArrayList m_ItemIndexList = new ArrayList();    //! 아이템 리스트
    /// <summary>
    /// Indexes the whole m_ItemIndexList, not the five visible slots. Slot i on page p shows as
    /// selected when this equals i + p*5, and -1 means nothing is selected.
    /// </summary>
    private int m_iSelectIndex = -1;   //! 현재 메뉴에서 사용 중인 항목의 index
    /// <summary>
    /// Never below 1. ReSetItemlist sets it to the ceiling of count/5, or 1 for an empty list, and
    /// ChangePage keeps the current page within 0 to this value minus 1.
    /// </summary>
    private int m_iPageCount = 1;   //! 현재 아이템 리스트 Page의 총 갯수

    // 튜블러의 텍스트 색상
    private Color m_TextColor = new Color(1.0f, 0.6823f, 0.0f);

    // Item   
    private int m_iPressButtonIndex = -1;       //! Item을 꾹 누르고 있는 중의 index; 없으면 -1

	/// <summary>
	/// Screen width the current layout was built for. It starts at 0, so the first OnGUI after
	/// loading always builds the layout, and afterwards only a width change rebuilds it.
	/// </summary>
	private int m_CurHorizontalRes;
	/// <summary>
	/// Stored together with the width, but the rebuild test reads the width alone.
	/// </summary>
	private int m_CurVerticalRes;
	
	//*************************************
	// 완료 체크
	bool m_bLoadDone = false;
	
	// Rotation Menu
	private RotationMenuGUI m_RotationMenu = null;			//! 상단 회전 메뉴
	/// <summary>
	/// Four entries filled in GUIResourcesLoad. Each Name is the string RotationMenuGUI.DrawGUI
	/// returns on a click and ClickMenu matches against.
	/// </summary>
	private RotationMenuGUI.MenuItem[] m_MenuItem = null;	//! 상단 회전 메뉴 각 항목에 대한 정보

	//---------------------------------------------------------------------------------------------
	// 
	public enum MENUTYPE
	{
		/// <summary>
		/// The home state: OnGUI shows the rotating menu, and BackButton leaves the scene only from
		/// here.
		/// </summary>
		MENU_NONE = 0,
		
		MENU_CARS,
		MENU_POWERUP,
		MENU_DRESSUP,
		MENU_PAINT,
	}

	/// <summary>
	/// Values index m_strSideMenuDress, m_retSideMenu and m_iStatusDressIconIndex, so the order and
	/// the zero start must stay in step with those arrays.
	/// </summary>
	public enum DRESSUPMENUTYPE
	{
		DRESSUP_FRONT = 0,
		DRESSUP_REAR,
		DRESSUP_SIDE,
		DRESSUP_WING,
		DRESSUP_WHEEL,
	}
	
	/// <summary>
	/// Values index m_strSideMenuPower, m_retSideMenu and m_iStatusPowerIconIndex, and DrawSideMenu
	/// casts a button index to this type.
	/// </summary>
	public enum POWERUPMENUTYPE
	{
		POWERUP_ENGINE = 0,
		POWERUP_BODY,
		POWERUP_BOOSTER,
		POWERUP_STEERING,
		POWERUP_BRAKE	
	}

	/// <summary>
	/// Has a single value, so the Paint list is always built from IT_COLOR items.
	/// </summary>
	public enum ITEMMENUTYPE
	{
		ITEM_COLOR = 0,
	}
	
	//! Variable - 현재 메뉴
	private MENUTYPE m_eMenu = MENUTYPE.MENU_NONE;		//! 선택한 메인 메뉴
	/// <summary>
	/// Kept so that RefreshItemList can rebuild the same PowerUP tab after a sale.
	/// </summary>
	private POWERUPMENUTYPE m_ePower = POWERUPMENUTYPE.POWERUP_ENGINE;	//! 선택한 파워업 메뉴
	/// <summary>
	/// Kept so that RefreshItemList can rebuild the same DressUP tab after a sale.
	/// </summary>
	private DRESSUPMENUTYPE m_eDress = DRESSUPMENUTYPE.DRESSUP_FRONT;	//! 선택한 드레스업 메뉴
	private ITEMMENUTYPE m_eItem = ITEMMENUTYPE.ITEM_COLOR;	//! 선택한 아이템 메뉴
	
	// Rect Main Menu
	public Rect m_retSceneName	= new Rect();		//! Garage 이미지
	/// <summary>
	/// When a menu is open, the garage title moves here, the &gt;&gt; marker follows it, and the
	/// menu's own name texture is drawn further right.
	/// </summary>
	public Rect m_retSceneName2	= new Rect();		//! 선택된 메인메뉴의 이미지
	public Rect m_retMenuName	= new Rect();		//! Garage가 아닌 다른 이미지
	public Rect m_retNameUnder	= new Rect();		//! >>이미지
	public Rect m_retBackButton	= new Rect();		//! 뒤로가기 버튼
	public Rect m_retMyGP		= new Rect();		//! 금액을 출력할 Rect
	public Rect m_retMyTQ		= new Rect();		//! 금액을 출력할 Rect
	public Rect m_retMyGPBase	= new Rect();		//! 금액의 배경 이미지 Rect
	/// <summary>
	/// Group for DrawMainMenu's four buttons, which are stacked inside it at y 0, 64, 128 and 192.
	/// </summary>
	public Rect m_retMenuGroup	= new Rect();		//! 전체 메뉴 그룹 영역(이미지 출력 위치)
	public Rect m_retMenuCars	= new Rect();		//! Cars 버튼 이미지 출력 위치
	public Rect m_retMenuPower	= new Rect();		//! PowerUP 버튼 이미지 출력 위치
	public Rect m_retMenuDress	= new Rect();		//! DressUP 버튼 이미지 출력 위치
	public Rect m_retMenuItem	= new Rect();		//! Item 버튼 이미지 출력 위치
	
	public Rect m_retSideMenuGroup = new Rect();	//! 우측 서브 메뉴 그룹
	/// <summary>
	/// Five rects built in Start, 74 pixels apart. DrawSideMenu draws buttons only when there are
	/// at least as many rects as labels.
	/// </summary>
	public Rect[] m_retSideMenu;		//! 우측 서브 메뉴 각각의 버튼 이미지 출력 위치
	/// <summary>
	/// Given negative coordinates on purpose: it is drawn inside a 180-degree rotation about the
	/// origin, which flips it back on screen.
	/// </summary>
	public Rect m_retSideOpenButton = new Rect();	//! 우측 서브 메뉴 토글 버튼 이미지 출력 위치
	
	public Rect m_retItemListGroup = new Rect();	//! 아이템을 표시하는 그룹
	/// <summary>
	/// Five slot rects relative to m_retItemListGroup. The count of five matches the page size that
	/// ReSetItemlist and DrawItemList assume.
	/// </summary>
	public Rect[] m_retItemButton;	//! 각각의 버튼 이미지 출력 위치
	/// <summary>
	/// Relative to a single slot, because DrawItemList draws the grade inside a group begun on each
	/// slot rect.
	/// </summary>
	public Rect m_retItemGrade;					//! 아이템 1개 버튼에 출력될 등급
	public Rect m_retItemListArrowL;				//! 아이템 1줄 좌측 슬라이드 버튼 
	public Rect m_retItemListArrowR;				//! 아이템 1줄 우측 슬라이드 버튼 
	/// <summary>
	/// In player mode this is rebuilt for each drawn slot on every OnGUI call, so it only holds the
	/// last slot's position between calls.
	/// </summary>
	public Rect m_retItemDeleteButton;			//! 아이템 판매 버튼
	/// <summary>
	/// The Paint menu's OK button, which commits the previewed colour.
	/// </summary>
	public Rect m_retUseItem;					//! 아이템을 사용할 버튼
	
	// UI Texture
	private Texture2D m_texSceneName;			//! 이미지 - 상단 Garge
	private Texture2D m_texSceneNameUnder;		//! 이미지 - 상단 제목 하단의 >>
	private Texture2D m_texItemPage_n;			//! 이미지 - 아이템 page 이미지
	private Texture2D m_texItemPage_h;			//! 이미지 - 아이템 page 이미지
	private Texture2D m_texGPBase;				//! 이미지 - 상단 금액을 표시할 바탕 이미지
	private Texture2D m_texSelectItem;			//! 이미지 - 아이템이 선택되었을 때 표시될 이미지
	/// <summary>
	/// Normal and pressed textures shared by the side buttons, the OK button and both two-tone
	/// buttons. ChangeTwotonMenu swaps them to mark which two-tone target is active.
	/// </summary>
	private Texture2D m_texSideButton_n;
	private Texture2D m_texSideButton_c;

	/// <summary>
	/// Loaded whole from bundles. List entries keep an index into one of these arrays, found by
	/// matching the item's IconName against each object's name.
	/// </summary>
	private UnityEngine.Object[] m_ObjCarIcon;		//! 이미지 - 차에 대한 아이콘
	private UnityEngine.Object[] m_ObjDressUpIcon;	//! 이미지 - 드레스업에 대한 아이콘
	private UnityEngine.Object[] m_ObjPowerIcon;	//! 이미지 - 파워업에 대한 아이콘
	private UnityEngine.Object[] m_ObjItemIcon;		//! 이이미지 - 아이템에 대한 아이콘

	// Styles
	private GUIStyle m_StyleBack;
	private GUIStyle m_StyleMoney;
	private GUIStyle m_StyleMenuCars;
	private GUIStyle m_StyleMenuPower;
	private GUIStyle m_StyleMenuDress;
	private GUIStyle m_StyleMenuPaint;
	private GUIStyle m_StyleSideButton;
	private GUIStyle m_StylePaintButton;
	private GUIStyle m_StyleColorText24;
	private GUIStyle m_StyleArrowButton;
	private GUIStyle m_StyleArrowButton2;
	private GUIStyle m_StyleDeleteButton;

	// Item Main
	private ArrayList m_ItemIconIndexList;	//! 아이템 리스트의 아이콘 indexList
	/// <summary>
	/// Zero-based page shown in the item list. Slot i displays list entry i + this*5.
	/// </summary>
	private int m_iCurPageCount = 0;	//! 현재 아이템 리스트의 Page 위치
	// Garage Starter Pointer
	private GarageStarter m_pGarageStarterPointer = null;

	// Side 메뉴
	public enum SideMenuType
	{
		/// <summary>
		/// START shows the side menu, then closes it after two seconds. OPEN slides it in, CLOSE
		/// slides it out, and NONE stops the animation.
		/// </summary>
		NONE = 0,
		START,
		OPEN,
		CLOSE,
	}
	
	// 서브 튜블러 on/off 타입
	SideMenuType m_eSideType = SideMenuType.NONE;
	// 서브 튜블러 on/off 시간
	float m_fSideTime = 0.0f;
	
	// Item Drag
	private float m_fSliderStartPos = 0.0f;	//! 아이템 리스트를 드래그 했을 때 Start 위치
	/// <summary>
	/// Pointer x at mouse down and at mouse up inside the list group. On mobile, a difference of
	/// more than 50 pixels either way turns the page.
	/// </summary>
	private float m_fSliderEndPos = 0.0f;	//! 아이템 리스트를 드래그 했을 때 End 위치

	// Camera가 공용으로 사용하는 카메라들
	private GameObject m_Main_Camera;		//! 상단 RotationMenu 전체 포함 항목 카메라
	/// <summary>
	/// Parent of the part-view cameras. SetPartCamera turns its children on one at a time, and
	/// StopCarAnimation passes the first Camera found under it to GarageStarter.
	/// </summary>
	private GameObject m_Part_Camera;		//! 부품 확인용 카메라
	//--------
	
	// 튜닝 상태 창
	private bool m_bDrawTuningStatus = false;	//! 튜닝 상태창이 켜져 있는지 여부
	/// <summary>
	/// Taken from GetInstanceID in Start and passed to GUI.Window as the status window's ID.
	/// </summary>
	private int m_iWindowID = 0;										//! 튜닝 상태 창의 식별 ID
	/// <summary>
	/// Covers the whole screen, so the dark m_StyleWindow background sits behind the status panel.
	/// </summary>
	public Rect m_retWindowGroup = new Rect();	//! 튜닝 전체 그룹 영역(이미지 출력 위치)
	/// <summary>
	/// Five indexes into m_ObjPowerIcon, one per POWERUPMENUTYPE slot, with -1 for an empty slot.
	/// SetDrawStatus fills them and DrawTuningStatus reads them.
	/// </summary>
	private int[] m_iStatusPowerIconIndex;		//! Power 부품의 아이콘 indexList
	/// <summary>
	/// Five indexes into m_ObjDressUpIcon, one per DRESSUPMENUTYPE slot, with -1 for an empty slot.
	/// </summary>
	private int[] m_iStatusDressIconIndex;		//! Dress 부품의 아이콘 indexList
	public Rect m_retStatusBase = new Rect();				//! 튜닝 상태창 바탕 이미지 출력 위치
	public Rect m_retStatusPower = new Rect();				//! Power 부품 종류 출력 위치
	public Rect m_retStatusDress = new Rect();				//! Dress 부품 종류 출력 위치
	/// <summary>
	/// Built in Start, one rect per column, 128 pixels apart starting at x 190 inside the status
	/// panel.
	/// </summary>
	public Rect[] m_retStatusPowerItem;		//! Power 부품 아이콘 출력 위치
	public Rect[] m_retStatusPowerItemName;	//! Power 부품 이름 출력 위치
	public Rect[] m_retStatusDressItem;		//! Dress 부품 아이콘 출력 위치
	public Rect[] m_retStatusDressItemName;	//! Dress 부품 이름 출력 위치
	public Rect m_retStatusExit = new Rect();				//! 튜닝 창 닫기 위치
	private Texture2D m_texStatusBase;						//! 튜닝 상태창 바탕 이미지
	private GUIStyle m_StyleWindow;			//! GUIStyle - 상태창 뒤에서 어둡게 숨겨줄 박스
	private GUIStyle m_StyleExitButton;		//! GUIStyle - 튜닝 창 닫기 버튼
	private GUIStyle m_StyleColorText;		//! GUIStyle - 문자열 출력
	private GUIStyle m_StyleNormalText;		//! GUIStyle - 문자열 출력
	
	// Item List 판매
	private MngGUI.dele m_SellItem = null;		//! 판매를 진행하기 위한 델리게이트
	/// <summary>
	/// Both delegates are created once in Start and passed to MngGUI.MessageBox by SellItemMessage.
	/// Each one clears m_bOpenSellItemBox when it runs.
	/// </summary>
	private MngGUI.dele m_SellItemCancel = null;	//! 판매를 취소하기 위한 델리게이트
	/// <summary>
	/// Mobile only. Set on mouse down over a slot, and cleared on mouse up, when the pointer leaves
	/// the slot, or when the hold completes.
	/// </summary>
	private bool m_bPress = false;				//! 꾹 누르기 시작 여부(누르고 있는지 여부 확인 + 몇 초동안 눌렀는지 판단)
	/// <summary>
	/// Update adds to this while m_bStartPressTime is set. A hold longer than 1 second opens the
	/// sell prompt.
	/// </summary>
	private float m_fPressTime;					//! 꾹 누른 시간
	private bool m_bStartPressTime = false;		//! 꾹 누르기 시작 시, 시간 체크를 시작하기 위함
	/// <summary>
	/// While true, clicks on items and mobile swipes are ignored. The player-mode arrow buttons
	/// still page.
	/// </summary>
	private bool m_bOpenSellItemBox = false;		//! 판매 확인 창이 열려있는지 여부; 이 여부에 따라 슬라이드 여부가 결정된다.
	private bool m_bSellItem = false;			// 판매할 아이템이 정상적으로 지정 중인지 여부; 이 여부에 따라 확인 창의 OK를 눌렀을 때 판매
	/// <summary>
	/// 0 means there is nothing to sell. SellItem sends a request only for a non-zero ID while
	/// m_bSellItem is set.
	/// </summary>
	private uint m_uiSellItemID = 0;			// 판매할 아이템의 ItemID
	
	// 차량에 판매 관련 메세지
	private Rect m_retHoldDownButtonMsg = new Rect();
	/// <summary>
	/// Read from the string table in GUIResourcesLoad and drawn under the rotating menu on mobile
	/// only.
	/// </summary>
	private string m_strHoldDownButtonMsg;
	
	// 차량 파츠 정보
	public Rect m_retItemInfoBase = new Rect();
	/// <summary>
	/// Name, explanation and remaining-time rects, all relative to m_retItemInfoBase.
	/// </summary>
	public Rect m_retItemInfoName = new Rect();
	public Rect m_retItemInfoAblility = new Rect();
	public Rect m_retItemInfoTime = new Rect();
	
	private Texture2D m_texItemInfoBase;
	
	//! 상단 회전 메뉴 UI 위치
	public Rect m_retRotationMenu = new Rect();
	
	// 대열 부품별 튜닝 기능 추가
	private Rect m_retTwotonBodyButton = new Rect();		//! Body 버튼에 대한 Rect 정보
	/// <summary>
	/// Placed 68 pixels above the Body button. Both buttons are placed by the layout methods and
	/// drawn only in the Paint menu.
	/// </summary>
	private Rect m_retTwotonPartButton = new Rect();		//! Part 버튼에 대한 Rect 정보
	
	/// <summary>
	/// Chooses whether Paint colours go to the body or to the parts. Kept in step with
	/// SceneGarage.m_eTwotonMenu in both directions whenever a garage scene exists.
	/// </summary>
	private TWOTONMENU m_eTwotonMenu = TWOTONMENU.BODY;	//! 차량 Body와 Part 색상 변경 중인지 구분
	private GUIStyle m_StyleTwotonBody;			//! GUIStyle - Body 버튼에 대한 스타일
	private GUIStyle m_StyleTwotonPart;			//! GUIStyle - Part 버튼에 대한 스타일

    /// <summary>
    /// Created in Start and null until then, which is why SetRefreshCarAblillity, SetEnergyType and
    /// others check it before use.
    /// </summary>
    private CarAblilityGUI m_pCarAblility;
    /// <summary>
    /// Found with Util.FindComponent and may be null. DrawSideMenu checks it before opening the
    /// tech tree.
    /// </summary>
    private TechTreeGUI m_pTechTree;
    /// <summary>
    /// Null when ClientMain has no garage scene. Every use in this class checks for null first.
    /// </summary>
    private SceneGarage m_pSceneGarage;

	//*************************************
	
    //
    // Member Functions
    //
    
    void Awake()
    {
    }
    
	/// <summary>
	/// Unloads the seven bundles that GUIResourcesLoad loaded, then lets the rotating menu release
	/// its own resources.
	/// </summary>
	void OnDestroy()
	{
		// 사용한 번들 삭제
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Home.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Garage.unity3d");
		
		AssetBundleMng.DestroyBundle("GUI/ShopCarIcon.unity3d");
		AssetBundleMng.DestroyBundle("GUI/DressUpItemIcon.unity3d");
		AssetBundleMng.DestroyBundle("GUI/PowerItemIcon.unity3d");
		AssetBundleMng.DestroyBundle("GUI/PaintIcon.unity3d");

		m_RotationMenu.OnDestroy();
	}

    /// <summary>
    /// Waits for each bundle coroutine in turn, so every LoadAsset call below reads from a bundle
    /// that is already loaded. It then builds the menu items, styles, textures and icon arrays.
    /// Asset paths name the bundle without its .unity3d extension.
    /// </summary>
    IEnumerator GUIResourcesLoad()
    {
		// 이미지 로드
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Home.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Garage.unity3d"));
		
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/ShopCarIcon.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/DressUpItemIcon.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/PowerItemIcon.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/PaintIcon.unity3d"));
		
		//! Rotation Menu에 대한 정보 셋팅
		m_MenuItem = new RotationMenuGUI.MenuItem[4];
		// Entries are in display order. Start moves the rotating menu to index 0, so Cars is shown
		// first.
		m_MenuItem[0].Name = "Cars";
		m_MenuItem[0].Active = true;
		m_MenuItem[0].Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_car_n") as Texture2D;
		m_MenuItem[0].Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_car_h") as Texture2D;

		m_MenuItem[1].Name = "PowerUP";
		m_MenuItem[1].Active = true;
		m_MenuItem[1].Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_powerup_n") as Texture2D;
		m_MenuItem[1].Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_powerup_h") as Texture2D;

		m_MenuItem[2].Name = "DressUP";
		m_MenuItem[2].Active = true;
		m_MenuItem[2].Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_dressup_n") as Texture2D;
		m_MenuItem[2].Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_dressup_h") as Texture2D;

		m_MenuItem[3].Name = "Paint";
		m_MenuItem[3].Active = true;
		m_MenuItem[3].Icon_n = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_paint_n") as Texture2D;
		m_MenuItem[3].Icon_h = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menu_paint_h") as Texture2D;

		//! 우상단 뒤로가기 버튼
		m_StyleBack = new GUIStyle();
		// Back button textures: normal and pressed.
		m_StyleBack.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
		m_StyleBack.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;
		
		//! GarageMenu start
		m_StyleMenuCars = new GUIStyle();
		// Only the normal backgrounds are set. OnGUI also draws these textures on their own as the
		// open menu's title.
		m_StyleMenuCars.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "MenuName/menu_cars_n") as Texture2D;

		m_StyleMenuPower = new GUIStyle();
		m_StyleMenuPower.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "MenuName/menu_powerup_n") as Texture2D;

		m_StyleMenuDress = new GUIStyle();
		m_StyleMenuDress.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "MenuName/menu_dressup_n") as Texture2D;

		m_StyleMenuPaint = new GUIStyle();
		m_StyleMenuPaint.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "MenuName/menu_paint_n") as Texture2D;
		
		// 서브 튜블러 버튼
		m_texSideButton_n = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_n") as Texture2D;
		m_texSideButton_c = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_c") as Texture2D;

		m_StyleSideButton = new GUIStyle();
		m_StyleSideButton.normal.background = m_texSideButton_n;
		m_StyleSideButton.active.background = m_texSideButton_c;
		m_StyleSideButton.font = MngGUI.GetFont(MngGUI.e_FontSize.SIZE_30);
		m_StyleSideButton.normal.textColor = m_TextColor;
		m_StyleSideButton.active.textColor = m_TextColor;
		m_StyleSideButton.alignment = TextAnchor.MiddleCenter;
		
		// Both two-tone styles start with the same textures. ChangeTwotonMenu later swaps normal
		// and active to show the current target.
		m_StyleTwotonBody = new GUIStyle();
		m_StyleTwotonBody.normal.background = m_texSideButton_n;
		m_StyleTwotonBody.active.background = m_texSideButton_c;
		m_StyleTwotonBody.font = MngGUI.GetFont(MngGUI.e_FontSize.SIZE_30);
		m_StyleTwotonBody.normal.textColor = m_TextColor;
		m_StyleTwotonBody.active.textColor = m_TextColor;
		m_StyleTwotonBody.alignment = TextAnchor.MiddleCenter;

		m_StyleTwotonPart = new GUIStyle();
		m_StyleTwotonPart.normal.background = m_texSideButton_n;
		m_StyleTwotonPart.active.background = m_texSideButton_c;
		m_StyleTwotonPart.font = MngGUI.GetFont(MngGUI.e_FontSize.SIZE_30);
		m_StyleTwotonPart.normal.textColor = m_TextColor;
		m_StyleTwotonPart.active.textColor = m_TextColor;
		m_StyleTwotonPart.alignment = TextAnchor.MiddleCenter;

		// BackGround 
		m_texGPBase = AssetBundleMng.LoadAsset("GUI/Common", "BackGround/gp_base") as Texture2D;

		// 상단 금액 폰트 타입
        m_StyleMoney	= new GUIStyle();
        m_StyleMoney.font = MngGUI.GetFont(MngGUI.e_FontSize.SIZE_24);
		m_StyleMoney.normal.textColor = Color.white;
		m_StyleMoney.alignment = TextAnchor.MiddleRight;
        
        // 아이템 버튼
        m_StylePaintButton = new GUIStyle();
		// Base of every item slot. DrawTuningStatus also reuses its normal background as the frame
		// of each status slot.
		m_StylePaintButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/itembase_n") as Texture2D;
		m_StylePaintButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/itembase_c") as Texture2D;
        m_StylePaintButton.font = MngGUI.GetFont(MngGUI.e_FontSize.SIZE_30);
		m_StylePaintButton.normal.textColor = Color.white;
        m_StylePaintButton.active.textColor = Color.white;
        m_StylePaintButton.alignment = TextAnchor.MiddleCenter;
        
        m_StyleArrowButton = new GUIStyle();
		m_StyleArrowButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton_n") as Texture2D;
		m_StyleArrowButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton_c") as Texture2D;
		
        m_StyleArrowButton2 = new GUIStyle();
		m_StyleArrowButton2.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton02_n") as Texture2D;
		m_StyleArrowButton2.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton02_c") as Texture2D;
		
        // 리스트에서 사용하는 Action not usable 버튼
        m_StyleDeleteButton = new GUIStyle();
		// These textures are drawn by hand with DrawTexture in DrawItemList, while the delete hot
		// spot itself is an unstyled button.
		m_StyleDeleteButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/itemdelete_n") as Texture2D;
		m_StyleDeleteButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/itemdelete_c") as Texture2D;
		
		m_StyleColorText24 = new GUIStyle();
        m_StyleColorText24.font = MngGUI.GetFont(MngGUI.e_FontSize.SIZE_24);
		m_StyleColorText24.normal.textColor = m_TextColor;
		m_StyleColorText24.alignment = TextAnchor.MiddleLeft;
        
        // Title 이미지
		m_texSceneName	= AssetBundleMng.LoadAsset("GUI/Home", "menu_garage_n") as Texture2D;
		m_texSceneNameUnder = AssetBundleMng.LoadAsset("GUI/Common", "MenuName/menulocation_under") as Texture2D;

		// Item Image
		m_texItemPage_n	= AssetBundleMng.LoadAsset("GUI/Common", "Button/itemlocation_n") as Texture2D;
		m_texItemPage_h	= AssetBundleMng.LoadAsset("GUI/Common", "Button/itemlocation_h") as Texture2D;

		// Item Icon
		m_ObjCarIcon 	= AssetBundleMng.LoadAllAsset("GUI/ShopCarIcon");
		// The four icon sets are looked up by name in GetCarIconIndex, GetPowerIndex,
		// GetDressUpIndex and GetItemIndex.
		m_ObjDressUpIcon= AssetBundleMng.LoadAllAsset("GUI/DressUpItemIcon");
		m_ObjPowerIcon 	= AssetBundleMng.LoadAllAsset("GUI/PowerItemIcon");
		m_ObjItemIcon 	= AssetBundleMng.LoadAllAsset("GUI/PaintIcon");

		// Item 선택 시 표시할 이미지
		m_texSelectItem	= AssetBundleMng.LoadAsset("GUI/Common", "Button/itembase_h") as Texture2D;		
		
		// Dark background of the full-screen status window, drawn behind the status panel.
		m_StyleWindow = new GUIStyle();
		m_StyleWindow.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "BackGround/blackbase") as Texture2D;
		
		m_StyleExitButton = new GUIStyle();
		m_StyleExitButton.normal.background = AssetBundleMng.LoadAsset("GUI/Garage", "techwin_closed_n") as Texture2D;
		m_StyleExitButton.active.background = AssetBundleMng.LoadAsset("GUI/Garage", "techwin_closed_c") as Texture2D;
		
		m_texStatusBase	= AssetBundleMng.LoadAsset("GUI/Garage", "techex_base") as Texture2D;

		m_StyleColorText = new GUIStyle();
        m_StyleColorText.font = MngGUI.GetFont(MngGUI.e_FontSize.SIZE_24);
		m_StyleColorText.normal.textColor = m_TextColor;
		m_StyleColorText.active.textColor = m_TextColor;
		m_StyleColorText.alignment = TextAnchor.MiddleLeft;
		
		m_StyleNormalText = new GUIStyle();
        m_StyleNormalText.font = MngGUI.GetFont(MngGUI.e_FontSize.SIZE_24);
		m_StyleNormalText.normal.textColor = Color.white;
		m_StyleNormalText.active.textColor = Color.white;
		m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
		m_StyleNormalText.wordWrap = true;

		// Hint text shown under the top menu on mobile, read from the string table by key.
		m_strHoldDownButtonMsg = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_MSG_0");

		// Background of the PowerUP part info panel drawn beside the list.
		m_texItemInfoBase = AssetBundleMng.LoadAsset("GUI/Common", "BackGround/shop_textbase") as Texture2D;
    }
    
    //--------------------- GUI 위치 재조정 부분 - 시작
    
    void ReSetGUIPosition()
	{
		// 현재는 이부분을 실행하지만 해상도가 변경됐을 때에만 실행하도록 하면 될 것 같다.
		if (m_CurHorizontalRes != Screen.width)
		{
			// 이전 값 기록
			m_CurHorizontalRes = Screen.width;
			// Used when MngGUI.GUIRatio() is true, so every rect is placed from the live Screen
			// size. The block runs on the first call and after each width change. At 1280x720 the
			// item list group becomes (128, 552, 1024, 168) and the money background starts at x
			// 1024.
			m_CurVerticalRes = Screen.height;
			
			
			//---------------------------------------
			m_retMenuGroup 		= new Rect(Screen.width - 256, Screen.height/2 - 128,	 256, 256);
			// The side menu is anchored at x 0, fully shown. Later only its x changes, so a layout
			// rebuild snaps it back to fully open.
			m_retSideMenuGroup 	= new Rect(0, Screen.height/2 - 185, 256, 370);
			m_vec2Ablility		= new Vector2(Screen.width - 568, 	Screen.height * 0.1015f);			

			// GP and TQ labels sit 24 pixels apart inside the 256x64 money background and are
			// right-aligned by m_StyleMoney.
			m_retMyGP = new Rect(Screen.width - 276,	 8,	256,	30);
			m_retMyTQ = new Rect(Screen.width - 276,	 32,	256,	30);
			m_retMyGPBase = new Rect(Screen.width - 256, 0, 256, 64);
			
			m_retItemListGroup = new Rect(Screen.width/2 - 512, Screen.height - 168,	1024, 168);
			
			m_retUseItem = new Rect(Screen.width - 270, Screen.height - 220, 256, 64);
			
			// RotateAroundPivot(180) about the origin maps (x, y) to (-x, -y). This rect therefore
			// lands at x 0 to 64 and y from mid-height minus 64 to mid-height plus 64, a left-edge
			// arrow centred vertically.
			m_retSideOpenButton = new Rect(-64, -(Screen.height/2 + 64), 64,128);
			
			m_retWindowGroup = new Rect(0, 0, (float)m_CurHorizontalRes, (float)m_CurVerticalRes);
			// A 1024x512 panel offset 435 instead of 512 from the centre, so it sits 77 pixels
			// right of a truly centred panel.
			m_retStatusBase = new Rect(m_CurHorizontalRes/2 - 435, m_CurVerticalRes/2 - 256, 1024, 512);
			
			m_retHoldDownButtonMsg = new Rect(Screen.width/2 - 400, Screen.height - 32, 800, 32);
			
			// The rotating menu fills a 512x640 area at the right edge, starting 320 pixels above
			// mid-height.
			m_retRotationMenu = new Rect(Screen.width - 512, Screen.height/2 - 320, 512, 640);
			
			m_retItemInfoBase = new Rect(Screen.width - 288, Screen.height/2 - 130, 256, 200);

			// The Body button sits at 64.05% of the screen height, about y 461 at 720. The Part
			// button is derived from it 68 pixels higher, so moving Body moves both.
			m_retTwotonBodyButton = new Rect(32, Screen.height * 0.6405f, 256, 64);
			m_retTwotonPartButton = new Rect(m_retTwotonBodyButton.x, m_retTwotonBodyButton.y - 68, 256, 64);
		}
	}
	
	/// <summary>
	/// Used when MngGUI.GUIRatio() is false. It places the same rects against MngGUI's native
	/// resolution instead of Screen, so the layout does not scale with the device, but it is still
	/// rebuilt only when Screen.width changes.
	/// </summary>
	void InitGUIPostion()
	{
		// 현재는 이부분을 실행하지만 해상도가 변경됐을 때에만 실행하도록 하면 될 것 같다.
		if (m_CurHorizontalRes != Screen.width)
		{
			// 이전 값 기록
			m_CurHorizontalRes = Screen.width;
			// The recorded values are the real screen size, while every rect below uses the native
			// resolution.
			m_CurVerticalRes = Screen.height;

			m_retMenuGroup 		= new Rect(MngGUI.m_nativeHorizontalRes - 256, MngGUI.m_nativeVerticalRes/2 - 128,	 256, 256);		
			m_retSideMenuGroup 	= new Rect(0, MngGUI.m_nativeVerticalRes/2 - 185, 256, 370);
			m_vec2Ablility		= new Vector2(MngGUI.m_nativeHorizontalRes - 568, 	MngGUI.m_nativeVerticalRes * 0.1015f);			

			m_retMyGP = new Rect(MngGUI.m_nativeHorizontalRes - 276,	 8,	256,	30);
			m_retMyTQ = new Rect(MngGUI.m_nativeHorizontalRes - 276,	 32,	256,	30);
			m_retMyGPBase = new Rect(MngGUI.m_nativeHorizontalRes - 256, 0, 256, 64);
			
			m_retItemListGroup = new Rect(MngGUI.m_nativeHorizontalRes/2 - 512, MngGUI.m_nativeVerticalRes - 168,	1024, 168);
			
			m_retUseItem = new Rect(MngGUI.m_nativeHorizontalRes - 270, MngGUI.m_nativeVerticalRes - 220, 256, 64);
			
			m_retSideOpenButton = new Rect(-64, -(MngGUI.m_nativeHorizontalRes/2 + 64), 64,128);
			

			m_retWindowGroup = new Rect(0, 0, MngGUI.m_nativeHorizontalRes, MngGUI.m_nativeVerticalRes);
			m_retStatusBase = new Rect(MngGUI.m_nativeHorizontalRes/2 - 435, MngGUI.m_nativeVerticalRes/2 - 256, 1024, 512);
			
			m_retHoldDownButtonMsg = new Rect(MngGUI.m_nativeHorizontalRes/2 - 400, MngGUI.m_nativeVerticalRes - 32, 800, 32);

			// A fixed position here, where ReSetGUIPosition derives it from the screen size.
			m_retRotationMenu = new Rect(448, 0, 512, 640);
			
			m_retItemInfoBase = new Rect(MngGUI.m_nativeHorizontalRes - 288, MngGUI.m_nativeVerticalRes/2 - 130, 256, 200);

			m_retTwotonBodyButton = new Rect(32, MngGUI.m_nativeVerticalRes * 0.6405f, 256, 64);
			m_retTwotonPartButton = new Rect(m_retTwotonBodyButton.x, m_retTwotonBodyButton.y - 68, 256, 64);
		}
	}
	
    //--------------------- GUI 위치 재조정 부분 - 끝
    
    //--------------------- GUI Start함수 - 시작
    IEnumerator Start ()
    {
        // GUI에 사용할 resources 파일 Load
        yield return StartCoroutine(GUIResourcesLoad());
        
        // 초기 위치 Setting
		m_pSceneGarage = ClientMain.GetScene(ESceneID.EScene_Garage) as SceneGarage;
            
        // Start runs as a coroutine. It waits for the bundles, lays out the fixed rects, creates
        // the helper GUIs and the rotating menu, and sets m_bLoadDone last. Until then OnGUI
        // returns at once, while Update keeps running with its own null check. The two-tone choice
        // comes from SceneGarage when one exists, otherwise BODY is kept.
        if(m_pSceneGarage != null)
            m_eTwotonMenu = m_pSceneGarage.m_eTwotonMenu;
		
		// Applied right away so the Body and Part buttons already show the restored choice the
		// first time Paint opens.
		ChangeTwotonMenu(m_eTwotonMenu);
		
		// These rects are constant and are not touched when the layout is rebuilt for a new screen
		// size.
		m_retSceneName	= new Rect(390, 10, 256, 64);
		m_retSceneName2	= new Rect(210, 10, 256, 64);
		m_retMenuName	= new Rect(500, 10, 256, 64);
		
		m_retNameUnder = new Rect(440, 15, 64, 64);
		
		m_retBackButton	= new Rect(0, 0, 128, 64);
		
		m_retMenuCars	= new Rect(0,	0,		256, 64);
		m_retMenuPower	= new Rect(0,	64,		256, 64);
		m_retMenuDress	= new Rect(0,	128,	256, 64);
		m_retMenuItem	= new Rect(0,	192,	256, 64);
		
		//---------------------------------------
		m_retSideMenu = new Rect[5];
		// Five side buttons 74 pixels apart, enough for the longest side menu of five labels.
		for (int i=0; i<5; i++)
			m_retSideMenu[i] = new Rect(0, i*74, 256, 64);
		//---------------------------------------

		m_retItemButton = new Rect[5];
		// Slots are 148 pixels apart, at x 152, 300, 448, 596 and 744 inside the 1024-wide group,
		// between the arrows at 70 and 890.
		m_retItemButton[0] = new Rect(152, 20, 128, 128);
		m_retItemButton[1] = new Rect(300, 20, 128, 128);
		m_retItemButton[2] = new Rect(448, 20, 128, 128);
		m_retItemButton[3] = new Rect(596, 20, 128, 128);
		m_retItemButton[4] = new Rect(744, 20, 128, 128);

		// Relative to a slot, so on slot 0 the grade label lands at (162, 108) inside the list
		// group.
		m_retItemGrade = new Rect(10, 88, 100, 32);
		
		m_iWindowID = GetInstanceID();
		m_retStatusPower = new Rect(40, 130, 200, 64);
		m_retStatusDress = new Rect(40, 308, 200, 64);
		
		// Every slot starts at -1 until SetDrawStatus fills it.
		m_iStatusPowerIconIndex = new int[] { -1, -1, -1, -1, -1 };
		m_iStatusDressIconIndex = new int[] { -1, -1, -1, -1, -1 };
	
		m_retStatusPowerItem = new Rect[5];
		m_retStatusPowerItemName = new Rect[5];
		m_retStatusDressItem = new Rect[5];
		m_retStatusDressItemName = new Rect[5];
		
		for (int i=0; i<5; i++)
		{
			// Column i starts at x 190 + 128*i, so column 4 starts at 702. Power icons span y 100
			// to 228 with names below them, and dress icons span y 270 to 398.
			m_retStatusPowerItem[i] = new Rect(190 + i*128, 100, 128, 128);
			m_retStatusPowerItemName[i] = new Rect(190 + i*128, 228, 128, 32);
			m_retStatusDressItem[i] = new Rect(190 + i*128, 270, 128, 128);
			m_retStatusDressItemName[i] = new Rect(190 + i*128, 398, 128, 32);
		}
		
		m_retItemInfoName = new Rect(0, 20, 256, 64);
		m_retItemInfoAblility = new Rect(0, 40, 230, 128);
		m_retItemInfoTime = new Rect(0, 125, 256, 64);
		
		m_retStatusExit = new Rect(770, 40, 64, 64);

		// Created here rather than at declaration. The list builders clear it, so they depend on
		// Start having reached this line.
		m_ItemIconIndexList = new ArrayList();
		
		m_pCarAblility = new CarAblilityGUI(this);
		// The ability GUI loads its own resources before it is given the current car ID.
		yield return StartCoroutine(m_pCarAblility.GUIResourcesLoad());
		
		m_pCarAblility.SetCarID(DataMng.m_UserInfo.uiCarID);
		m_pTechTree = Util.FindComponent("GarageGUI", typeof(TechTreeGUI)) as TechTreeGUI;

		// 아이템 리스트 좌측 우측 슬라이드 화살표
		m_retItemListArrowL = new Rect(70, 19, 64, 128);		
		m_retItemListArrowR = new Rect(890, 19, 64, 128);		
		
		// Garage Starter Pointer; Scene에서 찾아냄
		GameObject gs = GameObject.Find("GarageStarter");
		// Each of the two lookups only logs an error when the GarageStarter object or component is
		// absent.
		if(gs == null)
		{
			Debug.LogError("Not found GarageStarter go...calling Alex!!!");
		}
		m_pGarageStarterPointer = (GarageStarter)gs.GetComponent(typeof(GarageStarter));
		
		if(m_pGarageStarterPointer == null)
		{
			Debug.LogError("Not found GarageStarter...calling Alex!!!");
		}

		// Found by object name. ClearCamera and SetPartCamera check both for null before using
		// them.
		m_Main_Camera = GameObject.Find("Main Camera");
		m_Part_Camera = GameObject.Find("Part_Camera");
		
		// Built once, so every MessageBox call passes the same OK and cancel callbacks.
		m_SellItem = new MngGUI.dele(SellItem);
		m_SellItemCancel = new MngGUI.dele(SellItemCansel);
		
		m_RotationMenu = new RotationMenuGUI(this);
		// The rotating menu loads its resources, takes the four menu items by reference, and
		// starts at index 0, the Cars entry.
		yield return StartCoroutine(m_RotationMenu.GUIResourcesLoad());
		
		m_RotationMenu.Init(ref m_MenuItem);
		m_RotationMenu.MoveToIndex(0);
		
		// On Android ads are on while the top menu is showing. ClickMenu turns them off for Cars
		// and PowerUP, and BackButton turns them back on.
		if(Application.platform == RuntimePlatform.Android)
		{
			ClientMain.EnableAds();
		}
		
				
		// Set last, so OnGUI draws nothing until every step above has finished.
		m_bLoadDone = true;
	}
    //--------------------- GUI Start함수 - 끝

    void Update()
    {
		// Update runs from the first frame, before Start finishes, so the rotating menu is updated
		// only once it exists.
		if (m_RotationMenu != null)
		{
			m_RotationMenu.Update();
		}
		
		if (m_eSideType != SideMenuType.NONE)
		{
			switch(m_eSideType)
			{
			case SideMenuType.START:
				// START keeps the side menu fully shown for two seconds after a menu is chosen,
				// then switches to CLOSE, which begins sliding from x 0.
				m_fSideTime += Time.deltaTime;
				if (m_fSideTime > 2.0f)
				{
					m_fSideTime = 0.0f;
					
					SetSideMenuType(m_eSideType = SideMenuType.CLOSE);
				}
				break;
				
			case SideMenuType.OPEN:
				m_fSideTime += Time.deltaTime;
				// Moves at most one step per frame, once more than 0.01 s has built up. Each step
				// adds 20 to x, so from -256 the menu reaches 0 after 13 steps (-256 + 260), where
				// it is clamped.
				if (m_fSideTime > 0.01f)
				{
					m_fSideTime = 0.0f;
					m_retSideMenuGroup.x = m_retSideMenuGroup.x + 20;
					if (m_retSideMenuGroup.x >= 0)
					{
						m_retSideMenuGroup.x = 0.0f;
						SetSideMenuType(m_eSideType = SideMenuType.NONE);
					}
				}
				break;
				
			case SideMenuType.CLOSE:
				m_fSideTime += Time.deltaTime;
				if (m_fSideTime > 0.01f)
				{
					m_fSideTime = 0.0f;
					// The reverse of OPEN: from x 0 down to -256 in 13 steps of 20. It is clamped
					// to exactly minus the width, so OnGUI's test x < 0 then shows the open arrow.
					m_retSideMenuGroup.x = m_retSideMenuGroup.x - 20;
					if (m_retSideMenuGroup.x <= -m_retSideMenuGroup.width)
					{
						m_retSideMenuGroup.x = -m_retSideMenuGroup.width;
						SetSideMenuType(m_eSideType = SideMenuType.NONE);
					}
				}										
				break;
			}
		}
		
		// 판매창 꾹 누르기 처리
		if (m_bStartPressTime == true)
		{
			// Hold time builds up only after DrawItemList has confirmed the pointer is still over
			// the pressed slot. DrawItemList also resets it.
			m_fPressTime += Time.deltaTime;
		}
    }
    
    /// <summary>
    /// Unity calls this once per GUI event, so every button test below runs once per event. The
    /// layout check comes first, but it does real work only when the width has changed.
    /// </summary>
    void OnGUI()
    {
		if(m_bLoadDone == false)
			return;

		if (m_bDraw == false)
			return;

		// Chooses real-screen or native-resolution layout. Both methods return at once unless the
		// screen width changed.
		if(MngGUI.GUIRatio() == true)
			ReSetGUIPosition();
		else
			InitGUIPostion();
		
		// The status window is queued first, then GUI.enabled is cleared, so every control drawn
		// after it in this call does nothing until GUI.enabled is set back at the end.
		if (m_bDrawTuningStatus == true)
		{
			GUI.Window(m_iWindowID, m_retWindowGroup, DrawTuningStatus, string.Empty, m_StyleWindow);
			GUI.enabled = false;
		}
		
		// Back first restarts the pane's automatic rotation, which the Paint menu stops on every
		// call. BackButton then either leaves the scene or returns to the top menu.
		if(GUI.Button(m_retBackButton, string.Empty, m_StyleBack))
		{
			m_pGarageStarterPointer.StartAutoRotatePane();
			BackButton();
		}
		
		GUI.DrawTexture(m_retMyGPBase, m_texGPBase);

		// iBM is shown with a GP suffix and uiCash with a TQ suffix, each on its own right-aligned
		// line.
		GUI.Label(m_retMyGP, DataMng.m_UserInfo.iBM.ToString() + "GP", m_StyleMoney);
		GUI.Label(m_retMyTQ, DataMng.m_UserInfo.uiCash.ToString() + "TQ", m_StyleMoney);

		if(m_eMenu == MENUTYPE.MENU_NONE)
		{
			if(m_RotationMenu != null)
			{
				// DrawGUI returns the clicked item's Name or an empty string, and only a non-empty
				// result changes the menu.
				string strRet = string.Empty;
				m_RotationMenu.SetPosition(m_retRotationMenu);
				strRet = m_RotationMenu.DrawGUI();
				if(strRet != string.Empty)
				{
					ClickMenu(strRet);
				}
			}
			
			GUI.DrawTexture(m_retSceneName,	m_texSceneName);
			
			// 차량 판매에 대한 Help msg; 오직 모바일에만 적용
			if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE)
			{
				GUI.Label(m_retHoldDownButtonMsg, m_strHoldDownButtonMsg, m_StyleColorText24);
			}
		}
		else
		{
			switch(m_eMenu)
			{
			case MENUTYPE.MENU_CARS:
			{
				GUI.DrawTexture(m_retSceneName2,m_texSceneName);
				GUI.DrawTexture(m_retNameUnder,m_texSceneNameUnder);
				GUI.DrawTexture(m_retMenuName,	m_StyleMenuCars.normal.background);
				
				// The open arrow appears only while the side menu is idle and at least partly
				// hidden. The first rotation flips the negative m_retSideOpenButton onto the left
				// edge, and the second undoes it so later controls are not rotated.
				if (m_eSideType == SideMenuType.NONE && m_retSideMenuGroup.x < 0)
				{
					GUIUtility.RotateAroundPivot (180, new Vector2 (0,0));
					if(GUI.Button(m_retSideOpenButton, string.Empty, m_StyleArrowButton))
					{
						SetSideMenuType(m_eSideType = SideMenuType.OPEN);
						SoundGUI.PlayEffect("ButtonClick");
					}
					GUIUtility.RotateAroundPivot (-180, new Vector2 (0,0));
				}
					
				DrawSideMenu();
				DrawItemList();
				
				// The stats panel is drawn for Cars and PowerUP only. DressUP and Paint leave it
				// out.
				m_pCarAblility.DrawGUI();
			}
			break;
			
			case MENUTYPE.MENU_POWERUP:
			{
				GUI.DrawTexture(m_retSceneName2,m_texSceneName);
				GUI.DrawTexture(m_retNameUnder,m_texSceneNameUnder);
				GUI.DrawTexture(m_retMenuName,	m_StyleMenuPower.normal.background);
			
				if (m_eSideType == SideMenuType.NONE && m_retSideMenuGroup.x < 0)
				{
					GUIUtility.RotateAroundPivot (180, new Vector2 (0,0));
					if(GUI.Button(m_retSideOpenButton, string.Empty, m_StyleArrowButton))
					{
						SetSideMenuType(m_eSideType = SideMenuType.OPEN);
						SoundGUI.PlayEffect("ButtonClick");
					}
					GUIUtility.RotateAroundPivot (-180, new Vector2 (0,0));
				}
					
				DrawSideMenu();
				DrawItemList();
				
				m_pCarAblility.DrawGUI();
			}
			break;
			
			case MENUTYPE.MENU_DRESSUP:
			{
				GUI.DrawTexture(m_retSceneName2,m_texSceneName);
				GUI.DrawTexture(m_retNameUnder,m_texSceneNameUnder);
				GUI.DrawTexture(m_retMenuName,	m_StyleMenuDress.normal.background);
			
				if (m_eSideType == SideMenuType.NONE && m_retSideMenuGroup.x < 0)
				{
					GUIUtility.RotateAroundPivot (180, new Vector2 (0,0));
					if(GUI.Button(m_retSideOpenButton, string.Empty, m_StyleArrowButton))
					{
						SetSideMenuType(m_eSideType = SideMenuType.OPEN);
						SoundGUI.PlayEffect("ButtonClick");
					}
					GUIUtility.RotateAroundPivot (-180, new Vector2 (0,0));
				}
					
				DrawSideMenu();
				DrawItemList();
				
			}
			break;
			
			case MENUTYPE.MENU_PAINT:
			{
				// Runs on every call while Paint is open, keeping the pane still while colours are
				// previewed. The Back button restarts the rotation.
				m_pGarageStarterPointer.StopAutoRotatePane();
				GUI.DrawTexture(m_retSceneName2,m_texSceneName);
				GUI.DrawTexture(m_retNameUnder,m_texSceneNameUnder);
				GUI.DrawTexture(m_retMenuName,	m_StyleMenuPaint.normal.background);
					
				// Paint has no side menu. The Part, Body and OK buttons below take its place.
				DrawItemList();
				
				// 대열 부품별 튜닝 기능 추가
				if(GUI.Button(m_retTwotonPartButton, "Part", m_StyleTwotonPart))
				{
					// Switching to Part first restores the body to the colour stored in the car
					// info, which drops any body preview, and resets the selection to -1.
					m_eTwotonMenu = TWOTONMENU.PART;
                    m_pGarageStarterPointer.RestoreBodyColorFromInfo();
                    if(m_pSceneGarage != null)
						m_pSceneGarage.m_eTwotonMenu = m_eTwotonMenu;
						
					ChangeTwotonMenu(m_eTwotonMenu);
					m_iSelectIndex = -1;
					SoundGUI.PlayEffect("ButtonClick");
				}
				
				if(GUI.Button(m_retTwotonBodyButton, "Body", m_StyleTwotonBody))
				{					
					// Switching to Body first restores the parts to their stored colour, which
					// drops any parts preview, and resets the selection.
					m_eTwotonMenu = TWOTONMENU.BODY;
                    m_pGarageStarterPointer.RestorePartsColorFromInfo();
                    if(m_pSceneGarage != null)
						m_pSceneGarage.m_eTwotonMenu = m_eTwotonMenu;

					ChangeTwotonMenu(m_eTwotonMenu);
					m_iSelectIndex = -1;
					SoundGUI.PlayEffect("ButtonClick");
				}
				
				if(GUI.Button(m_retUseItem, "OK", m_StyleSideButton))
				{
					// OK needs a selection inside the list, an item whose Ability has at least
					// three values, and GarageStarter not currently playing.
					if (m_iSelectIndex != -1 && m_ItemIndexList != null && m_iSelectIndex < m_ItemIndexList.Count)
					{
						float[] ability = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex((uint)m_ItemIndexList[m_iSelectIndex])).Ability;
						if (ability.Length >= 3)
						{
							if (m_pGarageStarterPointer.IsPalying() == false)
							{
								Debug.Log(ability[0].ToString() + "_" + ability[1].ToString() + "_" + ability[2].ToString());
								// The first three Ability values are read as red, green and blue.
								// SelectItem divides the same values by 255 for its preview, and
								// here Util.ColorToInt packs them into one int.
								int iCol = Util.ColorToInt((int)ability[0],(int)ability[1],(int)ability[2]);
								if(m_eTwotonMenu == TWOTONMENU.PART)
                                {
                                    // For Part, the packed colour is also written into the local
                                    // visual info of car 0 before the request goes out.
                                    BoUserCarVisualInfo visualInfo = BoPlayerCarList.GetPlayerCarVisualInfo(0);
                                    Util.IntToColor(ref visualInfo.m_colParts, iCol);
                                }
                                
                                // The request always names CP_COLOR and the packed colour, whether
                                // Body or Part is active.
                                DataMng.GetGarageMng().AskForUseConsumeItem(iCol, DataMng.m_UserInfo.uiCarID, (uint)m_ItemIndexList[m_iSelectIndex], GS_ST._CAR_PARTS_.CP_COLOR);
							}
						}
					}
					SoundGUI.PlayEffect("ButtonClick");
				}
			}
			break;
			}
		}
		
		// Turns controls back on after they were disabled for the status window.
		GUI.enabled = true;
    }
    
    //--------------------- GUI 그리기 함수 - 시작
    void ChangeTwotonMenu(TWOTONMENU eMenu)
	{
		// Shows the current target: its button keeps the normal texture and the other button shows
		// the pressed texture. The active-state textures are swapped to match.
		switch(eMenu)
		{
		case TWOTONMENU.BODY:
			m_StyleTwotonBody.normal.background = m_texSideButton_n;
			m_StyleTwotonBody.active.background = m_texSideButton_c;
			
			m_StyleTwotonPart.normal.background = m_texSideButton_c;
			m_StyleTwotonPart.active.background = m_texSideButton_n;
			break;
			
		case TWOTONMENU.PART:
			m_StyleTwotonBody.normal.background = m_texSideButton_c;
			m_StyleTwotonBody.active.background = m_texSideButton_n;
			
			m_StyleTwotonPart.normal.background = m_texSideButton_n;
			m_StyleTwotonPart.active.background = m_texSideButton_c;
			break;
		}
		
	}
	
    /// <summary>
    /// Maps the Name strings set in GUIResourcesLoad to menus and ignores any other string. Cars,
    /// PowerUP and DressUP also start the side menu's show-then-hide cycle. Ads are turned off on
    /// Android only for Cars and PowerUP.
    /// </summary>
    void ClickMenu(string Name)
	{
		if (Name == "Cars")
		{
			SetMenuType(MENUTYPE.MENU_CARS);
			SetSideMenuType(SideMenuType.START);
			
			if(Application.platform == RuntimePlatform.Android)
			{
				ClientMain.DisableAds();
			}
		}
		else if (Name == "PowerUP")
		{
			SetMenuType(MENUTYPE.MENU_POWERUP);
			SetSideMenuType(SideMenuType.START);
			
			if(Application.platform == RuntimePlatform.Android)
			{
				ClientMain.DisableAds();
			}
		}
		else if (Name == "DressUP")
		{
			SetMenuType(MENUTYPE.MENU_DRESSUP);
			SetSideMenuType(SideMenuType.START);
		}
		else if (Name == "Paint")
		{
			SetMenuType(MENUTYPE.MENU_PAINT);
		}
	}
	
	/// <summary>
	/// iIndex is a list index. Clicking the current car returns without a request. Otherwise,
	/// unless GarageStarter is busy, it asks for the new default car, switches the stats panel and
	/// the 3D car, and moves the selection. While GarageStarter is playing, the click is dropped.
	/// </summary>
	void ChangeCar(int iIndex)
	{
		if(m_ItemIndexList != null && m_ItemIndexList.Count > 0)
		{
			int index = iIndex;
			if( index >= 0 && index < m_ItemIndexList.Count)
			{
				// 동일한 차량을 선택하면 아웅 대지마!
				if(DataMng.m_UserInfo.uiCarID == (uint)m_ItemIndexList[index])
					return;

                if( !m_pGarageStarterPointer.IsPalying() )
				{
					DataMng.GetGarageMng().AskForSelectDefaultCar((uint)m_ItemIndexList[index]);
					m_pCarAblility.SetCarID((uint)m_ItemIndexList[index]);
					
					GS_ST.EfCarInfo info = (GS_ST.EfCarInfo)DataMng.GetMyHavingCarList().GetDataByIndex((uint)m_ItemIndexList[index]);
					
					m_pGarageStarterPointer.LoadCar(ref info, true);
					
					m_iSelectIndex = iIndex;
					SoundGUI.PlayAniEffect("CarSelect");
				}
			}
		}
	}
	
	/// <summary>
	/// Takes a relative step and accepts it only within 0 to m_iPageCount minus 1. On page 0 of 3,
	/// -1 is ignored, while +1 moves to page 1 and plays the slide sound.
	/// </summary>
	void ChangePage(int iPage)
	{
		int iCurPage = m_iCurPageCount + iPage;
		if(iCurPage >= 0 && iCurPage < m_iPageCount)
		{
			m_iCurPageCount = iCurPage;
			SoundGUI.PlayEffect("Slide");
		}
	}
	
	/// <summary>
	/// Four stacked buttons inside m_retMenuGroup that set the same menus as ClickMenu and play a
	/// click sound. Paint does not start the side-menu cycle.
	/// </summary>
	void DrawMainMenu()
    {
		GUI.BeginGroup(m_retMenuGroup);
		
		if(GUI.Button(m_retMenuCars, string.Empty, m_StyleMenuCars))
		{
			SetMenuType(MENUTYPE.MENU_CARS);
			SetSideMenuType(SideMenuType.START);
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		if(GUI.Button(m_retMenuPower, string.Empty, m_StyleMenuPower))
		{
			SetMenuType(MENUTYPE.MENU_POWERUP);
			SetSideMenuType(SideMenuType.START);
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		if(GUI.Button(m_retMenuDress, string.Empty, m_StyleMenuDress))
		{
			SetMenuType(MENUTYPE.MENU_DRESSUP);
			SetSideMenuType(SideMenuType.START);
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		if(GUI.Button(m_retMenuItem, string.Empty, m_StyleMenuPaint))
		{
			SetMenuType(MENUTYPE.MENU_PAINT);
			SoundGUI.PlayEffect("ButtonClick");
		}

		GUI.EndGroup();	

	}

    /**
     *  @brief 우측 서브 튜블러 관련 정보 출력
     *
     *  @return void
     */
	void DrawSideMenu()
	{
		// Picks the label set for the open menu. Paint has none, so its group stays empty. A click
		// runs the action, then starts CLOSE so the side menu slides away after each choice. For
		// PowerUP and DressUP the button index is cast straight to the sub-menu enum.
		GUI.BeginGroup(m_retSideMenuGroup);
	
		string[] menu = null;
	
		switch (m_eMenu)
		{
		case MENUTYPE.MENU_CARS:
			menu = m_strSideMenuCar;
			break;
		case MENUTYPE.MENU_POWERUP:
			menu = m_strSideMenuPower;
			break;
		case MENUTYPE.MENU_DRESSUP:
			menu = m_strSideMenuDress;
			break;
			
		case MENUTYPE.MENU_PAINT:
			break;
		}
			
        // Draws nothing when there are more labels than button rects.
        if (menu != null && m_retSideMenu.Length >= menu.Length)
		{
			for (int i=0; i<menu.Length;i++)
				if (GUI.Button(m_retSideMenu[i], menu[i], m_StyleSideButton))
				{
					switch (m_eMenu)
					{
					case MENUTYPE.MENU_CARS:
						switch(menu[i])
						{
						// Cars actions are matched by label text, so changing a string in
						// m_strSideMenuCar also changes which case runs.
						case "Tech-Tree":
							if(m_pTechTree != null)
							{
								m_pTechTree.SetDrawTechTree(true);
							}
							break;
							
						case "Tuning Status":
							SetDrawStatus(true);
							break;
						}
						SetSideMenuType(SideMenuType.CLOSE);
						break;
					
					case MENUTYPE.MENU_POWERUP:
						SetPowerupType((POWERUPMENUTYPE)i);
						SetSideMenuType(SideMenuType.CLOSE);
						break;
						
					case MENUTYPE.MENU_DRESSUP:
						SetDressupType((DRESSUPMENUTYPE)i);
						SetSideMenuType(SideMenuType.CLOSE);
						break;
						
					case MENUTYPE.MENU_PAINT:
						break;
					}
					SoundGUI.PlayEffect("ButtonClick");
				}
		}
	
		GUI.EndGroup();
	}

    /**
     *  @brief 아이템 리스트
     *  @li 각 아이템의 아이콘
     *  @li 박스 하단의 페이지 진행도
     *  @return void
     */
	void DrawItemList()
	{
		// Draws the five slots of the current page. It handles paging (swipes on mobile, arrow
		// buttons on player), each platform's sell gesture, the selection frame, the page dots
		// and, for PowerUP, the selected part's info panel. After BeginGroup, mouse positions are
		// relative to the group, so slot rects are tested directly.
		GUI.BeginGroup(m_retItemListGroup);

		if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE)
		{
			// 마우스 down 시, 확인할 index 지정
			if(Event.current.type == EventType.MouseDown)
			{
				// Records where the press started and which slot, if any, is under it. A hit on a
				// slot starts a hold with its timer at 0.
				m_fSliderStartPos = Event.current.mousePosition.x;
				for(int i = 0; i < m_retItemButton.Length; i++)
				{
					if(m_retItemButton[i].Contains(Event.current.mousePosition))
					{
						m_iPressButtonIndex = i;
						m_bPress = true;
						m_fPressTime = 0.0f;
						break;
					}
					m_iPressButtonIndex = -1;
				}
			}
			
			// 마우스 up
			if(Event.current.type == EventType.MouseUp)
			{
				m_fSliderEndPos = Event.current.mousePosition.x;
				// Positive when the pointer moved left. Down at 600 and up at 520 gives 80, which
				// passes the 50-pixel threshold and shows the next page. A 30-pixel move changes
				// nothing.
				float f = m_fSliderStartPos - m_fSliderEndPos;
				
				// 좌측으로 드래그
				if(f > 50)
				{
					// 판매창 open 되지 않았을 때 슬라이드 할 수 있도록 수정 완료;
					if(m_bOpenSellItemBox == false)
						ChangePage(1);
				}
				else if(f < -50)
				{
					// 판매창 open 되지 않았을 때 슬라이드 할 수 있도록 수정 완료;
					if(m_bOpenSellItemBox == false)
						ChangePage(-1);
				}
				
				// up이 되면 꾹 누르고 있지 않아야 됨; 아이템 판매 처리
				m_bPress = false;
			}
		}
		else if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PLAYER)
		{
			// 이전 버튼
			if(GUI.Button(m_retItemListArrowL, string.Empty, m_StyleArrowButton))
			{
				// In player mode, paging uses on-screen arrows, and these are not blocked by an
				// open sell box.
				ChangePage(-1);
			}
			
			//다음
			if(GUI.Button(m_retItemListArrowR, string.Empty, m_StyleArrowButton2))
			{
				ChangePage(1);
			}
		}
		
		for (int i=0; i<m_retItemButton.Length; i++)
		{
			// Converts a slot on the page to a list index, so slot 2 on page 1 is entry 7.
			int index = i + (m_iCurPageCount * 5);
			// A slot is empty past the end of the list, or when no icon matched the item's
			// IconName (-1). An empty slot gets only a plain button.
			if(index < m_ItemIndexList.Count && (int)m_ItemIconIndexList[index] != -1)
			{
				ItemMng.ItemData itemdata = null;
				// Car entries hold car IDs and the other menus hold item IDs, so each kind is
				// resolved through a different index lookup.
				if(m_eMenu == MENUTYPE.MENU_CARS)
				{
					itemdata = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindCarIndex((uint)m_ItemIndexList[index]));
				}
				else
				{
					itemdata = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex((uint)m_ItemIndexList[index]));
				}
				
				// 차량 판매 처리
				if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PLAYER)
				{
					// A 32x32 delete hot spot that starts 25 pixels left of the slot's right edge
					// and 6 pixels above it, so it straddles the top-right corner.
					m_retItemDeleteButton = new Rect(m_retItemButton[i].x + m_retItemButton[i].width - 25, 14, 32, 32);
					if(Event.current.type == EventType.MouseDown)
					{
						if(m_retItemDeleteButton.Contains(Event.current.mousePosition))
						{
							// A press inside the hot spot arms this slot. The same index also
							// selects the pressed delete texture further down.
							m_iPressButtonIndex = i;
						}
					}
					
					// 삭제 버튼 영역 벗어나면 deleted 상태 무효; 처리 중인 인덱스가 같을 때스만
					if(m_iPressButtonIndex == i)
					{
						// Dragging out of the hot spot disarms it, so releasing outside never
						// opens the sell prompt.
						if(m_retItemDeleteButton.Contains(Event.current.mousePosition) == false)
						{
							// 인덱스 초기화
							m_iPressButtonIndex = -1;
						}
						
						if(Event.current.type == EventType.MouseUp)
						{
							// The sell prompt opens only when both the press and the release land
							// inside the same slot's hot spot.
							if(m_retItemDeleteButton.Contains(Event.current.mousePosition) && m_iPressButtonIndex == i)
							{
								SellItemMessage((uint)m_ItemIndexList[index]);
								
								// 인덱스 초기화
								m_iPressButtonIndex = -1;
							}
						}
					}
					
					// An invisible button over the hot spot. Its result is ignored, and the
					// visible texture is drawn later with DrawTexture.
					GUI.Button(m_retItemDeleteButton, string.Empty, new GUIStyle());
				}
				else if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE)
				{
					// 현재 누르고 있는 버튼이라면
					if(m_bPress == true && m_iPressButtonIndex == i)
					{
						// 누르고 있는 중이라면 마우스 포지션이 버튼 내에 들어가게 되면 판매 처리를 시작한다.
						if(m_retItemButton[i].Contains(Event.current.mousePosition))
						{
							// While the held slot stays under the pointer, Update adds time to the
							// hold. Past 1 second the sell prompt opens and all hold state is
							// reset, so one hold gives one prompt.
							m_bStartPressTime = true;
							if(m_fPressTime > 1.0f)
							{
								// 판매 처리
								SellItemMessage((uint)m_ItemIndexList[index]);
								
								// 인덱스 초기화
								m_bStartPressTime = false;
								m_iPressButtonIndex = -1;
								m_fPressTime = 0.0f;
								m_bPress = false;
							}
						}
						else	// 버튼 내에서 마우스 포지션이 사라지면 무효
						{
							// Moving off the held slot cancels the hold completely.
							m_bStartPressTime = false;
							m_iPressButtonIndex = -1;
							m_fPressTime = 0.0f;
							m_bPress = false;
						}
					}
				}
				
				// A click selects the entry unless the sell prompt is open. The base button is
				// drawn before the icon, so the icon appears on top of it.
				if(GUI.Button(m_retItemButton[i], string.Empty, m_StylePaintButton))
				{
					if(m_bOpenSellItemBox == false)
					{
						SelectItem(m_eMenu, index);
						SoundGUI.PlayEffect("ButtonClick");
					}
				}				
					
				switch (m_eMenu)
				{
				case MENUTYPE.MENU_CARS:
					GUI.DrawTexture(m_retItemButton[i], (Texture2D)m_ObjCarIcon[(int)m_ItemIconIndexList[index]]);
					break;
				case MENUTYPE.MENU_POWERUP:
					GUI.DrawTexture(m_retItemButton[i], (Texture2D)m_ObjPowerIcon[(int)m_ItemIconIndexList[index]]);
					break;
				case MENUTYPE.MENU_DRESSUP:
					GUI.DrawTexture(m_retItemButton[i], (Texture2D)m_ObjDressUpIcon[(int)m_ItemIconIndexList[index]]);
					break;
				case MENUTYPE.MENU_PAINT:
					GUI.DrawTexture(m_retItemButton[i], (Texture2D)m_ObjItemIcon[(int)m_ItemIconIndexList[index]]);
					break;
				}
				
				// The slot rect becomes a group, so the grade label takes its offset from
				// m_retItemGrade.
				GUI.BeginGroup(m_retItemButton[i]);
				GUI.Label(m_retItemGrade, "LV" + itemdata.MinGrade, m_StyleColorText24);
				GUI.EndGroup();

				// The selection frame is drawn after the icon and the grade, on top of both.
				if(index == m_iSelectIndex)
				{
					GUI.DrawTexture(m_retItemButton[i], m_texSelectItem);
				}
				
				// 판매 버튼 그리기
				if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PLAYER)
				{
					// The delete icon shows as pressed while this slot is armed.
					if(m_iPressButtonIndex == i)
						GUI.DrawTexture(m_retItemDeleteButton, m_StyleDeleteButton.active.background);
					else
						GUI.DrawTexture(m_retItemDeleteButton, m_StyleDeleteButton.normal.background);
				}
			}
			else
			{
				GUI.Button(m_retItemButton[i], string.Empty, m_StylePaintButton);
			}
		}
		
		for(int i = 0; i < m_iPageCount; i++)
		{
			// Dots are 16 pixels wide and 32 apart. With 3 pages, ReSetItemlist starts them at 512
			// - (96 - 16)/2 = 472, so they sit at 472, 504 and 536.
			Rect rect = new Rect(m_vec2PagePos.x + i*32, m_vec2PagePos.y, 16, 16);
			if(m_iCurPageCount == i)
			{
				GUI.DrawTexture(rect, m_texItemPage_h);
			}
			else
			{
				GUI.DrawTexture(rect, m_texItemPage_n);
			}
		}
		
		GUI.EndGroup();
		
		// 파츠 정보
		if(m_eMenu == MENUTYPE.MENU_POWERUP && m_iSelectIndex != -1)
		{
			// The info panel is drawn after the group has ended, so its rects are in screen
			// coordinates. m_iSelectIndex is an index into the whole list.
			ItemMng.ItemData itemdata = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex((uint)m_ItemIndexList[m_iSelectIndex]));

			// 일 단위 정보
			int iDays = -1;
			if(m_pSceneGarage != null)
			{
				// Shows the remaining period's days plus one, so a part with less than a day left
				// shows 1. Without a garage scene the time line is skipped.
				iDays = m_pSceneGarage.GetRemainItemPeriod((uint)m_ItemIndexList[m_iSelectIndex]).Days + 1;
			}

			GUI.DrawTexture(m_retItemInfoBase, m_texItemInfoBase);

			GUI.BeginGroup(m_retItemInfoBase);

			// The shared colour style is centred only for the name, then set back to left-aligned
			// because other labels use the same style.
			m_StyleColorText.alignment = TextAnchor.MiddleCenter;
			GUI.Label(m_retItemInfoName, itemdata.VisualName, m_StyleColorText);
			m_StyleColorText.alignment = TextAnchor.MiddleLeft;

			string strExplan = DataMng.GetItemMng().GetItemExplain(itemdata.Index);
			GUI.Label(m_retItemInfoAblility, strExplan, m_StyleNormalText);
			
			if(iDays != -1)
			{
				GUI.Label(m_retItemInfoTime, iDays.ToString() + DataMng.m_StringTable.GetMsgString("GUI_GARAGE_MSG_1"), m_StyleNormalText);
			}
			
			GUI.EndGroup();
			
		}
	}
	
	/// <summary>
	/// Acts on a list index according to the menu. Cars switches the car. PowerUP and DressUP equip
	/// or remove parts through the garage manager. Paint only previews a colour on the model until
	/// OK is pressed.
	/// </summary>
	void SelectItem(MENUTYPE eMenu, int iIndex)
	{
		switch(eMenu)
		{
		case MENUTYPE.MENU_CARS:
			ChangeCar(iIndex);
			break;
			
		case MENUTYPE.MENU_POWERUP:
			{
				// For an item the car can use, the selection is set first. An ID already in one of
				// the car's five tune-up fields is then taken off, and any other ID is put on.
				if(DataMng.GetItemMng().IsCanUseItemToSelectedCar((uint)m_ItemIndexList[iIndex]) == true)
				{
					m_iSelectIndex = iIndex;
					
					// 튜닝 파츠 묶음 정보 확인 후 예외처리 Power up
					GS_ST.EfCarInfo info = (GS_ST.EfCarInfo)DataMng.GetItemMng().GetMyHavingCarList().GetDataByIndex(DataMng.m_UserInfo.uiCarID);
                    if(info.uiTuneUp1 == (uint)m_ItemIndexList[iIndex] || info.uiTuneUp2 == (uint)m_ItemIndexList[iIndex]
                    || info.uiTuneUp3 == (uint)m_ItemIndexList[iIndex] || info.uiTuneUp4 == (uint)m_ItemIndexList[iIndex]
                    || info.uiTuneUp5 == (uint)m_ItemIndexList[iIndex])
                    {
						// 튜닝 파츠 묶음 정보 확인 후 예외처리 On / Off 파트
						DataMng.GetGarageMng().AskForPutOutItem((uint)m_ItemIndexList[iIndex], DataMng.GetItemMng().FindCarPart((uint)m_ItemIndexList[iIndex]), DataMng.m_UserInfo.uiCarID);
                    }
                    else
                    {
						// 튜닝 파츠 묶음 정보 확인 후 예외처리 On / Off 파트
						DataMng.GetGarageMng().AskForPutInItem((uint)m_ItemIndexList[iIndex], DataMng.GetItemMng().FindCarPart((uint)m_ItemIndexList[iIndex]), DataMng.m_UserInfo.uiCarID);
					}
				}
			}
			break;
			
		case MENUTYPE.MENU_DRESSUP:
			{
				// Works like PowerUP but checks the five dress fields, and removing a part clears
				// the selection instead of setting it.
				if(DataMng.GetItemMng().IsCanUseItemToSelectedCar((uint)m_ItemIndexList[iIndex]) == true)
				{
					// 튜닝 파츠 묶음 정보 확인 후 예외처리 Dress up
					
					GS_ST.EfCarInfo info = (GS_ST.EfCarInfo)DataMng.GetItemMng().GetMyHavingCarList().GetDataByIndex(DataMng.m_UserInfo.uiCarID);
                    if(info.uiFrontBumper == (uint)m_ItemIndexList[iIndex] || info.uiRearBumper == (uint)m_ItemIndexList[iIndex]
                    || info.uiSideSkirt == (uint)m_ItemIndexList[iIndex] || info.uiWheel == (uint)m_ItemIndexList[iIndex]
                    || info.uiWing == (uint)m_ItemIndexList[iIndex])
                    {
						// 튜닝 파츠 묶음 정보 확인 후 예외처리 On / Off 파트
						m_iSelectIndex = -1;
                        DataMng.GetGarageMng().AskForPutOutItem((uint)m_ItemIndexList[iIndex], DataMng.GetItemMng().FindCarPart((uint)m_ItemIndexList[iIndex]), DataMng.m_UserInfo.uiCarID);
                    }
                    else
                    {
						// 튜닝 파츠 묶음 정보 확인 후 예외처리 On / Off 파트
						m_iSelectIndex = iIndex;
                        DataMng.GetGarageMng().AskForPutInItem((uint)m_ItemIndexList[iIndex], DataMng.GetItemMng().FindCarPart((uint)m_ItemIndexList[iIndex]), DataMng.m_UserInfo.uiCarID);
					}
				}
			}
			break;
		
		case MENUTYPE.MENU_PAINT:
			{
				if(DataMng.GetItemMng().IsCanUseItemToSelectedCar((uint)m_ItemIndexList[iIndex]) == true)
				{
					// The colour comes from the first three Ability values divided by 255, so
					// Ability 255, 128, 0 gives Color(1, 0.502, 0). Clicking the selected colour
					// again restores the stored colour for the active target and clears the
					// selection.
					float[] ability = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex((uint)m_ItemIndexList[iIndex])).Ability;
					if (ability.Length >= 3)
					{
						if (m_pGarageStarterPointer.IsPalying() == false)
						{
							Color col = new Color(ability[0]/255.0f,ability[1]/255.0f,ability[2]/255.0f);
							if (m_iSelectIndex == iIndex)
							{
                                if(m_eTwotonMenu == TWOTONMENU.BODY)
								    m_pGarageStarterPointer.RestoreBodyColorFromInfo();
								else if(m_eTwotonMenu == TWOTONMENU.PART)
									m_pGarageStarterPointer.RestorePartsColorFromInfo();

								m_iSelectIndex = -1;
							}
							else
							{						
                                if(m_eTwotonMenu == TWOTONMENU.BODY)
								    m_pGarageStarterPointer.ApplyColorToBody(ref col,false);
								else if(m_eTwotonMenu == TWOTONMENU.PART)
									m_pGarageStarterPointer.ApplyColorToParts(ref col,false);
									
								m_iSelectIndex = iIndex;
							}
						}
					}					
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Refreshes the stats panel and rebuilds the list outside sell mode. It does nothing before
	/// Start has created the stats GUI.
	/// </summary>
	public void SetRefreshCarAblillity()
	{
		if (m_pCarAblility != null)
		{
			m_pCarAblility.SetRefresh();
			RefreshItemList(false);
		}
	}
	
	/// <summary>
	/// Cars and Paint always rebuild. PowerUP and DressUP rebuild only when bSellMode is true, and
	/// then keep the current tab. MENU_NONE does nothing.
	/// </summary>
	public void RefreshItemList(bool bSellMode)
	{
		switch(m_eMenu)
		{
		case MENUTYPE.MENU_CARS:
			SetEnergyType();
			break;
		
		case MENUTYPE.MENU_POWERUP:
			if (bSellMode == true)
				SetPowerupType(m_ePower);
			break;
		
		case MENUTYPE.MENU_DRESSUP:
			if (bSellMode == true)
				SetDressupType(m_eDress);
			break;
		
		case MENUTYPE.MENU_PAINT:
			SetItemType(m_eItem);
			break;
		}
	}
	
	/// <summary>
	/// Lists every IT_CAR ID with its icon index in parallel. The two lists must stay the same
	/// length because DrawItemList reads both with the same index.
	/// </summary>
	void SetCarItemList()
	{
		ItemMng pMng = DataMng.GetItemMng();
		if(pMng == null) return;
			
		uint[] indexList = pMng.FindCarIDListByType(ItemMng.ITEMTYPE.IT_CAR);

		ArrayList list = new ArrayList();
		m_ItemIconIndexList.Clear();
		
		for (int i=0; i<indexList.Length; i++)
		{
			string name = pMng.GetItemData(DataMng.GetItemMng().FindCarIndex(indexList[i])).IconName;

			list.Add(indexList[i]);
		    m_ItemIconIndexList.Add(GetCarIconIndex(name));			
		}
		
		ReSetItemlist(list);
	}
	
	/// <summary>
	/// Keeps chipset items that are on no car (0) or on the current car and whose AttachPart
	/// matches the chosen tab, so parts on other cars are hidden.
	/// </summary>
	void SetPowerupItemList(POWERUPMENUTYPE ePower)
	{
		ItemMng pMng = DataMng.GetItemMng();
		if(pMng == null) return;
		
		uint[] indexList = pMng.FindItemIDListByType(ItemMng.ITEMTYPE.IT_CHIPSET);

		ArrayList list = new ArrayList();
		m_ItemIconIndexList.Clear();
		
		for (int i=0; i<indexList.Length; i++)
		{
			// FindHowEquipedCar returns the ID of the car holding the item, and 0 when it is free.
			if(pMng.FindHowEquipedCar(indexList[i]) == 0 || pMng.FindHowEquipedCar(indexList[i]) == DataMng.m_UserInfo.uiCarID)
			{				
				ItemMng.ItemData item = pMng.GetItemData(pMng.FindItemIndex(indexList[i]));
				ItemMng.ATTACHEDPART part = (ItemMng.ATTACHEDPART)item.AttachPart;
				switch (ePower)
				{
				case POWERUPMENUTYPE.POWERUP_ENGINE:
					if (part == ItemMng.ATTACHEDPART.ATTACH_ENGINE)
					{
						list.Add(indexList[i]);
						m_ItemIconIndexList.Add(GetPowerIndex(item.IconName));
					}
					break;
				case POWERUPMENUTYPE.POWERUP_BODY:
					if (part == ItemMng.ATTACHEDPART.ATTACH_BODY)
					{
						list.Add(indexList[i]);
						m_ItemIconIndexList.Add(GetPowerIndex(item.IconName));
					}
					break;
				case POWERUPMENUTYPE.POWERUP_BOOSTER:
					if (part == ItemMng.ATTACHEDPART.ATTACH_BOOSTER)
					{
						list.Add(indexList[i]);
						m_ItemIconIndexList.Add(GetPowerIndex(item.IconName));
					}
					break;
				case POWERUPMENUTYPE.POWERUP_STEERING:
					if (part == ItemMng.ATTACHEDPART.ATTACH_STEERING)
					{
						list.Add(indexList[i]);
						m_ItemIconIndexList.Add(GetPowerIndex(item.IconName));
					}
					break;
				case POWERUPMENUTYPE.POWERUP_BRAKE:
					if (part == ItemMng.ATTACHEDPART.ATTACH_BRAKE)
					{
						list.Add(indexList[i]);
						m_ItemIconIndexList.Add(GetPowerIndex(item.IconName));
					}
					break;					
				}	
			}
		}
		
		ReSetItemlist(list);
	}
	
	/// <summary>
	/// Same filtering as PowerUP over IT_CAR_PART items, after first dropping parts the selected
	/// car cannot use.
	/// </summary>
	void SetDressupItemList(DRESSUPMENUTYPE eDress)
	{
		ItemMng pMng = DataMng.GetItemMng();
		if(pMng == null) return;
		
		uint[] indexList = pMng.FindItemIDListByType(ItemMng.ITEMTYPE.IT_CAR_PART);

		ArrayList list = new ArrayList();
		m_ItemIconIndexList.Clear();
		
		for (int i=0; i<indexList.Length; i++)
		{
			// 차량에 사용 가능한 부품이라면
			if(pMng.IsCanUseItemToSelectedCar(indexList[i]) == true)
			{
				if(pMng.FindHowEquipedCar(indexList[i]) == 0 || pMng.FindHowEquipedCar(indexList[i]) == DataMng.m_UserInfo.uiCarID)
				{				
					ItemMng.ItemData item = pMng.GetItemData(pMng.FindItemIndex(indexList[i]));
					ItemMng.ATTACHEDPART part = (ItemMng.ATTACHEDPART)item.AttachPart;
					switch (eDress)
					{
					case DRESSUPMENUTYPE.DRESSUP_FRONT:
						if (part == ItemMng.ATTACHEDPART.ATTACH_FRONTBUMPER)
						{
							list.Add(indexList[i]);
							m_ItemIconIndexList.Add(GetDressUpIndex(item.IconName));
						}
						break;
					case DRESSUPMENUTYPE.DRESSUP_REAR:
						if (part == ItemMng.ATTACHEDPART.ATTACH_REARBUMPER)
						{
							list.Add(indexList[i]);
							m_ItemIconIndexList.Add(GetDressUpIndex(item.IconName));
						}
						break;
					case DRESSUPMENUTYPE.DRESSUP_SIDE:
						if (part == ItemMng.ATTACHEDPART.ATTACH_SIDESKIRT)
						{
							list.Add(indexList[i]);
							m_ItemIconIndexList.Add(GetDressUpIndex(item.IconName));
						}
						break;
					case DRESSUPMENUTYPE.DRESSUP_WING:
						if (part == ItemMng.ATTACHEDPART.ATTACH_WING)
						{
							list.Add(indexList[i]);
							m_ItemIconIndexList.Add(GetDressUpIndex(item.IconName));
						}
						break;
					case DRESSUPMENUTYPE.DRESSUP_WHEEL:
						if (part == ItemMng.ATTACHEDPART.ATTACH_WHEEL)
						{
							list.Add(indexList[i]);
							m_ItemIconIndexList.Add(GetDressUpIndex(item.IconName));
						}
						break;					
					}
				}
			}
		}
		
		ReSetItemlist(list);
	}
	
	/// <summary>
	/// Colours are filtered only by what the selected car can use. Their equip state is not
	/// checked.
	/// </summary>
	void SetItemList(ITEMMENUTYPE eItem)
	{
		ItemMng pMng = DataMng.GetItemMng();
		if(pMng == null) return;
		
		uint[] indexList = pMng.FindItemIDListByType(ItemMng.ITEMTYPE.IT_COLOR);

		ArrayList list = new ArrayList();
		m_ItemIconIndexList.Clear();
		
		for (int i=0; i<indexList.Length; i++)
		{
			// 차량에 사용 가능한 부품이라면
			if(pMng.IsCanUseItemToSelectedCar(indexList[i]) == true)
			{
				string name = pMng.GetItemData(pMng.FindItemIndex(indexList[i])).IconName;

				list.Add(indexList[i]);
				m_ItemIconIndexList.Add(GetItemIndex(name));
			}
		}
		
		ReSetItemlist(list);
	}
	
	/// <summary>
	/// Takes over the new list, resets to page 0, computes the page count and preselects the entry
	/// that matches the current car. Twelve entries give 12/5 = 2 pages, plus 1 for the remainder,
	/// so 3 pages.
	/// </summary>
	void ReSetItemlist(ArrayList list)
	{
		// The old list object is cleared, then the caller's list becomes the field.
		m_ItemIndexList.Clear();
		m_ItemIndexList = list;
		if (m_ItemIndexList.Count > 0)
		{
			m_iSelectIndex = -1;
			m_iPageCount = ((m_ItemIndexList.Count) / 5);
			if (m_ItemIndexList.Count % 5 != 0)
				m_iPageCount++;
				
			m_iCurPageCount = 0;
				
			for (int i = 0; i < m_ItemIndexList.Count; i++)
			{
				// Selects only the first match. For Cars the ID must equal the current car, and
				// elsewhere the item's equipped-car ID must equal it.
				if(m_eMenu == MENUTYPE.MENU_CARS)
				{
					if ((uint)m_ItemIndexList[i] == DataMng.m_UserInfo.uiCarID)
					{
						m_iSelectIndex = i;
						break;
					}
				}
				else
				{
					if(DataMng.GetItemMng().FindHowEquipedCar((uint)m_ItemIndexList[i]) == DataMng.m_UserInfo.uiCarID)
					{
						m_iSelectIndex = i;
						break;
					}
				}
			}
		}
		else
		{
			// An empty list still keeps one page, so one dot is drawn and ChangePage accepts only
			// page 0.
			m_iSelectIndex = -1;
			m_iPageCount = 1;
			m_iCurPageCount = 0;
		}
		
		// Centres the dots in the 1024-wide group at y 148, below the slots.
		m_vec2PagePos = new Vector2(m_retItemListGroup.width/2 - ((m_iPageCount*32 - 16)/2), 148);
	}
	
	/// <summary>
	/// Entering a menu always rebuilds from its first tab: Engine for PowerUP and Front for
	/// DressUP. MENU_NONE only sets the field.
	/// </summary>
	void SetMenuType(MENUTYPE eType)
	{
		m_eMenu = eType;
		
		switch(m_eMenu)
		{
		case MENUTYPE.MENU_CARS:
			SetEnergyType();
			break;
		
		case MENUTYPE.MENU_POWERUP:
			SetPowerupType(POWERUPMENUTYPE.POWERUP_ENGINE);
			break;
		
		case MENUTYPE.MENU_DRESSUP:
			SetDressupType(DRESSUPMENUTYPE.DRESSUP_FRONT);
			break;
		
		case MENUTYPE.MENU_PAINT:
			SetItemType(ITEMMENUTYPE.ITEM_COLOR);
			break;
		}
	}
	
	/// <summary>
	/// Shows the stats panel at the current ability position, then lists the cars.
	/// </summary>
	void SetEnergyType()
	{
		if (m_pCarAblility != null)
		{
			m_pCarAblility.SetDrawPos(m_vec2Ablility);
			m_pCarAblility.SetDrawCarAblility(true);
		}
		
		SetCarItemList();
	}
	
	/// <summary>
	/// Stores the tab for later refreshes, shows the stats panel and rebuilds the list for that
	/// tab.
	/// </summary>
	void SetPowerupType(POWERUPMENUTYPE eType)
	{
		m_ePower = eType;
		
		if (m_pCarAblility != null)
		{
			m_pCarAblility.SetDrawPos(m_vec2Ablility);
			m_pCarAblility.SetDrawCarAblility(true);
		}
		
		SetPowerupItemList(m_ePower);
	}
	
	/// <summary>
	/// Each DressUP tab first switches to its part camera, and Wing shares the back camera. The
	/// list is rebuilt afterwards.
	/// </summary>
	void SetDressupType(DRESSUPMENUTYPE eType)
	{
		m_eDress = eType;
		
		switch (m_eDress)
		{
		case DRESSUPMENUTYPE.DRESSUP_FRONT:
			SetPartCamera(CameraType.Front);
			break;
		case DRESSUPMENUTYPE.DRESSUP_REAR:
			SetPartCamera(CameraType.Back);
			break;	
		case DRESSUPMENUTYPE.DRESSUP_SIDE:
			SetPartCamera(CameraType.Side);
			break;
		case DRESSUPMENUTYPE.DRESSUP_WHEEL:
			SetPartCamera(CameraType.Wheel);
			break;
		case DRESSUPMENUTYPE.DRESSUP_WING:
			SetPartCamera(CameraType.Back);
			break;
		}
        
        SetDressupItemList(m_eDress);
	}
	
	void SetItemType(ITEMMENUTYPE eType)
	{
		m_eItem = eType;
		SetItemList(m_eItem);
	}
	
	/// <summary>
	/// A linear search by exact name that returns the first match, or -1 for an empty name, icons
	/// not yet loaded, or no match. The other three lookups differ only in the array they search.
	/// </summary>
	int GetCarIconIndex(string name)
	{
		int index = -1;
		
		if (name != string.Empty && m_ObjCarIcon != null)
			for (int i=0; i<m_ObjCarIcon.Length; i++)
			{
				if (name == m_ObjCarIcon[i].name)
				{
					index = i;
					break;
				}
			}
		return index;
	}
	
	int GetPowerIndex(string name)
	{
		int index = -1;
		
		if (name != string.Empty && m_ObjPowerIcon != null)
			for (int i=0; i<m_ObjPowerIcon.Length; i++)
			{
				if (name == m_ObjPowerIcon[i].name)
				{
					index = i;
					break;
				}
			}
		return index;
	}
	
	int GetDressUpIndex(string name)
	{
		int index = -1;
		
		if (name != string.Empty && m_ObjDressUpIcon != null)
			for (int i=0; i<m_ObjDressUpIcon.Length; i++)
			{
				if (name == m_ObjDressUpIcon[i].name)
				{
					index = i;
					break;
				}
			}
		return index;
	}
	
	int GetItemIndex(string name)
	{
		int index = -1;
		
		if (name != string.Empty && m_ObjItemIcon != null)
			for (int i=0; i<m_ObjItemIcon.Length; i++)
			{
				if (name == m_ObjItemIcon[i].name)
				{
					index = i;
					break;
				}
			}
		return index;
	}
	
	/// <summary>
	/// START and CLOSE put the group at x 0, fully shown. OPEN moves it one more width to the left,
	/// from -256 to -512, and Update then slides it right until x reaches 0. The new type is stored
	/// last.
	/// </summary>
	void SetSideMenuType(SideMenuType eType)
	{
		switch (eType)
		{
		case SideMenuType.START:
			m_retSideMenuGroup.x = 0;
			break;
		case SideMenuType.OPEN:
			m_retSideMenuGroup.x = m_retSideMenuGroup.x - m_retSideMenuGroup.width;
			break;
		case SideMenuType.CLOSE:
			m_retSideMenuGroup.x = 0;
			break;
		}
		
		m_eSideType = eType;
	}
	
	/// <summary>
	/// Resets the rotating pane and forces GarageStarter into the parts-view state, passing the
	/// first Camera found under Part_Camera. SetPartCamera calls it only after turning on a part
	/// camera.
	/// </summary>
	void StopCarAnimation()
	{
		// Rotate pane 다시 돌게끔 풀기
		m_pGarageStarterPointer.ResetRotatePane();
	
		GameObject go;
		for(int i = 1; i < 4; i++)
		{
			go = GameObject.Find("garage_01_f_rotate_all_0" + i);
			if(go != null)
			{
				Transform Cam = go.transform.GetChild(0);
			}			
		}

		// GetComponentsInChildren also covers the object itself and its descendants, and index 0
		// is taken without checking the array length.
		Component[] array = m_Part_Camera.GetComponentsInChildren(typeof(Camera));
		Camera pIncrease = array[0] as Camera;
		
		// 기본 AnimationClip AnimState_Change
		m_pGarageStarterPointer.ForceChageState(GarageStarter.EnumGarageState.GARAGE_STATE_PARTSVIEW_INIT, pIncrease);
	}

	/// <summary>
	/// For each of the three rotate objects found, sets the first child's Take 001 animation to 5 s
	/// at normal speed, then returns GarageStarter to its normal state.
	/// </summary>
	void PlayCarAnimation()
	{
		GameObject go;
		for(int i = 1; i < 4; i++)
		{
			go = GameObject.Find("garage_01_f_rotate_all_0" + i);
			if(go != null)
			{
				Transform Cam = go.transform.GetChild(0);
				
				if(Cam != null)
				{
					Cam.animation["Take 001"].time = 5.0f;
					Cam.animation["Take 001"].speed = 1.0f;
				}
			}			
		}
		
		// 기본 AnimationClip AnimState_Change
		m_pGarageStarterPointer.ForceChageState(GarageStarter.EnumGarageState.GARAGE_STATE_NORMAL, null);
	}
	
	/// <summary>
	/// Main returns to the overview camera, and the others pick a named child of Part_Camera.
	/// </summary>
	public enum CameraType
	{
		Main = 0,
		Back,
		Front,
		Side,
		Wheel,
	}
	
	/// <summary>
	/// Disables the main camera and deactivates the object holding its AudioListener. It then
	/// deactivates every child under Part_Camera, but only when the main camera object was found.
	/// </summary>
	void ClearCamera()
	{
		if(m_Main_Camera != null)
		{
			Camera cam = m_Main_Camera.camera;
			if(cam != null)
			{
				cam.enabled = false;
				AudioListener listener = m_Main_Camera.GetComponent("AudioListener") as AudioListener;
				if(listener != null)
				{
					listener.gameObject.active = false;
				}
			}
			
			if(m_Part_Camera != null)
			{
				// 카메라들 꺼주기..
				for(int i = 0; i < m_Part_Camera.transform.childCount; i++)
				{
					m_Part_Camera.transform.GetChild(i).gameObject.active = false;
					m_Part_Camera.transform.GetChild(i).camera.enabled = false;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Clears the cameras, then turns one back on. Main restores the main camera and its listener
	/// and resumes the car animation. The other types activate the matching child of Part_Camera
	/// and stop the animation. If the target is missing, every camera stays off.
	/// </summary>
	void SetPartCamera(CameraType eType)
	{ 
		ClearCamera();
		switch (eType)
		{
		case CameraType.Main:
			if(m_Main_Camera != null)
			{
				Camera cam = m_Main_Camera.camera;
				if(cam != null)
				{
					cam.enabled = true;
					AudioListener listener = m_Main_Camera.GetComponent("AudioListener") as AudioListener;
					if(listener != null)
					{
						listener.gameObject.active = true;
					}
					
					PlayCarAnimation();
				}
			}
			break;	
		case CameraType.Back:
			if(m_Part_Camera != null)
			{
				Transform restore = m_Part_Camera.transform.FindChild("Camera_back");
				if(restore != null)
				{
					restore.gameObject.active = true;
					restore.gameObject.camera.enabled = true;
					StopCarAnimation();
				}
			}
			break;
		case CameraType.Front:
			if(m_Part_Camera != null)
			{
				Transform restore = m_Part_Camera.transform.FindChild("Camera_front");
				if(restore != null)
				{
					restore.gameObject.active = true;
					restore.gameObject.camera.enabled = true;
					StopCarAnimation();
				}
			}
			break;	
		case CameraType.Side:
			if(m_Part_Camera != null)
			{
				Transform restore = m_Part_Camera.transform.FindChild("Camera_side");
				if(restore != null)
				{
					restore.gameObject.active = true;
					restore.gameObject.camera.enabled = true;
					StopCarAnimation();
				}
			}
			break;
		case CameraType.Wheel:
			if(m_Part_Camera != null)
			{
				Transform restore = m_Part_Camera.transform.FindChild("Camera_wheel");
				if(restore != null)
				{
					restore.gameObject.active = true;
					restore.gameObject.camera.enabled = true;
					StopCarAnimation();
				}
			}
			break;
		}
	}	
    //--------------------- GUI 그리기 함수 - 끝

    //--------------------- 차량 튜닝 창 행동 함수 - 시작
	void DrawTuningStatus(int windowID)
	{
		// Window callback passed to GUI.Window. It draws ten slot frames with captions and an icon
		// wherever the icon index is not -1. The close button hides the window through
		// SetDrawStatus(false).
		GUI.DrawTexture(m_retStatusBase, m_texStatusBase);
		
		GUI.BeginGroup(m_retStatusBase);
		
		GUI.Label(m_retStatusPower, "Power Up", m_StyleColorText);
		GUI.Label(m_retStatusDress, "Dress Up", m_StyleColorText);
		
		for (int i=0; i<m_retStatusPowerItem.Length; i++)
		{
			GUI.DrawTexture(m_retStatusPowerItem[i], m_StylePaintButton.normal.background);
			GUI.Label(m_retStatusPowerItemName[i], m_strSideMenuPower[i], m_StyleNormalText);
			if (m_iStatusPowerIconIndex[i] != -1)
			{
				GUI.DrawTexture(m_retStatusPowerItem[i], (Texture2D)m_ObjPowerIcon[m_iStatusPowerIconIndex[i]]);
			}
			
			GUI.DrawTexture(m_retStatusDressItem[i], m_StylePaintButton.normal.background);
			GUI.Label(m_retStatusDressItemName[i], m_strSideMenuDress[i], m_StyleNormalText);
			if (m_iStatusDressIconIndex[i] != -1)
			{
				GUI.DrawTexture(m_retStatusDressItem[i], (Texture2D)m_ObjDressUpIcon[m_iStatusDressIconIndex[i]]);
			}
		}

		if(GUI.Button(m_retStatusExit, string.Empty, m_StyleExitButton))
		{
			SoundGUI.PlayEffect("ButtonClick");
			SetDrawStatus(false);	
		}
				
		GUI.EndGroup();
	}
	
	// 판매 관련
	private void SellItemMessage(uint uiItemID)
	{
		// 판매창을 열고 Slide 을 못하도록 제어자를 True;
		m_bOpenSellItemBox = true;
		
		// 판매창에서 사용할 정보를 초기화
		m_bSellItem = false;
		// Builds the confirmation text for the pressed item and always opens the message box, even
		// when the sale is refused. m_bSellItem and m_uiSellItemID decide whether OK sells
		// anything, and m_bOpenSellItemBox blocks slides and item clicks until the box closes.
		m_uiSellItemID = 0;
		
		string strMsgSell = string.Empty;
		
		switch(m_eMenu)
		{
			case MENUTYPE.MENU_CARS:
			{
				// 판매할 차량의 index를 얻고
				ushort index = DataMng.GetItemMng().FindCarIndex(uiItemID);
				
				// A car cannot be sold while it is the default car, while parts are fitted, or
				// while parts that fit it exist. Only an IT_CAR index moves on to pricing.
				if(index != 0)
				{
					ItemMng.ITEMTYPE type = DataMng.GetItemMng().GetItemType(index);
					if(type == ItemMng.ITEMTYPE.IT_CAR)
					{
						// 현재 내 차량이라면...
						if(DataMng.GetMyHavingCarList().GetDefaultCarID() == uiItemID)
						{
							strMsgSell = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_0");
							m_bSellItem = false;
						}
						else
						{
							GS_ST.EfCarInfo info = DataMng.GetMyHavingCarList().GetDataByIndex(uiItemID) as GS_ST.EfCarInfo;
							if(info != null)
							{
								// 차에 달려있다면 판매 안해줌.
								if(CheckUseItem(info) == true || CheckOwnPartItem(index) == true)
								{
									strMsgSell = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_1");
									m_bSellItem = false;
									m_uiSellItemID = 0;
								}
								else
								{
									ItemMng.ItemData pItem = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiCarItemID));
									if(pItem != null)
									{
										// 판매 가능한 경우
										if(pItem.SellType == 0)
										{
											// 내구성이 없다면
											if(pItem.IsConsume == 0)
											{
												// The displayed price is 40% of the fourth price
												// entry, truncated, so a price of 1250 shows 500.
												// Any other price-array length shows 0.
												string strSell = "0";
					
												// 파츠 가격이 4개의 배열로 구성되어 있다면 기본 가격(GP - [3])을 기준으로 산출
												if(pItem.Price.Length == 4)
												{
													int iPrice = pItem.Price[3];
													if(iPrice != 0)
														strSell = ((int)(iPrice * 0.4f)).ToString();
													else
														strSell = "0";
												}
					
												// The car message also appends the
												// GUI_GARAGE_SELL_MSG_2 line, which the item branch
												// does not.
												strMsgSell = string.Format(DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_5"), pItem.VisualName, strSell) + " \n" + DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_2");
											}
											// 내구성이 있다면
											else
											{
												strMsgSell = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_4") + " \n" + DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_2");
											}
										}
										else
										{
											strMsgSell = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_4") + " \n" + DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_2");
										}
										
										m_bSellItem = true;
										// For a car, the ID queued for sale is uiCarItemID from
										// the car info, not the ID that was passed in.
										m_uiSellItemID = info.uiCarItemID;
									}
								}
							}
						}
					}
				}
			}
			break;
				
			// Every non-car menu looks the ID up in the owned-item list. An item equipped on any
			// car is refused.
			default:
			{
				GS_ST.EfNormalItemInfo info = DataMng.GetMyHavingItemList().GetDataByIndex(uiItemID) as GS_ST.EfNormalItemInfo;
				if(info != null)
				{
					ItemMng.ItemData pItem = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiItemID));
					if(pItem != null)
					{
						// 현재 차에 등록된 녀석
						if(DataMng.GetItemMng().FindHowEquipedCar(info.uiItemID) != 0)
						{
							strMsgSell = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_3");
							m_bSellItem = false;
							m_uiSellItemID = 0;
						}
						else
						{
							// 판매 가능한 경우
							if(pItem.SellType == 0)
							{
								// 내구성이 없다면
								if(info.iEndDay == 0)
								{
									// Only a permanent (iEndDay 0), non-consumable item shows a
									// price. Every other case shows GUI_GARAGE_SELL_MSG_4 but is
									// still marked sellable.
									if(pItem.IsConsume == 0)
									{
										string strSell = "0";
				
										// 파츠 가격이 4개의 배열로 구성되어 있다면 기본 가격(GP - [3])을 기준으로 산출
										if(pItem.Price.Length == 4)
										{
											int iPrice = pItem.Price[3];
											if(iPrice != 0)
												strSell = ((int)(iPrice * 0.4f)).ToString();
											else
												strSell = "0";
										}
				
				                        strMsgSell = string.Format(DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_5"), pItem.VisualName, strSell);
									}
									// 내구성이 있다면
									else
									{
										strMsgSell = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_4");
									}
								}
								else
								{
									strMsgSell = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_4");
								}
							}
							else
							{
								strMsgSell = DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_4");
							}
							
							m_bSellItem = true;
							m_uiSellItemID = uiItemID;
						}
					}
				}
			}
			break;
		}
		
		// 확인 창 보여줌
		MngGUI.MessageBox(strMsgSell, m_SellItem, m_SellItemCancel);
	}
	
	// User가 판매를 승인했을 때 판매 프로시저 실행
	private void SellItem()
	{
		// 판매 가능한 경우
		if(m_bSellItem == true)
		{
			// 판매할 아이템이 지정된 상태라면
			if(m_uiSellItemID != 0)
			{
				// OK callback. It sends the sell request only when a sale was armed with a
				// non-zero ID, then clears the flags so sliding and item clicks work again.
				DataMng.GetGarageMng().AskForSellItem(m_uiSellItemID);
			}
		}
		
		// 판매에 사용된 flag 초기화
		m_bSellItem = false;
		m_bOpenSellItemBox = false;
	}
	
	// User가 판매를 거부했을 때 플래그 클리어
	private void SellItemCansel()
	{
		// Cancel callback. It drops the armed sale and unblocks sliding and item clicks without a
		// request.
		m_bSellItem = false;
		m_bOpenSellItemBox = false;
	}
	
	// 차량 튜닝 상태창 열게끔 세팅
	private void SetDrawStatus(bool bDraw)
	{
		// Both opening and closing reset all ten icon slots and then refill them from the current
		// car's info, so the window shows the car as it was when opened.
		m_bDrawTuningStatus = bDraw;
		
		for (int i=0; i<5; i++)
		{
			m_iStatusPowerIconIndex[i] = -1;
			m_iStatusDressIconIndex[i] = -1;
		}
		
		// 하나하나 체크해서 아이콘 인덱스에 집어넣어줘야함
		GS_ST.EfCarInfo info = (GS_ST.EfCarInfo)DataMng.GetItemMng().GetMyHavingCarList().GetDataByIndex(DataMng.m_UserInfo.uiCarID);
		if(info.uiTuneUp1 != 0)
		{
			// Tune-up fields map to slots in a fixed order: 1 to Body, 2 to Brake, 3 to Booster, 4
			// to Engine and 5 to Steering.
			m_iStatusPowerIconIndex[(int)POWERUPMENUTYPE.POWERUP_BODY] = GetPowerIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiTuneUp1)).IconName);
		}
		if(info.uiTuneUp2 != 0)
		{
			m_iStatusPowerIconIndex[(int)POWERUPMENUTYPE.POWERUP_BRAKE] = GetPowerIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiTuneUp2)).IconName);
		}
		if(info.uiTuneUp3 != 0)
		{
			m_iStatusPowerIconIndex[(int)POWERUPMENUTYPE.POWERUP_BOOSTER] = GetPowerIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiTuneUp3)).IconName);
		}
		if(info.uiTuneUp4 != 0)
		{
			m_iStatusPowerIconIndex[(int)POWERUPMENUTYPE.POWERUP_ENGINE] = GetPowerIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiTuneUp4)).IconName);
		}
		if(info.uiTuneUp5 != 0)
		{
			m_iStatusPowerIconIndex[(int)POWERUPMENUTYPE.POWERUP_STEERING] = GetPowerIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiTuneUp5)).IconName);
		}
		
		if(info.uiFrontBumper != 0)
		{
			// Dress fields map by name to their DRESSUPMENUTYPE slots: front, rear, side, wing and
			// wheel.
			m_iStatusDressIconIndex[(int)DRESSUPMENUTYPE.DRESSUP_FRONT] = GetDressUpIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiFrontBumper)).IconName);
		}
		if(info.uiRearBumper != 0)
		{
			m_iStatusDressIconIndex[(int)DRESSUPMENUTYPE.DRESSUP_REAR] = GetDressUpIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiRearBumper)).IconName);
		}
		if(info.uiSideSkirt != 0)
		{
			m_iStatusDressIconIndex[(int)DRESSUPMENUTYPE.DRESSUP_SIDE] = GetDressUpIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiSideSkirt)).IconName);
		}
		if(info.uiWing != 0)
		{
			m_iStatusDressIconIndex[(int)DRESSUPMENUTYPE.DRESSUP_WING] = GetDressUpIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiWing)).IconName);
		}
		if(info.uiWheel != 0)
		{
			m_iStatusDressIconIndex[(int)DRESSUPMENUTYPE.DRESSUP_WHEEL] = GetDressUpIndex(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(info.uiWheel)).IconName);
		}
	}

	// 차량에 아이템 달려있는지 체크하는 함수
	private bool CheckUseItem(GS_ST.EfCarInfo info)
	{
		// True as soon as any dress field or any of the six tune-up fields holds a non-zero ID.
		// The wheel counts only when it differs from the model's default wheel, found by turning
		// the car index into EnumCarGameObjectType.
		Debug.Log("Front : " + info.uiFrontBumper);
		Debug.Log("Wheel : " + info.uiWheel);
		if(info.uiFrontBumper != 0)
		{
			return true;
		}
		if(info.uiRearBumper != 0)
		{
			return true;
		}
		if(info.uiSideSkirt != 0)
		{
			return true;
		}
		if(info.uiWing != 0)
		{
			return true;
		}
		if(info.uiTuneUp1 != 0)
		{
			return true;
		}
		if(info.uiTuneUp2 != 0)
		{
			return true;
		}
		if(info.uiTuneUp3 != 0)
		{
			return true;
		}
		if(info.uiTuneUp4 != 0)
		{
			return true;
		}
		if(info.uiTuneUp5 != 0)
		{
			return true;
		}
		if(info.uiTuneUp6 != 0)
		{
			return true;
		}
		
		ushort index = DataMng.GetItemMng().FindCarIndex(info.uiCarID);
		EnumCarGameObjectType carIndex = (EnumCarGameObjectType)index;
		uint DefaultWheel = BoResourceManager.GetDefaultWheelIndex(carIndex);
		
		Debug.Log("Default : " + DefaultWheel);
		
		if(info.uiWheel != 0 && info.uiWheel != DefaultWheel)
		{
			Debug.Log("...............");
			return true;
		}
		
		return false;
	}
	
	// 차량 소유 부품 있는지 체크하는 함수
	private bool CheckOwnPartItem(ushort CarIndex)
	{
		// True as soon as any IT_CAR_PART item passes IsCanUseItemToCar for this car index. A
		// missing item manager also returns true, which blocks the sale.
		ItemMng mng = DataMng.GetItemMng();
		
		if(mng == null)
		{
			Debug.Log("ItemMng - Null ");
			return true;
		}
			
		uint[] itemIndex = mng.FindItemIDListByType(ItemMng.ITEMTYPE.IT_CAR_PART);
		for(int i = 0; i < itemIndex.Length; i++)
		{
			if(mng.IsCanUseItemToCar(itemIndex[i], CarIndex) == true)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// From the top menu it stops every effect and loads the Home scene. From any other menu it
	/// goes back to MENU_NONE, restores the main camera if DressUP had switched to a part camera,
	/// hides the stats panel and, on Android, turns ads back on.
	/// </summary>
	void BackButton()
	{
		if(m_eMenu == MENUTYPE.MENU_NONE)
        {
        	SoundGUI.StopAllEffect();
			SoundGUI.PlayEffect("ButtonClick_Back");
			MoveSceneMng.MoveScene(ESceneID.EScene_Home);
        }
        else
        {
			SoundGUI.PlayEffect("ButtonClick_Back");
			
			if(m_eMenu == MENUTYPE.MENU_DRESSUP)
			{
				SetPartCamera(GarageGUI.CameraType.Main);
			}
		
			m_eMenu = MENUTYPE.MENU_NONE;
			if (m_pCarAblility != null)
				m_pCarAblility.SetDrawCarAblility(false);
			
			if(Application.platform == RuntimePlatform.Android)
			{
				ClientMain.EnableAds();
			}
        }
	}
    //--------------------- 차량 튜닝 창 행동 함수 - 끝
}
