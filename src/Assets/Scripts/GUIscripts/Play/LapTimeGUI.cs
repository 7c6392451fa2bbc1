/*
 * Draws the race HUD with Unity's immediate-mode GUI: lap, position, elapsed or counted-down time,
 * and extras for each game mode such as a knockdown digit countdown, remaining lives, black-cube
 * icons, a take-cube counter and a rival win/lose panel. Start first waits for the HUD asset
 * bundle, then builds the layout rectangles and sets m_bLoadDone. OnGUI draws nothing until that
 * flag and the flag from SetDraw are both true. Outside callers push state through the public
 * setters, which rebuild the display strings. Update advances the timers each frame and, once
 * SetRankingList has found the local player, refreshes position, knockdown count and cube count
 * from that player.
 */
using UnityEngine;
using System.Collections;
using System;

public class LapTimeGUI : MonoBehaviour 
{
	
	public Rect m_retMainGrup;
	public Rect m_retCenterGroup;
	
	int m_CurHorizontalRes;
	bool m_bRatioLayout = false;
	
	private int m_iCurLap = 1;
	private int m_iMaxLap = 1;
	
	
	//랩, 순위, 시간 string으로 나타내기.
	private string m_strLap;
	private string m_strPos;
	private string m_strTime;
	private string m_strCenterTime;
	
	//Draw때 사용할 위치값. Color는 (string+고정문구) 으로 표시됨.
	public Rect m_retLapText;
	public Rect m_retLapColor;
	public Rect m_retPosText;
	public Rect m_retPosColor;
	public Rect m_retTimeText;
	
	
	/// <summary>
	/// Digit textures 0 to 9, indexed so that element d shows digit d; DrawKnockDown picks two of
	/// them.
	/// </summary>
	private Texture2D[] m_texCountNum;
	
	private GUIStyle m_StyleColorText;
	private GUIStyle m_StyleNormalText;
	
	private int m_iCurPos;
	private int m_iMaxPos;
	
	private int m_iTime_M1	= 0;
	private int m_iTime_M2	= 0;
	
	private int m_iTime_S1	= 0;
	private int m_iTime_S2	= 0;
	
	private int m_iTime_MS1	= 0;
	private int m_iTime_MS2	= 0;
	
	private int m_iCenTime_M1	= 0;
	private int m_iCenTime_M2	= 0;
	
	private int m_iCenTime_S1	= 0;
	private int m_iCenTime_S2	= 0;
	
	private int m_iCenTime_MS1	= 0;
	private int m_iCenTime_MS2	= 0;
	
	
	private float m_fCurTime = 0.0f;
	private float m_fMaxTime = 3599.0f; // 59분 59초 99 
	
	private float m_fCenterLapDrawTime = 0.0f;	// 센터랩타임 그리기
	
	private bool m_bStartLapTime = false;
	private bool m_bCenterTime = false;
	
	private bool m_bDraw 	= false;
	private bool m_bLoadDone = false;
	
	private _GameMode_ m_eGameMode = _GameMode_.MODE_NONE;
	
	//일정시간이 지나고 멈추는(?) 게임모드
	private GamePlayer m_MyPlayer = null;
	private bool m_bTimeLimit;
	private float m_fTimeLimitValue;
	
	//노크다운 모드.
	public Rect m_retKnockPosGroup;
	public Rect m_retKnockGroup;
	public Rect m_retKnockCount1;
	public Rect m_retKnockCount2;
	public int 	m_iKnockCount1	= 0;
	public int	m_iKnockCount2	= 0;
	public bool m_bKnockStart;
	
	//노크다운모드 중앙에 뜰 경고메시지.
	public Rect m_retCenterKnockMng;
	private bool	m_bCenterKnockMng;
	private string	m_strCenterKnockMng = string.Empty;
	private float	m_fCenterKnockTime;
	private int		m_iKnockDownCount;
	
	//무실점 맵
	public Rect m_retNomissGroup;
	public Rect m_retNomissIcon;
	public Rect m_retMissCount;
	private Texture2D m_texNoMissIcon;
	private Texture2D m_texDangerIcon;
	
	//타낵큐브 맵
	public Rect m_retTakeGroup;
	public Rect m_retTakeIcon;
	public Rect m_retTakeText;
	public Rect m_retTakeLapTime;
	private string m_strTakeText;
	/// <summary>
	/// Tens digit of the cube total; m_iTotalCube2 holds the units digit, and the two are
	/// concatenated into the text.
	/// </summary>
	private int m_iTotalCube1 = 2;
	//둘중한명이 실격되면 바로 끝나는 맵.
	private bool m_bRivalMode	= false;
	public Rect m_retRivalGroup;
	public Rect m_retMe;
	public Rect m_retRival;
	public Rect m_retMeText;
	public Rect m_retRivalText;
	private Texture2D m_texMe_n;
	private Texture2D m_texMe_h;
	private Texture2D m_texRival_n;
	private Texture2D m_texRival_h;
	
	//큐브 카운트 드로우에 사용할 변수
	private int m_iCurCube1;
	private int m_iCurCube2;
	private int m_iTotalCube2		= 0;
	private Texture2D m_texTakeIcon;
	
	//나의 현재 위치를 알기위해 플레이어 어레이를 가져옴.
	private ArrayList m_listRank;
	
	private void Awake()
	{
	}
	
	private void OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/HUD.unity3d");
	}
	
	/// <summary>
	/// The bundle load is awaited before any LoadAsset call from "GUI/HUD", so the icon textures
	/// exist when the assignments run. The count digits come from Resources instead.
	/// </summary>
	private IEnumerator GUIResourcesLoad( )
	{		
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/HUD.unity3d"));
		
		//스타일 초기화
		m_StyleColorText = new GUIStyle();
        m_StyleColorText.font = MngGUI.GetFont(40);
        m_StyleColorText.normal.textColor = new Color(1.0f, 0.6823f, 0f);
		m_StyleColorText.active.textColor = new Color(1.0f, 0.6823f, 0f);
		m_StyleColorText.alignment = TextAnchor.MiddleCenter;
		
		m_StyleNormalText = new GUIStyle();
        m_StyleNormalText.font = MngGUI.GetFont(40);
        m_StyleNormalText.normal.textColor = Color.white;
		m_StyleNormalText.active.textColor = Color.white;
		m_StyleNormalText.alignment = TextAnchor.MiddleCenter;

		m_texCountNum = new Texture2D[10];
		for(int i = 0; i<10; i++)
		{
			m_texCountNum[i] = Resources.Load("GUI/Count/hud_count_"+i) as Texture2D;
		}
		
		m_texNoMissIcon = AssetBundleMng.LoadAsset("GUI/HUD", "nomiss_icon") as Texture2D;
		m_texDangerIcon = AssetBundleMng.LoadAsset("GUI/HUD", "dangerzone_blackcubeicon") as Texture2D;
		m_texTakeIcon = AssetBundleMng.LoadAsset("GUI/HUD", "tackcube_cubeicon") as Texture2D;

		m_texMe_n		= AssetBundleMng.LoadAsset("GUI/HUD", "dashuserbase_blue_n") as Texture2D;
		m_texMe_h 		= AssetBundleMng.LoadAsset("GUI/HUD", "dashuserbase_blue_h") as Texture2D;
		m_texRival_n    = AssetBundleMng.LoadAsset("GUI/HUD", "dashuserbase_red_n") as Texture2D;
		m_texRival_h    = AssetBundleMng.LoadAsset("GUI/HUD", "dashuserbase_red_h") as Texture2D;
	}
	
	/// <summary>
	/// Screen-relative layout, used while MngGUI.GUIRatio() is true. It recomputes only when the
	/// width changed or the native layout was last applied; m_bRatioLayout records which of the two
	/// layouts the rects currently hold. At 1280x720 the center time box goes to x = 640 - 85 = 555
	/// and y = 360 + 180 - 36 = 504, centered horizontally at three quarters of the height.
	/// </summary>
	private void ReSetGUIPosition ()
	{		
		if (m_CurHorizontalRes != Screen.width || !m_bRatioLayout)
		{
			m_CurHorizontalRes = Screen.width;
			m_bRatioLayout = true;
			
			/* 센터 랩타임 */
			float fX = ((Screen.width / 2) - 85);
			float fY = (((Screen.height / 2) + (Screen.height / 4)) - 36);
			
			m_retCenterGroup 	= new Rect(fX, fY, 170, 96);
			
			//경쟁모드
			m_retRivalGroup		= new Rect(Screen.width - 256, 70, 256, 108);
			
			//노크다운모드 경고메시지.
			m_retCenterKnockMng = new Rect(Screen.width / 2 - 350, Screen.height * 0.2265f, 700, 40);
		}
	}

	/// <summary>
	/// Counterpart that uses fixed coordinates and MngGUI's native resolution. Clearing
	/// m_bRatioLayout makes the next ratio frame rebuild its rects.
	/// </summary>
	private void InitGUIPostion ()
	{		
		if (m_CurHorizontalRes != Screen.width || m_bRatioLayout)
		{
			m_CurHorizontalRes = Screen.width;
			m_bRatioLayout = false;
			
			/* 센터 랩타임 */
			m_retCenterGroup 	= new Rect(395, 200, 170, 96);
			
			//경쟁모드
			m_retRivalGroup		= new Rect(MngGUI.m_nativeHorizontalRes - 256, 70, 256, 108);
			
			//노크다운모드 경고메시지.
			m_retCenterKnockMng = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 350, MngGUI.m_nativeVerticalRes * 0.2265f, 700, 40);
		}
	}

	//랩에 필요한것 : 전체 네모 박스 (cg)
	//				Lap이라는 글씨.  (cf)
	//				Lap 글씨 색상 (cf)
	//				랩 타임을 표시할 text한줄 (cf)
	
	private IEnumerator Start( )
	{
		// Layout and strings are set only after the assets are loaded. m_bLoadDone at the end
		// keeps OnGUI from drawing before the styles and textures exist.
		yield return StartCoroutine(GUIResourcesLoad());
		
		InitGUIPostion();
		
		m_retMainGrup = new Rect(0, 70, 320, 108);
		m_retKnockPosGroup = new Rect(0, 30, 320, 108);
		m_retKnockGroup = new Rect(-20, 90, 200, 64);
		m_retTakeGroup = new Rect(0, 70, 320, 200);
		m_retNomissGroup = new Rect(0, 70, 320, 160);
		
		m_strLap 		= "1/1";
		m_strPos 		= "0/0";
		m_strTime 		= "00:00:00";
		m_strCenterTime 	= "00:00:00";
		
		
		m_retLapText 	= new Rect(100,	 	0, 100, 36);
		m_retLapColor 	= new Rect(0,		0, 100, 36);
		
		m_retPosText 	= new Rect(100,			36, 100, 36);
		m_retPosColor 	= new Rect(0,			36, 100, 36);
		
		m_retTimeText 	= new Rect(0, 			76, 200, 36);
		
		//노크다운 모드.
		m_retKnockCount1 = new Rect(0, 0, 128, 64);
		m_retKnockCount2 = new Rect(75, 0, 128, 64);
		
		//타격 큐브 모드.
		m_retTakeIcon = new Rect(0, 70, 64, 64);
		m_retTakeText = new Rect(60, 88, 128, 36);
		m_retTakeLapTime = new Rect(0, 145, 200, 36);
		
		m_strTakeText = "00/00";
		
		//리벤지 모드.
		m_retMe = new Rect(0 , 0, 256, 64);
		m_retRival = new Rect(0, 0, 256, 64);
		m_retMeText = new Rect(0, 0, 196, 64);
		m_retRivalText = new Rect(60, 0, 196, 64);
		
		//무실점 모드?
		m_retNomissIcon = new Rect(33, 77, 64, 64);
		m_retMissCount  = new Rect(92, 75, 64, 64);
		
		m_strCenterKnockMng = DataMng.m_StringTable.GetMsgString("GUI_PLAY_MSG_0");
		
		// 개발시에는 해당 이펙트가 잘나오는지 체크하기 위해.
		if( ClientMain.PLAYMODE != PLAY_MODE.STAND_ALONE )
		{
			// In stand-alone play the mode stays MODE_NONE, so OnGUI falls through to the default
			// lap/pos/time layout.
			m_eGameMode = PlayMng.GetGameMode();
			
			m_iKnockCount1 = 5;
			m_iKnockCount2 = 5;
		}
		
		m_bLoadDone = true;
	}
	
	
	void Update( ) 
	{		
		// Elapsed time accumulates only between StartLapTime and StopLapTime, and the display
		// string is rebuilt every frame from the running total.
		if( m_bStartLapTime )
		{
			m_fCurTime += Time.deltaTime;
			SetLapTime(m_fCurTime);
		}
		
		// The center lap time stays visible for 2 seconds after SetCenterLapTime raises its flag;
		// the flag and its timer are then reset together.
		if( m_bCenterTime )
		{
			m_fCenterLapDrawTime += Time.deltaTime;
			
			if(m_fCenterLapDrawTime >= 2.0f)
			{
				m_fCenterLapDrawTime	= 0;
				m_bCenterTime			= false;
			}
		}
		
		if( m_bCenterKnockMng )
		{
			m_fCenterKnockTime += Time.deltaTime;
			
			if(m_fCenterKnockTime >= 2.0f)	// 2초후에는 사라지고
			{
				m_fCenterKnockTime	= 0;
				m_bCenterKnockMng	= false;
			}
		}
		
		// This runs only after SetRankingList matched the local player. CurRank is zero-based, so
		// +1 gives the shown place. The cube total is forced to 12 every frame, so the take-cube
		// text reads "NN/12".
		if( m_MyPlayer != null )
		{
			// 노크다운 모드하고 타임레이스모드때 플레이어 위치를 실시간으로 보여준다.
			SetCurrentPos( m_MyPlayer.CurRank+1 );
			
			SetKnockDownCount(m_MyPlayer);
			
			SetTakeCube(m_MyPlayer.NumTakeCube);
			
			SetTotalTakeCube(12);
		}
	}
	
	void OnGUI()
	{
		if( !m_bLoadDone ) return ;
		if( !m_bDraw ) return ;
		
		//3D World의 중심에서 Screen의 크기에 따라 locator는 바운드가 달라지기 때문에. DX, DH = 0;
		if( MngGUI.GUIRatio() ) 
		{
			// The layout is chosen on every GUI pass, so a change in screen width or ratio setting
			// takes effect on the next frame.
			ReSetGUIPosition();
		}
		else 
		{
			InitGUIPostion();
		}
		
		// Rival mode replaces the whole mode switch, and the center lap time is drawn only outside
		// it.
		if (m_bRivalMode)
		{
			DrawRivalMode();
		}
		else
		{
			switch (m_eGameMode)
			{
			//노크다운모드 일때.
			case _GameMode_.MODE_KNOCKDOWN :
				GUI.BeginGroup(m_retKnockPosGroup);
				DrawLapPos();
				GUI.EndGroup();
				DrawKnockDown();
				DrawKnockDownMng();
				break;
			//노미스모드.
			case _GameMode_.MODE_NEVERBRAKEDOWN :
				GUI.BeginGroup(m_retNomissGroup);
				DrawLap();
				DrawLapPos();
				if (m_MyPlayer != null)
				{
					GUI.DrawTexture(m_retNomissIcon, m_texNoMissIcon);
					GUI.Label(m_retMissCount, "x" + m_MyPlayer.NumLife, m_StyleColorText);
				}
				GUI.EndGroup();
				break;
			//위험지역 모드
			case _GameMode_.MODE_DANGERZONE :
				GUI.BeginGroup(m_retMainGrup);
				/* 아이콘 출력 (검은 큐브) */	
				
				if (m_MyPlayer != null && (m_MyPlayer.NumBlackCube >= 0 || m_MyPlayer.NumBlackCube <= 5))
				{
					// One icon is drawn for each black cube short of five. With NumBlackCube 2
					// that is three 64-pixel icons at x 0, 64 and 128.
					int iActiveCube = 5 - m_MyPlayer.NumBlackCube;
					for (int i=0; i<iActiveCube; i++)
					{
						GUI.DrawTexture(new Rect(0+(64*i), 0, 64, 64), m_texDangerIcon);
					}
				}
				DrawLapTime();
				GUI.EndGroup();
				break;
			case _GameMode_.MODE_TAKECUBE :
				GUI.BeginGroup(m_retTakeGroup);
				DrawLap();
				DrawLapPos();
				DrawTakeCube();
				DrawTakeLapTime();
				GUI.EndGroup();
				break;
			default:
				GUI.BeginGroup(m_retMainGrup);
				DrawLap();
				DrawLapPos();
				DrawLapTime();
				GUI.EndGroup();
				break;
			}
			if( m_bCenterTime ) DrawCenterLapTime();
		}
	}
	
	void DrawLap()
	{
		GUI.Label(m_retLapColor, "Lap", m_StyleColorText);
		GUI.Label(m_retLapText, m_strLap, m_StyleNormalText);
	}
	
	void DrawLapPos()
	{
		GUI.Label(m_retPosColor, "Pos", m_StyleColorText);
		GUI.Label(m_retPosText, m_strPos, m_StyleNormalText);
	}
	
	void DrawLapTime()
	{	
		GUI.Label(m_retTimeText, m_strTime, m_StyleNormalText);
	}
	
	void DrawTakeLapTime()
	{
		GUI.Label(m_retTakeLapTime, m_strTime, m_StyleNormalText);
	}
	
	void DrawCenterLapTime( )
	{
		GUI.Label(m_retCenterGroup, m_strCenterTime, m_StyleNormalText);
	}
	
	//해당 Lap Index X를 셋팅
	public  void SetCurrentLap( int iLap )
	{	
		// Values outside 0 to 9 are ignored and leave the text unchanged. The string pairs the new
		// lap with the last maximum, so lap 2 with maximum 3 gives "2/3".
		if( iLap >= 0 && iLap <= 9 )
		{
			m_iCurLap = iLap;
			m_strLap = m_iCurLap.ToString() + "/" + m_iMaxLap.ToString() ;
		}
	}
	
	
	//Sender와 Receiver의 Rule의 Lap횟수를 맞출것.
	public void SetMaxLap( int iLap )
	{
		if( iLap >= 0 && iLap <= 9 )
		{
			m_iMaxLap = iLap;
			m_strLap = m_iCurLap.ToString() + "/" + m_iMaxLap.ToString() ;
		}
	}

	//Userstate == DO_RACE일때 현재 내순위를 뿌린다.
	public void SetCurrentPos( int iPos )
	{
		// Same 0 to 9 range as the lap setters, so a position of 10 or more leaves the previous
		// text in place.
		if( iPos >= 0 && iPos <= 9 )
		{
			m_iCurPos = iPos;
			m_strPos = m_iCurPos.ToString() + "/" + m_iMaxPos.ToString() ;
		}
	}
	
	//Sender와 Receiver의 유저수를 맞출것.
	public  void SetMaxPos( int iPos )
	{		
		if( iPos >= 0 && iPos <= 9 )
		{
			m_iMaxPos = iPos;
			m_strPos = m_iCurPos.ToString() + "/" + m_iMaxPos.ToString() ;
		}
	}

	//SceneGame에서 RaceStart 명령이 왔을때 호출해줄것.
	public void StartLapTime()
	{		
		// Also arms the knockdown countdown that SetKnockDownCount reads from the game scene.
		m_bStartLapTime = true;
		m_bKnockStart = true;
	}
	
	//랩타임을 멈출때.
	public void StopLapTime()
	{	
		m_bStartLapTime = false;
		m_bKnockStart = false;
	}

	//최종기록이 왔을 때 화면에 출력하기 위함.
	public void SetFinalRecord(float fTime)
	{
		// The clock is stopped first so that Update does not overwrite the final time on the next
		// frame.
		StopLapTime();
		SetLapTime(fTime);
	}
	
	
	public void SetCenterLapTime(bool bDraw, float fTime)
	{
		// The visibility flag is set even when fTime is out of range; in that case the previous
		// center string is shown. The digit split is the same as in SetLapTime.
		m_bCenterTime = bDraw;
		if( fTime >= 0.01f && fTime < m_fMaxTime )
		{
			float tmpTime_M	= 0.0f;
			float tmpTime_S	= 0.0f;
			float tmpTime_MS	= 0.0f;
			
			tmpTime_M  = fTime / 60;
        	m_iCenTime_M1 = (int)( tmpTime_M / 10);
        	m_iCenTime_M2 = (int)( tmpTime_M % 10);
        
        	tmpTime_S  = fTime % 60;      
        	m_iCenTime_S1 = (int)( tmpTime_S / 10);
        	m_iCenTime_S2 = (int)( tmpTime_S % 10);
        
        	tmpTime_MS = (fTime * 100) % 100; 
        	m_iCenTime_MS1 = (int)( tmpTime_MS / 10);
        	m_iCenTime_MS2 = (int)( tmpTime_MS % 10);
        
       		m_strCenterTime = m_iCenTime_M1.ToString() + m_iCenTime_M2.ToString() + ":" 
        				+ m_iCenTime_S1.ToString() + m_iCenTime_S2.ToString() + ":" 
        				+ m_iCenTime_MS1.ToString() + m_iCenTime_MS2.ToString();
		}
	}
	
	//게임이 플레이될 때 몇분 몇초 몇밀리초가 됐는지 표현하기 위한 함수.
	public void SetLapTime(float fTime)
	{
		float tmpTime = 0;
		
		// In time-limit mode the shown value counts down as limit minus elapsed time.
		if (m_bTimeLimit)
		{
			tmpTime = m_fTimeLimitValue - fTime;
		}
		else
		{
			tmpTime = fTime;
		}
		
		// Each field is split into tens and units. For 125.5, minutes 2.09 gives "02", seconds 5.5
		// gives "05", and hundredths 12550 % 100 gives "50", so the text is "02:05:50". Values
		// from 0 up to 0.01, or at or above m_fMaxTime, keep the previous text; negative values
		// (limit passed) show zeros.
		if( tmpTime >= 0.01f && tmpTime < m_fMaxTime )
		{
			float tmpTime_M	= 0.0f;
			float tmpTime_S	= 0.0f;
			float tmpTime_MS	= 0.0f;
			
			tmpTime_M  = tmpTime / 60;
        	m_iTime_M1 = (int)( tmpTime_M / 10);
        	m_iTime_M2 = (int)( tmpTime_M % 10);
        
        	tmpTime_S  = tmpTime % 60;      
        	m_iTime_S1 = (int)( tmpTime_S / 10);
        	m_iTime_S2 = (int)( tmpTime_S % 10);
        
        	tmpTime_MS = (tmpTime * 100) % 100; 
        	m_iTime_MS1 = (int)( tmpTime_MS / 10);
        	m_iTime_MS2 = (int)( tmpTime_MS % 10);
        
       		m_strTime = m_iTime_M1.ToString() + m_iTime_M2.ToString() + ":" 
        				+ m_iTime_S1.ToString() + m_iTime_S2.ToString() + ":" 
        				+ m_iTime_MS1.ToString() + m_iTime_MS2.ToString();
		}
		else if (tmpTime < 0)
		{
			m_strTime = "00:00:00";
		}
	}
	
	/* 리젝시스템 */
	public void SetRankingList(ArrayList list)
	{
		// The maximum position comes from the list size. The loop stops at the first entry whose
		// UID matches the logged-in user, and that player then drives Update. If no entry matches,
		// m_MyPlayer keeps its earlier value.
		if (list != null)
		{
			SetMaxPos(list.Count);
			m_listRank = list;
			for (int i = 0; i < m_listRank.Count; i++)
			{
				GamePlayer data = (GamePlayer)m_listRank[i];
				
				if (DataMng.m_UserInfo.uiUID == data.m_PlayerUID)
				{
					m_MyPlayer = data;
					break;				
				}
			}
		}
	}
	
	/* 노크다운 시스템 */
	
	void DrawKnockDown()
	{
		GUI.BeginGroup(m_retKnockGroup);
		GUI.DrawTexture(m_retKnockCount1, m_texCountNum[m_iKnockCount1]);
		GUI.DrawTexture(m_retKnockCount2, m_texCountNum[m_iKnockCount2]);
		GUI.EndGroup();
	}
	
	void DrawKnockDownMng()
	{
		if( m_bCenterKnockMng ) GUI.Label(m_retCenterKnockMng, m_strCenterKnockMng, m_StyleColorText);
	}
	
	void SetDrawKnockDownMng(bool bDraw)
	{
		m_bCenterKnockMng = bDraw;
	}
	
	void SetKnockDownCount(GamePlayer Player)
	{
		// Splits the scene's remaining knockdown time into two digits for the texture counter:
		// 37.4 seconds gives 3 and 7. At exactly 55 the survivors are recounted.
		if(m_bKnockStart)
		{
		      float fRemainTime = ((SceneGame)ClientMain.GetScene( ESceneID.EScene_Game )).GetKnockDownRemainTime();
		      
		      m_iKnockCount1 = (int)(fRemainTime/10);
		      m_iKnockCount2 = (int)(fRemainTime%10);
		      
		      if(fRemainTime == 55f)
		      {
		      	// 탈락한 사람이 생기면, 탈락한사람의 체크상태를 바꾼다.
		      	CheckMaxPos();
		      }
		}
	}

	//서버에서 준 m_listRank 정보가 (0, 0) 일때는 노크다운이 또 타이머를 돌리지 않도록 할것.
	void CheckMaxPos()
	{
		// m_listRank 정보는 누적된다. (탈락한 사람......)
		
		if( m_listRank != null )
		{
			// Players not in STATE_KNOCKDOWN_OUT count toward the new maximum position. Each
			// knocked-out entry increments m_iKnockDownCount and raises the center warning, which
			// Update hides after 2 seconds.
			int iRetunk					= 0;
			
			for(int i=0; i<m_listRank.Count; i++)
			{
				GamePlayer tmpData = (GamePlayer)m_listRank[i];
						
				if( tmpData.m_eUserState != USER_STATE.STATE_KNOCKDOWN_OUT )
				{
					iRetunk++;
				}
				else
				{		
					m_iKnockDownCount++;
						
					// 탈락창을 띄움.
					SetDrawKnockDownMng( true );
				}
			}
			
			SetMaxPos(iRetunk);
		}
	}
	
	/* 타격조건 시스템 */
	
	void DrawTakeCube()
	{
		GUI.DrawTexture(m_retTakeIcon, m_texTakeIcon);
		GUI.Label(m_retTakeText, m_strTakeText, m_StyleNormalText);
	}
	
	void SetTakeCube(int iCube)
	{
		// Accepts 0 to 12 and writes two digits on each side of the slash, so 7 with a total of 12
		// gives "07/12".
		if (iCube >= 0 && iCube <= 12)
		{
			m_iCurCube1 = iCube / 10;
			m_iCurCube2 = iCube % 10;
			
			m_strTakeText = m_iCurCube1.ToString() + m_iCurCube2.ToString() + "/" + m_iTotalCube1.ToString() + m_iTotalCube2.ToString();
		}
	}
	
	void SetTotalTakeCube(int iCube)
	{
		if (iCube >= 0)
		{
			m_iTotalCube1 = iCube / 10;
			m_iTotalCube2 = iCube % 10;
			
			m_strTakeText = m_iCurCube1.ToString() + m_iCurCube2.ToString() + "/" + m_iTotalCube1.ToString() + m_iTotalCube2.ToString();
		}
	}
	
	/* 리벤지 모드 */
	
	public void SetRivalMode(bool bMode)
	{
		m_bRivalMode = bMode;
	}
	
	void DrawRivalMode()
	{
		GUI.BeginGroup(m_retMainGrup);
		// Winning is read only from m_iCurPos == 1. The local panel then uses the highlighted blue
		// texture and the rival panel the plain red one, and the reverse otherwise.
		if (m_iCurPos == 1)
		{
			GUI.DrawTexture(m_retMe, m_texMe_h);
			GUI.Label(m_retMeText, "You WIn", m_StyleNormalText);
		}
		else
		{
			GUI.DrawTexture(m_retMe, m_texMe_n);	
			GUI.Label(m_retMeText, "You Lose", m_StyleNormalText);
		}
		DrawLapTime();
		GUI.EndGroup();
		
		GUI.BeginGroup(m_retRivalGroup);
		if (m_iCurPos == 1)
		{
			GUI.DrawTexture(m_retRival, m_texRival_n);
			GUI.Label(m_retRivalText, "Rival Lose", m_StyleNormalText);
		}
		else
		{
			GUI.DrawTexture(m_retRival, m_texRival_h);
			GUI.Label(m_retRivalText, "Rival WIn", m_StyleNormalText);
		}
		GUI.EndGroup();
	}
	
	public void SetTimeLimitMode(float LimitTime)
	{
		m_bTimeLimit = true;
		m_fTimeLimitValue = LimitTime;
		// SetLapTime(0) shows the full limit at once: 90 seconds gives "01:30:00".
		SetLapTime(0);
	}

	
	public void SetDraw(bool bDraw)
	{
		m_bDraw = bDraw;
	}
}
