// Lobby (login) server and game server sockets.
// ClientMain.LOCALSERVER : no socket is opened, every packet goes to the local server (EFLocalServer)
// and its answers come back through NetMng.PushPacket.
public class NetSocket
{
	NetObject m_LobbyServer = new NetObject( ENetObjectType.ENET_OBJ_LOBBY );
	NetObject m_GameServer = new NetObject( ENetObjectType.ENET_OBJ_GAMESERVER );

	/// <summary>
	/// This is the server that ENET_OBJ_CURRENT and IsConnected refer to, and each Connect call
	/// sets it.
	/// </summary>
	ENetObjectType m_eCurServer = ENetObjectType.ENET_OBJ_LOBBY;
	bool m_bConnected = false;
	/// <summary>
	/// The port is kept from the lobby connect because ConnectGameServer reuses it, so
	/// ConnectLobbyServer must run first.
	/// </summary>
	int m_nPort = 0;

	//Connect...
	public bool ConnectLobbyServer(string strIP, int nPort)
	{
		m_eCurServer = ENetObjectType.ENET_OBJ_LOBBY;
		m_nPort = nPort;

		// In local mode no socket is opened and the connection counts as made.
		m_bConnected = ClientMain.LOCALSERVER || m_LobbyServer.Connect(strIP, nPort);
		return m_bConnected;
	}

	//Note. The game server listens on the lobby's port, at the address the lobby gave (NetMng.m_CurConnectedGameServer)
	public bool ConnectGameServer(int iServerIndex)
	{
		m_eCurServer = ENetObjectType.ENET_OBJ_GAMESERVER;
		NetMng.m_CurConnectedServerIndex = iServerIndex;

		if (ClientMain.LOCALSERVER == false)
		{
			m_bConnected = m_GameServer.Connect(NetMng.GetByteToString(NetMng.m_CurConnectedGameServer.cServerPublicIP), m_nPort);
			return m_bConnected;
		}

		//The local server sends no key : connect as on G2C_CRYPTOGRAPHICKEY (SceneHome)
		m_bConnected = true;
		GS_ST.CG_Connect Packet = new GS_ST.CG_Connect();
		Packet.iVersion = ClientMain.GAME_VERSION;
		// SendData always pushes the packet to EFLocalServer as well, which is how the local
		// server receives this connect.
		SendData(ENetObjectType.ENET_OBJ_GAMESERVER, (byte)C2G_PROTOCOL.C2G_CONNECT, Packet);
		return true;
	}

	//Key : the key elements picked by the bits of the formula, xor'ed
	public byte CryptographicKey(byte btNumericalFormula, byte[] btKeyElement)
	{
		byte btKey = 0;
		// Bit i of the formula selects element i. For example, formula 5 (bits 0 and 2) over
		// {0x11, 0x22, 0x33, 0x44} gives 0x11 ^ 0x33 = 0x22. A formula of 0 gives key 0, and bits
		// at or past the array length are ignored.
		for (int i = 0; i < btKeyElement.Length; i++)
		{
			if ((btNumericalFormula & (1 << i)) != 0)
				btKey ^= btKeyElement[i];
		}
		return btKey;
	}

	public ENetObjectType GetCurConnectedSever()
	{
		return m_eCurServer;
	}

	public bool IsConnected()
	{
		// In local mode only the flag counts; otherwise the current server's socket must also
		// report connected.
		return m_bConnected && (ClientMain.LOCALSERVER || GetNetObject(m_eCurServer).IsConnected());
	}

	public void Disconnect()
	{
		DisconnectOnlyConnect();
		m_bConnected = false;
	}

	//Close the sockets only : the connect state stays (the local server takes over)
	public void DisconnectOnlyConnect()
	{
		CloseLobbyServer();
		CloseGameServer();
	}

	public void CloseLobbyServer()
	{
		m_LobbyServer.Close();
	}

	public void CloseGameServer()
	{
		m_GameServer.Close();
	}

	NetObject GetNetObject(ENetObjectType eServerType)
	{
		if (eServerType == ENetObjectType.ENET_OBJ_CURRENT)
			eServerType = m_eCurServer;

		// After ENET_OBJ_CURRENT is resolved, any type other than the lobby selects the game
		// server.
		return (eServerType == ENetObjectType.ENET_OBJ_LOBBY) ? m_LobbyServer : m_GameServer;
	}

	//Login
	public void AskForLoginServerConnect(string strID, string strPassWd)
	{
		LS_ST.CL_Login Packet = new LS_ST.CL_Login();
		// The new array's initial length is passed as the size so that the field keeps its packet
		// length.
		Packet.sID = NetMng.GetStringToByte(strID, Packet.sID.Length);
		Packet.sPassWd = NetMng.GetStringToByte(strPassWd, Packet.sPassWd.Length);
		SendData(ENetObjectType.ENET_OBJ_LOBBY, (byte)C2L_PROTOCOL.C2L_LOGIN, Packet);
	}

	public void AskForWebLoginServerConnect(string strWebID, string strSession)
	{
		LS_ST.CL_WebLogin Packet = new LS_ST.CL_WebLogin();
		Packet.sWebID = NetMng.GetStringToByte(strWebID, Packet.sWebID.Length);
		Packet.sSession = NetMng.GetStringToByte(strSession, Packet.sSession.Length);
		SendData(ENetObjectType.ENET_OBJ_LOBBY, (byte)C2L_PROTOCOL.C2L_WEBLOGIN, Packet);
	}

	public void AskForIPhoneLoginServerConnect(string strSerial, string strNickName)
	{
		LS_ST.CL_IPhoneLogin Packet = new LS_ST.CL_IPhoneLogin();
		Packet.btSerialNumber = NetMng.GetStringToByte(strSerial, Packet.btSerialNumber.Length);
		SendData(ENetObjectType.ENET_OBJ_LOBBY, (byte)C2L_PROTOCOL.C2L_IPHONE_LOGIN, Packet);
	}

	//Send
	public void SendData(ENetObjectType eServerType, byte byProtocolType)
	{
		SendData(eServerType, byProtocolType, (object)null);
	}

	public void SendData(ENetObjectType eServerType, byte byProtocolType, object obj)
	{
		// Every packet is handed to the local server first, whether or not it also goes out over a
		// socket. IsSendAvailable alone decides the socket send.
		EFLocalServer.PushPacket(byProtocolType, obj, EPacketOrder.EPACKET_NORMAL);

		if (NetMng.IsSendAvailable(byProtocolType))
		{
			// With no body the packet is the header alone, under the default pattern.
			if (obj == null)
				Send(eServerType, byProtocolType, ENetPattern.ENET_PTRN_DEFAULT, 0, new byte[0]);
			else
				Send(eServerType, byProtocolType, ENetPattern.ENET_PTRN_STRUCT, 0, IPhoneMarshal.StructToByte(obj));
		}
	}

	public void SendData(ENetObjectType eServerType, byte byProtocolType, object[] objs)
	{
		// The local server sees the batch framed by FIRST and END markers around one push per
		// object.
		EFLocalServer.PushPacket(byProtocolType, null, EPacketOrder.EPACKET_FIRST);
		foreach (object obj in objs)
			EFLocalServer.PushPacket(byProtocolType, obj, EPacketOrder.EPACKET_NORMAL);
		EFLocalServer.PushPacket(byProtocolType, null, EPacketOrder.EPACKET_END);

		if (NetMng.IsSendAvailable(byProtocolType))
		{
			System.IO.MemoryStream Data = new System.IO.MemoryStream();
			foreach (object obj in objs)
			{
				byte[] bEach = IPhoneMarshal.StructToByte(obj);
				Data.Write(bEach, 0, bEach.Length);
			}
			// The objects are concatenated and their count goes in the header, so the receiver
			// splits the body into equal parts.
			Send(eServerType, byProtocolType, ENetPattern.ENET_PTRN_MULTI_STRUCT, objs.Length, Data.ToArray());
		}
	}

	//Chat : UID, size, message (as NetMng.GetByteToChatMsg reads it)
	public void SendChatData(ENetObjectType eServerType, string strChat)
	{
		GS_ST.GC_ChatMsg ChatMsg = new GS_ST.GC_ChatMsg(strChat);
		ChatMsg.uiUID = DataMng.m_UserInfo.uiUID;

		// Only the first 5 + btSize bytes of the serialized struct are kept. Passed on as a byte
		// array, they are written byte for byte by StructToByte.
		byte[] bData = new byte[5 + ChatMsg.btSize];
		NetObject.memcpy(ref bData, IPhoneMarshal.StructToByte(ChatMsg), bData.Length);
		SendData(eServerType, (byte)C2G_PROTOCOL.C2G_CHATMSG, (object)bData);
	}

	void Send(ENetObjectType eServerType, byte byProtocolType, ENetPattern ePattern, int iCount, byte[] bData)
	{
		NetStruct.PACKET_HEADER PacketHeader = new NetStruct.PACKET_HEADER();
		// The size counts the header plus the body, and byCode carries the key derived from the
		// lobby's server info.
		PacketHeader.siSize = (short)(NetObject.g_iHeaderSize + bData.Length);
		PacketHeader.byCode = NetMng.m_CryptographicKey;
		PacketHeader.btType = byProtocolType;
		PacketHeader.btPattern = (byte)ePattern;
		PacketHeader.btVariable = (byte)iCount;

		GetNetObject(eServerType).Send(IPhoneMarshal.StructToByte(PacketHeader), bData);
	}

	//Receive
	public void ProcessPacket(NetStruct.PACKET_DATA PacketData)
	{
		if (PacketData.eNetObjectType == ENetObjectType.ENET_OBJ_LOBBY)
		{
			LobbyProcess(PacketData);
			return;
		}

		// Only multi-struct packets are split; anything else is passed on whole.
		if (PacketData.stPacketHeader.btPattern != (byte)ENetPattern.ENET_PTRN_MULTI_STRUCT)
		{
			ClientMain.ReceiveProcess(PacketData.btType, PacketData.refData, EPacketOrder.EPACKET_NORMAL);
			return;
		}

		int iCount = PacketData.stPacketHeader.btVariable;

		ClientMain.ReceiveProcess(PacketData.btType, null, EPacketOrder.EPACKET_START);
		for (int i = 0; i < iCount; i++)
		{
			// Each part is an equal share of the body: 30 bytes with count 3 gives 10-byte parts
			// at offsets 0, 10 and 20. A count of 0 runs no loop, so only START and END are
			// delivered.
			byte[] bEach = new byte[PacketData.refData.Length / iCount];
			NetObject.memcpy(ref bEach, PacketData.refData, i * bEach.Length, bEach.Length);
			ClientMain.ReceiveProcess(PacketData.btType, bEach, EPacketOrder.EPACKET_NORMAL);
		}
		ClientMain.ReceiveProcess(PacketData.btType, null, EPacketOrder.EPACKET_END);
	}

	//Login server answers : logged in -> ask the game servers -> connect the first
	void LobbyProcess(NetStruct.PACKET_DATA PacketData)
	{
		switch ((L2C_PROTOCOL)PacketData.btType)
		{
			case L2C_PROTOCOL.L2C_LOGIN:
			{
				LS_ST.LC_Login Login = (LS_ST.LC_Login)NetMng.GetByteToStruct(new LS_ST.LC_Login(), PacketData.refData);
				// Any state other than success stops the login flow here, and no server info is
				// requested.
				if (Login.btLoginState == (byte)STC_RET.RET_SUCCESS)
				{
					NetMng.m_MainUID = Login.uiMainUID;
					SendData(ENetObjectType.ENET_OBJ_LOBBY, (byte)C2L_PROTOCOL.C2L_SERVER_INFO);
				}
			} break;

			case L2C_PROTOCOL.L2C_SERVER_INFO:
			{
				//the first of the list
				LS_ST.LC_GameServerInfo Server = (LS_ST.LC_GameServerInfo)NetMng.GetByteToStruct(new LS_ST.LC_GameServerInfo(), PacketData.refData);
				// The server is stored before connecting because ConnectGameServer reads its
				// address. The key is set before any game packet is sent because Send puts it in
				// every header.
				NetMng.m_CurConnectedGameServer = Server;
				NetMng.m_CryptographicKey = CryptographicKey(Server.btNumericalFormula, Server.btKeyElement);
				ConnectGameServer(0);
			} break;
		}
	}
}
