// A plain stand-in for the Unity engine: legacy networking with nothing behind it — no peer ever connects, no socket is opened.
using System;

namespace UnityEngine
{
	public enum NetworkPeerType
	{
		Disconnected = 0,
		Server = 1,
		Client = 2,
		Connecting = 3
	}

	public enum NetworkConnectionError
	{
		EmptyConnectTarget = -4,
		NoError = 0,
		ConnectionFailed = 15
	}

	public enum ConnectionTesterStatus
	{
		Error = -2,
		Undetermined = -1,
		PublicIPIsConnectable = 2,
		PublicIPPortBlocked = 3,
		PublicIPNoServerStarted = 4,
		LimitedNATPunchthroughPortRestricted = 5,
		LimitedNATPunchthroughSymmetric = 6,
		NATpunchthroughFullCone = 7,
		NATpunchthroughAddressRestrictedCone = 8
	}

	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		OthersBuffered = 5,
		All = 2,
		AllBuffered = 6
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}

	public struct NetworkPlayer
	{
		int m_index;

		public override string ToString() { return m_index.ToString(); }
	}

	public struct NetworkViewID
	{
		int m_id;

		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }

		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.m_id == b.m_id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.m_id != b.m_id; }
		public override bool Equals(object other) { return other is NetworkViewID && this == (NetworkViewID)other; }
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return "ViewID " + m_id; }
	}

	public class HostData
	{
		public string[] ip;
		public string guid;
	}

	public class NetworkView : Behaviour
	{
		// With no peer there is no one to call: the call goes nowhere.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
		}
	}

	public class Network
	{
		static NetworkPeerType s_peerType = NetworkPeerType.Disconnected;

		public static string natFacilitatorIP;
		public static int natFacilitatorPort;
		public static string connectionTesterIP;
		public static int connectionTesterPort;

		public static bool isServer { get { return s_peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return s_peerType == NetworkPeerType.Client; } }

		// This host has no network interface: no public address.
		public static bool HavePublicAddress() { return false; }

		// The tester can't be reached: the test ends in Error.
		public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Error; }
		public static ConnectionTesterStatus TestConnectionNAT() { return ConnectionTesterStatus.Error; }

		// A server with no socket: this host becomes the server, and no one ever joins it.
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			s_peerType = NetworkPeerType.Server;
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			return ConnectTo(IP);
		}

		public static NetworkConnectionError Connect(string[] IPs, int remotePort)
		{
			return ConnectTo(IPs != null && IPs.Length > 0 ? IPs[0] : null);
		}

		public static NetworkConnectionError Connect(string GUID)
		{
			return ConnectTo(GUID);
		}

		public static NetworkConnectionError Connect(HostData hostData)
		{
			if (hostData == null)
				return NetworkConnectionError.EmptyConnectTarget;
			return ConnectTo(hostData.guid ?? (hostData.ip != null && hostData.ip.Length > 0 ? hostData.ip[0] : null));
		}

		// No peer answers: an empty target is refused, any other fails.
		static NetworkConnectionError ConnectTo(string target)
		{
			if (string.IsNullOrEmpty(target))
				return NetworkConnectionError.EmptyConnectTarget;
			return NetworkConnectionError.ConnectionFailed;
		}

		public static void Disconnect()
		{
			s_peerType = NetworkPeerType.Disconnected;
		}
	}

	public class MasterServer
	{
		public static string ipAddress;
		public static int port;

		// No master server is reached: the host is registered nowhere.
		public static void RegisterHost(string gameTypeName, string gameName)
		{
		}
	}
}
