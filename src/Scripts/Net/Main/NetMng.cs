/*
 * Holds the client's network state in static fields and forwards connect, login, send and close
 * requests to a single NetSocket. Packets arrive from the receive threads through PushPacket,
 * which puts type-0 packets in a priority queue and all others in a normal queue. Once per update,
 * UpdateProcess drains both queues into NetSocket.ProcessPacket, and it also notices when the
 * connection drops. The class also converts strings and chat payloads to and from fixed-size byte
 * arrays using a cached encoding.
 */
using System.Collections;
using System.Text;

public class  NetMng
{

	public struct LastPacket
	{
		public byte Protocol;
		public ENetObjectType eServerType;
		public object PacketData;
		public string ChatString;
	};
	public enum LoginType {
		 LoginType_Normal				
		,LoginType_Web				
		,LoginType_IPhone
	};
	

	/// <summary>
	/// Each Ask…LoginServerConnect method overwrites this just before forwarding its request, so it
	/// names whichever login path was tried last.
	/// </summary>
	public static LoginType m_LoginType = LoginType.LoginType_Normal;
	public static uint m_MainUID = 0;
	public static string m_UserID = string.Empty;
	public static string m_strPassWd = string.Empty;
	public static string m_WebID = string.Empty;
	public static string m_Session = string.Empty;

	public static string m_Serial = string.Empty;
	public static string m_GameCenterNickName = string.Empty;

	public static byte m_CryptographicKey = 0x00;
	
	public static int m_CurConnectedServerIndex = 0;
	public static LS_ST.LC_GameServerInfo m_CurConnectedGameServer;

	public static bool m_bConnecting = false;


    

	/// <summary>
	/// PushPacket fills these queues from each NetObject's receive thread, and ProcessPacket
	/// empties them on the thread that calls UpdateProcess.
	/// </summary>
	static Queue m_PacketQueue = new Queue();
	static Queue m_PrePacketQueue = new Queue();

	static NetSocket m_NetSocket = new NetSocket();

	/// <summary>
	/// Only the normal queue is cleared, so any priority packets still waiting are kept.
	/// </summary>
	public void Awake()
	{
		ClearQueue();
	}


	static Encoding m_Encoder = null;

	static bool m_bPause = false;
	/// <summary>
	/// Holds the connection state seen at the last ProcessPacket, so a drop is reported once on the
	/// connected-to-disconnected change and not on every update.
	/// </summary>
	static bool m_bPrevConnStatus = false;

	public static void Init()
	{}
	

	//Note. Init PacketQeise...
	public static void ClearQueue()
	{
		m_PacketQueue.Clear();
	}

	public static void Pause()
	{
		m_bPause = true;
	}

	public static void UnPause()
	{
		m_bPause = false;
	}

	public static bool ConnectLobbyServer(string strIP, int nPort)
	{
		return m_NetSocket.ConnectLobbyServer(strIP, nPort);
	}

	public static bool ConnectGameServer(int iServerIndex)
	{
		return m_NetSocket.ConnectGameServer( iServerIndex );
	}

	public static byte CalcCryptoKey(byte btNumericalFormula, byte[] btKeyElement)
	{
		 return m_NetSocket.CryptographicKey(btNumericalFormula, btKeyElement);
	}

	public static ENetObjectType GetCurConnectedSever()
	{
		return m_NetSocket.GetCurConnectedSever();
	}

	public static void DisConnectNet()
	{
		m_NetSocket.Disconnect();
	}

	public static void DisConnectNetOnlyConnect()
	{
		m_NetSocket.DisconnectOnlyConnect();
	}

	public static void CloseLobbyServer()
	{
		m_NetSocket.CloseLobbyServer();
	}

	public static void CloseGameServer()
	{
		m_NetSocket.CloseGameServer();
	}

	// Call Process
	//Note. Update.
	public static void UpdateProcess()
	{
		ProcessPacket();
	}
	
	// Change Byte[] To Struct
	//Note. Change Data to Structure...
	public static object GetByteToStruct(object Obj, byte[] data)
	{
		return IPhoneMarshal.ByteToStruct( Obj, data );
	}
	
	// Change Struct To Byte
	//Note. Change Structure to Data...
	public static byte[] GetStructToByte(object Obj)
	{
		return NetObject.Change_StructToByte(Obj);
	}

	//Add. Check Connect State
	public static bool IsConnected()
	{
		return m_NetSocket.IsConnected();
	}

	public static LoginType GetLoginType()
	{
		return m_LoginType;
	}

	/// <summary>
	/// Stores the credentials and marks a connection attempt as under way before NetSocket starts
	/// the login, so the stored values are already set by the time any reply is processed.
	/// </summary>
	public static void AskForLoginServerConnect( string strID, string strPassWd )
	{
		m_UserID = strID;
		m_strPassWd = strPassWd;

		m_bConnecting = true;
		m_LoginType = LoginType.LoginType_Normal;
		m_NetSocket.AskForLoginServerConnect(strID, strPassWd);
	}

	public static void AskForWebLoginServerConnect( string WebID, string Session )
	{
		m_WebID = WebID;
		m_Session = Session;

		m_bConnecting = true;
		m_LoginType = LoginType.LoginType_Web;
		m_NetSocket.AskForWebLoginServerConnect(WebID, Session);
	}

	public static void AskForIPhoneLoginServerConnect( string Serial, string NickName )
	{
		m_Serial = Serial;
		m_GameCenterNickName = NickName;

		m_bConnecting = true;
		m_LoginType = LoginType.LoginType_IPhone;
		m_NetSocket.AskForIPhoneLoginServerConnect(Serial, NickName);
	}

	//SendSetting 
	public static void Send(byte byProtocolType)
	{
		// These overloads without a server type target ENET_OBJ_CURRENT, which leaves NetSocket to
		// pick the server currently in use.
		m_NetSocket.SendData( ENetObjectType.ENET_OBJ_CURRENT, byProtocolType );
	}

	public static void Send(byte byProtocolType, object obj)
	{
		m_NetSocket.SendData( ENetObjectType.ENET_OBJ_CURRENT, byProtocolType, obj );
	}

	public static void Send(byte byProtocolType, object[] objs)
	{
		m_NetSocket.SendData( ENetObjectType.ENET_OBJ_CURRENT, byProtocolType, objs );
	}

	public static void Send(ENetObjectType eServerType, byte byProtocolType)
	{
		m_NetSocket.SendData(eServerType, byProtocolType);
	}

	public static void Send(ENetObjectType eServerType, byte byProtocolType, object obj)
	{
		m_NetSocket.SendData(eServerType, byProtocolType, obj);
	}

	public static void SendChat(string strChatString)
	{
		m_NetSocket.SendChatData( ENetObjectType.ENET_OBJ_CURRENT, strChatString );
	}

	//Message Debuging
	public static void DebugMsg(object strMsg)
	{
	}

	public static void ErrorMsg(object strMsg)
	{
	}

	public static void WarningMsg(object strMsg)
	{
	}

	//Check Priority Packet
	static bool IsPriorityPacket(int btProtocolType)
	{
		// Only protocol type 0 counts as priority; every other type goes through the normal,
		// pausable queue.
		switch(btProtocolType)
		{
			//Check Packet
			case 0:
			{
				return true;
			}

			default:
			break;
		}

		return false;
	}

	//Push Packet to Queue which is saved CurServerPacket...
	public static int PushPacket(NetStruct.PACKET_DATA PacketData)
	{
		// Priority packets go to their own queue, so ProcessPacket can run them even while the
		// normal queue is paused.
		if( IsPriorityPacket(PacketData.btType) == true )
		{
			m_PrePacketQueue.Enqueue( PacketData );
		}
		else
		{
			m_PacketQueue.Enqueue( PacketData );
		}

		// The count covers only the normal queue, so a priority push returns the normal backlog
		// unchanged.
		return m_PacketQueue.Count;
	}

	//Check Message Encoding
	public static Encoding GetEncoder()
	{
		try 
		{
			// Encoding.Default is fetched once and cached, so all later conversions use the same
			// encoding.
			if( m_Encoder == null )
			{
				m_Encoder = Encoding.Default;
			}
		}
		catch (System.Exception e) 
		{
			DebugMsg(e.ToString());
			return Encoding.Default;
		}
		
		return m_Encoder;
	}

	public static byte[] GetStringToByte(string str, int DestLength)
	{
		byte[] strByte;

		Encoding encoding = GetEncoder();
		strByte = encoding.GetBytes(str); 

		// A string that does not fit gives null rather than being cut short. One that fits is
		// zero-padded by SetMemory, so a 3-byte encoding with DestLength 8 ends up as 3 bytes
		// followed by 5 zero bytes.
		if( strByte.Length > DestLength )
		{
			DebugMsg(strByte.Length);
			DebugMsg(str);
			DebugMsg("\nString Length longer than DestLength... Plz Set DestLength longer than String Length\n");
			return null;
		}	

		byte[] strDestByte = NetObject.SetMemory(strByte, DestLength);
		return strDestByte;
	}

	public static string GetByteToString(byte[] btStr)
	{
		Encoding encoding = GetEncoder();
		// Trailing zero bytes from a fixed-length field are removed, which reverses the padding
		// that GetStringToByte adds.
		return encoding.GetString(btStr).TrimEnd('\0');
	}

	public static GS_ST.GC_ChatMsg GetByteToChatMsg( byte[] data )
	{
		GS_ST.GC_ChatMsg ChatMsg = new GS_ST.GC_ChatMsg(string.Empty);

		// Bytes 0–3 hold the UID in little-endian order, so 01 00 00 00 gives UID 1, byte 4 holds
		// the message size, and the message text starts at byte 5.
		ChatMsg.uiUID = (uint)data[3] << 24 | (uint)data[2] << 16 | (uint)data[1] << 8 | (uint)data[0];
		ChatMsg.btSize = data[4];
		
		// Everything from byte 5 to the end of data is copied into btMsg, starting at index 0.
		for( int i = 5, j = 0; i < data.Length; i++, j++ )
		{
			ChatMsg.btMsg[j] = data[i];
		}

		return ChatMsg;
	}

	public static string GetByteToChatString( byte[] data )
	{
		// The buffer is sized from the length byte plus one. The copy below still runs to the end
		// of data.
		byte[] btMsg = new byte[data[4]+1];

		for( int i = 5, j = 0; i < data.Length; i++, j++ )
		{
			btMsg[j] = data[i];
		}

		return GetByteToString(btMsg);
	}


	//Process Packet
	static void ProcessPacket()
	{
		// The connected flag is compared with the one saved last time. Only a change from
		// connected to disconnected calls ClientMain.DisconnectNetWork, and after any change the
		// new state is saved.
		if( m_bPrevConnStatus != m_NetSocket.IsConnected() )
		{
			if( m_bPrevConnStatus == true )
			{
				NetMng.DebugMsg("DisConnect NetWrok.....!!!!!!!!!!!");
				ClientMain.DisconnectNetWork();
			}
			
			m_bPrevConnStatus = m_NetSocket.IsConnected();
		}

		// Priority packets are all handled before the normal ones and ignore m_bPause.
		while( m_PrePacketQueue.Count > 0 )
		{
			NetStruct.PACKET_DATA PacketData = (NetStruct.PACKET_DATA)(m_PrePacketQueue.Dequeue());

			m_NetSocket.ProcessPacket( PacketData );
		}

		// While paused, normal packets stay queued in arrival order and are handled after UnPause.
		while( m_bPause == false &&  m_PacketQueue.Count > 0 )
		{
			NetStruct.PACKET_DATA PacketData = (NetStruct.PACKET_DATA)(m_PacketQueue.Dequeue());

			m_NetSocket.ProcessPacket( PacketData );
		}
	}

	public static bool IsSendAvailable(byte byProtocolType)
	{
		//Local Setting Send ignore...
		if (ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE)
		{
			// Quick-race mode and a local server both block sending, whatever the protocol type,
			// so byProtocolType is never looked at.
			return false;
		}
		
		//Local Setting Send ignore...
		if(ClientMain.LOCALSERVER == true)
		{
			return false;
		}
		
		return true;
	}
}
