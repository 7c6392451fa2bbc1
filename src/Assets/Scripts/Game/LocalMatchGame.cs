/*
 * Runs a four-slot match in which one peer, the room master, acts as server and the others as
 * clients. Only the server advances the match: it starts loading, polls clients for their load
 * state, runs the one-second begin and finish countdowns with Invoke, assigns ranks as players
 * finish and relays the results. Clients forward their own events (load done, goal in, item
 * pickup) to the server's player ID, and each RPC_ method applies a step that was named in a call
 * to LocalNetMng. RPC parameters arrive as one string whose values are joined by underscores.
 * StartLocalServer or ConnectToLocalServer must run first, because both build the player slots.
 */
using UnityEngine;
using System.Collections;

public class LocalMatchGame : LocalGame
{
    /// <summary>
    /// IsServer returns this flag and IsClient its negation, so every peer is exactly one of the
    /// two.
    /// </summary>
    private bool isServer;
    private LocalNetMng localNetMng;
    /// <summary>
    /// Player ID of the room master and the only target of client-to-server calls; CreatePlayerSlot
    /// and MasterChange fill it.
    /// </summary>
    private string serverPlayerID = string.Empty;
    /// <summary>
    /// Budget of load checks. Each scheduled check subtracts one, and once the value drops below
    /// zero CheckLoadAllDone kicks out a client that has still not loaded.
    /// </summary>
    private float CheckClientLoadDoneTime = 9.0f;

    /// <summary>
    /// Collects converted final results across RPC_FinalResult calls until one has arrived for each
    /// room member.
    /// </summary>
    private System.Collections.ArrayList m_TempObjList = new System.Collections.ArrayList();

    public LocalMatchGame()
    {
    }
    protected override void Awake()
    {
        base.Awake();
        SetLocalNetMng();
    }

    private void SetLocalNetMng()
    {
        if (localNetMng != null)
        {
            return;
        }
        localNetMng = GetComponent(typeof(LocalNetMng)) as LocalNetMng;
    }

    protected override bool IsClient()
    {
        return !isServer;
    }

    protected override bool IsServer()
    {
        return isServer;
    }

	/// <summary>
	/// Links each game-scene player to the slot with the same uID; players without a matching slot
	/// are skipped.
	/// </summary>
	public override void MatchLocalPlayer(GamePlayer[] Player)
    {
        foreach(GamePlayer player in Player)
        {
			ClientMain.DebugMsg("MatchLocalPlayer : " + player.m_PlayerUID + "   " + player.m_strNickName );

            LocalPlayerInfo info = FindPlayerInfo((int)player.m_PlayerUID);
            if (info != null)
            {
                info.gamePlayer = player;
            }
        }
		Debug.Log ("LocalMatchGame::MatchLocalPlayer()");
    }

	/// <summary>
	/// Makes this peer the server when it has become room master, and points serverPlayerID at the
	/// current master in either case. It never sets isServer back to false.
	/// </summary>
	public override void MasterChange()
	{
		SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		
		if(pScene.IsIamRoomMaster())
			isServer = true;
		
		serverPlayerID = NetMng.GetByteToString(pScene.GetRoomMemberMng().GetMasterInfo().btSerialNumber);
		
		ClientMain.DebugMsg("IsServer : " + isServer + " ServerPlayerID " + serverPlayerID);
	}

	/// <summary>
	/// Runs on the server only. StartLoad leaves Connecting at once, so this body runs a single
	/// time. Clients stay in Connecting until RPC_StartLoad arrives.
	/// </summary>
	protected override void UpdateConnecting()
    {
        if (IsServer())
        {
            StartLoad();
			Debug.Log ("LocalMatchGame::UpdateConnecting StartLoad");
			LocalNetMng.RPCToAll(true, "LocalGame", "RPC_StartLoad");
        }
    }
    /// <summary>
    /// Once the stage has reached play start, the server keeps at most one AskCheckClientLoadDone
    /// pending while the budget is not negative. Starting from 9, the budget reaches -1 at the
    /// tenth scheduling, about nine seconds in, after which CheckLoadAllDone may kick out a slow
    /// client.
    /// </summary>
    protected override void UpdateLoading()
    {
		if (IsServer() && pSceneGame.GetGameStateStatus() >= EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_START) {
            if( !IsInvoking( "AskCheckClientLoadDone" ) && CheckClientLoadDoneTime >= 0.0f )
            {
                CheckClientLoadDoneTime--;
                Invoke("AskCheckClientLoadDone", 1.0f);
            }
            if (CheckLoadAllDone())
            {
                CancelInvoke("AskCheckClientLoadDone");
				Debug.Log ("LocalMatchGame::UpdateLoading() LoadAllDone");
                // Leaving Loading here stops Update from calling this method again, so
                // ProcessLoadAllDone_Match is scheduled only once.
                gameProcess = LocalGameProcess.BeginCounting;
                Invoke("ProcessLoadAllDone_Match", 1.0f);
            }
        }
    }

	/// <summary>
	/// Resumes sending, completes loading locally and names RPC_AllLoadDone for the clients, then
	/// starts the begin countdown at MAX_START_COUNT. For example, 4 goes out now, and
	/// EndBeginCount then sends 3, 2, 1 and 0 one second apart.
	/// </summary>
	private void ProcessLoadAllDone_Match()
    {
        LocalNetMng.UnPauseSend();
        AllLoadDone();
        LocalNetMng.RPCToAll(true, "LocalGame", "RPC_AllLoadDone");
		Debug.Log ("LocalMatchGame::ProcessLoadAllDone_Match() StartBeginCount");
        count = MAX_START_COUNT;
        BeginCount(count);
        LocalNetMng.RPCToAll(true, "LocalGame", "RPC_BeginCount", count);
        Invoke("EndBeginCount", 1.0f);
    }

    /// <summary>
    /// Builds the slots and resets the rank before entering Connecting, so the next Update on the
    /// server starts loading.
    /// </summary>
    public override NetworkConnectionError StartLocalServer(string NickName, string RoomName)
    {
        CreatePlayerSlot();
        curRank = -1;
        isServer = true;
        gameProcess = LocalGameProcess.Connecting;
		Debug.Log ("LocalMatchGame::StartLocalServer()");
        return NetworkConnectionError.NoError;
    }

    public override void ConnectToLocalServer()
	{
        CreatePlayerSlot();
        curRank = -1;
        isServer = false;
        gameProcess = LocalGameProcess.Connecting;
		Debug.Log ("LocalMatchGame::ConnectToLocalServerIP()");
    }

    /// <summary>
    /// Always allocates four slots and gives each one a LocalPlayerInfo, so empty room slots still
    /// get an entry with no member data copied in. Only non-AI members get a playerID. The owner's
    /// serial number becomes serverPlayerID, and the slot matching this peer becomes myPlayerInfo.
    /// </summary>
    protected override void CreatePlayerSlot()
    {
		ClientMain.DebugMsg("pSceneReady.GetRoomMemberMng().Count : " + pSceneReady.GetRoomMemberMng().GetMemberCount());
        playerSlot = new LocalPlayerInfo[4];
        for (int i = 0; i < playerSlot.Length; i++)
        {
            playerSlot[i] = new LocalPlayerInfo();
            GS_ST.GC_RoomMemberList info;
			if (pSceneReady.GetRoomMemberMng().GetMemberBySlot(i, out info))
            {
                playerSlot[i].uID = info.iUID;
                if (info.btAi == 0)
                {
					playerSlot[i].playerID = NetMng.GetByteToString(info.btSerialNumber);
                }
                if (info.btOwner > 0)
                {
					serverPlayerID = NetMng.GetByteToString(info.btSerialNumber);
					Debug.Log ("ServerNickName is " + NetMng.GetByteToString(info.btNickname));
					Debug.Log ("ServerPlayerID is " + serverPlayerID);
                }

                if (pSceneReady.GetMySelfSlot() == i)
                {
                    myPlayerInfo = playerSlot[i];
                }
            }
        }
    }

    private void AskCheckClientLoadDone()
    {
        if( IsServer() )
        {
			ClientMain.DebugMsg("AskCheckClientLoadDone");
            LocalNetMng.RPCToAll(true, "LocalGame", "RPC_AnswerCheckLoadDone");
        }
    }
    /// <summary>
    /// Counts down by one per second and announces each value; at zero the field returns to -1, so
    /// a later GoalIn can start the finish countdown.
    /// </summary>
    protected override void EndBeginCount()
    {
        count--;
        BeginCount(count);
        LocalNetMng.RPCToAll(true, "LocalGame", "RPC_BeginCount", count);
        if (count == 0)
        {
            count = -1;
        }
        else
        {
            Invoke("EndBeginCount", 1.0f);
        }
    }

    /// <summary>
    /// Skips empty slots, uID -1, slots without a game player, AI players and players who quit.
    /// Returns false at the first remaining player that has not loaded, and true when there is
    /// none. When the check budget is spent, that player is kicked out before false is returned.
    /// </summary>
    private bool CheckLoadAllDone()
    {
        foreach (LocalPlayerInfo info in playerSlot)
        {
            if (info == null)
            {
                continue;
            }

            if (info.uID == -1)
                continue;

            if (info.gamePlayer == null)
            {
                continue;
            }
            if (info.gamePlayer.m_bAIPlayer)
            {
                continue;
            }

			if (info.gamePlayer.m_eUserState == USER_STATE.STATE_QUIT)
            {
				continue;
			}

			if (!info.gamePlayer.LoadDone)
			{
                if( CheckClientLoadDoneTime < 0.0f )
                {
					SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
					PlayerKickOut(info.gamePlayer.m_SlotIndex, info.gamePlayer.m_PlayerUID);
                    
                    ClientMain.DebugMsg("CheckLoadAllDone Client Out!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                }
                return false;
            }
        }

        ClientMain.DebugMsg("All Load Done OK !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        return true;
    }

    /// <summary>
    /// The server records its own load directly; a client sends it to the server's player ID only.
    /// </summary>
    public override void SendLoadDone()
    {
        base.SendLoadDone();
        if (IsServer())
        {
            LoadDone(myPlayerInfo.uID);
        }
        else
        {
			string[] idList = {serverPlayerID};
			LocalNetMng.RPCToIDs(true, idList, "LocalGame", "RPC_LoadDone", myPlayerInfo.uID);
        }
    }

    /// <summary>
    /// The server ranks the finisher directly; a client reports the local player to the server
    /// instead.
    /// </summary>
    public override void PlayerGoalIn(int uid)
    {
        if ( IsServer() )
        {
            GoalIn(uid);
        }
        else
        {
			string[] idList = {serverPlayerID};
			LocalNetMng.RPCToIDs(true, idList, "LocalGame", "RPC_GoalIn", myPlayerInfo.uID);
        }
    }

    /// <summary>
    /// Ranks finishers in arrival order, so the first call yields rank 0, and sends that rank with
    /// the converted current record. The first finisher starts a finish countdown of
    /// ALL_LOAD_DONE_DELAY, 9 seconds. When the rank equals the room member count minus one, for
    /// example rank 3 with four members, the countdown is cut short: count becomes 1, so the direct
    /// EndFinishCount call drops it to 0 and sends the result.
    /// </summary>
    protected override void GoalIn(int uid)
    {
        curRank++;
        //골인 플레이어 기록.
        LocalPlayerInfo info = FindPlayerInfo(uid);
        SetFinalRank(uid, curRank, WinUtil.ConvertFloatToServerTime(info.gamePlayer.GetCurRecord()));
        LocalNetMng.RPCToAll(true, "LocalGame", "RPC_SetFinalRank", uid, curRank, WinUtil.ConvertFloatToServerTime(info.gamePlayer.GetCurRecord()));

        //첫번째 골인이면 카운트 시작
        if (curRank == 0 && count < 0)
        {
            count = (int)ALL_LOAD_DONE_DELAY;
            FinishCount(count);
            LocalNetMng.RPCToAll(true, "LocalGame", "RPC_FinishCount", count);
            Invoke("EndFinishCount", 1.0f);
        }
        //모든 플레이어 골인이면 즉시 게임 종료.
        if (curRank == pSceneReady.GetRoomMemberMng().GetRoomMemberList().Length - 1)
        {
            count = 1;
            CancelInvoke("EndFinishCount");
            EndFinishCount();
        }
    }

    /// <summary>
    /// Lowers the finish count once per second and announces it; at zero it resets count to -1 and
    /// sends the game result once.
    /// </summary>
    private void EndFinishCount()
    {
        count--;
        FinishCount(count);
        LocalNetMng.RPCToAll(true, "LocalGame", "RPC_FinishCount", count);
        if (count == 0)
        {
            count = -1;

            SendGameResult();
        }
        else
        {
            Invoke("EndFinishCount", 1.0f);
        }
    }

    /// <summary>
    /// Removes the member locally first, then names RPC_PlayerKickOut so the other peers do the
    /// same.
    /// </summary>
    private void PlayerKickOut(int SlotIndex, uint UID)
    {
        RoomMemberOut(SlotIndex, UID);
        LocalNetMng.RPCToAll(true, "LocalGame", "RPC_PlayerKickOut", SlotIndex, UID);
    }

    /// <summary>
    /// Serializes a room-member-out struct and hands the bytes to the ready scene's ReceiveProcess
    /// under the CS_ROOMMEMBEROUT id, so the local removal goes through that id's handling.
    /// </summary>
    private void RoomMemberOut(int SlotIndex, uint UID)
    {
        GS_ST.GC_RoomMemberOut RoomMemberOut = new GS_ST.GC_RoomMemberOut();
        RoomMemberOut.btSlotindex = (byte)SlotIndex;
        RoomMemberOut.uiUID = UID;
        
		byte[] arrGCRoomMemberOut = NetMng.GetStructToByte( RoomMemberOut );

		SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		pScene.ReceiveProcess((byte)(byte)GS_ST.GCS_PACKET_ID.CS_ROOMMEMBEROUT, arrGCRoomMemberOut, EPacketOrder.EPACKET_NORMAL);
    }

    /// <summary>
    /// The server counts the pickup itself; a client forwards the uid and item type to the server
    /// only.
    /// </summary>
    public override void PlayerPickUpItem(int uid, int itemtype)
    {
        if (IsServer())
        {
            PickUpItem(uid, itemtype);
        }
        else
        {
			string[] idList = {serverPlayerID};
			LocalNetMng.RPCToIDs(true, idList, "LocalGame", "RPC_PickUpItem", uid, itemtype);
        }
    }

	public override void EndGame(){}

    /// <summary>
    /// Expects the slot index and uid joined as "slot_uid".
    /// </summary>
    [RPC]
    public void RPC_PlayerKickOut(string param)
    {
        string[] strnum = param.Split('_');
        int SlotIndex = int.Parse( strnum[0] );
        uint UID = uint.Parse( strnum[1] );

        RoomMemberOut(SlotIndex, UID);
    }

    [RPC]
    public void RPC_LoadDone(string param)
    {
		ClientMain.DebugMsg("RPC_LoadDone --> Param : " + param);
        int uid = System.Convert.ToInt32(param);
        LoadDone(uid);
    }

    [RPC]
    public void RPC_BeginCount(string param )
    {
		ClientMain.DebugMsg("RPC_BeginCount --> Param : " + param);
        int count = System.Convert.ToInt32(param);
        BeginCount(count);
    }

    [RPC]
    public void RPC_StartLoad()
    {
        ClientMain.DebugMsg("RPC_StartLoad");

        StartLoad();
		Debug.Log ("LocalMatchGame::RPC_StartLoad");
    }

    [RPC]
    public void RPC_GoalIn(string param)
    {
		ClientMain.DebugMsg("RPC_GoalIn --> Param : " + param);
        int uid = System.Convert.ToInt32(param);
        GoalIn(uid);
		Debug.Log ("LocalMatchGame::RPC_GoalIn");
    }

    [RPC]
    public void RPC_SetFinalRank(string param)
    {
		ClientMain.DebugMsg("RPC_SetFinalRank --> Param : " + param);
        string[] strnum = param.Split('_');
        int uid = System.Convert.ToInt32(strnum[0]);
        int rank = System.Convert.ToInt32(strnum[1]);
        int Record = System.Convert.ToInt32(strnum[2]);
        if (IsClient())
        {
            curRank = rank;
        }
        SetFinalRank(uid, rank, Record);
		Debug.Log ("LocalMatchGame::RPC_SetFinalRank");
    }

    [RPC]
    public void RPC_FinishCount(string param)
    {
		ClientMain.DebugMsg("RPC_FinishCount --> Param : " + param);
        int count = System.Convert.ToInt32(param);
        FinishCount(count);
    }
    /// <summary>
    /// Reply to the server's load poll. A client that has its player and is in the game scene past
    /// play start reports its load again, so the report repeats on each poll while the server keeps
    /// polling.
    /// </summary>
    [RPC]
    public void RPC_AnswerCheckLoadDone()
    {
		ClientMain.DebugMsg("RPC_AnswerCheckLoadDone ");

        if( IsClient() )
        {
            if( myPlayerInfo == null || myPlayerInfo.gamePlayer == null )
                return;

			if( ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game )
				return ;
				
			if( pSceneGame.GetGameStateStatus() >= EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_START )
            {
                SendLoadDone();
                Debug.Log ("LocalMatchGame::RPC_AnswerCheckLoadDone SendLoadDone");
            }
        }
    }
    [RPC]
    public void RPC_AllLoadDone()
    {
		ClientMain.DebugMsg("RPC_AllLoadDone ");
        AllLoadDone();
		Debug.Log ("LocalMatchGame::RPC_AllLoadDone");
    }
    /// <summary>
    /// Expects "uid_itemtype".
    /// </summary>
    [RPC]
    public void RPC_PickUpItem(string param)
    {
		ClientMain.DebugMsg("RPC_PickUpItem ");
		string[] strnum = param.Split('_');
        int uid = System.Convert.ToInt32(strnum[0]);
        int itemtype = System.Convert.ToInt32(strnum[1]);
        PickUpItem(uid, itemtype);
    }

	/// <summary>
	/// Only the server relays results, naming one RPC per entry with the uid, rank and record.
	/// </summary>
	public override void SendFinalResult(GS_ST.CG_GameResult[] arrGameResult)
	{
		if(IsServer())
		{
			foreach(GS_ST.CG_GameResult i in arrGameResult)
				LocalNetMng.RPCToAll(true, "LocalGame", "RPC_FinalResult", i.uiUID, i.btRank, i.iRecord);
		}
	}

	/// <summary>
	/// Expects "uid_rank_record" and ignores entries whose uid is 0. Each other entry is converted
	/// through the race reward data and stored. Once as many are stored as the room has members,
	/// the array is sent as CS_FINALRESULT, the list is cleared and CS_RECLAIMRESULT follows.
	/// </summary>
	[RPC]
	public void RPC_FinalResult(string param)
	{
		ClientMain.DebugMsg("LocalGame::RPC_FinalResult()");
		
		string[] result = param.Split('_');

		GS_ST.CG_GameResult gameResult = new GS_ST.CG_GameResult();
		
		gameResult.uiUID = uint.Parse(result[0]);
		gameResult.btRank = byte.Parse(result[1]);
		gameResult.iRecord = int.Parse(result[2]);
	
		if(gameResult.uiUID != 0)
		{
			GS_ST.GC_FinalResult final = DataMng.GetRaceReword().GetFinalResult(gameResult);
			
			m_TempObjList.Add(final);
			
			SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;

			if(m_TempObjList.Count == pScene.GetRoomMemberMng().GetMemberCount())
			{
				GS_ST.GC_FinalResult[] realResult = m_TempObjList.ToArray(typeof(GS_ST.GC_FinalResult)) as GS_ST.GC_FinalResult[];
			
				EFServerPacketProc.SendToClient((byte)GS_ST.GCS_PACKET_ID.CS_FINALRESULT, realResult);
			
				m_TempObjList.Clear();
				
				System.Object obj = new System.Object();
				EFServerPacketProc.SendToClient((byte)GS_ST.GCS_PACKET_ID.CS_RECLAIMRESULT, obj);
			}
		}
	}
}
