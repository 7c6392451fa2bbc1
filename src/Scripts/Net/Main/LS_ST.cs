/*
 * Fixed byte layouts of the login server packets, both client to login and login to client. Each
 * byte array starts at its MarshalAs size, which matters because IPhoneMarshal writes and reads
 * arrays by their live length.
 */
using System.Runtime.InteropServices;

namespace LS_ST
{
	//Login Server Packet (Client -> Login)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CL_Login
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] sID = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public byte[] sPassWd = new byte[11];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CL_WebLogin
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] sWebID = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
		public byte[] sSession = new byte[64];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CL_IPhoneLogin
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btSerialNumber = new byte[31];
	}

	//Login Server Packet (Login -> Client)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class LC_Login
	{
		/// <summary>
		/// Read from a 5-byte body: the 4-byte UID, then the state byte.
		/// </summary>
		public uint		uiMainUID;
		public byte		btLoginState;		// STC_RET
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class LC_GameServerInfo
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] cName = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public byte[] cServerPublicIP = new byte[16];
		/// <summary>
		/// This follows 31 + 16 bytes of text. The formula and the 4 key elements feed
		/// NetSocket.CryptographicKey.
		/// </summary>
		public byte		btState;
		public byte		btNicknameCount;
		public byte		btNumericalFormula;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public byte[] btKeyElement = new byte[4];
	}
}
