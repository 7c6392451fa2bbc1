/*
 * Builds and runs an offline quick race. Selection indexes set through the accessors point into
 * the map, car, mode and lap tables. SetRaceInfoAndStart turns those selections into locally built
 * room, member and track data on the ready scene and calls StartServer. Race results are fed to
 * the game scene as if they were server packets. The user info is snapshotted on entry so that
 * RestoreUserInfo can undo the offline changes.
 */
using GS_ST;
using UnityEngine;


internal class SceneQuickRace : SceneRoot {

	/// <summary>
	/// Colour values picked at random for each racer in _SetRoomMember.
	/// </summary>
	int[]	   CarColor = new int[]{ -16737281, -16725505, -1907998, -8553091, -288177, -53760, -3761043, -10240, -3567617, -3539082 };
    /// <summary>
    /// Track indices offered for selection; m_SelectedMap indexes this array, and AddPackageTrack
    /// can append more.
    /// </summary>
    int[] MapData = new int[] { 1, 9 , 21, 23 ,25};
    int[] CarData = new int[] { 2, 3 };
    string[] ModeName = new string[] { "Booster", "Extreme" };
    string[] LapData = new string[] { "1", "2", "3" };
	
	int		     m_SelectedMap;
	int		     m_SelectedMode;
	int 	     m_SelectedCar;
	/// <summary>
	/// The lap selection is a zero-based index into LapData; the default of 2 means 3 laps.
	/// </summary>
	int		     m_SelectedLap = 2;	
	
	string[]		MapName;
    string[]		CarName;
	byte[]          m_BackUpUserInfo;
	
	public SceneQuickRace(ESceneID eSceneID) : base (eSceneID) {

	}

	public override void OnInit() {
        // The names are built in parallel with CarData and MapData, so index i of each pair
        // describes the same entry.
        CarName = new string[CarData.Length];
        for (int i = 0; i < CarData.Length; i++)
        {
            CarName[i] = DataMng.GetItemMng().GetVisualName((ushort)CarData[i]);
        }

        MapName = new string[MapData.Length];
        for (int i = 0; i < MapName.Length; i++)
        {
            TrackInfo kTrackInfo = DataMng.GetTrackList().GetTrackInfo(MapData[i]);
            MapName[i] = kTrackInfo.TrackName;
        }
	}

	public override void OnTransitIn(ESceneID PreviousScene) {
        Application.LoadLevel((int)m_eSceneID);
        ClientMain.PLAYMODE = _PlayMode_.PLAY_QUICKRACE;
		// The snapshot is taken before _SetPlayerInfo can overwrite the user info, so
		// RestoreUserInfo can bring the original back.
		m_BackUpUserInfo = NetMng.GetStructToByte(DataMng.m_UserInfo);
	}

	public override void OnLoadingComplete() {
		SceneGame kScene = ClientMain.GetScene( ESceneID.EScene_Game ) as SceneGame;
		// On a restart the race is rebuilt directly and the camera is turned 180 degrees about Y.
		// Otherwise the quick race GUI is shown for selection.
		if( kScene.IsRestart() )
		{
			kScene.ReStart();
			SetRaceInfoAndStart();

            Camera.mainCamera.transform.Rotate(0, 180, 0);
		}
		else
		{
            QuickRaceGUI kGUI = Util.FindComponent("QuickRaceGUI", typeof(QuickRaceGUI)) as QuickRaceGUI;
            if( kGUI != null )
            {
                kGUI.SetDraw(true);
            }
		}
	}
	
	public override void OnTransitOut() {

	}

	public override void OnUpdate() {
        SceneReady kScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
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

	public int GetMapIndex() { return m_SelectedMap; }
	public int GetModeIndex(){ return m_SelectedMode;}
	public int GetCarIndex() { return m_SelectedCar; }
	public int GetLapIndex() { return m_SelectedLap; }

	public void SetMapIndex(int iIndex) { m_SelectedMap  = iIndex; }
	public void SetModeIndex(int iIndex){ m_SelectedMode = iIndex; }
	public void SetCarIndex(int iIndex) { m_SelectedCar  = iIndex; }
	public void SetLapIndex(int iIndex) { m_SelectedLap  = iIndex; }

	public int[] GetMapData() { return MapData; }
	public int[] GetCarData() { return CarData; }
	
	public string[] GetModeName() { return ModeName; }
	public string[] GetLapData() { return LapData; }
	public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
	{
		G2C_PROTOCOL g2cProtocol = (G2C_PROTOCOL) btType;

        switch (g2cProtocol)
        {
            default:
			{
   				return false;
			}
		}
	}
	
	public void AddPackageTrack(uint PackageIndex)
	{
        if (PackageIndex == 0)
        {
            return;
        }

		System.Collections.ArrayList kList = new System.Collections.ArrayList();
        for (int i = 0; i < MapData.Length; i++)
        {
            kList.Add(MapData[i]);
        }
	
		TrackInfo[] Tracks = DataMng.GetTrackList().ToArray (typeof(TrackInfo)) as TrackInfo[];
		
		foreach(TrackInfo info in Tracks)
		{			
            // Only tracks owned by this package that have an odd index are added, appended after
            // whatever MapData already holds.
            if (info.UseRight == PackageIndex && info.Index % 2 > 0 )
			{
                kList.Add((int)info.Index);
			}
		}

        MapData = new int[kList.Count];
		MapData = kList.ToArray(typeof(int)) as int[];
        

        // MapName is rebuilt so it stays parallel with the enlarged MapData.
        MapName = new string[MapData.Length];
        for (int i = 0; i < MapName.Length; i++)
        {
            TrackInfo kTrackInfo = DataMng.GetTrackList().GetTrackInfo(MapData[i]);
            MapName[i] = kTrackInfo.TrackName;
        }
	}
	
	public void RestoreUserInfo()
	{
		DataMng.m_UserInfo = (EfUserCommonInfo)NetMng.GetByteToStruct(new EfUserCommonInfo(), m_BackUpUserInfo);
	}
	
	public void SetGameResult(CG_GameResult pGameResult)
	{
		// The final result goes first and the end game second, both delivered straight to the game
		// scene's packet handler as if received from the server.
		_SendFinalResult(pGameResult);
		_SendEndGame();
	}
	
	void _SendFinalResult(CG_GameResult pGameResult)
	{
		GC_FinalResult pFinalResult = new GC_FinalResult();
	
		pFinalResult.uiUID = pGameResult.uiUID; 
	     pFinalResult.btFinalRank = pGameResult.btRank;
	     SceneGame kScene = ClientMain.GetScene( ESceneID.EScene_Game ) as SceneGame;
	
                                         kScene.ReceiveProcess((byte)G2C_PROTOCOL.G2C_GAMEFINALRESULT, NetMng.GetStructToByte(pFinalResult), EPacketOrder.EPACKET_NORMAL); 
	}
	
	void _SendEndGame()
	{
		SceneGame kScene = ClientMain.GetScene( ESceneID.EScene_Game ) as SceneGame;
		// End game carries no payload, so null data is passed.
		kScene.ReceiveProcess((byte)G2C_PROTOCOL.G2C_GAMEENDGAME, null, EPacketOrder.EPACKET_NORMAL);
	}
	
	public void SetRaceInfoAndStart()
	{
		// The order matters: _SetRoomInfo sets btMaxUser, which _SetRoomMember reads, and slot 0
		// uses the user info that _SetPlayerInfo may change.
		_SetPlayerInfo();
		_SetRoomInfo();
		_SetRoomMember();
		_SetTrack();
		_StartGame();
	}

	void _SetPlayerInfo()
	{
		// When connected, the account data is kept. Offline, a fixed nickname, UID 10001 and the
		// selected car type are set.
		if( !NetMng.IsConnected() )
		{
			DataMng.m_UserInfo.btCarType = (byte)m_SelectedCar;
			DataMng.m_UserInfo.sNickname = NetMng.GetStringToByte("MELVARO_ENT", DataMng.m_UserInfo.sNickname.Length);
			DataMng.m_UserInfo.uiUID = 10001;
		}
	}

	void _SetRoomInfo()
	{
		GC_CreateRoom_OK pCreateRoom = new GC_CreateRoom_OK();
		
	    // Fixed values describe room index 1 with four players on the selected mode. The track
	    // byte comes from MapData at the selected map index.
	    pCreateRoom.btGameType = (byte)0; //_GameType_
	    pCreateRoom.btGameMode = (byte)m_SelectedMode;
	    pCreateRoom.btMatchType = (byte)1;// _MatchType_
	    pCreateRoom.btTrackIndex = (byte)MapData[m_SelectedMap];
        pCreateRoom.btTeam = (byte)0;
	    pCreateRoom.btMaxUser = (byte)4;
	    pCreateRoom.iRoomIndex = 1;
	    pCreateRoom.btName = NetMng.GetStringToByte("Good Play", pCreateRoom.btName.Length);
		
		SceneReady pSceneReady = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		if(pSceneReady != null)
		{
			pSceneReady.SetRoomInfo(pCreateRoom);
		}
	}
	
	void _SetRoomMember()
	{
		SceneReady pSceneReady = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		pSceneReady.GetRoomMemberMng().ClearMember();
	
	
		// Fills every slot up to btMaxUser. Slot 0 is the local player with the selected car, and
		// the remaining slots are AI.
		for(int i=0; i < pSceneReady.GetRoomInfo().btMaxUser; i++)
		{
			GC_RoomMemberIn pMemberIn = new GC_RoomMemberIn();
			
			if(i == 0)
			{
			    pMemberIn.iUID = (int)DataMng.m_UserInfo.uiUID;			
			    pMemberIn.btNickname = DataMng.m_UserInfo.sNickname;
			    pMemberIn.stInfo.iColor = CarColor[UnityEngine.Random.Range(0, CarColor.Length)];
                pMemberIn.stInfo.uiCarItem = (ushort)CarData[m_SelectedCar];
                pMemberIn.btAi = 0;
			}
			else
			{
                // AI UIDs are computed from the slot: slot 1 gets 1000003 and slot 3 gets 1000005.
                pMemberIn.iUID = 1000000 + (i + 2);
                pMemberIn.btNickname = NetMng.GetStringToByte("AI_" + i, pMemberIn.btNickname.Length);
                pMemberIn.stInfo.iColor = CarColor[UnityEngine.Random.Range(0, CarColor.Length)];
                pMemberIn.stInfo.uiCarItem = 10;
				pMemberIn.btAi = 1;
			}
			
			pMemberIn.sIP = NetMng.GetStringToByte("127.0.0.1", pMemberIn.sIP.Length);			
            pMemberIn.btSlotIndex = (byte)i;
			pMemberIn.iGrade = 1;
			pMemberIn.btMyClub = 0;
			pMemberIn.btTeam = 0;
			pMemberIn.iPCBNode = 0;
			
			pSceneReady.GetRoomMemberMng().JoinPlayer(pMemberIn);
		}
		
		// The local player is made room master.
		pSceneReady.GetRoomMemberMng().SetMasterUID((int)DataMng.m_UserInfo.uiUID);
	}
	
	void _SetTrack()
	{		
        // Converts the zero-based lap selection to a lap count; for example, index 2 gives 3 laps.
        DataMng.GetTrackList().SetConstantMaxLapCount(m_SelectedLap + 1);
	}
	
	void _StartGame()
	{
		SceneReady pSceneReady = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		// Clears earlier local game state before the ready scene's StartServer is called.
		pSceneReady.ClearLocalGame();
		
		GC_StartLoad_OK pStartLoad = new GC_StartLoad_OK();
		pStartLoad.btLaps = (byte)(m_SelectedLap + 1);
		pStartLoad.btNumPlayer = (byte) 6;
		pStartLoad.btNumTrackIndex = (byte)DataMng.GetTrackList().GetCurrentTrackIndex();

        pStartLoad.iRandom = 0;

		pSceneReady.StartServer();
	}
	
}
