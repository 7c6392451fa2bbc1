/*
 * Runs the career screen. On transit in, it records the previous scene, sets the play mode to
 * career and loads its level. Once the level has loaded, it initializes CareerStarter. Then it
 * either starts a race at once after returning from the game, or shows CareerGUI. Incoming packets
 * go to the wait scene, then to the ready scene, and only then to the one case handled here.
 * Starting a stage becomes a single-player room request.
 */
using UnityEngine;

internal class SceneCareer : SceneRoot {

	/// <summary>
	/// Overwritten on every transit in; OnLoadingComplete only tries to continue a race when this
	/// is EScene_Game.
	/// </summary>
	public ESceneID m_PreviousScene = ESceneID.EScene_Home;
	public float m_fCareerPlanePosY = 0.0f;		// CareerGUI 의 커리어 판 스크롤 위치 (게임에서 돌아오면 복구)
	
	/// <summary>
	/// Null until OnLoadingComplete finds CareerStarter by name; the default-car packet uses it to
	/// place the car.
	/// </summary>
	private CareerStarter m_pStarterPointer;

	public SceneCareer(ESceneID eSceneID) : base (eSceneID) {

	}

	public override void OnInit() {

	}

	public override void OnTransitIn(ESceneID PreviousScene) {

		m_PreviousScene = PreviousScene;
		ClientMain.PLAYMODE = _PlayMode_.PLAY_CAREER;
		Application.LoadLevel( (int)m_eSceneID );
	}

	public override void OnLoadingComplete() {

		GameObject starter = GameObject.Find("CareerStarter");
		m_pStarterPointer = starter.GetComponent( typeof(CareerStarter) ) as CareerStarter;
		m_pStarterPointer.Initialize();

		// When a race is continued, the method returns before CareerGUI is told to draw.
		if( m_PreviousScene == ESceneID.EScene_Game && ContinueRace() == true )
			return;

		CareerGUI pGUI = Util.FindComponent( "CareerGUI", typeof(CareerGUI) ) as CareerGUI;
		if( pGUI != null )
			pGUI.SetDraw(true);
	}

	// 게임에서 돌아왔을 때 바로 이어서 달릴 레이스가 있으면 시작한다.
	bool ContinueRace()
	{
		SceneGame pSceneGame = ClientMain.GetScene( ESceneID.EScene_Game ) as SceneGame;
		CareerMng pCareerMng = DataMng.GetCareerMng();

		// Checked in this order: an in-game restart, then a retry after failing, then the next
		// stage of a multi-stage run; only the first match runs.
		if( pSceneGame.IsRestart() == true )
		{
			// 게임중 다시하기
			pSceneGame.ReStart();
			CurExcute();
		}
		else if( pCareerMng.IsRetry() == true )
		{
			// 실패후 다시하기
			pCareerMng.SetRetry( false );
			CurExcute();
		}
		else if( pCareerMng.IsLastStageClear() == true && pCareerMng.IsMultiStage() == true && pCareerMng.GetCurrentTreeSubIndex() < 2 )
		{
			// 트리플, 그랑프리는 다음 스테이지로 이어진다.
			pCareerMng.GetNextCSD();
			CurExcute();
		}
		else
		{
			return false;
		}
		return true;
	}

	public override void OnTransitOut() {

	}

	public override void OnUpdate() {

		// Runs the ready scene's update on every frame while this scene is current.
		SceneReady pSceneReady = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
		pSceneReady.OnUpdate();
	}

	public override void OnRender() {

	}

	public override void OnDestroy() {

	}

	public override bool OnDisconnectNetwork () {
		return true;
	}

	public override void OnGUI() {

	}

	public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
	{
		G2C_PROTOCOL g2cProtocol = (G2C_PROTOCOL) btType;

		// The wait scene gets the packet first and the ready scene second; if either handles it,
		// the search stops there.
		SceneWait pSceneWait = ClientMain.GetScene( ESceneID.EScene_Wait ) as SceneWait;
		if( pSceneWait.ReceiveProcess( btType, bData, PacketOrder ) == true )
		{
			return true;
		}

		SceneReady pSceneReady = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
		if( pSceneReady.ReceiveProcess( btType, bData, PacketOrder ) == true )
		{
			// When every room member is ready, the leftover local game is cleared and loading is
			// requested.
			if( g2cProtocol == G2C_PROTOCOL.G2C_ROOMALLREADY )
			{
				pSceneReady.ClearLocalGame();
				pSceneReady.GetRoomMemberMng().AskForStartLoading();
			}
			return true;
		}

		switch( g2cProtocol )
		{
		case G2C_PROTOCOL.G2C_SELECT_DEFAULT_CAR:
			{
				GS_ST.GC_SelectDefaultCar pInfo = (GS_ST.GC_SelectDefaultCar)NetMng.GetByteToStruct( new GS_ST.GC_SelectDefaultCar(), bData );
				DataMng.ApplyChangeCar( pInfo );
				m_pStarterPointer.LocateCar( pInfo.uiCarID );
			}break;
		default:
			return false;
		}
		NetMng.DebugMsg("Processed PacketType : " + g2cProtocol.ToString()  + " " + PacketOrder.ToString() );
		return true;
	}

	// 현재 선택된 커리어 스테이지를 시작한다. (AI 는 서버가 스테이지 정보대로 채운다)
	public void CurExcute()
	{
		CareerStageData pStageData = DataMng.GetCareerMng().GetCurCSD();

		// Counts the player plus each non-zero AI slot; for example, JoinAI {3, 0, 7} gives
		// iMaxUser 3.
		int iMaxUser = 1;
		foreach( ushort AIIndex in pStageData.JoinAI )
		{
			if( AIIndex != 0 )
				iMaxUser++;
		}

		RoomMng.AskForCreateRoom( "New Room", string.Empty, _GameType_.GAMETYPE_SINGLE, GetGameMode( pStageData.GetGameMode() ), _MatchType_.MATCH_INDIVIDUAL, (int)pStageData.TrackIndex, iMaxUser );
	}

	// 커리어 테이블의 게임모드 -> 방의 게임모드
	_GameMode_ GetGameMode( eGameMode eMode )
	{
		switch( eMode )
		{
		case eGameMode.GameMode_BoosterTeam:
		case eGameMode.GameMode_BoosterPrivate:			return _GameMode_.MODE_BOOSTER;
		case eGameMode.GameMode_Extream_Team:
		case eGameMode.GameMode_Extream_Private:		return _GameMode_.MODE_EXTREAM;
		case eGameMode.GameMode_TimeLimit:				return _GameMode_.MODE_TIMELIMIT;
		case eGameMode.GameMode_KnockDown:				return _GameMode_.MODE_KNOCKDOWN;
		case eGameMode.GameMode_TakeCube:				return _GameMode_.MODE_TAKECUBE;
		case eGameMode.GameMode_BurnOutPrivate:
		case eGameMode.GameMode_BurnOutTeam:			return _GameMode_.MODE_BURNOUT;
		case eGameMode.GameMode_DangerZone:				return _GameMode_.MODE_DANGERZONE;
		case eGameMode.GameMode_SunderBolt_Private:
		case eGameMode.GameMode_SunderBolt_Team:		return _GameMode_.MODE_THUNDERBOLT;
		case eGameMode.GameMode_NonTunning_Private:
		case eGameMode.GameMode_NonTunning_Team:		return _GameMode_.MODE_NOTUNE;
		case eGameMode.GameMode_NeverBrakeDown:			return _GameMode_.MODE_NEVERBRAKEDOWN;
		case eGameMode.GameMode_Tutorial:				return _GameMode_.MODE_TUTORIAL;
		}
		// Any career mode not listed above maps to MODE_NONE.
		return _GameMode_.MODE_NONE;
	}
}
