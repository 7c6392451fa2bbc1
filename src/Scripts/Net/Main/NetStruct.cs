using System.Runtime.InteropServices;

namespace NetStruct
{
	//Packet Header (6 byte)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PACKET_HEADER
	{
		public short	siSize;			// header + data
		public byte		byCode;			// xor code
		public byte		btType;			// protocol
		public byte		btPattern;		// ENetPattern
		public byte		btVariable;		// struct count (multi struct)
	}

	//Received Packet
	public struct PACKET_DATA
	{
		public PACKET_HEADER	stPacketHeader;
		public ENetObjectType	eNetObjectType;
		public byte				btType;
		public byte[]			refData;
	}
}
