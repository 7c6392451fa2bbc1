/*
 * Builds and runs the in-race HUD. Awake adds the lap-time, dashboard, controller, tech-mark,
 * player-position, pause and result GUI components to this GameObject, and a minimap unless a
 * career rival stage turns it off. Start waits for the common GUI bundle, then adds the team-state
 * and tutorial pieces by match and game mode, hides or shows the HUD, applies the saved handle
 * option and links to the player's car. It sets m_bLoadDone last so OnGUI can begin. Each frame
 * Update copies the car's gauges to the dashboard and hides an idle mouse cursor, while OnGUI
 * draws a flickering skip prompt during cut scenes. The public setters forward to whichever child
 * components exist and skip null ones.
 */
using UnityEngine;
using System.Collections;

public class PlayGUI : MonoBehaviour 
{
	private bool				m_bUseMinmap = true;
	/// <summary>
	/// Booster and hyper states last pushed to the HUD; Update compares the car's states with these
	/// so hyper-mode switches are sent only when one of them changes.
	/// </summary>
	private BOOSTER_STATE		m_eMyCarBoosterState;	// BoosterState
	private HyperBoosterState	m_eMyCarHyperState;		// HyperBoosterState
	// Screen
	//
	private int					m_CurHorizontalRes;
	public	bool				UseTilt = true;
	
	// Public Objects GUI
	private LapTimeGUI m_pLapTime;
	private DashBoardGUI m_pDashBoard;
	private ControllerGUI m_pController;
	private TechMarkGUI m_pTechMark;
	private TrafficMarkGUI m_pTrafficMark;
	private MiniMap_Type1 m_pMinmap;
	private TeamStateGUI m_pTeamState;
	private ResultGUI m_pResult;
	private PlayerPosGUI m_pPlayerPos;
	private PauseGUI m_pPauseGUI;
	private TutorialGUI m_pTutorial;
	
	// Local objects
	BOCar m_BOCar;
	/// <summary>
	/// Set from outside through DrawCutScene; OnGUI draws the skip prompt only while this is true.
	/// </summary>
	private bool m_bDrawCutScene = false;
	private bool m_bDrawCutSceneSkip = false;
	/// <summary>
	/// Visibility of the touch prompt, toggled by the timer in Update so the prompt blinks.
	/// </summary>
	private bool m_bFlicker = false;
	private float m_fFlicker = 0f;
	private Rect m_retTouch;
	private Texture2D m_texTouch;
	/// <summary>
	/// PC only: set on a key or mouse press and cleared on the following release, so one
	/// press-release pair skips the cut scene once.
	/// </summary>
	private bool m_bAnyKeyDown = false;
	private bool m_bRivalMode = false;
	
	/// <summary>
	/// Seconds the mouse has stayed exactly at m_vec3MousePos; reaching 3 hides the cursor.
	/// </summary>
	private float m_fMouseCurserTime = 0;
	private Vector3 m_vec3MousePos = new Vector3();
	
	//처음 로딩을 위한 것.. Attach 해주어야 한다.. 임시적 해결법...
	private bool m_bLoadDone = false;
	
	/// <summary>
	/// One car's minimap entry, filled by SetMiniMapUserPos and handed to the minimap as a single
	/// value.
	/// </summary>
	public	struct	MiniMapUser
	{
		public int		iIndex;
		public Vector2	Pos;
		public float	fAngle;
	} ;	
	
	//////////////////////
	void			Awake()
	{
		// Created in Awake, before Start, so the null-checked forwarding setters reach these parts
		// from the first frame; team state, tutorial and minimap are added only under conditions.
		m_pLapTime = this.gameObject.AddComponent("LapTimeGUI") as LapTimeGUI;
		m_pDashBoard = this.gameObject.AddComponent("DashBoardGUI") as DashBoardGUI;
		m_pController = this.gameObject.AddComponent("ControllerGUI") as ControllerGUI;
		m_pTechMark	 = this.gameObject.AddComponent("TechMarkGUI") as TechMarkGUI;
		m_pPlayerPos = this.gameObject.AddComponent("PlayerPosGUI") as PlayerPosGUI;
		m_pPauseGUI	 = this.gameObject.AddComponent("PauseGUI") as PauseGUI;
		m_pResult = this.gameObject.AddComponent("ResultGUI") as ResultGUI;

		m_bUseMinmap = true;
	
		
		if(ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER )
		{
			// A career stage whose tree type is nonzero and whose sub-index is 2 runs without a
			// minimap and with the lap timer in rival mode.
			if( DataMng.GetCareerMng().GetCurTree().GetTreeType() != 0 // 스피드 군번으로 시작했으면 
				&& DataMng.GetCareerMng().GetCurrentTreeSubIndex() == 2) //치뢔임인지 ....
			{
				m_bUseMinmap = false;
				// Relies on m_pLapTime having been added above; SetRivalMode skips a null lap-time
				// component, so moving this earlier would lose the setting.
				SetRivalMode( true );
			}
		}
		
		// When skipped, m_pMinmap stays null and every later minimap call is skipped.
		if( m_bUseMinmap == true) m_pMinmap = this.gameObject.AddComponent("MiniMap_Type1")as MiniMap_Type1;	
	}

	void OnDestroy()
	{
		// Releases the bundle loaded by GUIResourcesLoad, which holds m_texTouch.
		AssetBundleMng.DestroyBundle( "GUI/Common.unity3d" );
	}

	IEnumerator	GUIResourcesLoad()
	{
		// The bundle must finish loading before LoadAsset can return the touch texture.
		yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/Common.unity3d" ) );

		m_texTouch	= AssetBundleMng.LoadAsset("GUI/Common", "touch") as Texture2D;	
	}
	
	IEnumerator	Start()
	{
		// Start is a coroutine, so everything below waits for the load; until m_bLoadDone is set
		// OnGUI returns at once.
		yield return StartCoroutine( GUIResourcesLoad() );
		
		if (ClientMain.PLAYMODE != _PlayMode_.PLAY_TUTORIAL)
		{
			// Team standings are shown only for offline single and co-op matches.
			if( PlayMng.GetMatchType() == _MatchType_.MATCH_OFFLINE_SINGLE || PlayMng.GetMatchType() == _MatchType_.MATCH_COOP  )
				m_pTeamState = this.gameObject.AddComponent("TeamStateGUI")as TeamStateGUI;
			
			switch( PlayMng.GetGameMode() )
			{
				case _GameMode_.MODE_THUNDERBOLT:
				{
					break;
				}
				case _GameMode_.MODE_TIMELIMIT:
				{
					if( m_pLapTime != null && ClientMain.PLAYMODE != _PlayMode_.PLAY_TIMEATTACK )
					{
						// The time limit comes from the current career stage's ClearValue;
						// time-attack play keeps the normal timer.
						int iTimeLimit = DataMng.GetCareerMng().GetCurCSD().ClearValue;
						m_pLapTime.SetTimeLimitMode(iTimeLimit );
					}
					break;
				}
				
				case _GameMode_.MODE_TUTORIAL:
				{
					m_pTutorial = this.gameObject.AddComponent("TutorialGUI")as TutorialGUI;
					break;
				}
			}
			
			// Only single games show the skip prompt; any other game type keeps the false default.
			switch(PlayMng.GetGameType())
			{
				case _GameType_.GAMETYPE_MULTI:
				{
					m_bDrawCutSceneSkip = false;
				}break;
				case _GameType_.GAMETYPE_SINGLE:
				{
					m_bDrawCutSceneSkip = true;
				}break;
			}
			
			// Races start with the HUD hidden and the tutorial with it shown. m_pTrafficMark is
			// still null here because ConnectCar runs below, so this call leaves the traffic
			// mark's flag alone.
			DrawHUD( false );				
		}
		else
		{
			DrawHUD(true);
		}
		
		if (null != DataMng.m_GameOption)
		{
			SetHandleOption((Handle_Type)DataMng.m_GameOption.m_OptionData.HandleType,
								DataMng.m_GameOption.m_OptionData.ControlValue);
		}
		
		// The car may not exist yet; while m_BOCar is null, Update calls ConnectCar again each
		// frame.
		ConnectCar();
		
		m_bLoadDone = true;
	}
	
	void Update()
	{
		if (m_BOCar != null)
		{
			if (m_pDashBoard == null)
			{
				return;
			}
			
			if (m_pController == null)
			{
				return;
			}
			
			// Speed is taken as a fraction of the hyper top speed and squared for the gauge: half
			// of top speed fills 0.25 of it. The booster gauges are divided by 100, so a value of
			// 50 shows as 0.5.
			float Speed = m_BOCar.CurrentSpeed / m_BOCar.hyperMaxLimitSpeed;
			m_pDashBoard.SetSpeedGauge(Speed * Speed);
			m_pDashBoard.SetBoosterGauge(m_BOCar.NormalBoosterGage / 100.0f);
			m_pDashBoard.SetHyperGauge(m_BOCar.HyperBoosterGage / 100.0f);
			
			if (m_BOCar.BoosterState != m_eMyCarBoosterState ||
				m_BOCar.HyperBoosterState != m_eMyCarHyperState)
			{
				m_eMyCarBoosterState = m_BOCar.BoosterState;
				m_eMyCarHyperState = m_BOCar.HyperBoosterState;
				
				switch (m_eMyCarBoosterState)
				{
				case BOOSTER_STATE.BS_IDLE:
				case BOOSTER_STATE.BS_NORMAL_ON:
				case BOOSTER_STATE.BS_NORMAL_OFF:
					// In idle or normal boost, the hyper look follows whether the hyper booster is
					// Ready.
					if (m_eMyCarHyperState == HyperBoosterState.Ready)
					{
						m_pDashBoard.SetHyperMode(true);
						m_pController.SetHyperMode(true);
					}
					else
					{
						m_pDashBoard.SetHyperMode(false);
						m_pController.SetHyperMode(false);
					}
					break;
				case BOOSTER_STATE.BS_HYPER_FIRE:
					m_pDashBoard.SetHyperMode(true);
					m_pController.SetHyperMode(true);
					break;
				// Leaves dashboard and controller in whatever hyper mode they already show.
				case BOOSTER_STATE.BS_HYPER_OFF:
					break;
				}
			}
		}
		else
		{
			ConnectCar();
		}
		
		if( m_bDrawCutScene && m_bDrawCutSceneSkip )
		{
			// Timer trace: the prompt starts hidden and appears at 1.2 s, when the timer resets.
			// It then hides once the timer passes 0.7 s and reappears at 1.2 s, so it blinks about
			// 0.7 s on and 0.5 s off.
			m_fFlicker += Time.deltaTime;
			
			if(m_fFlicker > 0.7f && m_bFlicker == true)
			{
				m_bFlicker = false;
			}
			else if( m_fFlicker > 1.2f)
			{
				m_fFlicker = 0;
				m_bFlicker = true;
			}
		}
		
		// Any movement shows the cursor again and restarts the 3-second count.
		if (Input.mousePosition == m_vec3MousePos)
		{
			m_fMouseCurserTime += Time.deltaTime;
			if (m_fMouseCurserTime >= 3.0f)
			{
				Screen.showCursor = false;
				m_fMouseCurserTime = 0.0f;
			}
		}
		else
		{
			Screen.showCursor = true;
			m_fMouseCurserTime = 0.0f;
			m_vec3MousePos = Input.mousePosition;
		}
	}
	
	// Set GUI Position
	//
	void ReSetGUIPosition()
	{
		// m_CurHorizontalRes starts at 0, so the first call lays out the rect; later calls redo it
		// only when the width changes.
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;

			// A 512x64 prompt, centred and 100 px above the bottom: a 1280-wide screen gives x =
			// 384.
			m_retTouch = new Rect(Screen.width / 2 - 256, Screen.height - 100, 512, 64);
		}
	}
	
	void InitGUIPostion()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			// Same layout, but in the native GUI resolution from MngGUI instead of the current
			// screen size.
			m_retTouch = new Rect(MngGUI.m_nativeHorizontalRes/2 - 256, MngGUI.m_nativeVerticalRes-100, 512, 64);
		}
	}
	
	// On Gui
	//
	void			OnGUI()
	{
		if( m_bLoadDone == false ) return;
		
		if( m_bDrawCutScene ) // 일시 정지뜨는건 안그린다
		{
			if( MngGUI.GUIRatio() ) //  해상도 비율
				ReSetGUIPosition();
			else // 일정한 비율
				InitGUIPostion();
						
			
			if( m_bDrawCutSceneSkip ) // 터치해서 넘기기
			{
				if(m_bFlicker)
					GUI.DrawTexture( m_retTouch, m_texTouch );
				
				if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE)
				{
					// On mobile any key or touch down skips at once; on PC the skip waits for the
					// release.
					if( Input.anyKeyDown )
					{
						SceneGame gameScene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
						
						if( gameScene != null )			
							gameScene.SkipCutScene();
					}				
				}
				else if( MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC)
				{
					if( m_bAnyKeyDown == true )
					{				
						if( Event.current.type == EventType.KeyUp || Event.current.type == EventType.MouseUp)
						{
							SceneGame gameScene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
							
							if( gameScene != null )			
								gameScene.SkipCutScene();
							
							m_bAnyKeyDown = false;
						}
					}
					else
					{
						if( Event.current.type == EventType.KeyDown || Event.current.type == EventType.MouseDown)
							m_bAnyKeyDown = true;
					}						
				}
				
				
				
			}
		}
	}
	
	/// <summary>
	/// Called only from Awake, where m_pLapTime already exists.
	/// </summary>
	private	void		SetRivalMode( bool bMode )
	{
		m_bRivalMode = bMode;
		
		
		if( m_pLapTime != null )
			m_pLapTime.SetRivalMode( m_bRivalMode );
	}
	
	public void	SetHandleOption( Handle_Type eHandleType, float sense)
	{
		if (m_pController != null)
		{
			m_pController.SetHandleOption(eHandleType, sense);
		}
	}
	
	// Outer Function
	//
	public	void		DrawCutScene( bool bDraw )
	{
		m_bDrawCutScene = bDraw;
	}
	
	public	void		SetGameReady()
	{
		// m_pTutorial exists only in the tutorial game mode, so other modes ignore the ready
		// signal.
		if( m_pTutorial != null)
		{	
			SceneGame gameScene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
			
			if( gameScene != null )
				gameScene.SetTutorialStep(TutorialStep.TutorialStep_1);
		}
	}
	
	public	void		SetGameStart()
	{
		SoundGUI.PlayBGM( "RACE", SoundGUI.PlayBGMType.LOOP );
		
		if( m_pLapTime != null )
			m_pLapTime.StartLapTime();
		
		if( m_pController != null)
			m_pController.SetGameStart( true  );
	}
	
	//시간 멈추기
	public	void		SetGameStop()
	{
		if(m_pLapTime != null)
			m_pLapTime.StopLapTime();
	}
	
	public	void		SetFinalRecord( float fTime )
	{
		if( m_pLapTime != null )
			m_pLapTime.SetFinalRecord( fTime );
	}
	
	public	void		SetLapTime( float fTime )
	{
		if(m_pLapTime != null)
			m_pLapTime.SetLapTime( fTime );
	}
	
	public	void		SetCenterLapTime( float fTime )
	{	
		if( m_pLapTime != null )
			m_pLapTime.SetCenterLapTime( true, fTime );
	}
	
	public	void		SetCurLap( int ilap )
	{	
		if(m_pLapTime != null )
			m_pLapTime.SetCurrentLap( ilap );
	}
	
	public	void		SetMaxLap( int ilap )
	{
		if( m_pLapTime != null )
			m_pLapTime.SetMaxLap( ilap );
	}
	
	public	void		SetRankingList( ArrayList list )
	{
		// The same ArrayList object is passed to all five rank consumers; any that are null are
		// skipped.
		if(m_pLapTime != null ) 
			m_pLapTime.SetRankingList ( list );
		
		if(m_pTeamState != null )
			m_pTeamState.SetRankingList( list );
			
		if(m_pResult != null )
			m_pResult.SetRankingList( list );
			
		if( m_pMinmap != null )
			m_pMinmap.SetRankList( list );
			
		if(m_pPlayerPos != null )
			m_pPlayerPos.SetRankList( list );
	}
	
	public	void 		SetHyperMode( bool bMode )
	{
		if(m_pDashBoard != null) 
			m_pDashBoard.SetHyperMode( bMode );
	}
	
	public	void		SetSkillIndex( int iIndex )
	{
		if(m_pTechMark != null)
			m_pTechMark.SetSkillIndex( iIndex );
	}
	
	public	void		SetMiniMapUserPos( int iIndex, Vector2 pos, float angle )
	{
		if( m_pMinmap != null )
		{
			MiniMapUser temp = new MiniMapUser();
			temp.iIndex = iIndex;
			temp.Pos = pos;
			temp.fAngle = angle;
			
			m_pMinmap.MiniMapUserPos( temp );
		}
	}
	
	//Setting HUD
	//
	public	void		DrawHUD( bool bDraw )
	{
		if(m_pLapTime != null )
			m_pLapTime.SetDraw( bDraw );
		if(m_pDashBoard != null)
			m_pDashBoard.SetDraw( bDraw );
		if(m_pController != null )
			m_pController.SetDraw( bDraw );
		if(m_pTechMark != null)
			m_pTechMark.SetDraw( bDraw );
		if(m_pTeamState != null )
			m_pTeamState.SetDraw( bDraw );
		if(m_pMinmap != null )
			m_pMinmap.SetDraw( bDraw );
		if(m_pTrafficMark != null )
			m_pTrafficMark.SetDraw( bDraw );
		if(m_pPlayerPos != null)
			m_pPlayerPos.SetDraw( bDraw );
	}
	
	public	void		DrawPauseGUI( bool bDraw )
	{
		if(m_pPauseGUI != null)
			m_pPauseGUI.SetDraw( bDraw );
	}	
	
	//Result UI
	//
	public	void		SetDrawChoiceCareer()
	{
		// Each result method first enables the result component, then picks which view it shows.
		if( m_pResult != null ) 
		{
			m_pResult.SetDraw( true );
			m_pResult.SetDrawChoiceCareer();
		}
	}
	
	public	void		SetDrawResult()
	{
		if( m_pResult != null ) 
		{
			m_pResult.SetDraw( true );
			m_pResult.SetDrawPlayerList();
		}
	}
	
	public	void		SetDrawTimeAttackResult()
	{
		if( m_pResult != null ) 
		{
			m_pResult.SetDraw( true );
			m_pResult.SetDrawTimeAttackResult();
		}
	}
	
	public	void		SetDrawBounsResult()
	{
		if( m_pResult != null ) 
		{
			m_pResult.SetDraw( true );
			m_pResult.SetDrawBounsResult();
		}
	}
	
	public	void		SetDrawCareerResult()
	{
		if( m_pResult != null ) 
		{
			m_pResult.SetDraw( true );
			m_pResult.SetDrawCareerPlayerList();
		}
	}
	
	public	void		SetDrawBounsCareerResult()
	{
		if( m_pResult != null ) 
		{
			m_pResult.SetDraw( true );
			m_pResult.SetDrawCareerBounsReslut();
		}
	}
	
	public	void		SetTutorialStepGUI( TutorialStep eStep)
	{
		if( m_pTutorial != null )
			m_pTutorial.SetStep(eStep);
	}

	public void SetHandleAngle(float fAngle)
	{
		if (m_pController != null)
		{
			m_pController.SetHandle(fAngle);
		}
	}

	public void SetBrakeButtonPos(Vector2 pos)
	{
		if (m_pController != null)
		{
			m_pController.SetBrakeButtonPos(pos);
		}
	}

	public void DrawBrakeButton(bool bDraw)
	{
		if (m_pController != null)
		{
			m_pController.DrawBrakeButton(bDraw);
		}
	}

	/// <summary>
	/// Does nothing once a car is linked. It tries the player's visual entity first and otherwise
	/// looks up a scene object named BOCar, so it can keep failing until the car spawns.
	/// </summary>
	private void	ConnectCar()
	{
		if (m_BOCar != null)
		{
			return;
		}
		
		GameObject Obj = null;
		BoVisualEntity kPlayerVisual = BoVisualEntityManager.GetPlayerVisualEntity();
		if (kPlayerVisual != null)
		{
			Obj = kPlayerVisual.GetCarGameObject();
		}
		else
		{
			Obj = GameObject.Find("BOCar");
		}
		
		if (Obj != null)
		{
			m_BOCar = (BOCar)Obj.GetComponent("BOCar");
			
			if (m_BOCar != null)
			{
				TrafficMarkGUI TraffcMarkGUI = Obj.GetComponent("TrafficMarkGUI") as TrafficMarkGUI;
				// Reuses a TrafficMarkGUI already on the car, so repeated connects never stack a
				// second one.
				if (TraffcMarkGUI == null)
				{
					m_pTrafficMark = Obj.AddComponent("TrafficMarkGUI") as TrafficMarkGUI;
				}
				else
				{
					m_pTrafficMark = TraffcMarkGUI;
				}
			}
		}
	}
}
