/*
 * Draws and drives a multiplayer lobby screen with Unity's immediate-mode GUI. A room list page
 * and a create-room page share one panel, which slides off the bottom and back up when the page
 * changes. Start loads asset bundles and textures, lays out the rectangles and preselects
 * defaults, and only then lets OnGUI draw. OnGUI reads mouse events to drag the room list or the
 * three create-room columns, while Update animates the panel and a quick-join side menu frame by
 * frame. Room data comes from the wait scene's RoomMng, whose refresh flag OnGUI polls, and button
 * presses send join, quick-join or create requests through RoomMng.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitGUI : MonoBehaviour
{
	/// <summary>
	/// Screen width the layout was last computed for. It starts at 0, so the first OnGUI call
	/// always builds the screen-dependent rectangles, and later calls rebuild them only when the
	/// width changes.
	/// </summary>
	private int		m_CurHorizontalRes;
	/// <summary>
	/// Set at the end of Start. OnGUI draws nothing until then, because Start is a coroutine and
	/// frames keep running while bundles load.
	/// </summary>
	private bool	m_bLoadDone = false;
	private bool	m_bDraw = true;

	// 씬에서 사용되는 전체화면크기
	public Rect m_retSceneName;
	/// <summary>
	/// Panel holding both pages. Its x and y come from ReSetGUIPosition or InitGUIPostion, and
	/// Update moves its y between m_fUpPosY and m_fDownPosY to slide the panel.
	/// </summary>
	public Rect m_retBasePlaneGroup;

	// 기본그룹
	public Rect m_retBase;
	public Rect m_retBackButton;
	public Rect m_retRefreshButton;

	// 전체방 그룹
	public Rect m_retViewGroup;				// 리스트 전체윈도우
	public Rect m_retCreatViewGroup;		// 방만드는 전체윈도우
	public Rect m_retNameBase;
	public Rect m_retNameMode;
	public Rect m_retNameMap;
	public Rect m_retNamePlayer;
	public Rect m_retNamePing;
	
	// 방 그룹
	public Rect m_retRoomListGroup;			// 레이블 전체 그룹
	/// <summary>
	/// Row rectangle reused for every room. DrawRoomInfoButton rewrites its y to i * 70 before each
	/// row, so rows are 64 tall with a 6 pixel gap.
	/// </summary>
	public Rect m_retRoomGroup;				// 방이하나
	public Rect m_retRoomButton;
	public Rect m_retRoomModeName;
	public Rect m_retRoomMapName;
	public Rect m_retRoomPlayerCount;
	/// <summary>
	/// Its width is overwritten per row with the room's PingSize, so the group clips the 64-wide
	/// ping icon down to a partial bar.
	/// </summary>
	public Rect m_retRoomPingGroup;
	public Rect m_retRoomPing;
	public Rect m_retCreateButton;
	public Rect m_retQuickButton;

	// 방만들기
	public Rect m_retModeBaseGroup;			// 게임모드 설정 전체화면
	public Rect m_retMapBaseGroup;			// 맵 설정 전체화면
	public Rect m_retPersonBaseGroup;		// 인원 설정 전체화면
	public Rect m_retModeBaseView;			// 게임모드 슬라이드뷰
	public Rect m_retMapBaseView;			// 맵 슬라이드뷰
	public Rect m_retPersonBaseView;		// 인원 슬라이드뷰
	public Rect m_retCreateNameMode;
	public Rect m_retCreateNameMap;
	public Rect m_retCreateNamePlayer;
	public Rect m_retModeBase;				// 게임모드 베이스
	public Rect m_retMapBase;				// 맵 베이스
	public Rect m_retPersonBase;			// 인원수 베이스
	/// <summary>
	/// Highlight rows sit at y 135 inside each column. The chosen label is scrolled to line up with
	/// them, and drag clamping keeps each view covering them.
	/// </summary>
	public Rect m_retModeSelect;			// 게임모드 슬라이드뷰 하이라이트
	public Rect m_retMapSelect;				// 맵 슬라이드뷰 하이라이트
	public Rect m_retPersonSelect;			// 인원수 슬라이드뷰 하이라이트
	public Rect m_retCreateOKButton;		// 방만들기 오케이버튼
	/// <summary>
	/// Per-label rectangles in 64 pixel rows, one for each entry of m_strGameMode, m_iPersonList
	/// and m_iPersonListTeam, filled in Start.
	/// </summary>
	private Rect[] m_retGameModeLable	= null;
	private Rect[] m_retPersonLable		= null;
	private Rect[] m_retPersonTeamLable = null;
	public Rect m_retTrackName;

	// 사이드 메뉴
	private Rect	m_retSideMenuGroup;
	/// <summary>
	/// Five quick-join buttons. DrawQuickMenu labels button i with m_strGameMode[i], so this count
	/// must stay within that array's length.
	/// </summary>
	private Rect[] m_retSideButton		= null;

	// Textures
	private Texture2D		m_texMultiPlay	= null;
	private Texture2D		m_texBase		= null;
	private Texture2D		m_texNameBase	= null;
	private Texture2D		m_texNameMode	= null;
	private Texture2D		m_texNameMap	= null;
	private Texture2D		m_texNamePlayer	= null;
	private Texture2D		m_texNamePing	= null;
	private Texture2D		m_texPing		= null;
	private Texture2D		m_texModeBase	= null;
	private Texture2D		m_texMapBase	= null;
	private Texture2D		m_texPersonBase	= null;
	private Texture2D		m_texModeSelect	= null;
	private Texture2D		m_texMapSelect	= null;
	private Texture2D		m_texPersonSelect= null;
	private Texture2D		m_texTrackStarIcon = null;

	// Style
	private GUIStyle		m_StyleNormalText	= null;
	private GUIStyle		m_StyleColorText	= null;
	private GUIStyle		m_StyleListBase		= null;
	private GUIStyle		m_StyleBackButton	= null;
	private GUIStyle		m_StyleButton		= null;
	private GUIStyle		m_StyleRefresh		= null;

	/// <summary>
	/// Rest y and off-screen y of the panel, set with the layout. MOVEDOWN runs until y reaches
	/// m_fDownPosY, and MOVEUP runs until y reaches m_fUpPosY.
	/// </summary>
	private float		m_fUpPosY = 0.0f;
	private float		m_fDownPosY = 0.0f;
	/// <summary>
	/// Accumulates Time.deltaTime, and the panel steps m_fSpeed pixels only after more than 0.01
	/// seconds, so there is at most one step per Update.
	/// </summary>
	private float		m_fPlaneTime = 0.0f;
	private float		m_fSpeed = 20.0f;

	/// <summary>
	/// NONE and UP are resting states, and MOVEDOWN and MOVEUP animate in Update. DOWN is
	/// momentary: SetPlaneMove swaps the page and turns it straight into MOVEUP.
	/// </summary>
	public enum PLANEMOVETYPE
	{
		NONE = 0,
		UP,
		DOWN,
		MOVEDOWN,
		MOVEUP,
	}

	public enum PageType
	{
		RoomList = 0,
		CreateRoom,
	}

	private PageType			m_ePageType = PageType.RoomList;	// 현재 화면보여줄 페이지 체크
	private PageType			m_eTempPageType = PageType.RoomList;// 바꾸려할 페이지를 임시 기록
	private PLANEMOVETYPE		m_eMoveType	= PLANEMOVETYPE.NONE;	// 화면 움직이는 타입

	/// <summary>
	/// Rooms currently shown after the btWaitCheck filter in RefreshRoomList, or null when none
	/// pass. Entry i matches m_UIRoomInfo[i].
	/// </summary>
	private GS_ST.GC_ROOMLIST[] m_RoomList = null;

	// 방정보 내용
	private int	m_iTotalRoomCount;
	/// <summary>
	/// Display strings and ping bar width per room, built alongside m_RoomList in RefreshRoomList.
	/// The two arrays are allocated together with the same length.
	/// </summary>
	private UIRoomInfo[]		m_UIRoomInfo = null;
	public struct UIRoomInfo
	{
		public string GameMode;
		public string TrackName;
		public string PlayerCount;
		public float PingSize;
	}

	// 방정보슬라이더
	private RoomListSliderType m_eRoomListSlider;	// 방슬라이더타입
	public enum RoomListSliderType
	{
		None = 0,
		RoomList,
	}
	/// <summary>
	/// Last Input.mousePosition.y seen while dragging the list. SetRoomSlider applies the
	/// difference from it and then replaces it.
	/// </summary>
	private float m_fRoomListStartPos;				// 슬라이드시작위치

	// 방만들기 안에 내용
	private string[]  m_strGameMode = { "Extreme T", "Boost T", "Extreme", "Boost", "Co-op" };
	/// <summary>
	/// Player counts offered for individual and team modes. The chosen entry is sent as the room
	/// size.
	/// </summary>
	private int[]	  m_iPersonList= { 1, 2, 3, 4 };
	private	int[]	  m_iPersonListTeam= { 2, 4 };

	private CreateSliderType m_eCreateSlider;		// 슬라이더 타입
	public enum CreateSliderType
	{
		None = 0,
		ModeDown,
		MapDown,
		PersonDown,
	}

	/// <summary>
	/// Shared by the three create-room columns. During a drag only the column named by
	/// m_eCreateSlider uses it.
	/// </summary>
	private float m_fSliderStartPos;				// 슬라이드시작위치
	private float m_fModeSliderHeight;				// 슬라이드뷰사이즈
	private float m_fMapSliderHeight;				// 슬라이드뷰사이즈
	private float m_fPersonSliderHeight;			// 슬라이드뷰사이즈
	private float m_fPersonSliderTeamHeight;		// 슬라이드뷰사이즈

	/// <summary>
	/// Indices into m_strGameMode, m_SliderTrackList, m_iPersonList and m_iPersonListTeam. The two
	/// person indices are kept apart, so switching mode kind restores each list's own choice.
	/// </summary>
	private int	m_iModeIndex;						// 선택된 모드의 인덱스
	private int	m_iMapIndex;						// 선택된 맵의 인덱스
	private int	m_iPersonIndex;						// 선택된 사람수의 인덱스
	private int	m_iPersonIndexTeam;					// 선택된 사람수의 인덱스
	private bool	m_bTeamMode;					// 팀모드 체크

	/// <summary>
	/// Tracks from DataMng, filled only when NetMng reports a connection.
	/// </summary>
	private TrackInfo[]	m_Tracklist = null;
	/// <summary>
	/// One row of the map column. TrackIndex 0 marks the Random row, and Difficult is the number of
	/// star icons drawn after the name.
	/// </summary>
	public struct SliderTrackList
	{
		public Rect LabelPos;
		public string TrackName;
		public uint TrackIndex;
		public int Difficult;
	}
	private SliderTrackList[] m_SliderTrackList = null;

	// 왼쪽에서 나오는 사이드 메뉴
	private bool m_bSideMenu;						// 사이드메뉴 보여줄지 체크
	/// <summary>
	/// m_bSideMenu keeps the menu drawn and other input disabled until the slide-out finishes.
	/// m_bSideMenuOpen only picks the slide direction.
	/// </summary>
	private bool m_bSideMenuOpen;					// 사이드메뉴 들어가고 나오는 체크
	private float m_fSideMenuTime;					// 사이드메뉴 나가는 타임

	/// <summary>
	/// Waits for GUIResourcesLoad to finish before building the layout and setting m_bLoadDone, so
	/// OnGUI never draws with unloaded textures.
	/// </summary>
	private IEnumerator Start()
	{
		// Resources Load finish
		yield return StartCoroutine(GUIResourcesLoad());


		// 전체 방 그룹
		m_retBase = new Rect( 50, 0, 1024, 512 );	// 배경
		m_retBackButton = new Rect( 0, 0, 128, 64 );

		m_retViewGroup = new Rect( 80, 94, 790, 320 );		// 방들있는 전체 화면
		m_retCreatViewGroup = new Rect( 80, 30, 790, 390 );	// 방만들기 윈도우

		m_retNameBase = new Rect( 88, 30, 1024, 64 );		// 타이틀들
		m_retNameMode = new Rect( 142, 46, 128, 32 );		// 타이틀들
		m_retNameMap = new Rect( 418, 46, 128, 32 );		// 타이틀들
		m_retNamePlayer = new Rect( 601, 46, 256, 32 );		// 타이틀들
		m_retNamePing = new Rect( 758, 46, 128, 32 );		// 타이틀들

		// 방 하나에 대한 정보 :70은 라벨과 라벨과의 사이간격
		m_retRoomListGroup = new Rect(8, 0, 775, 64);	// 기본 라벨 전체화면
		m_retRoomGroup = new Rect(0, 0, 775, 64);	// 기본 라벨
		m_retRoomButton = new Rect(0, 0, 1024, 64);
		m_retRoomModeName = new Rect(0, 0, 212, 64);
		m_retRoomMapName = new Rect(212, 0, 306, 64);
		m_retRoomPlayerCount = new Rect(517, 0, 129, 64);
		m_retRoomPingGroup = new Rect(675, 15, 64, 32);
		m_retRoomPing = new Rect(0, 0, 64, 32);
		m_retCreateButton = new Rect( 149, 420, 256, 64 );
		m_retQuickButton = new Rect( 545, 420, 256, 64 );

		// 방만들기
		m_retModeBaseGroup = new Rect( 8, 45, 226, 337 );
		m_retMapBaseGroup = new Rect( 245, 45, 438, 337 );
		m_retPersonBaseGroup = new Rect( 700, 45, 86, 337 );

		m_retGameModeLable = new Rect[m_strGameMode.Length];
		for( int i = 0; i < m_strGameMode.Length; ++i )
		{
			m_retGameModeLable[i] = new Rect( 0, i * 64, 225, 64 );
			// Each pass overwrites the height, leaving it at the bottom of the last row. Five
			// modes give 4 * 64 + 64 = 320.
			m_fModeSliderHeight = (i * 64) + 64;
		}
		m_retModeBaseView = new Rect( 0, 0, 256, m_fModeSliderHeight );

		// 방만들기 맵세팅
		if( NetMng.IsConnected() )
		{
			m_Tracklist = DataMng.GetTrackList().GetTrackInfoListByLicense( _LICENSE_.LICENSE_EF5 );
		}

		// One extra slot holds the Random row, inserted at the middle. With 4 tracks the array has
		// 5 slots and 5 / 2 = 2, so tracks 0 and 1 fill slots 0 and 1 and Random takes slot 2.
		// From then on indexPlus shifts tracks 2 and 3 into slots 3 and 4.
		m_SliderTrackList = new SliderTrackList[m_Tracklist.Length + 1];

		int iRandomIndex = 0;
		int indexPlus = 0;
		for( int i = 0; i < m_Tracklist.Length; ++i )
		{
			//랜덤 인덱스 넣어주기 위해서 체크
			if( ( m_SliderTrackList.Length / 2 ) == i )
			{
				m_SliderTrackList[i].LabelPos = new Rect( 0, i * 64, 437, 64 );
				m_SliderTrackList[i].TrackName = "Random";
				m_SliderTrackList[i].TrackIndex = 0;
				m_SliderTrackList[i].Difficult = 0;
				indexPlus = 1;
				// Remembered so Start can preselect the Random row.
				iRandomIndex = i;
			}

			m_SliderTrackList[i+indexPlus].LabelPos = new Rect( 0, (i + indexPlus) * 64, 437, 64 );
			m_SliderTrackList[i+indexPlus].TrackName = m_Tracklist[i].TrackName;
			m_SliderTrackList[i+indexPlus].TrackIndex = m_Tracklist[i].Index;
			m_SliderTrackList[i+indexPlus].Difficult = m_Tracklist[i].Difficult;
			// Like the mode column, the height ends at the bottom of the last filled slot. In the
			// 4-track example slot 4 gives 320.
			m_fMapSliderHeight = ( (i + indexPlus) * 64) + 64;
		}
		m_retMapBaseView = new Rect( 0, 0, 512, m_fMapSliderHeight );

		// 인원수 세팅
		m_retPersonLable = new Rect[m_iPersonList.Length];
		for( int i = 0; i < m_retPersonLable.Length; ++i )
		{
			m_retPersonLable[i] = new Rect( 0, i * 64, 84, 64 );
			m_fPersonSliderHeight = (i * 64) + 64;
		}

		m_retPersonTeamLable = new Rect[m_iPersonListTeam.Length];
		for( int i = 0; i < m_retPersonTeamLable.Length; ++i )
		{
			m_retPersonTeamLable[i] = new Rect( 0, i * 64, 84, 64 );
			m_fPersonSliderTeamHeight = (i * 64) + 64;
		}
		// The view starts sized for the four individual counts (256 pixels). SelectModeIndex swaps
		// in the team height (128) when a team mode is picked.
		m_retPersonBaseView = new Rect( 0, 0, 128, m_fPersonSliderHeight );

		m_retCreateNameMode = new Rect( 148, 36, 128, 32 );		
		m_retCreateNameMap = new Rect( 510, 36, 128, 32 );		
		m_retCreateNamePlayer = new Rect( 750, 36, 256, 32 );		

		m_retModeBase = new Rect( 5, 0, 256, 512 );			// 게임모드 베이스
		m_retMapBase = new Rect( 5, 0, 512, 512 );			// 맵 베이스
		m_retPersonBase = new Rect( 5, 0, 128, 512 );			// 인원수 베이스
		m_retModeSelect = new Rect( 0, 135, 256, 64 );			// 게임모드 슬라이드뷰 하이라이트
		m_retMapSelect = new Rect( 0, 135, 512, 64 );			// 맵 슬라이드뷰 하이라이트
		m_retPersonSelect = new Rect( 0, 135, 128, 64 );		// 인원수 슬라이드뷰 하이라이트
		m_retCreateOKButton = new Rect( 350, 417, 256, 64 );		// 방만들기 오케이버튼
		m_retTrackName = new Rect( 0, 0, 316, 64 );

		// 사이드 버튼
		m_retSideButton		= new Rect[5];
		m_retSideButton[0]	= new Rect( 0, 0, 256, 64 );
		m_retSideButton[1]	= new Rect( 0, 74, 256, 64 );
		m_retSideButton[2]	= new Rect( 0, 148, 256, 64 );
		m_retSideButton[3]	= new Rect( 0, 222, 256, 64 );
		m_retSideButton[4]	= new Rect( 0, 296, 256, 64 );
		// Defaults are mode 3 ("Boost", not a team mode, so the individual person list stays), the
		// Random map row, and person index 3, which is 4 players. Each call also scrolls its
		// column so the choice sits under the highlight.
		SelectModeIndex( 3 );
		SelectMapIndex( iRandomIndex );
		SelectPersonIndex( 3 );

		m_bLoadDone = true;
	}

	private void Awake()
	{
	}

	/// <summary>
	/// Advances two frame-based slides: the panel during a page change, and the side menu.
	/// </summary>
	private void Update()
	{
		// 방만들기 판넬 움직일때
		if( m_eMoveType != PLANEMOVETYPE.NONE )
		{
			if( m_eMoveType == PLANEMOVETYPE.MOVEDOWN )
			{
				m_fPlaneTime += Time.deltaTime;
				if( m_fPlaneTime > 0.01f )
				{
					// Moves 20 pixels per step. Once y passes m_fDownPosY, DOWN snaps it exactly,
					// swaps the page and starts MOVEUP.
					m_retBasePlaneGroup.y += m_fSpeed;
					m_fPlaneTime = 0f;

					if( m_retBasePlaneGroup.y >= m_fDownPosY )
					{
						SetPlaneMove( PLANEMOVETYPE.DOWN );
					}
				}
			}
			else if( m_eMoveType == PLANEMOVETYPE.MOVEUP )
			{
				m_fPlaneTime += Time.deltaTime;
				if( m_fPlaneTime > 0.01f )
				{
					m_retBasePlaneGroup.y -= m_fSpeed;
					m_fPlaneTime = 0f;

					// UP snaps y to the rest position. m_eMoveType stays UP, so this block then
					// does nothing until a new move starts.
					if( m_retBasePlaneGroup.y <= m_fUpPosY )
					{
						SetPlaneMove( PLANEMOVETYPE.UP );
					}
				}
			}
		}

		// 사이드 버튼
		if( m_bSideMenu )
		{
			if( m_bSideMenuOpen )	// 들어오기
			{
				// Slides in from x = -256 by 20 per step. After 13 steps x is 4, and the next
				// frame clamps it to 0.
				if( m_retSideMenuGroup.x < 0 )
				{
					m_fSideMenuTime += Time.deltaTime;
					if( m_fSideMenuTime > 0.01f )
					{
						m_retSideMenuGroup.x += 20.0f;
						m_fSideMenuTime = 0.0f;
					}
				}
				else
				{
					m_retSideMenuGroup.x = 0;
				}
			}
			else	// 나가기 
			{
				// Once the menu is fully out, m_bSideMenu is cleared, which stops drawing the menu
				// and re-enables the page in OnGUI.
				if( m_retSideMenuGroup.x > (-m_retSideMenuGroup.width) )
				{
					m_fSideMenuTime += Time.deltaTime;
					if( m_fSideMenuTime > 0.01f )
					{
						m_retSideMenuGroup.x -= 20.0f;
						m_fSideMenuTime = 0.0f;
					}
				}
				else
				{
					m_retSideMenuGroup.x = -m_retSideMenuGroup.width;
					m_bSideMenu = false;
				}
			}
		}
	}

	/// <summary>
	/// Runs once per GUI event, so the mouse handling here sees mouseDown, mouseDrag and mouseUp as
	/// separate calls.
	/// </summary>
	private void OnGUI()
	{
		if (!m_bLoadDone) return;

		if( m_bDraw )
		{
			// 비율에 맞지 않을때만 해상도 변경시 재설정
			if( MngGUI.GUIRatio() )
			{
				ReSetGUIPosition();
			}
			else
			{
				InitGUIPostion();
			}

			// 사이드 버튼 누른 상태에서 다른 버튼 누를수 없게 처리
			if( m_bSideMenu )
			{
				// Set before the page is drawn, so every page control and the back button ignore
				// input while the side menu shows. It is re-enabled before DrawQuickMenu, so the
				// menu's own buttons still work.
				GUI.enabled = false;
			}

			GUI.DrawTexture( m_retSceneName, m_texMultiPlay );

			switch( m_ePageType )
			{
			case PageType.RoomList:
				// 리스트 슬라이드
				if( Event.current.type == EventType.mouseDown )
				{
					m_eRoomListSlider = RoomListSliderType.RoomList;
					m_fRoomListStartPos = Input.mousePosition.y;
				}
				else if( Event.current.type == EventType.mouseDrag )
				{
					SetRoomSlider();
				}
				else if( Event.current.type == EventType.mouseUp )
				{
					m_eRoomListSlider = RoomListSliderType.None;
				}
				DrawRoomList();
				break;
			case PageType.CreateRoom:
				DrawCreateRoom();
				break;
			}

			if( GUI.Button( m_retBackButton, string.Empty, m_StyleBackButton ) )
			{
				BackButton();
			}

			// 사이드샤 보여줄때는 다른 버튼 누르는게 안되게 처리
			GUI.enabled = true;

			// 빠른 참여 사이드 버튼
			if( m_bSideMenu )
			{
				DrawQuickMenu();
			}
		}
	}

	/// <summary>
	/// Draws the room list page inside the sliding panel. Create starts the panel slide, which
	/// swaps to the create page once the panel is fully down.
	/// </summary>
	private void DrawRoomList()
	{
		if( GUI.Button( m_retRefreshButton, string.Empty, m_StyleRefresh ) )
		{
			AskForRoomList( _Channel_.CHANNEL_EF5 );
			SoundGUI.PlayEffect( "ButtonClick" );
		}

		GUI.BeginGroup( m_retBasePlaneGroup );	// 기본판 그룹 시작
		GUI.DrawTexture( m_retBase, m_texBase );
		GUI.DrawTexture( m_retNameBase, m_texNameBase );
		GUI.DrawTexture( m_retNameMode, m_texNameMode );
		GUI.DrawTexture( m_retNameMap, m_texNameMap );
		GUI.DrawTexture( m_retNamePlayer, m_texNamePlayer );
		GUI.DrawTexture( m_retNamePing, m_texNamePing );

		GUI.BeginGroup( m_retViewGroup );	// 전체방 그룹 시작
		DrawRoomInfoButton();
		GUI.EndGroup();	// 전체방 그룹 끝

		if( GUI.Button( m_retCreateButton, "Create", m_StyleButton ) )
		{
			// The page is only recorded here. SetPlaneMove(DOWN) applies it once the panel is off
			// screen.
			SetTempChangePage( PageType.CreateRoom );
			SetPlaneMove( PLANEMOVETYPE.MOVEDOWN );
			
			SoundGUI.PlayEffect( "ButtonClick" );
		}

		if( GUI.Button( m_retQuickButton, "Quick Join", m_StyleButton ) )
		{
			SetDrawQuickMenu( true );

			SoundGUI.PlayEffect( "ButtonClick" );
		}

		GUI.EndGroup();	// 기본판 그룹 끝
	}

	/// <summary>
	/// Polls the wait scene's RoomMng on each call and rebuilds the cached rows when it reports new
	/// data. Clearing the flag afterwards makes the rebuild happen once per update.
	/// </summary>
	private void DrawRoomInfoButton()
	{
		if( GameObject.Find( "ClientMain" ) != null )
		{
			SceneWait wait = ClientMain.GetScene(ESceneID.EScene_Wait) as SceneWait;
			if( wait.GetRoomMng().IsRefresh() )
			{
				RefreshRoomList();
				wait.GetRoomMng().SetRefresh( false );
			}
		}

		GUI.BeginGroup( m_retRoomListGroup );	// 방 슬라이드 전체 화면 시작

		// m_RoomList and m_UIRoomInfo are allocated together in RefreshRoomList, so the same i
		// indexes both.
		if( m_RoomList != null )
		{
			// 방 리스트가 있을경우 버튼 처리
			for( int i = 0; i < m_RoomList.Length; ++i )
			{
				m_retRoomGroup.y = i * 70;
				GUI.BeginGroup( m_retRoomGroup );	// 방 하나에 대한 화면 시작

				// The row-wide button is drawn first so the labels sit on top of it. Clicking asks
				// to join by the room's iNumber, with an empty second argument.
				if( GUI.Button( m_retRoomButton, string.Empty, m_StyleListBase ) )
				{
					RoomMng.AskForJoinRoom( m_RoomList[i].iNumber, string.Empty );
					SoundGUI.PlayEffect( "ButtonClick" );
				}
				// 게임모드
				GUI.Label( m_retRoomModeName, m_UIRoomInfo[i].GameMode, m_StyleNormalText );
				// 맵이름
				GUI.Label( m_retRoomMapName, m_UIRoomInfo[i].TrackName, m_StyleColorText );
				// 인원수
				GUI.Label( m_retRoomPlayerCount, m_UIRoomInfo[i].PlayerCount, m_StyleNormalText );

				m_retRoomPingGroup.width = m_UIRoomInfo[i].PingSize;
				GUI.BeginGroup( m_retRoomPingGroup );
				GUI.DrawTexture( m_retRoomPing, m_texPing );
				GUI.EndGroup();

				GUI.EndGroup();	// 방 하나에 대한 화면 끝
			}
		}

		GUI.EndGroup();	// 방 슬라이드 전체 화면 끝
	}

	/// <summary>
	/// Button i sends the quick-join request for the mode shown in m_strGameMode[i]. Buttons 0 and
	/// 1 are team extreme and booster, 2 and 3 are individual, and 4 is co-op with MODE_EXTREAM.
	/// Any press also starts the slide-out.
	/// </summary>
	private void DrawQuickMenu()
	{
		GUI.BeginGroup( m_retSideMenuGroup );
		for( int i = 0; i < m_retSideButton.Length; ++i )
		{
			if( GUI.Button( m_retSideButton[i], m_strGameMode[i], m_StyleButton ) )
			{
				switch( i )
				{
				case 0:
					RoomMng.AskForQuickJoin( _GameType_.GAMETYPE_MULTI, _GameMode_.MODE_EXTREAM, _MatchType_.MATCH_TEAM );
					break;
				case 1:
					RoomMng.AskForQuickJoin( _GameType_.GAMETYPE_MULTI, _GameMode_.MODE_BOOSTER, _MatchType_.MATCH_TEAM );
					break;
				case 2:
					RoomMng.AskForQuickJoin( _GameType_.GAMETYPE_MULTI, _GameMode_.MODE_EXTREAM, _MatchType_.MATCH_INDIVIDUAL );
					break;
				case 3:
					RoomMng.AskForQuickJoin( _GameType_.GAMETYPE_MULTI, _GameMode_.MODE_BOOSTER, _MatchType_.MATCH_INDIVIDUAL );
					break;
				case 4:
					RoomMng.AskForQuickJoin( _GameType_.GAMETYPE_MULTI, _GameMode_.MODE_EXTREAM, _MatchType_.MATCH_COOP );
					break;
				}
				SetDrawQuickMenu( false );
				SoundGUI.PlayEffect( "ButtonClick" );
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Opening sets both flags so Update slides the menu in. Closing clears only m_bSideMenuOpen
	/// and leaves m_bSideMenu on until Update finishes the slide-out.
	/// </summary>
	private void SetDrawQuickMenu( bool bDraw )
	{
		if( bDraw )	// 들어오기
		{
			m_bSideMenu = bDraw;
			m_bSideMenuOpen = bDraw;
		}
		else		// 나가기
		{
			m_bSideMenuOpen = bDraw;
		}
	}

	/// <summary>
	/// Draws three scrolling columns for mode, map and player count. Each column is a clipped group
	/// whose view slides vertically behind a fixed highlight row. Pressing OK sends the create
	/// request.
	/// </summary>
	private void DrawCreateRoom()
	{
		GUI.BeginGroup( m_retBasePlaneGroup );	// 기본판 전체화면 시작
		GUI.DrawTexture( m_retBase, m_texBase );
		GUI.DrawTexture( m_retCreateNameMode, m_texNameMode );
		GUI.DrawTexture( m_retCreateNameMap, m_texNameMap );
		GUI.DrawTexture( m_retCreateNamePlayer, m_texNamePlayer );

		GUI.BeginGroup( m_retCreatViewGroup );	// 방만들기 전체화면 시작

		// 게임 모드
		GUI.BeginGroup( m_retModeBaseGroup );
		// Event.current.mousePosition is relative to the open group here, so a test rect starting
		// at 0,0 covers exactly this column. The press arms dragging for this column only.
		if( Event.current.type == EventType.mouseDown
			&& new Rect( 0, 0, m_retModeBaseGroup.width, m_retModeBaseGroup.height ).Contains( Event.current.mousePosition ) )
		{
			m_eCreateSlider = CreateSliderType.ModeDown;
			m_fSliderStartPos = Input.mousePosition.y;
		}
		GUI.DrawTexture( m_retModeBase, m_texModeBase );
		GUI.DrawTexture( m_retModeSelect, m_texModeSelect );

		GUI.BeginGroup( m_retModeBaseView );
		for( int i = 0; i < m_strGameMode.Length; ++i )
		{
			GUI.Label( m_retGameModeLable[i], m_strGameMode[i], m_StyleColorText );
		}
		GUI.EndGroup();

		GUI.EndGroup();

		// 게임 맵
		GUI.BeginGroup( m_retMapBaseGroup );
		if( Event.current.type == EventType.mouseDown
			&& new Rect( 0, 0, m_retMapBaseGroup.width, m_retMapBaseGroup.height ).Contains( Event.current.mousePosition ) )
		{
			m_eCreateSlider = CreateSliderType.MapDown;
			m_fSliderStartPos = Input.mousePosition.y;
		}
		GUI.DrawTexture( m_retMapBase, m_texMapBase );
		GUI.DrawTexture( m_retMapSelect, m_texMapSelect );

		GUI.BeginGroup( m_retMapBaseView );
		for( int i = 0; i < m_SliderTrackList.Length; ++i )
		{
			GUI.BeginGroup( m_SliderTrackList[i].LabelPos );
			GUI.Label( m_retTrackName, m_SliderTrackList[i].TrackName, m_StyleColorText );

			for( int j = 0; j < m_SliderTrackList[i].Difficult; ++j )
			{
				// Stars sit 25 pixels apart starting at x 305 of the 437-wide row, one per
				// difficulty level.
				GUI.DrawTexture( new Rect( 305 + ( 25 * j ), 16, 32, 32 ), m_texTrackStarIcon );
			}

			GUI.EndGroup();
		}
		GUI.EndGroup();

		GUI.EndGroup();	// 맵 화면 끝

		// 게임 인원수
		GUI.BeginGroup( m_retPersonBaseGroup );
		if( Event.current.type == EventType.mouseDown
			&& new Rect( 0, 0, m_retPersonBaseGroup.width, m_retPersonBaseGroup.height ).Contains( Event.current.mousePosition ) )
		{
			m_eCreateSlider = CreateSliderType.PersonDown;
			m_fSliderStartPos = Input.mousePosition.y;
		}
		GUI.DrawTexture( m_retPersonBase, m_texPersonBase );
		GUI.DrawTexture( m_retPersonSelect, m_texPersonSelect );

		GUI.BeginGroup( m_retPersonBaseView );
		if( m_bTeamMode )
		{
			for( int i = 0; i < m_retPersonTeamLable.Length; ++i )
			{
				GUI.Label( m_retPersonTeamLable[i], m_iPersonListTeam[i].ToString(), m_StyleColorText );
			}
		}
		else
		{
			for( int i = 0; i < m_retPersonLable.Length; ++i )
			{
				GUI.Label( m_retPersonLable[i], m_iPersonList[i].ToString(), m_StyleColorText );
			}
		}
		GUI.EndGroup();

		GUI.EndGroup();	// 인원수 화면 끝

		GUI.EndGroup();	// 방만들기 전체화면 끝

		// Handled after all columns are drawn. Release is read through Input.GetMouseButtonUp
		// rather than the event type, and SelectSliderPos then snaps the column that was being
		// dragged.
		if( Event.current.type == EventType.mouseDrag )
		{
			SetCreateSlider();
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
			SelectSliderPos();
		}
		// 방 오케이 버튼
		if( GUI.Button( m_retCreateOKButton, "OK", m_StyleButton ) )
		{
			_GameMode_ eGameMode = _GameMode_.MODE_BOOSTER;
			_MatchType_ eMatchType = _MatchType_.MATCH_INDIVIDUAL;
			// The default is individual booster, which is kept if m_iModeIndex is outside 0 to 4.
			switch( m_iModeIndex )
			{
			case 0:
				eGameMode = _GameMode_.MODE_EXTREAM;
				eMatchType = _MatchType_.MATCH_TEAM;
				break;
			case 1:
				eGameMode = _GameMode_.MODE_BOOSTER;
				eMatchType = _MatchType_.MATCH_TEAM;
				break;
			case 2:
				eGameMode = _GameMode_.MODE_EXTREAM;
				eMatchType = _MatchType_.MATCH_INDIVIDUAL;
				break;
			case 3:
				eGameMode = _GameMode_.MODE_BOOSTER;
				eMatchType = _MatchType_.MATCH_INDIVIDUAL;
				break;
			case 4:
				eGameMode = _GameMode_.MODE_BOOSTER;
				eMatchType = _MatchType_.MATCH_COOP;
				break;
			}

			int iPersonCount = 2;
			if( m_bTeamMode )
			{
				iPersonCount = m_iPersonListTeam[m_iPersonIndexTeam];
			}
			else
			{
				iPersonCount = m_iPersonList[m_iPersonIndex];
			}

			// TrackIndex 0 marks the Random row, and a concrete track is picked from DataMng at
			// the moment OK is pressed.
			int iTrackIndex = (int)m_SliderTrackList[m_iMapIndex].TrackIndex;
			if( m_SliderTrackList[m_iMapIndex].TrackIndex == 0 )
			{
				iTrackIndex = DataMng.GetTrackList().GetRandomTrack();
			}

			RoomMng.AskForCreateRoom( "New Room", string.Empty, _GameType_.GAMETYPE_MULTI, eGameMode, eMatchType, iTrackIndex, iPersonCount );
			SoundGUI.PlayEffect( "ButtonClick" );
		}

		GUI.EndGroup();	// 기본판 전체화면 끝
	}

	/// <summary>
	/// Requests the list for the given channel with a second argument of 0. The shown list is
	/// rebuilt only when DrawRoomInfoButton sees RoomMng's refresh flag.
	/// </summary>
	private void AskForRoomList( _Channel_ eType )
	{
		SceneWait wait = ClientMain.GetScene(ESceneID.EScene_Wait) as SceneWait;
		if( wait != null )
		{
			RoomMng roomMng = wait.GetRoomMng();
			if( roomMng != null )
			{
				roomMng.AskForRoomList( eType, 0 );
			}
		}
	}

	/// <summary>
	/// Copies RoomMng's rooms and keeps those whose btWaitCheck equals 1. It then resets the list
	/// scroll and builds display strings for each kept room.
	/// </summary>
	private void RefreshRoomList()
	{
		SceneWait wait = ClientMain.GetScene(ESceneID.EScene_Wait) as SceneWait;
		if( wait != null )
		{
			RoomMng roomMng = wait.GetRoomMng();
			if( roomMng != null )
			{
				m_RoomList = roomMng.GetAllRoomData();

				// 플레이/대기중인 방만 나오도록 필터링
				ArrayList rooms = new ArrayList();

				int length = m_RoomList.Length;
				Debug.Log( length );
				for( int i = 0; i < m_RoomList.Length; ++i )
				{
					Debug.Log( m_RoomList[i].btWaitCheck );
					if( m_RoomList[i].btWaitCheck == 1 )
					{
						rooms.Add( m_RoomList[i] );
					}
				}
				m_retRoomListGroup.y = 0;

				// Both arrays are cleared first, so if no room passes the filter they stay null
				// and DrawRoomInfoButton draws no rows.
				m_RoomList = null;			// 리스트 초기화
				m_UIRoomInfo = null;		// 리스트 초기화

				if( rooms.Count > 0 )
				{
					m_iTotalRoomCount = rooms.Count;
					// Uses 70 pixels per row. With 6 rooms the group is 420 tall, taller than the
					// 320 window, so dragging is enabled.
					m_retRoomListGroup.height = ( m_iTotalRoomCount * 70 );

					m_RoomList = new GS_ST.GC_ROOMLIST[m_iTotalRoomCount];
					m_UIRoomInfo = new UIRoomInfo[m_iTotalRoomCount];

					for( int i = 0; i < m_iTotalRoomCount; ++i )
					{
						m_RoomList[i] = (GS_ST.GC_ROOMLIST)rooms[i];

						// 게임모드
						string strGameMode = "Boost";
						switch( (_GameMode_)m_RoomList[i].btGameMode )
						{
						case _GameMode_.MODE_BOOSTER:
							strGameMode = "Boost";
							break;
						case _GameMode_.MODE_EXTREAM:
							strGameMode = "Extreme";
							break;
						}

						_MatchType_ eMatchType = (_MatchType_)m_RoomList[i].btMatchType;
						switch( eMatchType )
						{
						case _MatchType_.MATCH_TEAM:
							strGameMode += " T";
							break;
						}

						// 트랙
						string strTrack = string.Empty;
						// A track index equal to what GetRandomTrack returns is shown as "Random".
						// Any other index is looked up through GetTrackInfo.
						if( m_RoomList[i].btTrackIndex == DataMng.GetTrackList().GetRandomTrack() )
						{
							strTrack = "Random";
						}
						else
						{
							strTrack = DataMng.GetTrackList().GetTrackInfo( m_RoomList[i].btTrackIndex ).TrackName;
						}

						// 현재인원/최대인원
						string strPlayerCount = string.Empty;
						// Shown as current/max, for example 3/4.
						strPlayerCount = m_RoomList[i].btPlayerCount + "/" + m_RoomList[i].btMaxUser;

						// 핑
						float fPingSize = 0.0f;
						// Integer division gives 15 pixel steps for each 250 ms under 1000. A ping
						// of 300 gives 700 / 250 = 2, so 30 pixels, and a ping of 0 gives 60. A
						// ping of 1000 or more gives 0, and the width is capped at 64, the icon
						// width.
						int iPingTime = 1000 - m_RoomList[i].GetPing();
						if( iPingTime > 0 )
						{
							fPingSize = ( iPingTime / 250 ) * 15.0f;
							if( fPingSize > 64.0f )
							{
								fPingSize = 64.0f;
							}
						}
						else
						{
							fPingSize = 0.0f;
						}

						// 방 정보에 대입
						m_UIRoomInfo[i] = new UIRoomInfo();
						m_UIRoomInfo[i].GameMode = strGameMode;
						m_UIRoomInfo[i].TrackName = strTrack;
						m_UIRoomInfo[i].PlayerCount = strPlayerCount;
						m_UIRoomInfo[i].PingSize = fPingSize;
					}
				}
			}
		}
	}

	private void SetTempChangePage( PageType eType )
	{
		m_eTempPageType = eType;
	}

	private void SetChangePage( PageType eType )
	{
		m_ePageType = eType;
	}

	/// <summary>
	/// Entering DOWN immediately recurses into MOVEUP. The page therefore swaps while the panel is
	/// off screen, and the panel then rises with the new page.
	/// </summary>
	private void SetPlaneMove( PLANEMOVETYPE eType )
	{
		m_eMoveType = eType;
		switch( m_eMoveType )
		{
		case PLANEMOVETYPE.NONE:
			break;
		case PLANEMOVETYPE.MOVEDOWN:
			break;
		case PLANEMOVETYPE.MOVEUP:		
			break;
		case PLANEMOVETYPE.UP:
			m_retBasePlaneGroup.y = m_fUpPosY;		// 초기위치로
			break;
		case PLANEMOVETYPE.DOWN:
			m_retBasePlaneGroup.y = m_fDownPosY;	// 아래까지

			// 바꾸려는 페이지로 바꾸고
			SetChangePage( m_eTempPageType );
			// 다시 돌아오게한다
			SetPlaneMove( PLANEMOVETYPE.MOVEUP );
			break;
		}
	}

	/// <summary>
	/// Scrolls the view so the chosen label's top lines up with the highlight: view.y becomes
	/// highlight y minus label y, so index 3 gives 135 - 192 = -57. It then swaps between the team
	/// and individual person lists if the mode kind changed.
	/// </summary>
	private void SelectModeIndex( int index )
	{
		if( index < 0 && index > m_retGameModeLable.Length - 1 )
		{
			index = 0;
		}

		m_iModeIndex = index;
		m_retModeBaseView.y -= ( ( m_retGameModeLable[m_iModeIndex].y + m_retModeBaseView.y ) - m_retModeSelect.y );

		// 팀원수 적용
		if( 0 == index || 1 == index || 4 == index )
		{
			if( !m_bTeamMode )
			{
				m_bTeamMode = true;
				m_retPersonBaseView.height = m_fPersonSliderTeamHeight;
				SelectPersonIndex( m_iPersonIndexTeam );
			}
		}
		else
		{
			if( m_bTeamMode )
			{
				m_bTeamMode = false;
				m_retPersonBaseView.height = m_fPersonSliderHeight;
				SelectPersonIndex( m_iPersonIndex );
			}
		}
	}

	private void SelectMapIndex( int index )
	{
		if( index < 0 && index > m_SliderTrackList.Length - 1 )
		{
			index = 0;
		}

		// Same alignment as SelectModeIndex: view.y ends as m_retMapSelect.y minus the row's y.
		m_iMapIndex = index;
		m_retMapBaseView.y -= ( ( m_SliderTrackList[m_iMapIndex].LabelPos.y + m_retMapBaseView.y )
								- m_retMapSelect.y );
	}

	/// <summary>
	/// Uses whichever list m_bTeamMode selects and stores the index in that list's own field, so
	/// each list keeps its last choice.
	/// </summary>
	private void SelectPersonIndex( int index )
	{
		// 팀모드
		if( m_bTeamMode )
		{
			if( index < 0 && index > m_iPersonListTeam.Length - 1 )
			{
				index = 0;
			}

			m_iPersonIndexTeam = index;
			m_retPersonBaseView.y -= ( ( m_retPersonTeamLable[m_iPersonIndexTeam].y + m_retPersonBaseView.y )
									- m_retPersonSelect.y );
		}
		// 일반모드
		else
		{
			if( index < 0 && index > m_iPersonList.Length - 1 )
			{
				index = 0;
			}

			m_iPersonIndex = index;
			m_retPersonBaseView.y -= ( ( m_retPersonLable[m_iPersonIndex].y + m_retPersonBaseView.y )
									- m_retPersonSelect.y );
		}
	}

	/// <summary>
	/// Called on mouse release. It picks the first label whose middle (top + 32, offset by the
	/// view) lies below the highlight's top, then realigns through the Select methods. With the
	/// mode view at -100, label 3's middle is at 192 + 32 - 100 = 124 and label 4's at 188, so
	/// index 4 is chosen and the view snaps to 135 - 256 = -121.
	/// </summary>
	private void SelectSliderPos()
	{
		switch( m_eCreateSlider )
		{
		case CreateSliderType.ModeDown:
			for( int i = 0; i < m_retGameModeLable.Length; ++i )
			{
				float LabelPos = m_retGameModeLable[i].y + 32 + m_retModeBaseView.y;
				if( m_retModeSelect.y < LabelPos )
				{
					SelectModeIndex( i );
					break;
				}
			}
			break;
		case CreateSliderType.MapDown:
			for( int i = 0; i < m_SliderTrackList.Length; ++i )
			{
				float LabelPos = m_SliderTrackList[i].LabelPos.y + 32 + m_retMapBaseView.y;
				if( m_retMapSelect.y < LabelPos )
				{
					SelectMapIndex( i );
					break;
				}
			}
			break;
		case CreateSliderType.PersonDown:
			if( m_bTeamMode )
			{
				for( int i = 0; i < m_retPersonTeamLable.Length; ++i )
				{
					float LabelPos = m_retPersonTeamLable[i].y + 32 + m_retPersonBaseView.y;
					if( m_retPersonSelect.y < LabelPos )
					{
						SelectPersonIndex( i );
						break;
					}
				}
			}
			else
			{
				for( int i = 0; i < m_retPersonLable.Length; ++i )
				{
					float LabelPos = m_retPersonLable[i].y + 32 + m_retPersonBaseView.y;
					if( m_retPersonSelect.y < LabelPos )
					{
						SelectPersonIndex( i );
						break;
					}
				}
			}
			break;
		}
		// Cleared even when no column was armed, so the next drag needs a fresh press inside a
		// column.
		m_eCreateSlider = CreateSliderType.None;
	}

	/// <summary>
	/// Moves the armed column by the mouse movement since the last call. Input.mousePosition.y
	/// grows upward while GUI y grows downward, so start minus current is the delta in GUI space.
	/// </summary>
	private void SetCreateSlider()
	{
		if( m_eCreateSlider == CreateSliderType.None )
		{
			return;
		}

		float pos = m_fSliderStartPos - Input.mousePosition.y;
		m_fSliderStartPos = Input.mousePosition.y;

		switch( m_eCreateSlider )
		{
		case CreateSliderType.ModeDown:
			m_retModeBaseView.y += pos;
			// The clamp keeps the highlight row covered: the view top may not go below the
			// highlight top, and its bottom may not rise above the highlight bottom. For the
			// 320-tall mode view, y stays between -121 and 135.
			if( m_retModeBaseView.y > m_retModeSelect.y )
			{
				m_retModeBaseView.y = m_retModeSelect.y;
			}
			else if( ( m_retModeBaseView.y + m_retModeBaseView.height ) < ( m_retModeSelect.y + m_retModeSelect.height ) )
			{
				m_retModeBaseView.y = ( m_retModeSelect.y + m_retModeSelect.height ) - m_retModeBaseView.height;
			}
			break;
		case CreateSliderType.MapDown:
			m_retMapBaseView.y += pos;
			if( m_retMapBaseView.y > m_retMapSelect.y )
			{
				m_retMapBaseView.y = m_retMapSelect.y;
			}
			else if( ( m_retMapBaseView.y + m_retMapBaseView.height ) < ( m_retMapSelect.y + m_retMapSelect.height ) )
			{
				m_retMapBaseView.y = ( m_retMapSelect.y + m_retMapSelect.height ) - m_retMapBaseView.height;
			}
			break;
		case CreateSliderType.PersonDown:
			m_retPersonBaseView.y += pos;
			if( m_retPersonBaseView.y > m_retPersonSelect.y )
			{
				m_retPersonBaseView.y = m_retPersonSelect.y;
			}
			else if( ( m_retPersonBaseView.y + m_retPersonBaseView.height ) < ( m_retPersonSelect.y + m_retPersonSelect.height ) )
			{
				m_retPersonBaseView.y = ( m_retPersonSelect.y + m_retPersonSelect.height ) - m_retPersonBaseView.height;
			}
			break;
		}
	}

	/// <summary>
	/// Scrolls the room list by the same kind of delta, clamped between 0 and minus the overflow. A
	/// 420-tall list in the 320 window ranges from -100 to 0.
	/// </summary>
	private void SetRoomSlider()
	{
		if( m_eRoomListSlider == RoomListSliderType.None )
		{
			return;
		}

		// 리스트 사이즈가 윈도우 사이즈보다 작으면 슬라이드 없음
		if( m_retRoomListGroup.height < m_retViewGroup.height )
		{
			return;
		}

		float pos = m_fRoomListStartPos - Input.mousePosition.y;
		m_fRoomListStartPos = Input.mousePosition.y;

		m_retRoomListGroup.y += pos;
		if( m_retRoomListGroup.y > 0 )
		{
			m_retRoomListGroup.y = 0;
		}
		else if( ( m_retRoomListGroup.height + m_retRoomListGroup.y ) < m_retViewGroup.height )
		{
			m_retRoomListGroup.y = -( m_retRoomListGroup.height - m_retViewGroup.height );
		}
	}

	/// <summary>
	/// On the list page this leaves for the home scene. On the create page it slides back to the
	/// list the same way Create slides forward.
	/// </summary>
	private void BackButton()
	{
		SoundGUI.PlayEffect( "ButtonClick_Back" );

		switch( m_ePageType )
		{
		case PageType.RoomList:
			MoveSceneMng.MoveScene( ESceneID.EScene_Home );
			break;
		case PageType.CreateRoom:
			SetTempChangePage( PageType.RoomList );
			SetPlaneMove( PLANEMOVETYPE.MOVEDOWN );
			break;
		}
	}

	/// <summary>
	/// Releases the four bundles loaded in GUIResourcesLoad.
	/// </summary>
	private void OnDestroy()
	{
		AssetBundleMng.DestroyBundle( "GUI/Common.unity3d" );
		AssetBundleMng.DestroyBundle( "GUI/Home.unity3d" );
		AssetBundleMng.DestroyBundle( "GUI/Career.unity3d" );
		AssetBundleMng.DestroyBundle( "GUI/Wait.unity3d" );
	}

	//================================================================================
	/** Load Texture resources
    */
	//================================================================================
	private IEnumerator GUIResourcesLoad()
	{
		// Common GUI
		yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Common.unity3d" ) );

		// Home GUI Load
		yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Home.unity3d" ) );

		// Career GUI Load
		yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Career.unity3d" ) );

		// Wait GUI Load
		yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Wait.unity3d" ) );


		// Texture...
		m_texMultiPlay = AssetBundleMng.LoadAsset( "GUI/Home", "menu_multi_n" ) as Texture2D;
		// Assets are looked up by bundle name without the .unity3d suffix, after all four bundles
		// above have finished loading one after another.
		m_texBase = AssetBundleMng.LoadAsset( "GUI/Career", "ui_base" ) as Texture2D;
		// Backs the room row buttons, with normal and pressed textures from the Wait bundle.
		m_StyleListBase = new GUIStyle();
		m_StyleListBase.normal.background = AssetBundleMng.LoadAsset( "GUI/Wait", "multi_listbase_n" ) as Texture2D;
		m_StyleListBase.active.background = AssetBundleMng.LoadAsset( "GUI/Wait", "multi_listbase_c" ) as Texture2D;

		//button
		m_StyleBackButton = new GUIStyle();
		m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset( "GUI/Common", "Button/backbutton_n" ) as Texture2D;
		m_StyleBackButton.active.background = AssetBundleMng.LoadAsset( "GUI/Common", "Button/backbutton_c" ) as Texture2D;

		// 타이틀들
		m_texNameBase = AssetBundleMng.LoadAsset( "GUI/Wait", "multi_textbase" ) as Texture2D;
		m_texNameMode = AssetBundleMng.LoadAsset( "GUI/Wait", "multi_mode" ) as Texture2D;
		m_texNameMap = AssetBundleMng.LoadAsset( "GUI/Wait", "multi_map" ) as Texture2D;
		m_texNamePlayer = AssetBundleMng.LoadAsset( "GUI/Wait", "multi_players" ) as Texture2D;
		m_texNamePing = AssetBundleMng.LoadAsset( "GUI/Wait", "multi_ping" ) as Texture2D;
		m_texPing = AssetBundleMng.LoadAsset( "GUI/Wait", "multi_pingico" ) as Texture2D;

		m_StyleNormalText = new GUIStyle();
		m_StyleNormalText.font = MngGUI.GetFont( 30 );
		m_StyleNormalText.normal.textColor = Color.white;
		m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
		m_StyleColorText = new GUIStyle();
		m_StyleColorText.font = MngGUI.GetFont( 30 );
		// Amber text (255, 174, 0), the same colour m_StyleButton uses for its text.
		m_StyleColorText.normal.textColor = new Color( 255.0f / 255.0f, 174.0f / 255.0f, 0.0f / 255.0f );
		m_StyleColorText.alignment = TextAnchor.MiddleCenter;

		m_StyleButton = new GUIStyle();
		m_StyleButton.normal.background = AssetBundleMng.LoadAsset( "GUI/Common", "Button/shop_button_n" ) as Texture2D;
		m_StyleButton.active.background = AssetBundleMng.LoadAsset( "GUI/Common", "Button/shop_button_c" ) as Texture2D;
		m_StyleButton.font = MngGUI.GetFont( 30 );
		m_StyleButton.normal.textColor = new Color( 255.0f / 255.0f, 174.0f / 255.0f, 0.0f / 255.0f );
		m_StyleButton.active.textColor = new Color( 255.0f / 255.0f, 174.0f / 255.0f, 0.0f / 255.0f );
		m_StyleButton.alignment = TextAnchor.MiddleCenter;

		m_StyleRefresh = new GUIStyle();
		m_StyleRefresh.normal.background = AssetBundleMng.LoadAsset( "GUI/Common", "Button/multi_refresh_n" ) as Texture2D;
		m_StyleRefresh.active.background = AssetBundleMng.LoadAsset( "GUI/Common", "Button/multi_refresh_c" ) as Texture2D;

		// 방만들기
		m_texModeBase = AssetBundleMng.LoadAsset( "GUI/Wait", "makeroom_modebase" ) as Texture2D;
		m_texMapBase = AssetBundleMng.LoadAsset( "GUI/Wait", "makeroom_mapbase" ) as Texture2D;
		m_texPersonBase = AssetBundleMng.LoadAsset( "GUI/Wait", "makeroom_personbase" ) as Texture2D;
		m_texModeSelect = AssetBundleMng.LoadAsset( "GUI/Wait", "makeroom_mode_h" ) as Texture2D;
		m_texMapSelect = AssetBundleMng.LoadAsset( "GUI/Wait", "makeroom_map_h" ) as Texture2D;
		m_texPersonSelect = AssetBundleMng.LoadAsset( "GUI/Wait", "makeroom_person_h" ) as Texture2D;
		m_texTrackStarIcon = AssetBundleMng.LoadAsset( "GUI/Wait", "makeroom_starico" ) as Texture2D;
	}

	//================================================================================
	/** For Resolution Change
    */
	//================================================================================
	private void ReSetGUIPosition()
	{
		// Lays out in real screen pixels, centring the panel. A 1280x720 screen puts the panel at
		// 165, 124, and the down position is the screen height, so the slide ends just below the
		// screen.
		if( m_CurHorizontalRes != Screen.width )
		{
			m_CurHorizontalRes = Screen.width;

			m_retSceneName			= new Rect( Screen.width / 2 - 170, 0, 512, 64 );				// 씬 이름 이미지
			m_retBasePlaneGroup		= new Rect( Screen.width / 2 - 475, Screen.height / 2 - 236, 1124, 512 );	// 기본판 판넬 전체 그룹

			m_retRefreshButton	= new Rect( Screen.width - 128, 0, 128, 64 );

			// 판넬 상하 이동 포스
			m_fUpPosY = m_retBasePlaneGroup.y;
			m_fDownPosY = Screen.height;

			m_retSideMenuGroup = new Rect( -256, (Screen.height / 2) - 185, 256, 370 );
		}
	}

	private void InitGUIPostion()
	{
		// Same layout, but in MngGUI's native resolution instead of the screen size. The width
		// check still uses Screen.width, so this also rebuilds only when the real width changes.
		if( m_CurHorizontalRes != Screen.width )
		{
			m_CurHorizontalRes = Screen.width;

			m_retSceneName			= new Rect( MngGUI.m_nativeHorizontalRes / 2f - 170, 0, 512, 64 );				// 씬 이름 이미지
			m_retBasePlaneGroup		= new Rect( MngGUI.m_nativeHorizontalRes / 2f - 475, MngGUI.m_nativeVerticalRes / 2f - 236, 1124, 512 );	// 기본판 판넬 전체 그룹

			m_retRefreshButton	= new Rect( MngGUI.m_nativeHorizontalRes - 128f, 0, 128, 64 );

			// 판넬 상하 이동 포스
			m_fUpPosY = m_retBasePlaneGroup.y;
			m_fDownPosY = MngGUI.m_nativeVerticalRes;

			m_retSideMenuGroup = new Rect( -256, MngGUI.m_nativeVerticalRes / 2f - 185, 256, 370 );
		}
	}
}
