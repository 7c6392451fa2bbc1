using System;
using System.Collections;

public class EFServerPacketProc
{
    /// <summary>
    /// Upper bound on the JoinAI entries scanned per career stage; both GetRoomMemberCount and
    /// SendRoomMemberList use it, so their counts stay in step.
    /// </summary>
    const int MAX_JOIN_AI = 3;

    /// <summary>
    /// Holds ServerPacketData entries only, because PushPacket is the sole writer, so the cast in
    /// Update never yields null for a queued item.
    /// </summary>
    Queue m_PacketQueue = new Queue();
    /// <summary>
    /// Last room-creation reply, replaced on each C2G_CREATEROOM. Until then it is a default
    /// instance. SendRoomMemberList reads its match type and the game-result handler reads its game
    /// type.
    /// </summary>
    GS_ST.GC_CreateRoom_OK m_pCreateRoomOK = new GS_ST.GC_CreateRoom_OK();

    public EFServerPacketProc()
    {
    }

    public void PushPacket(byte eProTocol, object Obj, EPacketOrder PacketOrder)
    {
        // The server type is captured at push time rather than at processing time, so routing in
        // ReceiveProcess follows whichever server was current when the packet was queued.
        ServerPacketData Data = new ServerPacketData();
        Data.ProTocol = eProTocol;
        Data.eNetObjectType = NetMng.GetCurConnectedSever();
        Data.Obj = Obj;
        Data.ePacketOrder = PacketOrder;
        m_PacketQueue.Enqueue(Data);
    }

    public void Update()
    {
        // Count is re-read on every pass, so anything queued while the loop runs is also handled
        // within this same call.
        while (m_PacketQueue.Count > 0)
        {
            ReceiveProcess(m_PacketQueue.Dequeue() as ServerPacketData);
        }

    }

    //=============================================
    // 서버로 패킷 전송 기본 함수 단일패킷
    //=============================================
    public static void SendToClient(byte ProtoColType, object obj) // pack to struct
    {
        // A null payload leaves this empty array in place, so the header size then equals the
        // header alone.
        byte[] ByteData = new byte[0];
        if (obj != null)
            ByteData = IPhoneMarshal.StructToByte(obj);

        NetStruct.PACKET_HEADER PacketHeader;
        // The pattern tells the receiver whether a struct body follows: DEFAULT for no payload,
        // STRUCT for one serialized object.
        if (obj == null)
            PacketHeader.btPattern = (byte)ENetPattern.ENET_PTRN_DEFAULT;
        else
            PacketHeader.btPattern = (byte)ENetPattern.ENET_PTRN_STRUCT;
        PacketHeader.btType = ProtoColType;
        PacketHeader.btVariable = 0;
        PacketHeader.byCode = (byte)ENetCode.ENET_CODE_1;
        // Total size is payload plus header. For example, a 12-byte struct gives 12 +
        // g_iHeaderSize.
        PacketHeader.siSize = (short)(ByteData.Length + NetObject.g_iHeaderSize);

        NetStruct.PACKET_DATA SendPacket = new NetStruct.PACKET_DATA()
                                            {
                                                stPacketHeader = PacketHeader
                                                , eNetObjectType = NetMng.GetCurConnectedSever()
                                                , btType = PacketHeader.btType
                                                , refData = ByteData
                                            };

        NetMng.PushPacket(SendPacket);
    }

    //=============================================
    // 서버로 패킷 전송 함수 다중패킷
    //=============================================
    public static void SendToClient(byte ProtoColType, object[] obj) // pack to struct
    {
        byte[] ByteData = new byte[0];
        if (obj != null && obj.Length > 0)
        {
            // The buffer is sized from the first element times the count, so each element is
            // expected to serialize to that same size. Three 20-byte structs give a 60-byte
            // buffer.
            ByteData = new byte[IPhoneMarshal.GetStructSize(obj[0]) * obj.Length];
            byte[] refByte = null;
            for (int i = 0; i < obj.Length; i++)
            {
                refByte = IPhoneMarshal.StructToByte(obj[i]);
                // Each element is copied at offset i times its own length. For 20-byte elements
                // that is offsets 0, 20 and 40.
                NetObject.memcpy(ref ByteData, i * refByte.Length, refByte, refByte.Length);
            }
        }

        NetStruct.PACKET_HEADER PacketHeader;
        // Always MULTI_STRUCT, even for a null or empty array. In that case the payload is empty
        // and btVariable is 0.
        PacketHeader.btPattern = (byte)ENetPattern.ENET_PTRN_MULTI_STRUCT;
        PacketHeader.btType = ProtoColType;
        // btVariable carries the element count so the receiver can split the payload back into
        // structs.
        PacketHeader.btVariable = (byte)(obj != null ? obj.Length : 0);
        PacketHeader.byCode = (byte)ENetCode.ENET_CODE_1;
        PacketHeader.siSize = (short)(ByteData.Length + NetObject.g_iHeaderSize);

        NetStruct.PACKET_DATA SendPacket = new NetStruct.PACKET_DATA()
                                                {
                                                    stPacketHeader = PacketHeader
                                                    , eNetObjectType = NetMng.GetCurConnectedSever()
                                                    , btType = PacketHeader.btType
                                                    , refData = ByteData
                                                };

        NetMng.PushPacket(SendPacket);
    }



    bool ReceiveProcess(ServerPacketData pPacketData)
    {
        // Routes by the server type stamped in PushPacket. Any other type is warned about and
        // reported as unprocessed.
        if (pPacketData.eNetObjectType == (ENetObjectType.ENET_OBJ_LOGINSERVER))
        {
            return LoginServerReceive(pPacketData);
        }
        else if (pPacketData.eNetObjectType == ENetObjectType.ENET_OBJ_GAMESERVER)
        {
            return GameServerReceive(pPacketData);
        }

        NetMng.WarningMsg("Local Server Packet Is Error");
        return false;
    }

    bool LoginServerReceive(ServerPacketData pPacketData)
    {
        // The protocol byte is read as a login-server protocol here; GameServerReceive reads the
        // same byte against the game-server enum.
        C2L_PROTOCOL eType = (C2L_PROTOCOL)pPacketData.ProTocol;

        switch (eType)
        {
            // Cases with empty bodies are still counted as processed, so they log a debug message
            // and return true.
            case C2L_PROTOCOL.C2L_LOGIN:
                {
                } break;
            case C2L_PROTOCOL.C2L_SERVER_INFO:
                {
                    // The server info goes out as a one-element array, which selects the
                    // multi-struct overload of SendToClient.
                    LS_ST.LC_GameServerInfo[] ArrSendPacket = new LS_ST.LC_GameServerInfo[1];
                    ArrSendPacket[0] = new LS_ST.LC_GameServerInfo();
                    ArrSendPacket[0].btKeyElement[0] = 0x00;
                    ArrSendPacket[0].btKeyElement[1] = 0x5A;
                    ArrSendPacket[0].btKeyElement[2] = 0xAD;
                    ArrSendPacket[0].btKeyElement[3] = 0xB0;
                    ArrSendPacket[0].btNicknameCount = 0x00;
                    ArrSendPacket[0].btNumericalFormula = 0x07;
                    ArrSendPacket[0].btState = 0x05;
                    ArrSendPacket[0].cName = NetMng.GetStringToByte("EFIPhone", ArrSendPacket[0].cName.Length);
                    ArrSendPacket[0].cServerPublicIP = NetMng.GetStringToByte("127.0.0.1", ArrSendPacket[0].cServerPublicIP.Length);
                    SendToClient((byte)ENUM_PACKET_TYPE.PACKET_NAME_GTOC, ArrSendPacket);
                } break;
            case C2L_PROTOCOL.C2L_JOIN_GAMESERVER:
                {
                } break;
            case C2L_PROTOCOL.C2L_PING:
                {
                } break;
            case C2L_PROTOCOL.C2L_WEBLOGIN:
                {
                } break;
            case C2L_PROTOCOL.C2L_IPHONE_LOGIN: // 정상적으로 로그인된 경우..서버의 경우 테이블에서 uid를 뽑아 이전 저장값을 가져오고없으면 신규고객uid 만들어 lc_login보낸다
                {
                    // The user UID is derived from the device serial, and the reply always reports
                    // success.
                    LS_ST.CL_IPhoneLogin Obj = pPacketData.Obj as LS_ST.CL_IPhoneLogin;
                    LS_ST.LC_Login SentPacket = new LS_ST.LC_Login();
                    SentPacket.uiMainUID = Util.GetUserUIDBySerial(Obj.btSerialNumber);
                    SentPacket.btLoginState = (byte)STC_RET.RET_SUCCESS;
                    // The reply is sent under the C2L_LOGIN protocol value rather than a separate
                    // reply code.
                    SendToClient((byte)C2L_PROTOCOL.C2L_LOGIN, SentPacket);
                } break;
            default:
                {
                    NetMng.WarningMsg("[Local Server] Warning!!!!!!!!!!!!!!!!!!!!  -----> Not Processed PacketType : " + eType);
                    return false;
                }
        }

        NetMng.DebugMsg("[Local Server] Processed PacketType : " + eType);
        return true;
    }

    bool GameServerReceive(ServerPacketData pPacketData)
    {
        // Offers the packet to the login, game-sequence and item handlers in turn. Each handler's
        // default case returns false, so the first one that recognises the protocol stops the
        // chain.
        bool bProcessed = false;

        C2G_PROTOCOL eType = (C2G_PROTOCOL)pPacketData.ProTocol;

        // 유저 로그인/드라이버정보로드
        if (!bProcessed) { bProcessed = LoginInReceive(pPacketData); }
        // 게임진행관련
        if (!bProcessed) { bProcessed = GameSequenceReceive(pPacketData); }
        // 상점, 무기 (유저 주요정보 변경, 로컬 디비에 반영)
        if (!bProcessed) { bProcessed = ItemReceive(pPacketData); }

        // C2G_ALIVE is left out of logging, although LoginInReceive still treats it as processed.
        if (eType != C2G_PROTOCOL.C2G_ALIVE)
        {
            if (bProcessed)
                NetMng.DebugMsg("[Local Server] Processed PacketType : " + eType);
            else
                NetMng.WarningMsg("[Local Server] Warning!!!!!!!!!!!!!!!!!!!!  -----> Not Processed PacketType : " + eType);
        }

        return bProcessed;
    }


    bool LoginInReceive(ServerPacketData pPacketData)
    {
        C2G_PROTOCOL eType = (C2G_PROTOCOL)pPacketData.ProTocol;

        switch (eType)
        {
            case C2G_PROTOCOL.C2G_ALIVE:
                {
                } break;
            case C2G_PROTOCOL.C2G_CONNECT: // 게임서버 연결 암호화가 적용되어 있지 않음.
                {
                    // The version reply carries all-zero fields.
                    GS_ST.GC_Version sendData = new GS_ST.GC_Version();
                    sendData.iSystem = 0;       //변경사항 IP_STR -> Int
                    sendData.iTimeStamp = 0;   //변경사항 IP_STR -> Int
                    sendData.iTimeStart = 0;   //변경사항 IP_STR -> Int
                    SendToClient((byte)ENUM_PACKET_TYPE.PACKET_VERSION_GTOC, sendData);
                } break;
            // Both login protocols fall through to the same handling.
            case C2G_PROTOCOL.C2G_MAINUID_LOGIN: // 서버에서는 메인UID를 키로 로그인 처리를 하지만 기기의 경우 iphone_login에 serial작동
            case C2G_PROTOCOL.C2G_IPHONE_LOGIN:  
                {
                    GS_ST.GC_MainUidLogin sendData = new GS_ST.GC_MainUidLogin();
                    //로컬PC에 UserInfo가 저장되어 있지 않다면, 즉 udi가 0(신규고객 0, 저장된 고객 0 아님)이면 최초 로그인 실패 처리
                    if (EFLocalServer.m_LocalDataMng.GetLocalUserData().m_UserInfo.uiUID == 0)
                    {
                        // A stored UID of 0 means no user record exists on the device, so login is
                        // reported as failed and no profile follows.
                        sendData.btRet = (byte)STC_RET.RET_UNKNOWN_ERR;
                    }
                    else
                    {
                        sendData.btRet = (byte)STC_RET.RET_SUCCESS;
                    }
                    SendToClient((byte)ENUM_PACKET_CODE.MAINUID_LOGIN_GTOC, sendData);
                    // The profile is only sent after a successful result, and it goes after the
                    // result packet.
                    if (sendData.btRet == (byte)STC_RET.RET_SUCCESS)
                    {
                        GS_ST.EfUserCommonInfo[] ArrSendData = new GS_ST.EfUserCommonInfo[1];
                        // The single user record is wrapped in a one-element array so it goes out
                        // through the multi-struct overload.
                        ArrSendData[0] = EFLocalServer.m_LocalDataMng.GetLocalUserData().m_UserInfo;
                        SendToClient((byte)ENUM_PACKET_CODE.MAINUID_PROFILE_GTOC, ArrSendData);

                    }
                } break;



            case C2G_PROTOCOL.C2G_LOGIN:
                {
                    SendToClient((byte)ENUM_PACKET_CODE.ITEM_CONSUME_WAIT_GTOC, EFLocalServer.m_LocalDataMng.GetLocalUserData().m_ArrNormalItemInfo);
                } break;
            case C2G_PROTOCOL.C2G_CARINFO:
                {
                    SendToClient((byte)ENUM_PACKET_CODE.ITEM_CAR_WAIT_GTOC, EFLocalServer.m_LocalDataMng.GetLocalUserData().m_ArrCarInfo);
                    // The explicit object cast makes the single-struct overload the chosen one for
                    // this record.
                    SendToClient((byte)ENUM_PACKET_CODE.USER_INFO_GTOC, (object)EFLocalServer.m_LocalDataMng.GetLocalUserData().m_UserInfo);
                    SendToClient((byte)ENUM_PACKET_CODE.CAREER_INFO_GTOC, (object)EFLocalServer.m_LocalDataMng.GetLocalUserData().m_CareerInfo);

                    // The login result goes last, after the car, user and career data it depends
                    // on.
                    GS_ST.GC_Login SendPacket = new GS_ST.GC_Login();
                    SendPacket.btRet = 1;
                    SendToClient((byte)ENUM_PACKET_CODE.LOGIN_GTOC, SendPacket);

                } break;

            case C2G_PROTOCOL.C2G_FRIENDUIDLIST: // 다수의 연결자 생각하고 만들것이 아니닌 싱글에서는 불필요 하두고 그냥 div by zero 발생하지 않을 정도의 정보 리턴하기
                {
                    // 친구리스트는 처음 시작이 아닌 친구리스트 불러오라는 서버 명령때 실행되는 명령이다
                    SendToClient((byte)ENUM_PACKET_CODE.FRIEND_UID_GTOC, new GS_ST.GC_FriendUidList());
                    // Each friend structure is sent freshly constructed, carrying only its default
                    // values.
                    SendToClient((byte)ENUM_PACKET_CODE.FRIEND_INFO_GTOC, new GS_ST.GC_FriendInfoList());
                    SendToClient((byte)ENUM_PACKET_CODE.FRIEND_BLOCK_GTOC, new GS_ST.GC_FriendBlockList());
                    SendToClient((byte)ENUM_PACKET_CODE.FRIEND_LOGIN_STATE_GTOC, new GS_ST.GC_FriendLoginState());

                } break;

            // Returning false here passes the packet on to GameSequenceReceive.
            default: { return false; }
        }

        return true;
    }

    bool GameSequenceReceive(ServerPacketData pPacketData)
    {
        C2G_PROTOCOL eType = (C2G_PROTOCOL)pPacketData.ProTocol;

        switch (eType)
        {
            case C2G_PROTOCOL.C2G_GETSERVERTIME:
                {
                    GS_ST.GC_GetServerTime SendData = new GS_ST.GC_GetServerTime();
                    // Whole seconds between local DateTime.Now and the fixed reference DateTime
                    // built here, with the fraction dropped by the cast to long.
                    SendData.rawtime = (long)(DateTime.Now - new DateTime(1970, 1, 1, 9, 0, 0)).TotalSeconds;
                    SendToClient((byte)ENUM_PACKET_CODE.GET_SERVER_TIME_GTOC, SendData);
                } break;
            case C2G_PROTOCOL.C2G_REQTICKER:
                {
                } break;
            case C2G_PROTOCOL.C2G_ROOMLIST:
                {
                } break;

            case C2G_PROTOCOL.C2G_NICKNAME_CREATE:
                {
                    GS_ST.CG_NicknameCreate Obj = pPacketData.Obj as GS_ST.CG_NicknameCreate;
                    GS_ST.GC_NicknameCreate SendData = new GS_ST.GC_NicknameCreate();
                    SendData.cNickname = Obj.cNickname;
                    // The UID comes from NetMng.m_MainUID, not from the request.
                    SendData.uiUID = NetMng.m_MainUID;
                    SendData.btRet = (byte)STC_RET.RET_SUCCESS;

                    SendToClient((byte)ENUM_PACKET_CODE.NICKNAME_CREATE_SUCCESS_GTOC, SendData);

                    // The first car is created only after the success reply has been handed to
                    // SendToClient.
                    EFLocalServer.m_LocalDataMng.GetLocalUserData().CreateFirstCar(Obj);
                } break;

            case C2G_PROTOCOL.C2G_DRIVER_PROFILE:
                { 
                    GS_ST.GC_DriverProfile SendData = new GS_ST.GC_DriverProfile();

                    // Experience is taken from iBP and GP from iBM.
                    SendData.iExp = DataMng.m_UserInfo.iBP;
                    SendData.iGP = DataMng.m_UserInfo.iBM;
                    SendData.iRemainTP = DataMng.m_UserInfo.uiTechnicalPoint;
                    // Total points are remaining plus already spent. For example, 5 unspent and 12
                    // spent gives 17.
                    SendData.iTotalTP = DataMng.m_UserInfo.uiTechnicalPoint + DataMng.GetTechTreeMng().GetTotalSpentedPoint();
                    SendData.uiCash = (ushort)DataMng.m_UserInfo.uiCash;
                    SendData.uiGrade = DataMng.m_UserInfo.uiGrade;
                    LevelUpRewordData CurData = DataMng.GetLevelUpReword().GetCurLevelUpData();
                    LevelUpRewordData NextData = DataMng.GetLevelUpReword().GetNextLevelUpData();

                    // The bounds of the current grade come from the current and next level-up
                    // entries.
                    SendData.iGradeMinExp = CurData.NeededExp;
                    SendData.iGradeMaxExp = NextData.NeededExp;

                    SendToClient((byte)ENUM_PACKET_CODE.LOBBY_PROFILE_GTOC, SendData);// 최상위 로비화면에서만 보이는 UI

                } break;
            case C2G_PROTOCOL.C2G_CREATEROOM:
                {
                    GS_ST.CG_CreateRoom uObj = pPacketData.Obj as GS_ST.CG_CreateRoom;
                    GS_ST.GC_CreateRoom_OK SendData = new GS_ST.GC_CreateRoom_OK();
                    // The room index is fixed at 1 and the remaining fields are copied from the
                    // request.
                    SendData.iRoomIndex = 1;
                    SendData.btTrackIndex = uObj.btNumTrackIndex;
                    SendData.btGameMode = uObj.btGameMode;
                    SendData.btGameType = uObj.btGameType;
                    SendData.btMatchType = uObj.btMatchType;
                    SendData.btMaxUser = uObj.btMaxUser;
                    SendData.btName = uObj.btGameName;

                    // MATCH rooms get TEAM_NONE and every other match type gets TEAM_RED.
                    if (SendData.btMatchType == (byte)GameMng.EMatchType.MATCH)
                        SendData.btTeam = (byte)GameMng.ETeamType.TEAM_NONE; // default 0
                    else
                        SendData.btTeam = (byte)GameMng.ETeamType.TEAM_RED;  // 매치 미 지정 1

                    // Kept for SendRoomMemberList and the game-result handler, which run on later
                    // packets.
                    m_pCreateRoomOK = SendData;

                    SendToClient((byte)ENUM_PACKET_CODE.ROOM_CREATE_GTOC, SendData);

                    //내 외부 정보를 담을 구조체인 GS_ST.GC_RoomSlotInfo빈 구조체 생성
                    GS_ST.GC_RoomSlotInfo SlotInfo = new GS_ST.GC_RoomSlotInfo();
                    SendToClient((byte)ENUM_PACKET_CODE.ROOM_MEMBER_SLOT_GTOC, SlotInfo);
                } break;

            case C2G_PROTOCOL.C2G_JOINROOM_AI:
                {
                    GS_ST.CG_JoinRoom_AI uObj = pPacketData.Obj as GS_ST.CG_JoinRoom_AI; // 방번호,서케이션아이디, 레이스 아이디
                    // The AI list builds the member-in data from the room and race identifiers in
                    // the request.
                    GS_ST.GC_RoomMemberIn SendData = DataMng.GetAIList().GetRoomMemberIn_AI(uObj);
                    SendToClient((byte)ENUM_PACKET_CODE.ROOM_MEMBER_IN_GTOC, SendData);
                } break;

            case C2G_PROTOCOL.C2G_ROOMMEMBERLIST:
                {
                    SendRoomMemberList();
                } break;

            case C2G_PROTOCOL.C2G_READY:
                {
                    GS_ST.GC_RoomAllReady SendData = new GS_ST.GC_RoomAllReady();
                    SendData.btState = (byte)GameDef.GS_LobbyState.LOBBY_READY;
                    SendToClient((byte)ENUM_PACKET_CODE.ROOM_ALL_READY_GTOC, SendData);
                } break;

            case C2G_PROTOCOL.C2G_MASTER_GUID:
                {
                    GS_ST.GC_MasterGuid SendData = new GS_ST.GC_MasterGuid();
                    SendToClient((byte)ENUM_PACKET_CODE.ROOM_MASTER_GUID_GTOC, SendData);
                } break;
            case C2G_PROTOCOL.C2G_STARTLOAD:
                {
                    GS_ST.GC_StartLoad_OK SendData = new GS_ST.GC_StartLoad_OK();
                    // A random-track setting takes precedence over the currently selected track.
                    if (DataMng.GetTrackList().IsRandomTrack() == true)
                        SendData.btNumTrackIndex = (byte)(DataMng.GetTrackList().GetRandomTrackIndex());
                    else
                        SendData.btNumTrackIndex = (byte)(DataMng.GetTrackList().GetCurrentTrackIndex());

                    SendToClient((byte)ENUM_PACKET_CODE.ROOM_LOAD_START_GTOC, SendData);

                } break;
            case C2G_PROTOCOL.C2G_RACEINIT_INFO:
                {
                    // Sends the player's equipped car first, then the info array for the current
                    // AI racers.
                    SendToClient((byte)ENUM_PACKET_CODE.RACER_CAR_INFO_GTOC, (object)DataMng.GetMyHavingCarList().GetRaceCarInfoByCurCar()); // 자신이 장착한 차량 (car)
                    GS_ST.GC_RaceAiInfo[] AIData = DataMng.GetAIList().GetCurAIInfoList();
                    SendToClient((byte)ENUM_PACKET_CODE.RACER_AI_INFO_GTOC, AIData);

                } break;
            case C2G_PROTOCOL.C2G_UPDATE_CAREER:
                {
                    CareerTreeData CSD = DataMng.GetCareerMng().GetCurTree();

                    GS_ST.CG_UpdateCareer uObj = pPacketData.Obj as GS_ST.CG_UpdateCareer;
                    GS_ST.GC_UpdateCareer SendData = new GS_ST.GC_UpdateCareer();

                    SendData.btMedalKind = uObj.btMedalKind;

                    // The reply index is one less than the current tree index.
                    SendData.btCareerIndex = (byte)(DataMng.GetCareerMng().GetCurrentTreeIndex() - 1);

                    // A result of 1 is set only for a medal kind strictly between 0 and the tree's
                    // prize value. For example, with a prize of 3, medal kinds 1 and 2 qualify,
                    // while 0 and 3 keep the default.
                    if (SendData.btMedalKind > 0 && SendData.btMedalKind < (byte)CSD.GetPrize())
                    {
                        SendData.btRet = 1;
                    }

                    // Rewards are granted only while the tree is not yet cleared and its last
                    // stage has been cleared.
                    if (CSD.IsClear() == false && DataMng.GetCareerMng().IsLastStageClear() == true)
                    {
                        CareerStageData StageData = DataMng.GetCareerMng().GetCurCSD();
                        SendData.btRet = 1;

                        SendData.uiItemIndex = (ushort)StageData.Reward_ItemIndex;

                        // A new item ID is generated only when the stage actually rewards an item,
                        // meaning the index is non-zero.
                        if (SendData.uiItemIndex != 0)
                        {
                            SendData.uiItemID = DataMng.GetItemMng().CreateItemID();
                            SendData.iEndDay = 0;
                        }

                        SendData.uiRewardEXP = StageData.Reward_EXP;
                        SendData.uiRewardGP = StageData.Reward_GP;
                        SendData.uiTechnicalPoint = StageData.Reward_SkillPoint;

                        // The grade-up packet is handed to SendToClient before the career update
                        // reply, so it goes ahead of it.
                        if (DataMng.GetLevelUpReword().IsLevelUp(SendData.uiRewardEXP) == true)
                        {
                            SendLevelUp();
                        }
                    }
                    SendToClient((byte)ENUM_PACKET_CODE.CAREER_UPDATE_GTOC, SendData);

                } break;
            case C2G_PROTOCOL.C2G_GAMERESULT:// 8개 레이서 정보를 가지고 있음 GS_ST.CG_GameResult 그런 정보를 배열형태로 붙여 넘겨 준다 (구조체 묶음 8개)
                {
                    // Results arrive as a sequence. FIRST clears the buffer without storing
                    // itself, each NORMAL packet is buffered, and END triggers aggregation without
                    // being buffered.
                    if (pPacketData.ePacketOrder == EPacketOrder.EPACKET_FIRST)
                    {
                        m_TempPacketList.Clear();
                    }
                    else if (pPacketData.ePacketOrder == EPacketOrder.EPACKET_NORMAL)
                    {
                        m_TempPacketList.Add(pPacketData);
                    }
                    else if (pPacketData.ePacketOrder == EPacketOrder.EPACKET_END)
                    {
                        ArrayList arrFinalResult = new ArrayList();
                        ArrayList arrGameResult = new ArrayList();
                        foreach (ServerPacketData dataPacket in m_TempPacketList)
                        {
                            GS_ST.CG_GameResult uObj = dataPacket.Obj as GS_ST.CG_GameResult;

                            // Every buffered result is kept for the local-game path, including
                            // entries with UID 0.
                            arrGameResult.Add(uObj);

                            // Entries with UID 0 are left out of the final results and the
                            // level-up check.
                            if (uObj.uiUID != 0) //UID 0는 없는유저 임
                            {
                                GS_ST.GC_FinalResult Data = DataMng.GetRaceReword().GetFinalResult(uObj);

                                arrFinalResult.Add(Data);

                                // Only the local player's own result can trigger a level-up
                                // message, and it is sent before the final results.
                                if (Data.uiUID == DataMng.m_UserInfo.uiUID) //내 UID에 대한 처리
                                {
                                    if (DataMng.GetLevelUpReword().IsLevelUp(Data.iAddExp) == true)
                                    {
                                        SendLevelUp();
                                    }
                                }
                            }
                        }

                        // The results are typed as an array so they go out as one multi-struct
                        // packet.
                        GS_ST.GC_FinalResult[] SendData = arrFinalResult.ToArray(typeof(GS_ST.GC_FinalResult)) as GS_ST.GC_FinalResult[];
                        SendToClient((byte)ENUM_PACKET_CODE.GAME_FINAL_RESULT_GTOC, SendData);// 어.. 홀딩한 UID를 대상으로 최종결과 결과데이타 base

                        object SendData2 = new object();
                        // The clear notice carries a bare object as its payload.
                        SendToClient((byte)ENUM_PACKET_CODE.GAME_CLEAR_GTOC, SendData2); // 응너 my clear 어떤 내용물 필요없는 그냥 응용임

                        // Reads the game type saved from the last C2G_CREATEROOM. For game type 1,
                        // the raw results are also passed to the Ready scene's local game.
                        if (m_pCreateRoomOK.btGameType == 1)
                        {
                            SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;

                            pScene.GetLocalGamePtr().SendFinalResult(arrGameResult.ToArray(typeof(GS_ST.CG_GameResult)) as GS_ST.CG_GameResult[]);
                        }
                    }
                } break;
            case C2G_PROTOCOL.C2G_UP_GP:
                {
                    GS_ST.CG_UpGp Obj = pPacketData.Obj as GS_ST.CG_UpGp;
                    GS_ST.GC_UP_GP SendData = new GS_ST.GC_UP_GP();
                    SendData.iGp = Obj.iGp;
                    // The compound assignment updates the stored iBM and also puts the new total
                    // in the reply. For example, 300 plus 50 gives 350 in both places.
                    SendData.iBM = DataMng.m_UserInfo.iBM += Obj.iGp;
                    ClientMain.DebugMsg("UpGp.iBM: " + SendData.iBM);
                    SendToClient((byte)ENUM_PACKET_CODE.UP_GP_GTOC, SendData);
                } break;

            case C2G_PROTOCOL.C2G_EXITROOM:
                {
                    GS_ST.GC_ExitRoom SendData = new GS_ST.GC_ExitRoom();
                    // The balance is read before the current AI list is cleared.
                    SendData.iBM = DataMng.m_UserInfo.iBM;

                    DataMng.GetAIList().AI_CurListClear();
                    SendToClient((byte)ENUM_PACKET_CODE.ROOM_EXIT_GTOC, SendData);
                } break;

            default:
                // Returning false passes the packet on to ItemReceive.
                return false;
        }
        return true;
    }

    bool ItemReceive(ServerPacketData pPacketData)
    {
        C2G_PROTOCOL eType = (C2G_PROTOCOL)pPacketData.ProTocol;


        switch (eType)
        {
            case C2G_PROTOCOL.C2G_BUYITEM:
                {
                    // 구매한 유저 UI/상점 오픈시 초기 화면 템들을 정리한 것, 게임중에 쓰이지 않고 goods/car/diposal 아이템종류 확인용
                    GS_ST.CG_BuyItem Obj = pPacketData.Obj as GS_ST.CG_BuyItem;
                    // Looks up the catalogue entry for the item index so the branch below can
                    // check its sell type.
                    ItemMng.ItemData pItemData = DataMng.GetItemMng().GetItemData(Obj.uiItemIndex); // 아이템별 iSellType==1 서버에 착핏용 꺼... iOS 버전 변경 시키지 말것.
                    GS_ST.GC_BuyItem SendData = DataMng.GetItemMng().CreateItem(Obj);


                    // Cash items reuse the GC_BuyItem reply: it is serialized to bytes and those
                    // bytes are read back as GC_BuyCashItem, so the fields carry over by byte
                    // layout.
                    if (pItemData.SellType == (int)ItemMng.enumSellType.CASH)
                    {
                        byte[] tempData = NetMng.GetStructToByte(SendData);
                        GS_ST.GC_BuyCashItem CashData = NetMng.GetByteToStruct(new GS_ST.GC_BuyCashItem(), tempData) as GS_ST.GC_BuyCashItem;
                        SendToClient((byte)ENUM_PACKET_CODE.BUY_CASH_ITEM_GTOC, CashData);
                    }
                    else
                    {
                        SendToClient((byte)ENUM_PACKET_CODE.BUY_ITEM_GTOC, SendData);
                    }

                } break;
            case C2G_PROTOCOL.C2G_ADD_DEFAULT_CAR:
                {
                    GS_ST.CG_AddDefaultCar uObj = pPacketData.Obj as GS_ST.CG_AddDefaultCar;
                    GS_ST.GC_AddDefaultCarOk SendData = DataMng.GetItemMng().CreateCar(uObj);
                    SendToClient((byte)ENUM_PACKET_CODE.ADD_DEFAULT_CAR_OK_GTOC, SendData);
                } break;
            case C2G_PROTOCOL.C2G_BUYITEMSETS:
                {
                } break;
            case C2G_PROTOCOL.C2G_SELLITEM:
                {
                    GS_ST.CG_SellItem Obj = pPacketData.Obj as GS_ST.CG_SellItem;
                    GS_ST.GC_SellItem SendData = new GS_ST.GC_SellItem();

                    // ResultGp starts at 0. It only changes the reported balance if
                    // IsSellingAvailable writes it through the ref parameter.
                    int ResultGp = 0;
                    if (DataMng.GetItemMng().IsSellingAvailable(Obj.uiItemID, ref ResultGp) == true)
                    {
                        // The result is 1 only when the sale is allowed; otherwise it keeps its
                        // default value.
                        SendData.btRet = 1;
                    }

                    SendData.uiItemID = Obj.uiItemID;
                    // The reported balance is the stored iBM plus the sale value, but the stored
                    // iBM itself is not changed here.
                    SendData.iBM = DataMng.m_UserInfo.iBM + ResultGp;


                    SendToClient((byte)ENUM_PACKET_CODE.SELL_ITEM_GTOC, SendData);
                    
                } break;
            case C2G_PROTOCOL.C2G_SELECT_DEFAULT_CAR://로컬버전..1회 한정 차량 출고 : 커스톰모드시 차고(GarageScene)에서 작동
                {
                    GS_ST.CG_SelectDefaultCar Obj = pPacketData.Obj as GS_ST.CG_SelectDefaultCar;
                    GS_ST.GC_SelectDefaultCar SendData = new GS_ST.GC_SelectDefaultCar();
                    SendData.uiCarID = Obj.uiCarID;
                    // The selection is always reported as a success, echoing the car ID from the
                    // request.
                    SendData.btRet = (byte)STC_RET.RET_SUCCESS;

                    SendToClient((byte)ENUM_PACKET_CODE.SELECT_DEFAULT_CAR_GTOC, SendData);
                } break;
            case C2G_PROTOCOL.C2G_PUTIN_ITEM:
                {
                    GS_ST.CG_PutInItem Obj = pPacketData.Obj as GS_ST.CG_PutInItem;
                    GS_ST.GC_PutInItem SendData = new GS_ST.GC_PutInItem();

                    // The put-in, put-out and disposable-item replies all report a result of 1 and
                    // echo the request fields back.
                    SendData.btRet = 1;
                    SendData.btCarParts = Obj.btCarParts;
                    SendData.uiCarID = Obj.uiCarID;
                    SendData.uiItemID = Obj.uiItemID;

                    SendToClient((byte)ENUM_PACKET_CODE.PUT_IN_ITEM_GTOC, SendData);
                } break;

            case C2G_PROTOCOL.C2G_PUTOUT_ITEM:
                {
                    GS_ST.CG_PutOutItem Obj = pPacketData.Obj as GS_ST.CG_PutOutItem;
                    GS_ST.GC_PutOutItem SendData = new GS_ST.GC_PutOutItem();

                    SendData.btRet = 1;
                    SendData.btCarParts = Obj.btCarParts;
                    SendData.uiCarID = Obj.uiCarID;
                    SendData.uiItemID = Obj.uiItemID;

                    SendToClient((byte)ENUM_PACKET_CODE.PUT_OUT_ITEM_GTOC, SendData);
                } break;

            case C2G_PROTOCOL.C2G_USE_DISPOSABLEITEM:
                {
                    GS_ST.CG_UseDisposableItem Obj = pPacketData.Obj as GS_ST.CG_UseDisposableItem;
                    GS_ST.GC_UseDisposableItem SendData = new GS_ST.GC_UseDisposableItem();

                    SendData.btRet = 1;
                    SendData.btCarParts = Obj.btCarParts;
                    SendData.iColor = Obj.iColor;
                    SendData.uiCarID = Obj.uiCarID;
                    SendData.uiItemID = Obj.uiItemID;
                    // The item index is looked up from the item ID rather than taken from the
                    // request.
                    SendData.uiItemIndex = DataMng.GetItemMng().FindItemIndex(SendData.uiItemID);

                    SendToClient((byte)ENUM_PACKET_CODE.USE_DISPOSABLE_ITEM_GTOC, SendData);
                } break;

            case C2G_PROTOCOL.C2G_SKILL_ADD:
                {
                    GS_ST.CG_SkillAdd Obj = pPacketData.Obj as GS_ST.CG_SkillAdd;
                    GS_ST.GC_SkillAdd SendData = DataMng.GetTechTreeMng().GetSkillAddPacket(Obj);

                    SendToClient((byte)ENUM_PACKET_CODE.SKILL_ADD_HZTOC, SendData);

                } break;

            case C2G_PROTOCOL.C2G_SKILL_INIT:
                {
                    GS_ST.CG_SkillInit Obj = pPacketData.Obj as GS_ST.CG_SkillInit;
                    GS_ST.GC_SkillInit SendData = new GS_ST.GC_SkillInit();

                    SendData.uiCarID = Obj.uiCarID;
                    // The reset total is the points spent on that car's tree plus the unspent
                    // points. For example, 12 spent and 5 unspent gives 17.
                    SendData.btTechnicalPoint = (ushort)(DataMng.GetTechTreeMng().GetTechTree(SendData.uiCarID).GetTotalSpentedPoint() + DataMng.m_UserInfo.uiTechnicalPoint);
                    SendData.btRet = 1;

                    SendToClient((byte)ENUM_PACKET_CODE.SKILL_INIT_GTOC, SendData);
                } break;
            default: { return false; }
        }
        return true;
    }

    void SendRoomMemberList()
    {
        GS_ST.GC_RoomMemberList[] SendData = null;
        // The array length comes from GetRoomMemberCount, which applies the same JoinAI test as
        // the fill loop below, so iMember never goes past the end.
        int MemberCnt = GetRoomMemberCount();
        SendData = new GS_ST.GC_RoomMemberList[MemberCnt];

        //플레이어 채우기
        SendData[0] = new GS_ST.GC_RoomMemberList();

        // Slot 0 is always the local player, marked as owner and ready.
        SendData[0].sIP = NetMng.GetStringToByte("127.0.0.1", SendData[0].sIP.Length);
        SendData[0].btSlotIndex = 0;
        SendData[0].iUID = (int)DataMng.m_UserInfo.uiUID;
        SendData[0].btNickname = DataMng.m_UserInfo.sNickname;
        SendData[0].btSerialNumber = NetMng.GetStringToByte(NetMng.m_Serial, SendData[0].btSerialNumber.Length);
        SendData[0].btOwner = 1;
        SendData[0].btReady = 1;
        SendData[0].btPitIn = 0;
        SendData[0].btAi = 0;
        SendData[0].iGrade = DataMng.m_UserInfo.uiGrade;
        SendData[0].btMyClub = 0;
        SendData[0].btTeam = 0;
        SendData[0].iPCBNode = 0;
        SendData[0].stInfo = DataMng.GetMyHavingCarList().GetExternalInfoByCarInfo(DataMng.GetItemMng().GetSelectedCarInfo());


        // True when the last created room has match type 0, or when no room has been created yet,
        // since the default instance is then used.
        bool dFalse = m_pCreateRoomOK.btMatchType == 0;
        //AI 채우기
        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER && MemberCnt > 1)
        {
            CareerStageData stageData = DataMng.GetCareerMng().GetCurCSD();
            int iMember = 1;
            for (int i = 0; i < MAX_JOIN_AI; i++)
            {
                // Slots fill in order of non-zero JoinAI entries, but the slot index and AI ID
                // follow the entry's position i. For example, JoinAI {5, 0, 7} puts AI 5 in slot 1
                // with index 1 and ID 10001, and AI 7 in slot 2 with index 3 and ID 10003.
                if (stageData.JoinAI[i] != 0)
                    SendData[iMember++] = DataMng.GetAIList().GetAIMember(0,
                                                                      stageData.JoinAI[i],
                                                                      (byte)(i + 1),
                                                                      10001 + i,
                                                                      dFalse);
            }
        }

        //패킷 전송
        SendToClient((byte)ENUM_PACKET_CODE.ROOM_MEMBER_ALL_LIST_GTOC, SendData);
    }

    int GetRoomMemberCount()
    {
        // Starts at 1 for the player and adds one for each non-zero JoinAI entry within
        // MAX_JOIN_AI. For example, {5, 0, 7} gives 3.
        int cnt = 1;

        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
        {
            CareerStageData stageData = DataMng.GetCareerMng().GetCurCSD();
            for (int i = 0; i < MAX_JOIN_AI; i++)
            {
                if (stageData.JoinAI[i] != 0)
                    cnt++;
            }
        }
        return cnt;
    }

    void SendLevelUp()
    {
        GS_ST.GC_GradeUp SendData = new GS_ST.GC_GradeUp();
        // The grade is read from the level at the moment of the call.
        SendData.iGrade = DataMng.m_UserInfo.GetLevel();
        SendToClient((byte)ENUM_PACKET_CODE.MAINUID_GRADE_UP_GTOC, SendData);
    }


    /// <summary>
    /// Buffers the NORMAL-order game-result packets between FIRST and END. It is cleared only when
    /// a FIRST packet arrives.
    /// </summary>
    ArrayList m_TempPacketList = new ArrayList();
}
