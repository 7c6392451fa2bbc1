/*
 * Wraps Unity's legacy networking for the match: it sets the master server and NAT facilitator
 * endpoints, hosts or joins on one fixed port, and gates RPC sending. A static pause flag,
 * together with the connection state, decides whether the RPC overloads send anything; PauseSend
 * and UnPauseSend switch that flag. The NAT state is held in static fields that Start sets and
 * TestConnection updates, and StartServer passes useNAT on to Network.InitializeServer.
 */
using UnityEngine;

public class LocalNetMng : MonoBehaviour
{
    /// <summary>
    /// Shared NAT classification. Start seeds it with a fixed value rather than a test result.
    /// </summary>
    public static ConnectionTesterStatus natCapable = ConnectionTesterStatus.Undetermined;

    private int serverPort = 25002;

    private string testMessage = "Undetermined NAT capabilities. Please wait";

    public string TestMessage { get { return testMessage; } }

    /// <summary>
    /// While this is true, the RPC overloads drop every call.
    /// </summary>
    private static bool m_bPause = false;
    public static	bool     useNAT = false;


    /// <summary>
    /// The object is kept across scene loads, so the configuration and flags persist. NAT is used
    /// only when the machine has no public address.
    /// </summary>
    void Start()
    {
        natCapable = ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted;
        DontDestroyOnLoad(this);

		MasterServer.ipAddress = "203.0.113.10";
		MasterServer.port = 23466;
		Network.natFacilitatorIP = "203.0.113.11";
		Network.natFacilitatorPort = 50005;
		Network.connectionTesterIP = "203.0.113.12";
		Network.connectionTesterPort = 10737;

		useNAT = !Network.HavePublicAddress();
		
		ClientMain.DebugMsg("useNAT : " + useNAT);
	}

    void Update()
    {
    }

    public static int GetTestPing(string IPAdr)
	{
		return -1;
	}

	public static void PauseSend()
    {
        m_bPause = true;
    }
	
	public static void UnPauseSend()
    {
        m_bPause = false;
    }
	
	public static	void 	RPCToAll(bool reliably, string gameobject, string rpcname, params System.Object[] args)
	{
	}
	
	public static	void 	RPCToIDs(bool reliably, string[] playerids, string gameobject, string rpcname, params System.Object[] args)
	{
	}
	
	/// <summary>
	/// Disconnects any existing session first, so hosting always starts fresh. The server accepts 3
	/// connections, which together with the host gives the four slots a match holds. It is
	/// registered with the master server using NickName as the game type and RoomName as the game
	/// name.
	/// </summary>
	public NetworkConnectionError StartServer(string NickName, string RoomName)
	{
		if(Network.isServer || Network.isClient)
		{
			Network.Disconnect();
		}
		
		NetworkConnectionError result = Network.InitializeServer(3, serverPort, useNAT);
		MasterServer.RegisterHost(NickName, RoomName);


		ClientMain.DebugMsg("StartServer !!! --- useNAT : " + useNAT.ToString() + " RoomName : " + RoomName + " NickName : " + NickName);
		
		ClientMain.DebugMsg("InitializeServer Result : " + result.ToString());
		
		return result;
	}
	/// <summary>
	/// Each Connect variant only logs the returned error; callers get no result back.
	/// </summary>
	public void Connect( string[] IPS, int nPort )
	{
		NetworkConnectionError result = Network.Connect( IPS, nPort );
		ClientMain.DebugMsg(result.ToString());
	}

	public void Connect(string ip)
	{
		NetworkConnectionError result = Network.Connect(ip, serverPort);
		ClientMain.DebugMsg(result.ToString());
	}

    public void ConnectGUID(string GuID)
	{
		NetworkConnectionError result = Network.Connect(GuID);
		ClientMain.DebugMsg(result.ToString());
	}

    public void ConnectHostData(HostData pHostData)
	{
		NetworkConnectionError result = Network.Connect(pHostData);
		ClientMain.DebugMsg(result.ToString());
	}

	public	void 	Disconnect()
	{
		Network.Disconnect();
	}
	
	/// <summary>
	/// True only when sending is not paused, a NetworkView is given, and this peer is a client or a
	/// server.
	/// </summary>
	private	static	bool	IsCanRPC(NetworkView pNetWorkView)
	{
		if ( m_bPause || pNetWorkView == null || (!Network.isClient && !Network.isServer) )
			return false;
			
		return true;
	}
	
	/// <summary>
	/// Both overloads silently drop the call when IsCanRPC is false.
	/// </summary>
	public	static	void	RPC( NetworkView pNetWorkView, string rpcname, NetworkPlayer target, params object[] args)
	{
		if( IsCanRPC( pNetWorkView ) )
			pNetWorkView.RPC( rpcname, target, args );
	}
	
	public	static	void	RPC( NetworkView pNetWorkView, string rpcname, RPCMode mode, params object[] args)
	{
		if( IsCanRPC( pNetWorkView ) )
			pNetWorkView.RPC( rpcname, mode, args );
	}
	
	private static bool doneTesting = false; // Temporary variable to indicate when connection tester is finished
	private bool probingPublicIP = false; // Temporary variable to indicate when connection tester is finished with NAT test
	/// <summary>
	/// Deadline for the forced NAT probe, measured in Time.time seconds.
	/// </summary>
	private float timer = 0;
	
	/// <summary>
	/// Polls the connection tester and maps each status to a message and to useNAT. Undetermined
	/// clears doneTesting so polling can continue; Error and PublicIPNoServerStarted change only
	/// the message.
	/// </summary>
	void TestConnection()
	{
		// Start/Poll the connection test, report the results in a label and 
		// react to the results accordingly
		natCapable = Network.TestConnection();
		switch (natCapable)
		{
			case ConnectionTesterStatus.Error:
				testMessage = "Problem determining NAT capabilities";
				break;
			
			case ConnectionTesterStatus.Undetermined:
				testMessage = "Undetermined NAT capabilities. Please wait";
				doneTesting = false;
				break;
			
			case ConnectionTesterStatus.PublicIPIsConnectable:
				testMessage = "Directly connectable public IP address.";
				useNAT = false;
				doneTesting = true;
				break;
			
			// This case is a bit special as we now need to check if we can 
			// circumvent the blocking by using NAT punchthrough
			case ConnectionTesterStatus.PublicIPPortBlocked:
				testMessage = "Non-connectble public IP address (port " +
					serverPort +" blocked), running a server is impossible.";
				useNAT = false;
				// If no NAT punchthrough test has been performed on this public 
				// IP, force a test
				if (!probingPublicIP)
				{
					Debug.Log("Testing if firewall can be circumnvented");
					natCapable = Network.TestConnectionNAT();
					probingPublicIP = true;
					// Ten seconds from now; later polls that still see the port blocked wait for
					// this deadline before giving up.
					timer = Time.time + 10;
				}
				// NAT punchthrough test was performed but we still get blocked
				else if (Time.time > timer)
				{
					probingPublicIP = false; 	// reset
					// After the probe window the port is treated as blocked for good, so this peer
					// falls back to NAT and testing ends.
					useNAT = true;
					doneTesting = true;
				}
				break;
			
			case ConnectionTesterStatus.PublicIPNoServerStarted:
				testMessage = "Public IP address but server not initialized, " +
					"it must be started to check server accessibility. Restart " +
					"connection test when ready.";
				break;
			
			case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
				testMessage = 
					"Limited NAT punchthrough capabilities. Cannot " +
					"connect to all types of NAT servers.";
				useNAT = true;
				doneTesting = true;
				break;
			
			case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
				testMessage = 
					"Limited NAT punchthrough capabilities. Cannot " +
					"connect to all types of NAT servers. Running a server " +
					"is ill advised as not everyone can connect.";
				useNAT = true;
				doneTesting = true;
				break;
			
			case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
			case ConnectionTesterStatus.NATpunchthroughFullCone:
				testMessage =
					"NAT punchthrough capable. Can connect to all " +
					"servers and receive connections from all clients. Enabling " +
					"NAT punchthrough functionality.";
				useNAT = true;
				doneTesting = true;
				break;
			default:
				testMessage = "Error in test routine, got " + natCapable;
				break;
		}
	}
}
