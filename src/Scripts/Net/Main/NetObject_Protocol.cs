/*
 * Encode and Decode XOR data in place with one row of a static key table, so applying one of them
 * twice with the same code restores the input.
 */
using UnityEngine;


using System.Net.Sockets;


// XorProtocol Class
class NetObject_Protocol
{
	const int MAX_XOR_STORE = 2;
	public NetObject_Protocol()
	{
	}
	
	// XOR key table placeholder: MAX_XOR_STORE rows of 0x100 key bytes
	private static byte[,] g_chXorCode = new byte[MAX_XOR_STORE, 0x100];
	
	
	public static void Encode(int nCodeNum, ref byte[] pbyData, int nLen)
	{
		nCodeNum = nCodeNum % MAX_XOR_STORE;
		
		// The code number is taken modulo 2 to pick the row. The key index wraps every 0x100
		// bytes, so byte 300 uses key 44.
		for (int i = 0, j = 0; i < nLen; i++, j++)
		{
			if ( j >= 0x100 )
					j = 0;
			
			pbyData[i] = (byte)(pbyData[i] ^ g_chXorCode[nCodeNum, j]);
		}
	}
	
	public static void Decode(int nCodeNum, ref byte[] pbyData, int nLen)
	{
		nCodeNum = nCodeNum % MAX_XOR_STORE;
		
		for (int i = 0, j = 0; i < nLen; i++, j++)
		{
			if ( j >= 0x100 )
					j = 0;
			
			pbyData[i] = (byte)(pbyData[i] ^ g_chXorCode[nCodeNum, j]);
		}
	}
}
