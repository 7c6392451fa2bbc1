/*
 * Drives the pre-race room scene. It loads its Unity level on entry, keeps the room roster in a
 * RoomMemberMng, and turns each room packet from the game server into roster, ready, track or
 * master changes in ReceiveProcess. When the server answers a start-load request, the room master
 * starts a local race server through a LocalGame component and the other members connect to it.
 * Two small step machines, each advanced one step per OnUpdate, create that component and notify
 * the server; ClearLocalGame resets both and runs before each new attempt. Other scenes read room
 * info, master and slot data through the public getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 경기 준비를 위한 Scene
/// </summary>
public class SceneReady : SceneRoot
{
    /// <summary>
    /// Created in OnInit and kept across visits. ReceiveProcess and every roster getter go through
    /// it, so OnInit must run before any packet arrives.
    /// </summary>
    private RoomMemberMng m_RoomMemberMng = null;
    /// <summary>
    /// Room details from the create or join reply. btTrackIndex is rewritten on track change, and
    /// btGameType, btName and btMatchType feed SetLocalGame, StartLocalServer and IsTeamGame.
    /// </summary>
    private GS_ST.GC_CreateRoom_OK m_RoomInfo;
    /// <summary>
    /// Set from the all-ready packet or SetAllReady, and cleared on each entry to the scene.
    /// </summary>
    private bool m_bAllReady = false;
    /// <summary>
    /// AI speech packets queued by Add_AI_Msg.
    /// </summary>
    System.Collections.Queue m_AIChatQueue = new System.Collections.Queue();
    /// <summary>
    /// Scene pushed when the server confirms leaving the room. It is reset to Home on each entry,
    /// so SetMoveSceneID only takes effect if called after OnTransitIn.
    /// </summary>
    private ESceneID m_eMoveSceneID;
    private GS_ST.GC_StartLoad_OK m_GameStartInfo;
    /// <summary>
    /// ReadyStarter component found in the loaded level; it shows the car from room player updates.
    /// </summary>
    private ReadyStarter m_pStarterPointer = null;

    /// <summary>
    /// Match or single game component added by SetLocalGame. It is null until the first step of
    /// either start sequence runs, and again after ClearLocalGame.
    /// </summary>
    private LocalGame m_pLocalGame = null;
    /// <summary>
    /// While true, OnUpdate advances the local server start sequence by one step per call.
    /// </summary>
    private bool m_bLocalServerStart = false;
    private LocalServerStep m_LocalServerStartStep = LocalServerStep.LocalServer_CreateNetObj;
    /// <summary>
    /// Same per-update switch for the non-master connect sequence.
    /// </summary>
    private bool m_bClientConnect = false;
    private ClientConnectStep m_ConnectServerStep = ClientConnectStep.Client_CreateNetObj;

    public SceneReady(ESceneID eSceneID)
        : base(eSceneID)
    {
    }

    #region SCENE_MGR

    /// <summary>
    /// The manager is only built when missing, so re-initialising keeps the existing roster.
    /// </summary>
    public override void  OnInit()
    {
        /// 생성
        if(null == m_RoomMemberMng)
        {
            m_RoomMemberMng = new RoomMemberMng();
        }
    }

    public override void OnTransitIn(ESceneID PreviousScene)
    {
        // The scene id is used as the level's build index, so the enum value must match the build
        // order.
        Application.LoadLevel((int)m_eSceneID);

        m_bAllReady = false;
        m_eMoveSceneID = ESceneID.EScene_Home;

        // A ready request with true goes out on every entry, whether or not this player is master.
        RoomMemberMng.AskReady(true);

        // Clearing first drops any old LocalGame and resets both step machines. SetClientConnect
        // then arms the connect sequence only when this player is not the master.
        ClearLocalGame();
        SetClientConnect();
    }


    public override void OnLoadingComplete()
    {
        // Looked up here because the object exists only once the level has loaded.
        GameObject starterGmaeObject = GameObject.Find("ReadyStarter");
        if (null == starterGmaeObject)
            Debug.LogError("Not found ReadyStarter Go...calling Rowan!!!");

        m_pStarterPointer = starterGmaeObject.GetComponent(typeof(ReadyStarter)) as ReadyStarter;
        if (null == m_pStarterPointer)
            Debug.LogError("Not found ReadyStareter Script...calling Rowan!!!");

        Report_AI_Msg();
    }

    public override void OnTransitOut()
    {
        RoomMng.m_bAskingCreate = false;

        WaitTime.Clear();
    }

    public override void OnUpdate()
    {
        // Both sequences return at once unless armed, so most updates do nothing here.
        ServerStartSequence();
        ConnectServerSequence();
    }

    public override void OnRender()
    {
    }

    public override void OnDestroy()
    {

    }

    public override bool OnDisconnectNetwork()
    {
        return true;
    }

    /// <summary>
    /// GUI
    /// </summary>
    public override void OnGUI()
    {
    }

    /// <summary>
    /// Returns true when the packet was handled here. It returns false for unknown types and for
    /// chat during a race, so the caller can pass those on.
    /// </summary>
    public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
    {
        G2C_PROTOCOL PacketType = (G2C_PROTOCOL)btType;

        switch (PacketType)
        {
            case G2C_PROTOCOL.G2C_ROOMMEMBERLIST:
                {
                            // The member list arrives as a run of packets. The start and end
                            // markers carry no member and are skipped; each packet in between adds
                            // one member.
                            if (PacketOrder == EPacketOrder.EPACKET_START || 
                                PacketOrder == EPacketOrder.EPACKET_END)
                        break;

                    GS_ST.GC_RoomMemberList pRoomMemberListPacket
                        = (GS_ST.GC_RoomMemberList)NetMng.GetByteToStruct(new GS_ST.GC_RoomMemberList(), bData);
                    m_RoomMemberMng.JoinPlayer(pRoomMemberListPacket);
                }
                break;

            case G2C_PROTOCOL.G2C_READY:
                {
                    GS_ST.GC_Ready pReadyPacket
                        = (GS_ST.GC_Ready)NetMng.GetByteToStruct(new GS_ST.GC_Ready(), bData);
                    ClientMain.DebugMsg("GS_ST.GC_Ready ReadyStatus ...... UID : " + pReadyPacket.uiUID);

                    m_RoomMemberMng.SetReadyStatus(pReadyPacket);
                    ClientMain.DebugMsg("GS_ST.GC_Ready ReadyStatus Finished ......");
                }
                break;

            case G2C_PROTOCOL.G2C_ROOMALLREADY:
                {
                    // The all-ready state is only read outside PLAY_NETWORK mode. In that mode the
                    // packet is still reported as handled but changes nothing.
                    if (ClientMain.PLAYMODE != _PlayMode_.PLAY_NETWORK)
                    {
                        GS_ST.GC_RoomAllReady pAllReadyPacket
                            = (GS_ST.GC_RoomAllReady)NetMng.GetByteToStruct(new GS_ST.GC_RoomAllReady(), bData);
                        // Any nonzero btState counts as ready: 2 gives true, 0 gives false.
                        m_bAllReady = (0 == pAllReadyPacket.btState) ? false : true;

                        #region For Development Speed
                        // With auto start on, a master who sees everyone ready switches to the
                        // next track and asks to start loading straight away.
                        if (ClientMain.m_bAutoStart == true)
                        {
                            if (true == m_bAllReady && true == IsIamRoomMaster())
                            {
                                TrackInfo trackInfo = DataMng.GetTrackList().NextTrack();
                                m_RoomMemberMng.AskForTrackChange((int)trackInfo.Index);
                                m_RoomMemberMng.AskForStartLoading();
                            }
                        }
                        #endregion
                    }
                }
                break;

            case G2C_PROTOCOL.G2C_EXITROOM:
                {
                    RoomMng.m_bAskingCreate = false;

                    GS_ST.GC_ExitRoom pExitRoomPacket
                        = (GS_ST.GC_ExitRoom)NetMng.GetByteToStruct(new GS_ST.GC_ExitRoom(), bData);
                    // The server's iBM replaces the local value. The roster is then cleared and
                    // the scene moves to m_eMoveSceneID.
                    DataMng.m_UserInfo.iBM = pExitRoomPacket.iBM;
                    m_RoomMemberMng.ClearMember();

                    ClientMain.PushTransitScene(m_eMoveSceneID);
                }
                break;

            case G2C_PROTOCOL.G2C_EXITROOM_AI:
                {
                    GS_ST.GC_ExitRoom_AI pExitRoomAIPacket
                               = (GS_ST.GC_ExitRoom_AI)NetMng.GetByteToStruct(new GS_ST.GC_ExitRoom_AI(), bData);

                    // A btRet of 1 is success; any other value is shown to the user as its number.
                    if (1 != pExitRoomAIPacket.btRet)
                    {
                        ClientMain.ShowMessage(pExitRoomAIPacket.btRet.ToString());
                    }
                }
                break;

            case G2C_PROTOCOL.G2C_ROOMMEMBER_IN:
                {
                    GS_ST.GC_RoomMemberIn pMemberIn
                        = (GS_ST.GC_RoomMemberIn)NetMng.GetByteToStruct(new GS_ST.GC_RoomMemberIn(), bData);
                    m_RoomMemberMng.JoinPlayer(pMemberIn);
                }
                break;

            case G2C_PROTOCOL.G2C_JOINROOM_AI:
                {
                    GS_ST.GC_JoinRoom_AI pJoinRoomAIPacket
                               = (GS_ST.GC_JoinRoom_AI)NetMng.GetByteToStruct(new GS_ST.GC_JoinRoom_AI(), bData);

                    if (1 != pJoinRoomAIPacket.btRet)
                    {
                        ClientMain.ShowMessage(pJoinRoomAIPacket.btRet.ToString());
                    }
                }
                break;

            case G2C_PROTOCOL.G2C_ROOMMEMBER_OUT:
                {
                    GS_ST.GC_RoomMemberOut pRoomMemberOutPacket
                    = (GS_ST.GC_RoomMemberOut)NetMng.GetByteToStruct(new GS_ST.GC_RoomMemberOut(), bData);

                    // During a race the game scene processes the leaving member first. The roster
                    // slot is freed in both cases.
                    if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Game)
                    {
                        SceneGame pSceneGame = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;

                        pSceneGame.ProcessOutMember(pRoomMemberOutPacket);
                    }
                    m_RoomMemberMng.ExitPlayer(pRoomMemberOutPacket.btSlotindex);   
                    
                }
                break;

            case G2C_PROTOCOL.G2C_WHOAREMASTER:
                {
                    GS_ST.GC_WhoAreMaster pNewMaster
                        = (GS_ST.GC_WhoAreMaster)NetMng.GetByteToStruct(new GS_ST.GC_WhoAreMaster(), bData);

                    // The new master is stored before IsIamRoomMaster is checked, so the check
                    // already sees the change.
                    m_RoomMemberMng.SetMasterUID((int)pNewMaster.uiUID);
                    if (true == IsIamRoomMaster())
                    {
                        RoomMemberMng.AskReady(true);
                        // A client that becomes master mid-race takes over AI control. AI is
                        // switched on, and racing resumes if the race is in its play stage. Every
                        // AI slot's car is converted to an AI car and put back on its path.
                        if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Game)
                        {
                            AI_Mng.SetActive(true);
                            SceneGame pSceneGame = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
                            if (pSceneGame.GetGameStateStatus() == EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY)
                            {
                                AI_Mng.SetStartRacing(true);
                            }

                            GS_ST.GC_RoomMemberList[] AroomMember = m_RoomMemberMng.GetRoomMemberList();
                            for (int i = 0; i < AroomMember.Length; ++i)
                            {
                                if (1 == AroomMember[i].btAi)
                                {
                                    if (AI_Mng.IsActive() == true)
                                    {
                                        BoVisualEntity ent = BoVisualEntityManager.GetVisualEntity((int)AroomMember[i].btSlotIndex);
                                        ent.ConvertSetCarType(CAR_TYPE.CT_AICAR);

                                        AI_Mng.FixPath(AI_Mng.GetBOCar(AroomMember[i].btSlotIndex).transform, AroomMember[i].btSlotIndex);
                                    }
                                }
                            
                            }
                        }
                    }
                    // In multiplayer games the local game is told of the change whether or not
                    // this client is the new master.
                    if (PlayMng.GetGameType() == _GameType_.GAMETYPE_MULTI)
                    {
                        m_pLocalGame.MasterChange();
                    }
         
                }
                break;

            case G2C_PROTOCOL.G2C_CHATMSG:
                {
                    // In the ready scene the chat text and sender nickname are read out. During a
                    // race the packet is returned as unhandled.
                    if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Ready)
                    {
                        GS_ST.GC_ChatMsg pChatMsg = NetMng.GetByteToChatMsg(bData);
                        string Msg = NetMng.GetByteToChatString(bData);

                        GS_ST.GC_RoomMemberList MemberInfo;
                        bool bResult = m_RoomMemberMng.GetMemberByUID((int)pChatMsg.uiUID, out MemberInfo);
                        if (true == bResult)
                        {
                            string szName = NetMng.GetByteToString(MemberInfo.btNickname);
                        }
                    }
                    else if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Game)
                    {
                        return false;
                    }
                }
                break;

            case G2C_PROTOCOL.G2C_CHANGETEAM:
                {
                    GS_ST.GC_ChangeTeam pPacket = (GS_ST.GC_ChangeTeam)NetMng.GetByteToStruct(new GS_ST.GC_ChangeTeam(), bData);

                    GS_ST.GC_RoomMemberList MemberInfo;

                    bool bResult = GetRoomMemberMng().GetMemberByUID((int)pPacket.uiUID, out MemberInfo);
                    // The team is set on the found member and written back with ModifyRoomMember;
                    // an unknown UID is ignored.
                    if (true == bResult)
                    {
                        MemberInfo.btTeam = pPacket.btTeam;
                        GetRoomMemberMng().ModifyRoomMember(MemberInfo);
                    }
                }
                break;

            case G2C_PROTOCOL.G2C_ROOMCHANGE_TRACK: //ko : 맵변경
                {
                    GS_ST.GC_RoomChangeTrack pPacket = (GS_ST.GC_RoomChangeTrack)NetMng.GetByteToStruct(new GS_ST.GC_RoomChangeTrack(), bData);
                    // The room info keeps the new track index and the track list moves to it.
                    m_RoomInfo.btTrackIndex = pPacket.btTrackIndex;

                    DataMng.GetTrackList().SetCurrentTrackIndex(m_RoomInfo.btTrackIndex, true);
                }
                break;

            case G2C_PROTOCOL.G2C_PITIN:
                {
                    GS_ST.GC_PitIn pPacket = (GS_ST.GC_PitIn)NetMng.GetByteToStruct(new GS_ST.GC_PitIn(), bData);


                    GS_ST.GC_RoomMemberList MemberInfo;
                    bool bResult = GetRoomMemberMng().GetMemberByUID((int)pPacket.uiUID, out MemberInfo);
                    if (true == bResult)
                    {
                        MemberInfo.btPitIn = pPacket.btPitIn;
                        GetRoomMemberMng().ModifyRoomMember(MemberInfo);
                    }
                }
                break;

            case G2C_PROTOCOL.G2C_STARTLOAD_OK:
                {
                    GS_ST.GC_StartLoad_OK pGameStartablePacket
                        = NetMng.GetByteToStruct(new GS_ST.GC_StartLoad_OK(), bData) as GS_ST.GC_StartLoad_OK;

                    // Storing the start info also sets the current track from btNumTrackIndex.
                    SetGameStartInfo(pGameStartablePacket);

                    #region 게임서버의 클라이언트 소켓 접속 준비
                    // The master hosts the local race server; every other member connects to it.
                    if (IsIamRoomMaster())
                    {
                        StartLocalServer();
                    }
                    else
                    {
                        m_pLocalGame.ConnectToLocalServer();
                    }
                    #endregion
                }
                break;

            case G2C_PROTOCOL.G2C_STARTLOAD_NO:
                {
                    GS_ST.GC_StartLoad_NO pGameNotStartablePacket
                        = (GS_ST.GC_StartLoad_NO)NetMng.GetByteToStruct(new GS_ST.GC_StartLoad_NO(), bData);
                    // btState is read as a _G2C_ROOM_ code and its name is shown.
                    _G2C_ROOM_ eErrorType = (_G2C_ROOM_)pGameNotStartablePacket.btState;

                    ClientMain.ShowMessage(eErrorType.ToString());
                }
                break;

            // Pit-in set results need no action here but are still reported as handled.
            case G2C_PROTOCOL.G2C_SETPITIN_OK:
                break;

            case G2C_PROTOCOL.G2C_SETPITIN_NO:
                break;

            case G2C_PROTOCOL.G2C_ROOM_CLOSESLOT:
                {
                    GS_ST.GC_RoomCloseSlot pRoomCloseSlotPacket
                        = (GS_ST.GC_RoomCloseSlot)NetMng.GetByteToStruct(new GS_ST.GC_RoomCloseSlot(), bData);
                }
                break;

            case G2C_PROTOCOL.G2C_ROOM_OPENSLOT:
                {
                    GS_ST.GC_RoomOpenSlot pRoomOpenSlotPacket
                        = (GS_ST.GC_RoomOpenSlot)NetMng.GetByteToStruct(new GS_ST.GC_RoomOpenSlot(), bData);

                    // Only the open-slot packet changes slot state. The close-slot packet is
                    // parsed and otherwise left alone.
                    m_RoomMemberMng.SetSlotState(pRoomOpenSlotPacket.btSlotNum, RoomSlot.ERoomSlotState.ERSS_OPEN);
                }
                break;

                case G2C_PROTOCOL.G2C_UPDATE_ROOM_PLAYER:
                {
                    GS_ST.GC_UpdateRoomPlayer pUpdatePacket
                        = (GS_ST.GC_UpdateRoomPlayer)NetMng.GetByteToStruct(new GS_ST.GC_UpdateRoomPlayer(), bData);

                    m_RoomMemberMng.UpdatePlayerCar(pUpdatePacket);

                    // Outside the ready scene only the roster is updated.
                    if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Ready)
                    {
                        ClientMain.DebugMsg("G2C_UPDATE_ROOM_PLAYER : Car Color : "+pUpdatePacket.stInfo.iColor);
                        m_pStarterPointer.ShowCar(pUpdatePacket.uiCarID);

                        uint uiMyUID = DataMng.m_UserInfo.uiUID;
                        // When the update concerns this player, the car is applied locally as if a
                        // default car selection with btRet 0 had come back.
                        if (pUpdatePacket.uiUID == uiMyUID)
                        {
                            GS_ST.GC_SelectDefaultCar pDefaultCar = new GS_ST.GC_SelectDefaultCar();
                            pDefaultCar.btRet = 0;
                            pDefaultCar.uiCarID = pUpdatePacket.uiCarID;
                            DataMng.ApplyChangeCar(pDefaultCar);
                        }
                    }
                }

                    break;

                #region REALM_PLAY
                case G2C_PROTOCOL.G2C_MASTER_GUID:
                    // Only the room master answers this request; other members still report it as
                    // handled.
                    if (IsIamRoomMaster())
                    {
                        NetMng.Send((byte)C2G_PROTOCOL.C2G_MASTER_GUID);
                    }
                    break;
                #endregion


            default:
                return false;
            }
        // Reached only by handled cases; unknown types have already returned false.
        NetMng.DebugMsg("Processed PacketType : " + PacketType.ToString() + " " + PacketOrder.ToString());

        return true;
    }
    #endregion

    #region 방생성 GS_ST.CG_CreateRoom & 게스트 GS_ST.CG_JoinRoom

    public void SetRoomInfo(GS_ST.GC_CreateRoom_OK RoomInfo)
    {
        m_RoomInfo = RoomInfo;
        // The track list also moves to the room's track.
        DataMng.GetTrackList().SetCurrentTrackIndex(m_RoomInfo.btTrackIndex, true); ;
    }

    public void SetRoomInfo(GS_ST.GC_JoinRoom_OK RoomInfo)
    {
        // A join reply is turned into the create-reply struct by serialising it to bytes and
        // reading them back, so one field holds either kind of room info.
        byte[] temp = NetMng.GetStructToByte(RoomInfo);

        //GC_JoinRoom_OK 는 받아온 방정보, GC_CreateRoom_OK 는 자신의 방정보.
        //현재 구조체 구진까지 같아서 매핑 할수 있으나 엄밀히 따져서 구분 해준다.
        m_RoomInfo = (GS_ST.GC_CreateRoom_OK)NetMng.GetByteToStruct(new GS_ST.GC_CreateRoom_OK(), temp);
        DataMng.GetTrackList().SetCurrentTrackIndex(m_RoomInfo.btTrackIndex, true); ;
    }

    public GS_ST.GC_CreateRoom_OK GetRoomInfo()
    {
        return m_RoomInfo;
    }
    #endregion

    #region 멤버 리스트 구하기 GS_ST.CG_RoomMemberList
    public RoomMemberMng GetRoomMemberMng()
    {
        return m_RoomMemberMng;
    }
    #endregion

    #region 준비상황 알리기 (모두)
    public bool IsAllReady()
    {
        return m_bAllReady;
    }
    #endregion

    #region 게임 시작 정보시작

    /// <summary>
    /// True when the stored master UID equals this player's own UID from the member manager.
    /// </summary>
    public bool IsIamRoomMaster()
    {
        return (GetRoomMemberMng().GetMasterUID()
            == GetRoomMemberMng().GetMySelfInfo().iUID) ? true : false;
    }

    /// <summary>
    /// Slot index the member manager finds for the master UID.
    /// </summary>
    public int GetMasterSlot()
    {
        return GetRoomMemberMng().FindSlotByUID(GetRoomMemberMng().GetMasterUID());
    }

    public int GetMasterUID()
    {
        return GetRoomMemberMng().GetMasterUID();
    }

    public int GetMySelfSlot()
    {
        return GetRoomMemberMng().GetMySelfInfo().btSlotIndex;
    }

    public GS_ST.GC_StartLoad_OK GetGameStartInfo()
    {
        return m_GameStartInfo;
    }

    public void SetGameStartInfo(GS_ST.GC_StartLoad_OK GameStartInfo)
    {
        m_GameStartInfo = GameStartInfo;
        ClientMain.DebugMsg("SetGameStartInfo TrackIndex: " + m_GameStartInfo.btNumTrackIndex);
        // Unlike SetRoomInfo, this passes false as the second argument to SetCurrentTrackIndex.
        DataMng.GetTrackList().SetCurrentTrackIndex(m_GameStartInfo.btNumTrackIndex, false);
    }

    public LocalGame GetLocalGamePtr() { return m_pLocalGame; }
    #endregion

    #region 정상적인 씬이동을 위한 타채널 이동 우려
    /// <summary>
    /// Must be called after OnTransitIn, which resets the target to Home.
    /// </summary>
    public void SetMoveSceneID(ESceneID eMoveSceneID)
    {
        m_eMoveSceneID = eMoveSceneID;
    }
    #endregion

    #region 인공지능

    public void Add_AI_Msg(GS_ST.GC_AiSpeech AiSpeech)
    {
        m_AIChatQueue.Enqueue(AiSpeech);
    }

    public void Report_AI_Msg()
    {
    }
    #endregion

    #region local server
    #region 게임서버의 내부 로컬 서버 생성 준비 ... 2012.07.05 재 클래스 하드코딩
    /// <summary>
    /// Only arms the server sequence. The work happens over the next three OnUpdate calls.
    /// </summary>
    public void StartServer()
    {
        m_bLocalServerStart = true;
    }

    /// <summary>
    /// Adds the component only once. btGameType 1 gives a match game and 0 a single game; any other
    /// value, or a missing LocalGame object, leaves m_pLocalGame null.
    /// </summary>
    private void SetLocalGame()
    {
        if (m_pLocalGame == null)
        {
            GameObject LocalGameObj = GameObject.Find("LocalGame");
            if (LocalGameObj != null)
            {
                if (GetRoomInfo().btGameType == 1)
                    m_pLocalGame = LocalGameObj.AddComponent(typeof(LocalMatchGame)) as LocalMatchGame;
                else if (GetRoomInfo().btGameType == 0)
                    m_pLocalGame = LocalGameObj.AddComponent(typeof(LocalSingleGame)) as LocalSingleGame;
            }
        }
    }

    /// <summary>
    /// Only a master with a created local game starts a server, named after the master's nickname
    /// and the room name. Otherwise EmptyConnectTarget comes back and nothing starts.
    /// </summary>
    private NetworkConnectionError StartLocalServer()
    {
        if (m_pLocalGame != null)
        {
            if (IsIamRoomMaster() == true)
            {
                string sMaster = NetMng.GetByteToString(DataMng.m_UserInfo.sNickname);
                string sRoomName = NetMng.GetByteToString(m_RoomInfo.btName);
                return m_pLocalGame.StartLocalServer(sMaster, sRoomName);
            }
        }
        return NetworkConnectionError.EmptyConnectTarget;
    }

    /// <summary>
    /// Runs one step per call, over three consecutive updates. The first creates the local game.
    /// The second asks the game server, except in quick race. The third starts the server directly
    /// in quick race and disarms. The step stays at Finished afterwards, so StartServer without a
    /// prior ClearLocalGame only runs the final step.
    /// </summary>
    private void ServerStartSequence()
    {
        if (false == m_bLocalServerStart)
            return;

        switch (m_LocalServerStartStep)
        {
            case LocalServerStep.LocalServer_CreateNetObj:
                {
                    SetLocalGame();
                    m_LocalServerStartStep = LocalServerStep.LocalServer_InformGameServer;
                    ClientMain.DebugMsg("LocalServerStep.LocalServer_CreateNetObj");
                }
                break;

            case LocalServerStep.LocalServer_InformGameServer:
                {
                    if (ClientMain.PLAYMODE != _PlayMode_.PLAY_QUICKRACE)
                        AskForLocalServerGUID();
                    m_LocalServerStartStep = LocalServerStep.LocalServer_Finished;
                    ClientMain.DebugMsg("LocalServerStep.LocalServer_START");
                }
                break;

            case LocalServerStep.LocalServer_Finished:
                {
                    if (ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE)
                        StartLocalServer();
                    m_bLocalServerStart = false;
                    ClientMain.DebugMsg("LocalServerStep.LocalServer_Finished");
                }
                break;
        }
    }
    #endregion
    #region local client connect
    public void SetAllReady() { m_bAllReady = true; }

    public void SetClientConnect()
    {
        // Masters are not armed here because they host the server instead.
        if (IsIamRoomMaster() == false)
            m_bClientConnect = true;
    }

    /// <summary>
    /// Destroys any local game and returns both sequences to their first step with both flags off.
    /// </summary>
    public void ClearLocalGame()
    {
        if (m_pLocalGame != null)
        {
            m_pLocalGame.Destroy();
            m_pLocalGame = null;
        }

        m_bLocalServerStart = false;
        m_LocalServerStartStep = LocalServerStep.LocalServer_CreateNetObj;
        m_bClientConnect = false;
        m_ConnectServerStep = ClientConnectStep.Client_CreateNetObj;
    }

    /// <summary>
    /// Like ServerStartSequence, this takes one step per update over three updates. Only the first
    /// step does work, creating the local game; the connection itself is made when the start-load
    /// reply arrives.
    /// </summary>
    private void ConnectServerSequence()
    {
        if (false == m_bClientConnect)
            return;

        switch (m_ConnectServerStep)
        {
            case ClientConnectStep.Client_CreateNetObj:
                {
                    SetLocalGame();
                    m_ConnectServerStep = ClientConnectStep.Client_ConnectToServer;
                    ClientMain.DebugMsg("ClientConnectStep.Client_CreateNetObj");
                }
                break;

            case ClientConnectStep.Client_ConnectToServer:
                {
                    m_ConnectServerStep = ClientConnectStep.Client_Finished;
                    ClientMain.DebugMsg("ClientConnectStep.Client_ConnectToServer");
                }
                break;

            case ClientConnectStep.Client_Finished:
                {
                    ClientMain.DebugMsg("ClientConnectStep.Client_Finished");
                    m_bClientConnect = false;
                }
                break;
        }
    }
    #endregion

    private void AskForLocalServerGUID()
    {
        // Sends the master-guid reply packet with its guid field filled to the field's full
        // length.
        GS_ST.CG_MasterGuid pPacket = new GS_ST.CG_MasterGuid();
        pPacket.sGuid = NetMng.GetStringToByte(System.String.Empty, pPacket.sGuid.Length);
        NetMng.Send((byte)C2G_PROTOCOL.C2G_MASTER_GUID_OK, pPacket);
    }
    #endregion

    /// <summary>
    /// Always false while the network is disconnected. Otherwise match types 0 and 2 are team games
    /// and any other, such as 1, is not.
    /// </summary>
    public bool IsTeamGame()
    {
        if (NetMng.IsConnected() == false)
            return false;

        switch (m_RoomInfo.btMatchType)
        {
            case 0:
                return true;
            
            case 2:
                return true;
 
            default:
                return false;
        }
    }
}
