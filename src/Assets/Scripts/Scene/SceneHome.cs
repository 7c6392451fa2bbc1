/*
 * Runs the home scene and the login sequence. After the level loads, it either asks whether to
 * load server data or connects to the lobby server right away; if the connection fails, it falls
 * back to a local-server login. ReceiveProcess then follows the server handshake: crypto key and
 * connect, user list and first-user login, then item, car, deleted-item and expired-item lists,
 * then friend data. G2C_FRIEND_LOGINSTATE marks login as complete. After a real server session,
 * FirstGameServerConnectComplete records it in the options, switches to local-server mode and
 * drops the connection. Login state lives in the m_b flags, which OnGUI, IsLoginSuccess and
 * OnTransitOut read.
 */
using System;
using UnityEngine;

internal class SceneHome : SceneRoot
{
    /// <summary>
    /// OnGUI draws the ID window only while this is set and login has not succeeded.
    /// </summary>
    private bool m_bShowLogin;
    /// <summary>
    /// Set by the new-user reply and by the friend login-state reply; together with
    /// NetMng.m_bConnecting it decides IsLoginSuccess.
    /// </summary>
    private bool m_bSuccessLogin;
    private bool m_bNewUser;
    private bool m_bGameCenter;
    /// <summary>
    /// Lobby user list keyed by UID, filled from G2C_UID_USERLIST and read by position in
    /// GetUserList.
    /// </summary>
    private ResMng m_LobbyUserList = new ResMng();
    /// <summary>
    /// ID typed into the login window; cleared on every entry.
    /// </summary>
    private string m_ID = string.Empty;

    private HomeStarter m_pHomeStarterPointer = null;
    /// <summary>
    /// Name of the selected home menu, starting at "Career".
    /// </summary>
    private string m_strHomeMenuName = "Career";

    public SceneHome(ESceneID eSceneID) : base(eSceneID) {}

    // get,set ===============================================
    public string GetHomeMenuName() { return m_strHomeMenuName; }
    public void SetHomeMenuName(string name) { m_strHomeMenuName = name;}
    // Interface

    public override void OnInit()
    {
    }

    public override void OnTransitIn(ESceneID PreviousScene)
    {
        // Clears the typed ID and any pending room-create request on every entry.
        m_ID = string.Empty;
        RoomMng.m_bAskingCreate = false;

        // Play mode is set to running here; OnTransitOut switches it to network only if login has
        // succeeded.
        ClientMain.PLAYMODE = _PlayMode_.PLAY_RUNNING;

        // scene ========================================================
        if (PreviousScene == ESceneID.EScene_QuickRace)
        {
            (ClientMain.GetScene(ESceneID.EScene_QuickRace) as SceneQuickRace).RestoreUserInfo();
        }

        // Loads by scene ID as build index, after any quick-race user info has been restored
        // above.
        Application.LoadLevel((int)m_eSceneID);
    }

    public override void OnLoadingComplete()
    {
        // HomeStarter lives in the level, so it can only be looked up after loading. It is kept
        // for LocateCar when login completes.
        GameObject HomeStarter = GameObject.Find("HomeStarter");
        m_pHomeStarterPointer = HomeStarter.GetComponent(typeof(HomeStarter)) as HomeStarter;
        m_pHomeStarterPointer.Initialize();

        // Login starts only when not already logged in, so returning here after a successful login
        // skips it.
        if (!IsLoginSuccess())
        {
	        // On first run the player is asked whether to load server data; once
	        // NetWorkFirstConnect is set, the yes/no prompt is skipped.
	        if (!DataMng.m_GameOption.m_OptionData.NetWorkFirstConnect)
	        {
	            ClientMain.ShowMessageYesNo("GAME_FIRST_EXECUTE_SERVERDATALOAD", ServerDataLoad_YES, ServerDataLoad_NO);
	        }
	        else
	        {
	            GameCenterLoginAndLocalServer();
	        }
        }

    }

    public override void OnTransitOut()
    {
        // Network play mode applies only when login has succeeded.
        if (IsLoginSuccess())
        {
            ClientMain.PLAYMODE = _PlayMode_.PLAY_NETWORK;
        }
    }

    public override void OnUpdate()
    {
    }

    public override void OnRender()
    {
    }

    public override void OnDestroy()
    {
    }

    public override bool OnDisconnectNetwork()
    {
        // A dropped connection clears all three login flags, so the next entry tries to log in
        // again.
        SetLogOut();
        return true;
    }

    public override void OnGUI()
    {
        // The window appears only while m_bShowLogin is set, login has not succeeded and
        // m_bGameCenter is false.
        if (!m_bSuccessLogin && !m_bGameCenter && m_bShowLogin)
        {
            WindowLoginProcess();
        }

        // ½Ç½ÇÇÔ
        if (ClientMain.DISPLAY_LOG)
        {
            // Debug overlay of the login flags, drawn only when DISPLAY_LOG is on.
            GUI.Label(new Rect(0, 90, 150, 20), "ShowLogin : " + m_bShowLogin);
            GUI.Label(new Rect(0, 110, 150, 20), "SuccessLogin : " + m_bSuccessLogin);
            GUI.Label(new Rect(0, 130, 120, 20), "NewUser : " + m_bNewUser);
            GUI.Label(new Rect(0, 150, 120, 20), "GameCenter : " + m_bGameCenter);
        }
    }

    /// <summary>
    /// Returns false for packets this scene does not handle. Handled ones are logged and return
    /// true, including cases that leave early with break.
    /// </summary>
    public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
    {
        G2C_PROTOCOL eType = (G2C_PROTOCOL)btType;

        switch(eType)
        {
            case G2C_PROTOCOL.G2C_CRYPTOGRAPHICKEY:
            {
                GS_ST.GC_CryptographicKey p = new GS_ST.GC_CryptographicKey();
                p = (GS_ST.GC_CryptographicKey)NetMng.GetByteToStruct(p, bData);

                // The session key is derived from the formula and element bytes; the connect
                // request with the game version goes out only after the key is set.
                NetMng.m_CryptographicKey = NetMng.CalcCryptoKey(p.btNumericalFormula, p.btElement);

                GS_ST.CG_Connect Packet = new GS_ST.CG_Connect();
                Packet.iVersion = ClientMain.GAME_VERSION;
                NetMng.Send((byte)C2G_PROTOCOL.C2G_CONNECT, Packet);
                break;
            }

            case G2C_PROTOCOL.G2C_UID_USERLIST:
            {
                // The list arrives as one packet per user. EPACKET_FAIL is ignored, and
                // EPACKET_END logs in as the user at order position 0.
                if (PacketOrder == EPacketOrder.EPACKET_FAIL)
                {
                }
                else if (PacketOrder == EPacketOrder.EPACKET_END)
                {
                    AskForLogin(0);
                }
                else
                {
                    GS_ST.EfUserCommonInfo oUserInfo = new GS_ST.EfUserCommonInfo();
                    oUserInfo = (GS_ST.EfUserCommonInfo)NetMng.GetByteToStruct(oUserInfo, bData);
                    AddUser(oUserInfo);
                }
                break;
            }

            case G2C_PROTOCOL.G2C_MAINUID_LOGIN:
            {
                GS_ST.GC_MainUidLogin Packet = new GS_ST.GC_MainUidLogin();
                Packet = (GS_ST.GC_MainUidLogin)NetMng.GetByteToStruct(Packet, bData);

                // btRet 1 means a new user: login counts as done, the first-connect step runs and
                // the NewUser scene follows. A btRet of 0 only clears the new-user flag, and any
                // other code is shown as its _G2C_MAINUID_LOGIN_ name.
                if (Packet.btRet == 1)
                {
                    m_bSuccessLogin = true;
                    m_bNewUser = true;
                    m_bShowLogin = false;
                    
                    if (!ClientMain.LOCALSERVER)
                    {
                        ClientMain.ShowMessage("GAME_FIRST_EXECUTE_DATA_NO");
                    }
                    
                    FirstGameServerConnectComplete();
                    
                    MoveSceneMng.MoveScene(ESceneID.EScene_NewUser);
                }
                else if (Packet.btRet == 0)
                {
                    m_bNewUser = false;
                }
                else
                {
                    ClientMain.ShowMessage(((_G2C_MAINUID_LOGIN_)Packet.btRet).ToString());
                }
                ClientMain.DebugMsg("G2C_PROTOCOL.G2C_MAINUID_LOGIN : " + ((_G2C_MAINUID_LOGIN_)Packet.btRet).ToString());
                break;
            }

            case G2C_PROTOCOL.G2C_USER_COMMONINFO:
            {
                // The whole user info is replaced. Its UID is then derived from NetMng.m_Serial,
                // and the stored car ID becomes the selected car.
                DataMng.m_UserInfo = (GS_ST.EfUserCommonInfo)NetMng.GetByteToStruct(new GS_ST.EfUserCommonInfo(), bData);
                DataMng.m_UserInfo.uiUID = Util.GetUserUIDBySerial(NetMng.m_Serial);
                
                DataMng.GetItemMng().SetSelectedCar(DataMng.m_UserInfo.uiCarID);
                break;
            }

            // Á¢¼Ó¿¡ ÇÊ¿äÇÑ ±âº» Á¤º¸·Î¼­ Ä³¸¯ÅÍ¿Í Ä«ÆÎ »ÌÀº ·£´ýÄÚµå¸¦ ¹Þ´Â´Ù.
            case G2C_PROTOCOL.G2C_NORMALITEMINFO_LIST:
            {
                // Items arrive one per packet, keyed by uiItemID. The end marker triggers the
                // car-info request, so car data always follows the item list.
                if (PacketOrder == EPacketOrder.EPACKET_FAIL)
                {
                    break;
                }
                else if (PacketOrder == EPacketOrder.EPACKET_END)
                {
                    NetMng.Send((byte)C2G_PROTOCOL.C2G_CARINFO);
                }
                else
                {
                    GS_ST.EfNormalItemInfo oNormalItemInfo = new GS_ST.EfNormalItemInfo();
                    oNormalItemInfo = (GS_ST.EfNormalItemInfo)NetMng.GetByteToStruct(oNormalItemInfo, bData);

                    DataMng.GetMyHavingItemList().Add(oNormalItemInfo.uiItemID, oNormalItemInfo);
                }
                break;
            }

            // °áÁ¦¿Ï·áµÈ ÀÎº¥Åä¸® µ¥ÀÌÅÍ¸¦ ½È´Ù.
            case G2C_PROTOCOL.G2C_CARINFO_LIST:
            {
                // Each car packet is added to the car list; the end marker needs no action.
                if (PacketOrder == EPacketOrder.EPACKET_FAIL)
                {
                    break;
                }
                else if (PacketOrder == EPacketOrder.EPACKET_END)
                {
                }
                else
                {
                    GS_ST.EfCarInfo oCarInfo = new GS_ST.EfCarInfo();

                    oCarInfo = (GS_ST.EfCarInfo)NetMng.GetByteToStruct(oCarInfo, bData);

                    // ¸®½ºÆ® ½ø¿¡ ¸¸·á·Î¼­ ½ÅÀ¯ÇºÀ» ³Ö¾î¼­ NetxCarÀÇ Ã¹¹øÂ° idx°ªÀÌ ¾Æ´Ñ °æ¿ì¹Ù·Î µÚ·Î ÀÕ´Â´Ù.
                    DataMng.GetMyHavingCarList().AddCar(oCarInfo);
                }
                break;
            }

            case G2C_PROTOCOL.G2C_DELITEMSINFO:
            {
                if (PacketOrder == EPacketOrder.EPACKET_FAIL)
                {
                    break;
                }
                else if (PacketOrder == EPacketOrder.EPACKET_END)
                {
                }
                else
                {
                    // Empty payloads are skipped; each entry is keyed by its iIndex.
                    if (bData.Length > 0)
                    {
                        GS_ST.GC_DelItemInfo ReadData = new GS_ST.GC_DelItemInfo();
                        ReadData = (GS_ST.GC_DelItemInfo)NetMng.GetByteToStruct(ReadData, bData);

                        DataMng.GetDeleteUsertem().Add((uint)ReadData.iIndex, ReadData);
                    }
                }
                break;
            }

            case G2C_PROTOCOL.G2C_RENTENDITEM_LIST:
            {
                if (PacketOrder == EPacketOrder.EPACKET_FAIL)
                {
                    break;
                }
                else if (PacketOrder == EPacketOrder.EPACKET_END)
                {
                }
                else
                {
                    if (bData.Length > 0)
                    {
                        // The first four payload bytes are read as a uint key, and that item is
                        // removed from the owned item list.
                        uint Index = BitConverter.ToUInt32(bData, 0);
                        DataMng.GetMyHavingItemList().Del(Index);
                    }
                }
                break;
            }



            case G2C_PROTOCOL.G2C_LOGIN:
            {
                GS_ST.GC_Login Packet = new GS_ST.GC_Login();
                Packet = (GS_ST.GC_Login)NetMng.GetByteToStruct(Packet, bData);
                // On success, the friend UID list is requested with UID 0 and the block list is
                // requested too. On failure, the _G2C_LOGIN_ name of the code is shown.
                if (Packet.btRet == 1)
                {
                    GS_ST.CG_FriendUidList Packet1 = new GS_ST.CG_FriendUidList();
                    Packet1.uiUID = 0;
                    NetMng.Send((byte)C2G_PROTOCOL.C2G_FRIENDUIDLIST, Packet1);

                    NetMng.Send((byte)G2C_PROTOCOL.G2C_FRIENDBLOCKLIST);
                }
                else
                {
                    _G2C_LOGIN_ e_G2C_LOGIN_ = (_G2C_LOGIN_)Packet.btRet;

                    ClientMain.ShowMessage(e_G2C_LOGIN_.ToString());
                }
                break;
            }

            case G2C_PROTOCOL.G2C_FRIENDUIDLIST:
            {
                GS_ST.GC_FriendUidList Packet = new GS_ST.GC_FriendUidList();
                Packet = (GS_ST.GC_FriendUidList)NetMng.GetByteToStruct(Packet, bData);

                ClientMain.GetMsgMng().SetFUIDList(Packet);
                break;
            }

            case G2C_PROTOCOL.G2C_FRIENDINFOLIST:
            {
                GS_ST.GC_FriendInfoList Packet = new GS_ST.GC_FriendInfoList();
                Packet = (GS_ST.GC_FriendInfoList)NetMng.GetByteToStruct(Packet, bData);

                ClientMain.GetMsgMng().SetFINFOList(Packet);
                break;
            }

            case G2C_PROTOCOL.G2C_FRIENDBLOCKLIST:
            {
                GS_ST.GC_FriendBlockList Packet = new GS_ST.GC_FriendBlockList();
                Packet = (GS_ST.GC_FriendBlockList)NetMng.GetByteToStruct(Packet, bData);
                ClientMain.GetMsgMng().SetFBlockList(Packet);
                break;
            }

            case G2C_PROTOCOL.G2C_FRIEND_LOGINSTATE:
            {
                GS_ST.GC_FriendLoginState Packet = new GS_ST.GC_FriendLoginState();
                Packet = (GS_ST.GC_FriendLoginState)NetMng.GetByteToStruct(Packet, bData);

                ClientMain.GetMsgMng().SetFLoginState(Packet);

                // This reply ends the login; clearing NetMng.m_bConnecting here is what lets
                // IsLoginSuccess return true.
                m_bSuccessLogin = true;
                m_bShowLogin = false;
                NetMng.m_bConnecting = false;

                //¡Ù½Ç½ÇÇÔ
                DataMng.m_GameRecord.ReadGameRecord();
                //¡Ù½Ç½ÇÇÔ
                (ClientMain.GetScene(ESceneID.EScene_Wait) as SceneWait).GetRoomMng().AskForRoomList(_Channel_.CHANNEL_EF5, 0);  // ±âº» Ã¤³Î ¿Ï·áÈÄ ¹æ¸®½ºÆ® ÆÐÅ¶À» ºÒ·¯ÁØ´Ù.

                // From the NewUser scene the player is sent home. If already at home, the selected
                // car is placed and achievements are initialized.
                if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_NewUser)
                {
                    MoveSceneMng.MoveScene(ESceneID.EScene_Home);
                }
                else if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Home)
                {
                    uint uiCarID = DataMng.m_UserInfo.uiCarID;

                    m_pHomeStarterPointer.LocateCar(uiCarID);
                    DataMng.GetAchiveMng().InitAchiveMng();

                }
                // The success message appears only for a real server session.
                // FirstGameServerConnectComplete then switches to local mode, and the user data is
                // saved.
                if (!ClientMain.LOCALSERVER)
                {
                    ClientMain.ShowMessage("GAME_FIRST_EXECUTE_LOAD_SUCCESS");
                }
                FirstGameServerConnectComplete();
                EFLocalServer.m_LocalDataMng.SaveUserData();

                // ÆÑÅ°Áö Æ®·¢À» ¹ÞÀ¸¸é add
                foreach (byte PackageNum in DataMng.m_UserInfo.OwnPackageItem)
                {
	                // Zero entries in OwnPackageItem are skipped. Each other package number is
	                // added as a track to both the quick race and the time attack scenes.
	                if (PackageNum != 0)
	                {
                    	(ClientMain.GetScene(ESceneID.EScene_QuickRace) as SceneQuickRace).AddPackageTrack(PackageNum);
                    	(ClientMain.GetScene(ESceneID.EScene_TimeAttack) as SceneTimeAttack).AddPackageTrack(PackageNum);
                	}
                }
                break;
            }

            case G2C_PROTOCOL.G2C_CAREER_INFO:
            {
                GS_ST.GC_CareerInfo ReadData = (GS_ST.GC_CareerInfo)NetMng.GetByteToStruct(new GS_ST.GC_CareerInfo(), bData);
                DataMng.GetCareerMng().SetCareerMedalInfo(ReadData);
                break;
            }
            case G2C_PROTOCOL.G2C_TICKER:
                {
                    break;
                }

            default:
            {
                return false;
            }
        }

        NetMng.DebugMsg("Processed PacketType : " + eType.ToString() + " " + PacketOrder.ToString());
        return true;
    }

    public void AddUser(GS_ST.EfUserCommonInfo UserInfo)
    {
        m_LobbyUserList.Add(UserInfo.uiUID, UserInfo);
    }

    public void DeleteUser(uint UID)
    {
        m_LobbyUserList.Del(UID);
    }

    public object GetUserList(uint iCharIndex)
    {
        // Returns null when the list is empty; otherwise returns the entry at that order position.
        if (m_LobbyUserList.GetCount() > 0)
        {
            return m_LobbyUserList.GetDataByOrderIndex(iCharIndex);
        }
        else
        {
            return null;
        }
    }

    public void SetLogOut()
    {
        m_bSuccessLogin = false;
        m_bNewUser = false;
        m_bShowLogin = false;
    }

    public Boolean IsLoginSuccess()
    {
        // Needs both the success flag and a finished connection. On bools, & evaluates both
        // operands and gives the same result as &&.
        return m_bSuccessLogin & !NetMng.m_bConnecting;
    }

    public Boolean IsLoginProcessing()
    {
        return m_bShowLogin;
    }

    public Boolean IsNewUser()
    {
        return m_bNewUser;
    }

    public void AskForLogin(uint iCharIndex)
    {
        // Does nothing when no user exists at that position.
        GS_ST.EfUserCommonInfo oUserInfo = GetUserList(iCharIndex) as GS_ST.EfUserCommonInfo;
        if (oUserInfo == null)
        {
            return;
        }

        // ·Î±×ÀÎ ÆÐÅ¶À» º¸³½´Ù.
        GS_ST.CG_Login Login = new GS_ST.CG_Login();
        // Only the UID is sent in the login request.
        Login.uiUID = oUserInfo.uiUID;
        NetMng.Send((byte)C2G_PROTOCOL.C2G_LOGIN, Login);
    }

    // °î¾à¼ö¸¦ ³»¸²
    public void AskForCreateNickName(string strNickName)
    {
        GS_ST.CG_NicknameCreate AskForCreateNickName = new GS_ST.CG_NicknameCreate(strNickName);
        NetMng.Send((byte)C2G_PROTOCOL.C2G_NICKNAME_CREATE, AskForCreateNickName);
    }

    public void AskForDeleteNickName(uint DelUID)
    {
        GS_ST.CG_NicknameDelete AskForDeleteNickName = new GS_ST.CG_NicknameDelete();
        AskForDeleteNickName.uiDeleteUID = DelUID;
        NetMng.Send((byte)C2G_PROTOCOL.C2G_NICKNAME_DELETE, AskForDeleteNickName);
    }

    // ·Î±×ÀÎ ÇÁ·Î¼¼½º
    private void LoginProcess()
    {
        // The defaults below are overwritten by row 0 of the ID_PassWd.xml table; int.Parse throws
        // if the PORT value is not a number.
        string strId = string.Empty;
        string strPassWd = string.Empty;
        string strIp = "203.0.113.10";
        string strPort = "11002";



        UnityTable m_AppInfo = new UnityTable();
        m_AppInfo.ReadFile("./Assets/ID_PassWd.xml");

        strId = m_AppInfo.GetColumnValue(0, "ID");
        strPassWd = m_AppInfo.GetColumnValue(0, "PassWd");
        strIp = m_AppInfo.GetColumnValue(0, "IP");
        strPort = m_AppInfo.GetColumnValue(0, "PORT");

        // On connect, the ID/password login is requested. Otherwise the failure message is shown
        // and the local-server login path is taken.
        if (NetMng.ConnectLobbyServer(strIp, int.Parse(strPort)))
        {
            NetMng.AskForLoginServerConnect(strId, strPassWd);

        }
        else
        {
            ClientMain.DebugMsg("LoginProcess() Lobby Server ConnectFail");
            ClientMain.ShowMessage("GAME_FIRST_EXECUTE_CONNECT_FAIL");
            LocalServerLogin();
        }
    }

    /// <summary>
    /// This method and GameCenterLoginAndLocalServer have identical bodies; the server/local choice
    /// is made through ClientMain.LOCALSERVER before either is called.
    /// </summary>
    private void GameCenterLoginAndGameServer()
    {
        if (!IsLoginSuccess())
        {
            InputLoginProcess();
        }
    }

    private void GameCenterLoginAndLocalServer()
    {
        if (!IsLoginSuccess())
        {
            InputLoginProcess();
        }
    }

    private void InputLoginProcess()
    {
        string strIp = "203.0.113.10";
        string strPort = "11002";

        // m_ID is assigned a fixed value here, before the login request that sends it.
        m_ID = "G:1000000001";

        // A failed connect falls back to LocalServerLogin, which sets LOCALSERVER and calls this
        // method again.
        if (NetMng.ConnectLobbyServer(strIp, int.Parse(strPort)))
        {
            NetMng.AskForIPhoneLoginServerConnect(m_ID, "PLAYER");
        }
        else
        {
            ClientMain.DebugMsg("InputLoginProcess() Lobby Server ConnectFail");
            ClientMain.ShowMessage("GAME_FIRST_EXECUTE_CONNECT_FAIL");
            LocalServerLogin();
        }
    }

    // ÀÓ½Ã·Î·Î±×ÀÎ ÆäÀÌÁö
    private void WindowLoginProcess()
    {
        GUI.Label(new Rect(0, 250, 80, 20), "ID : ");

        // Redrawn on every OnGUI call; the field accepts at most 16 characters.
        m_ID = GUI.TextField(new Rect(80, 250, 100, 20), m_ID, 16);

        if (GUI.Button(new Rect(180, 270, 80, 20), "Login"))
        {
            InputLoginProcess();
        }

        if (GUI.Button(new Rect(260, 270, 80, 20), "Cancel"))
        {
            // Cancel hides the window by clearing m_bShowLogin.
            m_bShowLogin = false;
        }
    }



    private void ServerDataLoad_YES()
    {
        GameCenterLoginAndGameServer();
    }

    private void ServerDataLoad_NO()
    {
        // Declining records that the first connect has been handled, saves the options and forces
        // local-server mode before logging in.
        DataMng.m_GameOption.m_OptionData.NetWorkFirstConnect = true;
        DataMng.m_GameOption.WriteOption();

        ClientMain.LOCALSERVER = true;

        GameCenterLoginAndLocalServer();
    }

    private void FirstGameServerConnectComplete()
    {
        // Runs only for a real server session. It marks the first connect as done, saves the
        // options, sets LOCALSERVER and drops the network connection.
        if (!ClientMain.LOCALSERVER)
        {
            DataMng.m_GameOption.m_OptionData.NetWorkFirstConnect = true;
            DataMng.m_GameOption.WriteOption();

            ClientMain.LOCALSERVER = true;

            NetMng.DisConnectNetOnlyConnect();
        }
    }

    public void LocalServerLogin()
    {
        // LOCALSERVER is set before InputLoginProcess so the rest of the login runs in local mode.
        ClientMain.LOCALSERVER = true;
        // Å×½ºÆ®¿ëÀ¸·Î ºÙ¿©³ð
        InputLoginProcess();
    }
}
