/*
 * Runs a single-player pro race against three AI opponents by way of the shared wait and ready
 * scenes. CreateRoom picks a random game mode, track and three distinct AI indices per race type,
 * keeps them in a backup slot until SetRefresh marks it stale, and then asks for a room. When the
 * ready scene handles G2C_ROOMALLREADY, one AI join request is sent per AI. SaveProRaceData adds
 * the finished race, and any medal, to the record for the current type.
 */
using UnityEngine;

internal class SceneProRace : SceneRoot {

	/// <summary>
	/// Level bands for GetAIIndex. The upper bound is exclusive, so EF1 draws levels 5 to 9, EF3
	/// draws 10 to 13 and EF5 draws 14 to 16.
	/// </summary>
	const int EF1_MIN = 5;
	const int EF1_MAX = 10;

	const int EF3_MIN = 5 + 5;
	const int EF3_MAX = 10 + 4;

	const int EF5_MIN = 10 + 4;
	const int EF5_MAX = 10 + 7;
	
	public PRORACE_TYPE m_eProRaceType;
	/// <summary>
	/// One backup per PRORACE_TYPE, indexed by its integer value, so the type values must stay
	/// within 0 to 2.
	/// </summary>
	ProRaceBackUpData[] m_BackUp = new ProRaceBackUpData[3];
	public ESceneID m_ePreviousScene = ESceneID.EScene_Home;
	
	public SceneProRace(ESceneID eSceneID) : base (eSceneID) {

	}

	public override void OnInit() {
				
		for(int i=0; i < m_BackUp.Length; i++) m_BackUp[i] = new ProRaceBackUpData();
		
	}

	public override void OnTransitIn(ESceneID PreviousScene) {
		
		m_ePreviousScene = PreviousScene;
        ClientMain.PLAYMODE = _PlayMode_.PLAY_PRORACE;
		Application.LoadLevel( (int)m_eSceneID );

	}


	public override void OnLoadingComplete() {

	}
	
	public override void OnTransitOut() {

		
	}

	public override void OnUpdate() {
	
		SceneReady kScene = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
		kScene.OnUpdate();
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
		
		SceneWait kWaitScene = ClientMain.GetScene( ESceneID.EScene_Wait ) as SceneWait;

		// Packets go to the wait scene first and then to the ready scene. Only packets both of
		// them reject reach this switch.
		if( kWaitScene.ReceiveProcess( btType, bData, PacketOrder ) ) 
		{
			return true;
		}

		SceneReady kReadyScene = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;

		if( kReadyScene.ReceiveProcess( btType, bData, PacketOrder ) )
		{
			// Once the ready scene has processed all-ready, the AI opponents are asked to join.
			if( g2cProtocol == G2C_PROTOCOL.G2C_ROOMALLREADY ) 
			{				
				AskForJoinAI();
			}
				
			return true;
		}


		switch( g2cProtocol )
		{

		default:
			return false;
		}
	}

	public void	SetRefresh()
	{		
		m_BackUp[(int)m_eProRaceType].bRefresh = true;
	}

	public bool IsRefresh()
	{
		return m_BackUp[(int)m_eProRaceType].bRefresh;
	}	

	public void StartGame()
	{
		if( this.IsAllJoin() )
		{
			SceneReady kScene = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
			kScene.ClearLocalGame();
			kScene.GetRoomMemberMng().AskForStartLoading();
		}	
	}

	public void CreateRoom(PRORACE_TYPE eType)
	{
		m_eProRaceType = eType;
		ProRaceBackUpData BackUp = m_BackUp[(int)m_eProRaceType];

		// A fresh roll happens only while the slot is marked for refresh. Repeated rooms of one
		// type therefore reuse the same mode, track and AI until SetRefresh is called.
		if(IsRefresh())
		{
			
			// The 0 to 100 roll is split 40% booster, 40% extreme, 10% burnout and 10%
			// thunderbolt; for example, 85.2 gives burnout.
			float Ratio = UnityEngine.Random.Range(0.0f, 100.0f);
			
			if(0.0f <= Ratio && Ratio < 40.0f)
			{
				BackUp.eGameMode = _GameMode_.MODE_BOOSTER;
			}	
			else if(40.0f <= Ratio && Ratio < 80.0f)
			{
				BackUp.eGameMode = _GameMode_.MODE_EXTREAM;
			}
			else if(80.0f <= Ratio && Ratio < 90.0f)
			{
				BackUp.eGameMode = _GameMode_.MODE_BURNOUT;
			}
			else if(90.0f <= Ratio && Ratio <= 100.0f)
			{
				BackUp.eGameMode = _GameMode_.MODE_THUNDERBOLT;
			}

			BackUp.TrackIndex = DataMng.GetTrackList().GetRandomTrackIndex ();

			SetAILevel();
			BackUp.bRefresh = false;
		}
		
        (ClientMain.GetScene( ESceneID.EScene_Wait ) as SceneWait).GetRoomMng().AskForRoomList( ( _Channel_)m_eProRaceType , 0 ); 
        // The room is created with the stored mode and track and a size of four: the player plus
        // the MAX_AI_PLAYER AI.
        RoomMng.AskForCreateRoom("New Room", string.Empty, _GameType_.GAMETYPE_SINGLE, BackUp.eGameMode, _MatchType_.MATCH_IPHONE_PRORACE, BackUp.TrackIndex, 4);
	}

	void AskForJoinAI()
	{
		ProRaceBackUpData BackUp = m_BackUp[(int)m_eProRaceType];

		for(int i=0; i < ProRaceBackUpData.MAX_AI_PLAYER; i++)
		{
            GS_ST.CG_JoinRoom_AI stCGJoinRoom_AI = new GS_ST.CG_JoinRoom_AI();
			
			stCGJoinRoom_AI.iId = BackUp.AIIndex[i];
			
			ClientMain.DebugMsg("AskForJoinAI AIIndex : " + stCGJoinRoom_AI.iId);
            NetMng.Send((byte)C2G_PROTOCOL.C2G_JOINROOM_AI, stCGJoinRoom_AI);
		}
	}

	public bool IsAllJoin()
	{
		
        SceneReady kScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
        // Four is the member count expected once the player and the three requested AI have
        // joined.
        if ( kScene.GetRoomMemberMng().GetMemberCount() == 4 )
		{
			return true;
		}
			
		return false;
	}

	public void	SaveProRaceData( int CurRank )
	{
		switch(m_eProRaceType)
		{			
			case PRORACE_TYPE.PRORACE_EF5 :

				SaveProRaceData(DataMng.m_GameRecord.m_RecordData.EF5_ProRaace, CurRank);
				break;

			case PRORACE_TYPE.PRORACE_EF3 :

				SaveProRaceData(DataMng.m_GameRecord.m_RecordData.EF3_ProRaace, CurRank);
				break;

			case PRORACE_TYPE.PRORACE_EF1 :

				SaveProRaceData(DataMng.m_GameRecord.m_RecordData.EF1_ProRaace, CurRank);
				break;
		}
	}

	void SaveProRaceData(ProRaceData pProRaceData, int CurRank )
	{
		pProRaceData.TotalProRaceCount++;
		pProRaceData.TodayProRaceCount++;
		
		// Ranks 0 to 2 earn a medal in the matching slot. Any other rank still counts as a race.
		if(CurRank >= 0 && CurRank < 3)
		{
			pProRaceData.ProRaceTodayMedalCount[CurRank]++;
			pProRaceData.ProRaceTotalMedalCount[CurRank]++;
		}		
	}

	void SetAILevel()
	{
		ProRaceBackUpData BackUp = m_BackUp[(int)m_eProRaceType];

		// Rolls all three indices again until IsDuple finds them distinct.
		while(true)
		{

			switch(m_eProRaceType)
			{
				case PRORACE_TYPE.PRORACE_EF1 :

					for(int i=0; i < BackUp.AIIndex.Length; i++) BackUp.AIIndex[i] = GetAIIndex( EF1_MIN, EF1_MAX );
					break;

				case PRORACE_TYPE.PRORACE_EF3 :

					for(int i=0; i < BackUp.AIIndex.Length; i++) BackUp.AIIndex[i] = GetAIIndex( EF3_MIN, EF3_MAX );
					break;
				
				case PRORACE_TYPE.PRORACE_EF5 :

					for(int i=0; i < BackUp.AIIndex.Length; i++) BackUp.AIIndex[i] = GetAIIndex( EF5_MIN, EF5_MAX);
					break;
			
			}

			if(!IsDuple(BackUp.AIIndex))
			{
				break;
			}
		}
	}

	bool IsDuple(int[] AIIndex)
	{
		if(AIIndex[0] == AIIndex[1])
		{
			return true;
		}
		else if(AIIndex[0] == AIIndex[2])
		{
			return true;
		}
		else if(AIIndex[1] == AIIndex[2])
		{
			return true;
		}
		return false;
	}

	int GetAIIndex(int MinLevel, int MaxLevel)
	{		
		int Level = UnityEngine.Random.Range(MinLevel, MaxLevel);
		int Num = UnityEngine.Random.Range(1, 21);		
		// Lower levels give higher indices. For example, EF1 level 5 with Num 1 gives (28-5)*20+1
		// = 461. The bands are 381–480 for EF1, 301–380 for EF3 and 241–300 for EF5, so the race
		// types never share an AI.
		return (28 - Level) * 20 + Num;
	}

	class ProRaceBackUpData 
	{
		public const int MAX_AI_PLAYER = 3;
		
		public _GameMode_ eGameMode;
		public int TrackIndex;
		public int[] AIIndex = new int[MAX_AI_PLAYER] { 1, 1, 1 };
		public bool bRefresh = true;
	};

}
