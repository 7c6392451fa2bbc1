/*
 * Sets up a race from a list of GamePlayer objects, then routes per-frame updates and server
 * packets to those players and to a game-mode-specific Referee. InitPlayerMng must run first: it
 * clears the car entity slots, fills the player table keyed by UID, and registers a car entity for
 * each player. It then pre-caches assets, moves cars onto start points and finally builds the
 * Referee. Most other methods read m_PlayerList or m_Referee without checking and depend on that
 * setup. Game type, mode and match type are read from the ready scene's room info, with
 * single-player defaults when offline for type and match type. ScoreComparer orders players by
 * descending score, and BackWardCarInfo carries per-car camera offset data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayMng
{
	/// <summary>
	/// Table of GamePlayer objects keyed by m_PlayerUID. It is null until InitPlayerMng creates a
	/// fresh one, so the getters and lookups below need that call first.
	/// </summary>
	private ResMng m_PlayerList = null;
	/// <summary>
	/// Set during InitPlayerMng to the player flagged m_bMySelfPlayer; if several are flagged the
	/// last one wins, and if none is it stays null.
	/// </summary>
	private GamePlayer m_MyselfPlayer = null;
	
	private Referee m_Referee = null;			// Game 진행 방식의 Class
	private PlayGUI m_GUI = null;				// PlayGUI
	
	public PlayMng()
	{
	
	}

	/// <summary>
	/// Called every frame; the referee advances first, then AI runs only while the stage has not
	/// gone past play.
	/// </summary>
	public void Update()
	{
		if( m_Referee != null ) m_Referee.Update();
		
		SceneGame game = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
		// The <= test relies on the enum's declared order, so every status declared before
		// ESTAGE_STATUS_PLAY also lets AI update. The game scene is used without a null check.
		if(game.GetGameStateStatus() <= EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY)
		{
			AI_Mng.Update();
		}
	}
	
	public BackWardCarInfo[] GetOffsetValueToBackWordCar()
	{
		// Like the other referee getters below, this forwards to m_Referee without a null check,
		// so it is only valid after CreateReferee has run.
		return m_Referee.GetOffsetValueToBackWordCar();
	}
	
	public bool IsFinishedGame()
	{
		return m_Referee.IsFinished();		
	}
	public eCareerPrizeType GetCareerPrize()
	{
		return m_Referee.GetCareerPrize();
	}	
	
	public GamePlayer[] GetPlayerList()
	{
		// Copies the table's values into a typed GamePlayer array, so callers can iterate without
		// touching the table.
		return m_PlayerList.ToArray( typeof(GamePlayer)) as GamePlayer[];
	}
	
	public float GetKnockdownRemainTime()
	{
		return m_Referee.GetRemainTime();
	}
	
	public GamePlayer GetMySelfPlayer()
	{
		return m_MyselfPlayer;
	}
		
	/// <summary>
	/// Offline play is always single; when connected the room's game type byte is cast straight to
	/// the enum.
	/// </summary>
	public static _GameType_ GetGameType()
	{
		if( !NetMng.IsConnected() ) 
			return _GameType_.GAMETYPE_SINGLE;

		SceneReady readyscene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		return (_GameType_)readyscene.GetRoomInfo().btGameType;
	}
	
	/// <summary>
	/// Unlike the game type and match type, the mode is read from the ready scene's room info
	/// whether or not the network is connected.
	/// </summary>
	public static _GameMode_ GetGameMode()
	{
		SceneReady readyscene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		return (_GameMode_)readyscene.GetRoomInfo().btGameMode;
	}

	public static _MatchType_ GetMatchType()
	{
		if( !NetMng.IsConnected() ) 
			return _MatchType_.MATCH_INDIVIDUAL;

		SceneReady readyscene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		return (_MatchType_)readyscene.GetRoomInfo().btMatchType;
	}
	
	/// <summary>
	/// Counts players still racing or already at the goal. For example, four players with one QUIT,
	/// one GOAL and two PLAY give 3.
	/// </summary>
	public int GetPlayingPlayerCount()
	{
		Dictionary<uint, object>.ValueCollection itemCollection = m_PlayerList.GetValueCollection();
		
		int iCount = 0;
		foreach(object obj in itemCollection)
		{
			GamePlayer player = (GamePlayer)obj;
			if( player.m_eUserState == USER_STATE.STATE_PLAY ||
				player.m_eUserState == USER_STATE.STATE_GOAL)
				iCount++;
		}
		
		return iCount;	
	}

	/// <summary>
	/// Hands the room's game mode to the ItemManager component; when no such component is found
	/// this does nothing.
	/// </summary>
	public void InitPlayerMode()
	{
		ItemManager item = Util.FindComponent("ItemManager",typeof(ItemManager)) as ItemManager;
		if ( item != null )
		{
			item.SetGameMode(GetGameMode());
		}
	}
	
	/// <summary>
	/// The order matters: entities are cleared before new cars register, cars exist before
	/// pre-caching and placement, and the referee is built last so it receives the full player
	/// table.
	/// </summary>
	public void InitPlayerMng( GamePlayer[] Player )
	{
		m_GUI = Util.FindComponent( "PlayGUI", typeof(PlayGUI)) as PlayGUI; // PlayGUI에 결과 Msg를 보내기위해 가져옴.
	
		// Every slot is deleted first so that RegisterEntity in LoadPlayerCar fills slots from an
		// empty state.
		for( int i = 0; i < BoVisualEntityManager.GetMaxUserCount(); i++)
		{
			BoVisualEntityManager.DeleteVisualEntity(i);
		}

		// A new table replaces any previous one, so players from an earlier race are dropped.
		m_PlayerList = new ResMng();
		
		InitPlayerMode();
		
		// AI 초기화
		AI_Mng.Create();
		
		foreach( GamePlayer player in Player )
		{
			// The UID is the key that every later lookup (FindPlayerByUID, ProcessEntityMsg,
			// ProcessOutMember) uses.
			m_PlayerList.Add( player.m_PlayerUID, player );
			if( player.m_bMySelfPlayer ) m_MyselfPlayer = player;
			
			LoadPlayerCar( player );
			
			// AI 정보 Setting
			if( player.m_bAIPlayer )
			{
				// Only players flagged as AI get a level; they are registered with AI_Mng by slot
				// index.
				SetAIInfo( player );
			}
		}
		
		// Runs after the loop because it walks the entity slots that LoadPlayerCar just filled.
		PreCache();
		
		// 출발 위치로 Locate 시키고
		LocateCar();

		// 심판 생성. 경기 방식에 따라
		CreateReferee( GetGameType(), GetGameMode(), GetMatchType() );
		
		// AI level settings are switched on only for multiplayer games or quick race.
		if( GetGameType() == _GameType_.GAMETYPE_MULTI || ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE )
		{
			AI_Mng.SetLevelActive(true);
		}
	}
	
	// Rendering 되는 AI Car는 Rendering만, Non Rendering는 BaseCar만 Cloning 해오기
	private void PreCache()
	{
		// 주의 해야 할 사항. Cache할 때 Item을 Cloning 할때 Object가 카메라에 너무 가까우면 제대로 Cloning을 못함.
		// 그래서 카메라의 앞 쪽에 Cloning을 실제 할 거리만큼 설정해준다.
		Camera.mainCamera.transform.position = new Vector3( 0, -10000, 0 );
		
		// The cache point is 2 units along the camera's forward direction from its moved position,
		// the distance the comment above refers to.
		Vector3 forwardPosition =  Camera.mainCamera.transform.position + Camera.mainCamera.transform.forward*2;

		// Tracks whether the listener was on, so that it is re-enabled only if this method turned
		// it off.
		bool bLisener = false;
		AudioListener listener = Camera.mainCamera.GetComponent( typeof( AudioListener ) ) as AudioListener;
		if( listener != null && listener.enabled )
		{
			listener.enabled = false;
			bLisener = true;
		}

		
		// Item PreCache
		GameObject obj = GameObject.Find("ItemManager");
		if( obj != null )
		{
			ItemManager item = obj.GetComponent( typeof( ItemManager ) ) as ItemManager;
			// The item component is used as returned by GetComponent, with no null check.
			item.PreCache( forwardPosition );
		}
		
		for( int i = 0; i < BoVisualEntityManager.GetMaxUserCount(); i++ )
		{
			BoUserCarVisualInfo pVisualInfo = BoVisualEntityManager.GetUserCarVisualInfo(i);
			// Blank slots hold no car, so there is nothing to cache for them.
			if( pVisualInfo.IsBlank() ) continue;
			
			BoVisualEntity pVisualEntity = null ;
			pVisualEntity = BoVisualEntityManager.GetVisualEntity( i ) ;
			if( pVisualEntity == null ) continue;
			
			BODummyCar pDummyCar = pVisualEntity.GetBODummyCarComponent();
			// Only entities that have a dummy car component are cached.
			if( pDummyCar != null ) 
				pDummyCar.PreCache( forwardPosition );
		}
		
		if( bLisener ) listener.enabled = true;
		
	}
	
	// 읽어온 정보를 통해 AI의 정보를 세팅
	private void SetAIInfo( GamePlayer gp )
	{
		AI_Mng.AddCar( gp.m_SlotIndex );
		
		GS_ST.GC_RoomMemberList pMember;
		SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		// The member is looked up by slot in the ready scene's room list, not by UID.
		pScene.GetRoomMemberMng().GetMemberBySlot( gp.m_SlotIndex, out pMember );
		
		// Grade 0 means no row is looked up; the car stays registered with AI_Mng but gets no
		// level, and only a warning is logged.
		if( pMember.iGrade != 0 )
		{
			AILevelData data = DataMng.GetAILevelTable().GetLevelData((uint)pMember.iGrade);
			
			TrackInfo info = DataMng.GetTrackList().GetCurrentTrackInfo();
			// The level table values are truncated to int and passed along with the current
			// track's length.
			AI_Mng.SetAILevel( (uint)gp.m_SlotIndex, (int)data.Torque, (int)data.Steer, (int)data.HyperB, (int)data.NormalB, info.LoadLength );
			
			ClientMain.DebugMsg( "Slot : " + pMember.btSlotIndex + " Level : " + pMember.iGrade );
		}
		else
		{
			ClientMain.WarningMsg( "SetAIInfo ---> pMember.iGrade : " + pMember.iGrade );
		}
	}
	
	// 게임 모드에 따른 심판 생성
	private void CreateReferee( _GameType_ gametype, _GameMode_ gamemode, _MatchType_ matchtype )
	{
		// A mode not listed here, or MODE_TIMELIMIT outside career and time attack play, assigns
		// nothing, so m_Referee keeps whatever value it had before.
		switch( gamemode )
		{
			case _GameMode_.MODE_BOOSTER:
				m_Referee = new Referee_Booster();
			break;
	
			case _GameMode_.MODE_EXTREAM:
				m_Referee = new Referee_Extream();
			break;
	
			case _GameMode_.MODE_TIMELIMIT:
			{
				if( ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER )
				{
					m_Referee = new Referee_TimeLimit();
				}
				else if( ClientMain.PLAYMODE == _PlayMode_.PLAY_TIMEATTACK )
				{
					m_Referee = new Referee_TimeAttack();
				}
				
			}
			break;
		
			case _GameMode_.MODE_TAKECUBE:
				m_Referee = new Referee_TakeCube();
			break;
		
			case _GameMode_.MODE_DANGERZONE:
				m_Referee = new Referee_DangerZone();
			break;
			
			case _GameMode_.MODE_KNOCKDOWN:
				m_Referee = new Referee_KnockDown();
			break;		

			case _GameMode_.MODE_BURNOUT:
				m_Referee = new Referee_BurnOut();
			break;
			
			case _GameMode_.MODE_THUNDERBOLT:
				m_Referee = new Referee_ThunderBolt();
			break;
			
			case _GameMode_.MODE_NOTUNE:
				m_Referee = new Referee_NoTune();
			break;
			
			case _GameMode_.MODE_NEVERBRAKEDOWN :
				m_Referee = new Referee_NoMiss();
			break;			
			
			case _GameMode_.MODE_TUTORIAL :
			{
				m_Referee = new Referee_Tutorial();
				// Setting the constant to 3 makes GetMaxLapCount return 3, so SetGoalLaps below
				// receives 3 laps for the tutorial.
				DataMng.GetTrackList().SetConstantMaxLapCount( 3 );
			}
			break;
		}
		
		// 선수들을 등록
		m_Referee.Create( m_PlayerList, gametype, matchtype );
		// Runs after Create so the referee already holds the players when the goal laps are set.
		m_Referee.SetGoalLaps( GetMaxLapCount() );
	}
	
	public object FindPlayerByUID( uint UID )
	{
		return m_PlayerList.GetDataByIndex( UID );
	}
	
	public int FindPlayerSlotByUID( uint UID )
	{
		
		// The player is dereferenced directly, so the UID must be present in the table.
		GamePlayer player = m_PlayerList.GetDataByIndex( UID ) as GamePlayer;
		return player.m_SlotIndex;
	}

	public void ProcessStratCount( GS_ST.GC_StartCount StartCount )
	{
		if( m_Referee != null )
		{
			// Start countdown packets are ignored until a referee exists.
			m_Referee.StartCount( StartCount.btStartCount );
		}
	}
	public void ProcessFinalRank( GS_ST.GC_FinalRank FinalRank )
	{
		GamePlayer player = FindPlayerByUID( FinalRank.uiUID ) as GamePlayer;
		if( player != null )
		{
			// The rank byte and the server's record value go to the player before any HUD update.
			player.EndRace( (int)FinalRank.btFinalRank, FinalRank.iMyRec );
			
			if( player.m_bMySelfPlayer )
			{
				// The server sends the record as an integer time; it is converted to float before
				// the HUD shows it, and only for the local player.
				float fRec = WinUtil.ConvertServerTimeTofloat( FinalRank.iMyRec );				
				if( m_GUI != null )
					m_GUI.SetFinalRecord( fRec );
			}					
		}
	}
	public void ProcessFinishCount( GS_ST.GC_FinishCount FinishCount )
	{
		if( m_Referee != null )
		{
			m_Referee.FinishCount( FinishCount.btFinishCount );
		}		
	}	
	
	public void ProcessFinishCareer()
	{
		if( m_Referee != null )
		{
			m_Referee.FinishCareer();
		}
	}
	
	public void ProcessIndiResult( GS_ST.GC_IndividualResult IndiResult )
	{
		
	}
	
	public void  ProcessTeamResult( GS_ST.GC_TeamResult TeamResult )
	{
		
	}
	
	/// <summary>
	/// Final results arrive as a sequence: START carries nothing, each NORMAL packet sets one
	/// player's rank, and END shows the result screen and achievements once all ranks are in.
	/// </summary>
	public void ProcessFinalResult( GS_ST.GC_FinalResult FinalResult, EPacketOrder PacketOrder )
	{
		if( m_Referee != null ) 
		{
			switch(PacketOrder)
			{
				case EPacketOrder.EPACKET_START:	
					break;
					
				case EPacketOrder.EPACKET_NORMAL:
				{
					GamePlayer player = FindPlayerByUID(FinalResult.uiUID) as GamePlayer;
					
					// Results for UIDs that are not in the table are skipped.
					if( player != null ) m_Referee.SetFinalRank( player, FinalResult.btFinalRank );
				}
				break;
				
				case EPacketOrder.EPACKET_END:
			
					m_Referee.ShowResult();
					m_Referee.SetAchiveMentInfo();
				break;
			}
		}
		
	}

	// 로딩이 완료되면
	public void ProcessLoadDone( GS_ST.GC_LoadDone oLoadDone )
	{
		GamePlayer oPlayer = FindPlayerByUID( oLoadDone.uiUID ) as GamePlayer;
		if( oPlayer == null ) 
		{			
			Debug.Log( "PlayMng::ProcessLoadDone Can't find GamePlayer" );
			return;
		}
		
		if( oPlayer != null )
		{
			ClientMain.DebugMsg( " ProcessLoadDone : " + oPlayer.m_strNickName + " ---> uiUID : " + oLoadDone.uiUID );
			// Marks only this player as loaded; ProcessLoadAllDone later marks every player.
			oPlayer.LoadDone = true;
		}
	}

	// 로딩이 다 끝나고 시작 신호를 받았을 때
	public void ProcessLoadAllDone()
	{
		// The referee starts the game before the HUD and the start cut scene run.
		if( m_Referee != null ) m_Referee.StartGame();
		
		PlayGUI pGUI = Util.FindComponent( "PlayGUI", typeof(PlayGUI)) as PlayGUI;
		pGUI.DrawHUD( true );
		
		Util.PlayCutScene( "StartCutScene" , false );
		
		// 로딩이 다 끝나고 나서 State를 바꾸지만
		// StartSign을 받기 전에 Network 동기화 때문에 위치 정보가 들어오는데
		// 이 정보가 State를 Play로 바꾸어 버린다. 그래서 State가 바뀌지 않는 현상이
		// 발생하기 때문에 State를 강제로 Load로 바꾼다.
		foreach( GamePlayer player in GetPlayerList() )
		{
			player.LoadDone = true;
		}
		
		ClientMain.DebugMsg( "ProcessLoadAllDone----> LocalNetWork UnPauseSend" ) ;
		// Local network sending resumes only after every player has been marked loaded.
		LocalNetMng.UnPauseSend();
	}	
	
	public void ProcessOutMember( GS_ST.GC_RoomMemberOut OutMember )
	{
		ClientMain.DebugMsg( "ProcessOutMember() OutMember UID = " + OutMember.uiUID ) ;

		GamePlayer player = (GamePlayer)m_PlayerList.GetDataByIndex( OutMember.uiUID );
		if( player != null )
		{
			ClientMain.DebugMsg( "ProcessOutMember : " + player.m_strNickName );		

			// Setting QUIT excludes the player from GetPlayingPlayerCount and from the collision
			// setup in SetPhysics.
			player.m_eUserState = USER_STATE.STATE_QUIT;
			player.DeleteCar();
		}
	}
	
	/// <summary>
	/// Byte 0 is the action and bytes 1 to 4 form the UID, low byte first, so the buffer must hold
	/// at least 5 bytes. For example, bytes 01 00 00 00 at positions 1 to 4 give UID 1.
	/// </summary>
	public bool ProcessEntityMsg( Byte[] bData )
	{
		// 앞의 5byte만 보고 UID와 Action 분리
		UInt32 uiUID = (UInt32)( bData[4] << 24 | bData[3] << 16 | bData[2] << 8 | bData[1] );
		ENTITY_PROTOCOL action = (ENTITY_PROTOCOL)bData[0];

		
		// PlayerList에 존재 하는 지 검색
		GamePlayer player = m_PlayerList.GetDataByIndex( uiUID ) as GamePlayer;

		// Player Proc
		if( player != null )
		{
			player.ProcessEntityMsg( bData );
			return true;
		}
		// Returns false when the UID is not one of this race's players, so the caller can handle
		// the message some other way.
		return false;
	}
	
	/// <summary>
	/// Knockdown always uses 100 laps; otherwise a positive constant lap count, such as the
	/// tutorial's 3, wins over the track's own MaxLaps.
	/// </summary>
	int GetMaxLapCount()
	{
		if( GetGameMode() == _GameMode_.MODE_KNOCKDOWN )
			return 100;

		if ( DataMng.GetTrackList().GetConstantMaxLapCount() > 0 )
			return DataMng.GetTrackList().GetConstantMaxLapCount();

		return DataMng.GetTrackList().GetCurrentTrackInfo().MaxLaps;
	}
	
	private BoUserCarVisualInfo LoadPlayerCar( GamePlayer Player )
	{
		BoUserCarVisualInfo pUserCar = new BoUserCarVisualInfo();
		
		UInt32 uiCar = Player.m_CarIndex;
		
		pUserCar.m_eCarType = BoResourceManager.GetCarType( uiCar );
		pUserCar.m_iBodyColor = Player.m_CarColor;
		// The packed integer tune color is unpacked into the parts color field.
		Util.IntToColor( ref pUserCar.m_colParts, Player.m_TuneColor );
		
		pUserCar.Initialize( Player.m_PartInfo );
		
		bool bRecycle = true;
		// Only the local player's car is registered with recycling turned off.
		if( Player.m_bMySelfPlayer ) bRecycle = false;
		
		// Entity를 생성/등록 한다
		string entityname = string.Empty;
		// The entity name is unique per player, for example UID 42 gives "BOCar_42".
		entityname = "BOCar_" + Player.m_PlayerUID.ToString();
		
		
		// The local player takes precedence; an AI player becomes an AI car only while AI_Mng is
		// active, and all others are network cars.
		CAR_TYPE entitytype = CAR_TYPE.CT_NETCAR;
		if( Player.m_bMySelfPlayer ) entitytype = CAR_TYPE.CT_PLAYERCAR;
		else if( Player.m_bAIPlayer && AI_Mng.IsActive() ) entitytype = CAR_TYPE.CT_AICAR;
		
		// The entity is registered under the player's slot index, which LocateCar and PreCache
		// later use to find it.
		BoVisualEntity pVisualEntity = BoVisualEntityManager.RegisterEntity(entitytype, ref entityname, Player.m_SlotIndex, ref pUserCar, bRecycle ) ;
		
		// UserCar를 대입
		Player.SetCar(pVisualEntity.GetUserCar());
		
		// 함수 기능이 CustomSkin을 바꾸는 함수가 아닌데 편의상 넣음
		if( Player.GetCarPtr() != null )
		{
			// ReadyCar runs only when SetCar left a car in place.
			Player.GetCarPtr().ReadyCar();
		}
		
		// Lensflare 끔
		pVisualEntity.DisableAllLensFlare();
		
		// Booster 시각 업다
		pVisualEntity.RenderNomalBooster( false );
		// Both the normal and hyper booster visuals start switched off.
		pVisualEntity.TurnOffHyperBooster();
		
		return pUserCar;
	}
	
	private void LocateCar()
	{
		SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		GS_ST.GC_RoomMemberList pMember;
		
		// 플레이어 차량 유닛 정보를 갖고 있는 총 갯수로 루프
		for( int CarSlotCount = 0; CarSlotCount < BoVisualEntityManager.GetMaxUserCount(); CarSlotCount++ )
		{
			// 해당 출발위치로 차량 유닛을 이동
			string StartPointName = string.Format("StartPoint{0:0}", CarSlotCount);
			
			// The format yields names such as StartPoint0 and StartPoint1. If any marker is
			// missing the method returns at once, leaving later slots unplaced and skipping the
			// BuildForRacing pass.
			GameObject pMarker = GameObject.Find(StartPointName);
			
			if( pMarker == null )
			{
				ClientMain.WarningMsg("Not found start-point...calling Alex!!");
				return;
			}
			
			// Render 될 것 만 Rendering 한다.
			pMarker.active = false;
			
			// 플레이어 차량 유닛의 정보를 얻어 옴
			BoUserCarVisualInfo pVisualInfo = BoVisualEntityManager.GetUserCarVisualInfo(CarSlotCount);
			
			
			// 비어있는 곳은 Skip
			if( pVisualInfo.IsBlank() ) continue;
			
			// 차량 유닛의 entity component를 얻어 옴
			BoVisualEntity pVisualEntity = null ;
			pVisualEntity = BoVisualEntityManager.GetVisualEntity(CarSlotCount) ;
			if( pVisualEntity == null ) continue;
			
			pScene.GetRoomMemberMng().GetMemberBySlot( CarSlotCount, out pMember );
			GamePlayer player = m_PlayerList.GetDataByIndex((uint)pMember.iUID) as GamePlayer;
			
			// 숨겨져 있는 차량 유닛을 보여줌 (destroy하면 안됨)
			pVisualEntity.SetVisible(true);

			// 위치의 정보와
			Transform pTransform = pMarker.transform;
			
			Vector3 vPosition = pTransform.position;
			Quaternion qRotation = pTransform.rotation;

			// 강제로 위치를 바꿔줌
			pVisualEntity.SetPosition(ref vPosition);
			pVisualEntity.SetRotation(ref qRotation);
			
			// Runs once for each placed car, and each call rebuilds the ignore settings for all
			// players.
			SetPhysics();
		}

		// A second pass so that LOD and racing setup happen only after every car has been
		// positioned.
		for( int i = 0; i < BoVisualEntityManager.GetMaxUserCount(); i++ )
		{
			BoUserCarVisualInfo pVisualInfo = BoVisualEntityManager.GetUserCarVisualInfo(i);
			
			if( pVisualInfo.IsBlank() ) continue;
			
			BoVisualEntity pVisualEntity = null ;
			pVisualEntity = BoVisualEntityManager.GetVisualEntity(i) ;

			if( pVisualEntity == null ) continue;
			
			// Player가 아닌 차량들은 LOD시스템에 강제 처리를 해야한다.
			if( !pVisualEntity.IsPlayer() )
			{
				// Every car other than the player's is forced to LOD level 0.
				pVisualEntity.SetForceLOD(0);
			}
			
			// 차량 유닛을 출발 준비 상태로 초기화
			pVisualEntity.BuildForRacing();
		}		
	}
	
	/// <summary>
	/// Every ordered pair of non-quit players that both have cars gets its box colliders set to
	/// ignore each other, so each pair is visited twice; the cost grows with the square of the
	/// player count.
	/// </summary>
	public void SetPhysics()
	{
		for( uint i = 0; i < m_PlayerList.GetCount(); i++ )
		{			
			GamePlayer player = m_PlayerList.GetDataByOrderIndex(i) as GamePlayer;
			
			if( player.m_eUserState != USER_STATE.STATE_QUIT )		
			{
				for( uint j = 0; j < m_PlayerList.GetCount(); j++ )
				{
					GamePlayer pOther = m_PlayerList.GetDataByOrderIndex(j) as GamePlayer;
					
					if( pOther.m_eUserState != USER_STATE.STATE_QUIT )
					{
						if( player != pOther && player.GetCarPtr() != null && pOther.GetCarPtr() != null )
						{
							BoxCollider test = ( (Transform)player.GetCarPtr().transform ).GetComponent(typeof(BoxCollider)) as BoxCollider;
							BoxCollider Othertest = ( (Transform)pOther.GetCarPtr().transform ).GetComponent(typeof(BoxCollider)) as BoxCollider;
							
                            Physics.IgnoreCollision(test, Othertest);
						}
					}
				}
			}
		}
		
		// Each direct child of a "deadzone" object has its collider set to ignore every active
		// car; if there is no such object this step is skipped.
		GameObject pkObj = GameObject.Find( "deadzone" );
		if( pkObj != null )
		{
			foreach( Transform trans in pkObj.transform )
			{
				for( uint i = 0; i < m_PlayerList.GetCount(); i++ )
				{			
					GamePlayer player = m_PlayerList.GetDataByOrderIndex(i) as GamePlayer;
					
					if( player.m_eUserState != USER_STATE.STATE_QUIT && player.GetCarPtr() != null )		
					{
						Physics.IgnoreCollision( player.GetCarPtr().collider, trans.collider );
					}
				}				
			}
		}
	}
	
	// 경기중 발생하는 차량 정보 변화 메시지 처리	
	public void SetRaceCarInfo(GS_ST.GC_RaceCarInfo oRaceCarInfo)
	{
		// Applies the server's tuning values to the local player's car only; each field is copied
		// one for one.
		BoVisualEntity pVisualEntity = BoVisualEntityManager.GetPlayerVisualEntity();

		BOCar pCarCore = pVisualEntity.GetUserCar().BOCar;

		pCarCore.minSteeringAngle = oRaceCarInfo.minSteeringAngle;
		pCarCore.maxSteeringAngle = oRaceCarInfo.maxSteeringAngle;
		pCarCore.highSpeed = oRaceCarInfo.highSpeed;
		pCarCore.motorDrag = oRaceCarInfo.motorDrag;
		pCarCore.maxAcceleration = oRaceCarInfo.maxAcceleration;
		pCarCore.maxMotorSpeed = oRaceCarInfo.maxMotorSpeed;
		pCarCore.maxLimitSpeed = oRaceCarInfo.maxLimitSpeed;
		pCarCore.BrakeSpeed = oRaceCarInfo.BrakeSpeed;
		pCarCore.FrontSideSlip = oRaceCarInfo.FrontSideSlip;
		pCarCore.BackSideSlip = oRaceCarInfo.BackSideSlip;
		pCarCore.driftStartTime = oRaceCarInfo.driftStartTime;
		pCarCore.driftEndTime = oRaceCarInfo.driftEndTime;
		pCarCore.respawnTime = oRaceCarInfo.respawnTime;
		pCarCore.normalBoosterGageInc = oRaceCarInfo.normalBoosterGageInc;
		pCarCore.normalBoosterGageDec = oRaceCarInfo.normalBoosterGageDec;
		pCarCore.normalMaxAcceleration = oRaceCarInfo.normalMaxAcceleration;
		pCarCore.normalMaxMotorSpeed = oRaceCarInfo.normalMaxMotorSpeed;
		pCarCore.normalMaxLimitSpeed = oRaceCarInfo.normalMaxLimitSpeed;
		pCarCore.hyperBoosterInitDec = oRaceCarInfo.hyperBoosterInitDec;
		pCarCore.hyperBoosterGageDec = oRaceCarInfo.hyperBoosterGageDec;
		pCarCore.hyperMaxAcceleration = oRaceCarInfo.hyperMaxAcceleration;
		pCarCore.hyperMaxMotorSpeed = oRaceCarInfo.hyperMaxMotorSpeed;
		pCarCore.hyperMaxLimitSpeed = oRaceCarInfo.hyperMaxLimitSpeed;
	}
	
	// 경기중 발생하는 AI 차량 정보 변화 메시지 처리
	public void SetRaceCarInfo(GS_ST.GC_RaceAiInfo oRaceCarInfo)
	{
		SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		// The AI car is found by UID, then slot, then entity, and that entity is used without a
		// null check.
		BoVisualEntity pVisualEntity = BoVisualEntityManager.GetVisualEntity( pScene.GetRoomMemberMng().FindSlotByUID((int)oRaceCarInfo.uiAiID) );
		
		BOCar pCarCore = pVisualEntity.GetUserCar().BOCar;
		
		pCarCore.minSteeringAngle = oRaceCarInfo.minSteeringAngle;
		pCarCore.maxSteeringAngle = oRaceCarInfo.maxSteeringAngle;
		pCarCore.highSpeed = oRaceCarInfo.highSpeed;
		pCarCore.motorDrag = oRaceCarInfo.motorDrag;
		pCarCore.maxAcceleration = oRaceCarInfo.maxAcceleration;
		pCarCore.maxMotorSpeed = oRaceCarInfo.maxMotorSpeed;
		pCarCore.maxLimitSpeed = oRaceCarInfo.maxLimitSpeed;
		pCarCore.BrakeSpeed = oRaceCarInfo.BrakeSpeed;
		pCarCore.FrontSideSlip = oRaceCarInfo.FrontSideSlip;
		pCarCore.BackSideSlip = oRaceCarInfo.BackSideSlip;
		pCarCore.driftStartTime = oRaceCarInfo.driftStartTime;
		pCarCore.driftEndTime = oRaceCarInfo.driftEndTime;
		pCarCore.respawnTime = oRaceCarInfo.respawnTime;
		pCarCore.normalBoosterGageInc = oRaceCarInfo.normalBoosterGageInc;
		pCarCore.normalBoosterGageDec = oRaceCarInfo.normalBoosterGageDec;
		pCarCore.normalMaxAcceleration = oRaceCarInfo.normalMaxAcceleration;
		pCarCore.normalMaxMotorSpeed = oRaceCarInfo.normalMaxMotorSpeed;
		pCarCore.normalMaxLimitSpeed = oRaceCarInfo.normalMaxLimitSpeed;
		pCarCore.hyperBoosterInitDec = oRaceCarInfo.hyperBoosterInitDec;
		pCarCore.hyperBoosterGageDec = oRaceCarInfo.hyperBoosterGageDec;
		pCarCore.hyperMaxAcceleration = oRaceCarInfo.hyperMaxAcceleration;
		pCarCore.hyperMaxMotorSpeed = oRaceCarInfo.hyperMaxMotorSpeed;
		pCarCore.hyperMaxLimitSpeed = oRaceCarInfo.hyperMaxLimitSpeed;
	}
}

//////////////////////////////////////////////////////////////////////////////
// 등수를 계산하기 위한 objectList 정렬 Method

public class ScoreComparer : IComparer
{
	public ScoreComparer()
	{
	}
	/// <summary>
	/// Sorts in descending score order, and an argument that is not a GamePlayer compares as equal.
	/// For example, with scores 10 and 20 CompareTo returns -1, which is negated to 1, so the 20
	/// comes first.
	/// </summary>
	public int Compare(object x, object y)
		{
			GamePlayer gpX = x as GamePlayer;
			GamePlayer gpY = y as GamePlayer;
			
			if( gpX == null || gpY == null) return 0;
			
			//내림 차순
			int iCmpResult = -gpX.Score.CompareTo( gpY.Score );
						
			return iCmpResult;
		}
}

//////////////////////////////////////////////////////////////////////////////
//등수 계산을 통해 알게된 뒤집을 차량들의 정보
public class BackWardCarInfo
{
	/// <summary>
	/// Slot index of the car that this camera offset applies to.
	/// </summary>
	public int SlotIndex;
	public uint UID;
	public string NickName;
	public _TEAM_ eTeam;
	public float OffSetDistacne;	//카메라 Offset 뒤로 빼는 방식
	public float RightOffSet;  //카메라 Right Offset

	public BackWardCarInfo()
	{
		
	}
}
