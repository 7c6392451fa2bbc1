/*
 * Wraps one TCP connection. A background thread reads the stream, rebuilds complete packets from
 * the header's size field, XOR-decodes each body and passes it to NetMng.PushPacket. The send
 * paths write to the same stream under a lock, and one of them XOR-encodes the body and puts the
 * header in front of it. Connect must come before Send, and Close stops the thread and clears the
 * socket so Connect can be called again. The static helpers copy, pad and shift byte arrays and
 * marshal structs to and from bytes for the packet code.
 */
using System;

using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

public class NetObject
{
    public ENetObjectType m_eNetObjType;

    //Tcp Client
    private TcpClient		m_tcpClient;

    private NetworkStream	m_NetStream;

    public NetObject()
    {
		m_bInBuffer = new byte[4096];
		m_iInBufferLen = 0;
		// Every instance sets the shared static header size from the marshalled size of
		// PACKET_HEADER.
		g_iHeaderSize = Marshal.SizeOf(typeof(NetStruct.PACKET_HEADER));
    }

    public NetObject( ENetObjectType eNetObjType  ) : this()
    {
        m_eNetObjType = eNetObjType;
    }

    public static int g_iHeaderSize = 0;

    //Connection State
    public bool IsConnected()
    {
        if( m_tcpClient != null && m_tcpClient.Client != null )
			return m_tcpClient.Client.Connected;

        return false;
    }

    //Connect...
	string m_svrIP = string.Empty;
	/// <summary>
	/// Connect overwrites this before any socket is opened.
	/// </summary>
	int m_svrPort = 41112;

    // we need thread synchronization to make this 
    // sample thread-safe, you can read 
    // [http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpguide/html/cpconthreadsynchronization.asp]
    //  and
    // [http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dndotnet/html/usingthreadsafe.asp]
    //  for more information
    //
    // this lock object class variable is used for thread-synchronization only
    object m_thisLock = new object(); 

    /// <summary>
    /// A new TcpClient and receive thread are created only when none exists. An existing client, or
    /// any exception during connect, makes the method log and return false.
    /// </summary>
    public bool Connect(string sIp, int iPort)
    {
		m_svrIP = sIp;
		m_svrPort = iPort;

		try
		{
			if( m_tcpClient == null )
			{
				m_tcpClient = new TcpClient( m_svrIP,  m_svrPort);
                m_NetStream = m_tcpClient.GetStream();

				//Message Event Thread Create
				m_cRecvThread = new Thread(new ThreadStart(MsgReceive));
				// As a background thread, the receiver does not keep the process alive on its own.
				m_cRecvThread.IsBackground = true;

				//Thread State
				m_bThreadStop = false;

				m_cRecvThread.Start();

				return true;
			}
			else
			{
				NetMng.DebugMsg("Socket is Already Connected Plz... Connect After Call Close() Method");
			}
		}
		catch ( Exception e ) 
		{
			NetMng.DebugMsg(e.ToString());
		}

        return false;
    }

    /// <summary>
    /// The stream and client are closed before the stop flag is set, so a Read blocked in
    /// MsgReceive gets released and the wait loop below can end.
    /// </summary>
    public void Close()
    {
		if ( m_NetStream != null )
		{
			m_NetStream.Close();
			m_NetStream = null;
		}

		if ( m_tcpClient != null )
		{
	        m_tcpClient.Close();
			m_tcpClient = null;
		}

		m_bThreadStop = true;
		if ( m_cRecvThread != null )
        {
            // After a short Join, the loop sleeps until the thread has really exited, and only
            // then clears the reference.
            m_cRecvThread.Join(10);
            while( m_cRecvThread.IsAlive )
                System.Threading.Thread.Sleep( 1 );
			m_cRecvThread = null;
        }
    }

    // Send Data
    public void Send(Byte[] bData, int iSize)
    {
		//thread-safe
	    lock (m_thisLock) m_NetStream.Write(bData, 0, iSize);
    }

	//Send Data
	public void Send(Byte[] bHeader, Byte[] bData)
	{
		// The third header byte picks the XOR row, and bData is encoded in place, which changes
		// the caller's array.
		byte btType = bHeader[2];
		
		NetObject_Protocol.Encode(btType, ref bData, bData.Length);
		
		//thread-safe
		lock (m_thisLock)
		{
			// Header and body are copied into one buffer and written with a single Write under the
			// lock, so sends from different threads cannot mix their bytes.
			Byte[] bSendData = new Byte[bHeader.Length + bData.Length];

			memcpy(ref bSendData, bHeader, bHeader.Length);
			memcpy(ref bSendData, bHeader.Length, bData, bData.Length);

			m_NetStream.Write(bSendData, 0, bHeader.Length + bData.Length);
		}
	}

    private Thread m_cRecvThread;
    private bool m_bThreadStop;

    private int m_iInBufferLen;
	private Byte[] m_bInBuffer;

    // Receive Thread
    private void MsgReceive()
    {
		// Each pass of the loop first fills the header and then reads the body. Every Read asks
		// only for the bytes still missing from the current packet, so the buffer never holds more
		// than one packet.
		m_iInBufferLen = 0;

		NetMng.DebugMsg("MsgReceive ThreadID : " + m_cRecvThread.ManagedThreadId + " Started");
		while(!m_bThreadStop)
		{
			try 
			{
				if( m_iInBufferLen < g_iHeaderSize )
				{
					byte[] buf = new Byte[g_iHeaderSize];

					int recvlen = m_NetStream.Read(buf, 0, g_iHeaderSize - m_iInBufferLen);
					// A read of zero bytes means the peer closed the connection, and the thread
					// stops.
					if( recvlen == 0 )
						break;

					memcpy(ref m_bInBuffer, m_iInBufferLen, buf, recvlen);

					m_iInBufferLen += recvlen;

				}


				if( m_iInBufferLen >= g_iHeaderSize )
				{
					byte[] bHeader = new Byte[g_iHeaderSize];
					memcpy(ref bHeader, m_bInBuffer, g_iHeaderSize);

					NetStruct.PACKET_HEADER stPacketHeader;
					stPacketHeader = new NetStruct.PACKET_HEADER();
					stPacketHeader = (NetStruct.PACKET_HEADER)IPhoneMarshal.ByteToStruct(stPacketHeader, bHeader);

					// A declared size smaller than the header cannot be parsed. The buffered bytes
					// are dropped and the next read starts a fresh header.
					if(stPacketHeader.siSize < g_iHeaderSize)
					{
						memmove(ref m_bInBuffer, m_iInBufferLen);
						m_iInBufferLen = 0;

						NetMng.ErrorMsg("[Packet Header Error] siSize : " + stPacketHeader.siSize
							+ " byCode : " + stPacketHeader.byCode
							+ " btType : " + stPacketHeader.btType
							+ " btVariable : " + stPacketHeader.btVariable);

						continue;
					}

					// The 4096-byte buffer grows when a packet is larger, and it never shrinks
					// afterwards.
					if( stPacketHeader.siSize > m_bInBuffer.Length )
						Array.Resize(ref m_bInBuffer, stPacketHeader.siSize);

					if( m_iInBufferLen < stPacketHeader.siSize )
					{
						// Only the rest of this packet is asked for. With siSize 100 and 40 bytes
						// buffered, the request is for 60, and a short read leaves the packet to
						// finish on a later pass.
						int iNeedLen = stPacketHeader.siSize - m_iInBufferLen;

						byte[] bDataRecv = new Byte[iNeedLen];
						int recvlen = m_NetStream.Read(bDataRecv, 0, iNeedLen);
						if( recvlen == 0 )
							break;

						memcpy(ref m_bInBuffer, m_iInBufferLen, bDataRecv, recvlen);

						m_iInBufferLen += recvlen;
					}

					if( m_iInBufferLen >= stPacketHeader.siSize )
					{
						// Data
						byte[] btData = new Byte[stPacketHeader.siSize - g_iHeaderSize];
						// The body is the siSize minus g_iHeaderSize bytes that follow the header,
						// and btData is sized to match that count exactly.
						memcpy(ref btData, m_bInBuffer, g_iHeaderSize, stPacketHeader.siSize - g_iHeaderSize );

						NetStruct.PACKET_DATA PacketData = new NetStruct.PACKET_DATA();
						PacketData.stPacketHeader = stPacketHeader;
						PacketData.eNetObjectType = m_eNetObjType;
						PacketData.btType = stPacketHeader.btType;

						PacketData.refData = btData;

						byte byCode = stPacketHeader.byCode;
						// Decoding uses the header's byCode to pick the XOR row, and the body is
						// decoded in place before it is queued.
						NetObject_Protocol.Decode(byCode, ref PacketData.refData, PacketData.refData.Length);

						NetMng.PushPacket(PacketData);

						// The handled packet is shifted out of the buffer, and since reads never
						// go past siSize, the buffered length drops back to zero.
						memmove(ref m_bInBuffer, stPacketHeader.siSize);

						m_iInBufferLen -= stPacketHeader.siSize;
					}
				}
			}
			catch( System.Exception e )
			{
				NetMng.DebugMsg(e.ToString());
				NetMng.DebugMsg("MsgReceive ThreadID : " + m_cRecvThread.ManagedThreadId + " Catch");
				break;
			}
		}
        NetMng.DebugMsg("MsgReceive ThreadID : " + m_cRecvThread.ManagedThreadId + " Ended");
	}

	public virtual void Process(byte btType, byte[] bData, EPacketOrder PacketOrder)
	{
	}

	//Change Struct To Byte Array
	public static byte[] Change_StructToByte(object obj)
	{
		return IPhoneMarshal.StructToByte(obj);
	}
	
	//Copy Memory
	public static void Copy(byte[] src, int srcIndex, byte[] dst, int dstIndex, int count) 
	{
		if (src == null || srcIndex < 0 ||
			dst == null || dstIndex < 0 || count < 0)
		{
			// Only null arrays and negative values are checked. An index past either array's end
			// raises the array's own exception.
			throw new System.ArgumentException();
		}

		for (int i = 0; i < count; i++)
		{
			dst[dstIndex + i] = src[srcIndex + i];
		}
	}
	
	//Set Memory 
	public static byte[] SetMemory(byte[] src, int iSize)
	{
		// The result is a new array of iSize bytes, with the bytes after src zero-filled, or null
		// when src does not fit.
		if( iSize < src.Length )
		{
			NetMng.DebugMsg("[SetMemory] Dest.Length is Smaller than src.Length");
			return null;
		}
		
		byte[] dest = new byte[iSize];
		
		for (int i = 0; i < src.Length; i++)
		{
			dest[i] = src[i];
		}
		
		return dest;
	}
	
	public static void memcpy(ref byte[] dst, byte[] src, int iSize)
	{ 
		if( iSize > src.Length || iSize > dst.Length )
			return;

		if ( dst == null )
			dst = new byte[iSize];

		for (int i = 0; i < iSize; i++)
		{
			dst[i] = src[i];
		}
	} 

	/// <summary>
	/// After the two size checks pass, the loop copies dst.Length bytes starting at iSrcPos, and a
	/// failed check logs and leaves dst unchanged.
	/// </summary>
	public static void memcpy(ref byte[] dst, byte[] src, int iSrcPos, int iSize)
	{ 
		if( dst == null)
		{
			dst = new byte[iSize];
		}
	
		int iDstSize = dst.Length;
		int iSrcSize = src.Length;
		
		if( iDstSize < iSize )
		{
			iSize = iDstSize;
			
			string strErrMessage = "memcpy dst buffer is not enough";
			NetMng.DebugMsg(strErrMessage);
			return;
		}
		
		if( iSrcSize < iSrcPos + iSize)
		{
			iSize = iDstSize;
	
			string strErrMessage = "memcpy src buffer is not enough";
			NetMng.DebugMsg(strErrMessage);
			return;
		}
			
		for (int i = 0; i < dst.Length; i++)
		{
			dst[i] = src[iSrcPos + i];
		}
	} 

	public static void memcpy(ref byte[] dst, int iDestPos, byte[] src, int iSize)
	{ 
		if( dst == null )
			dst = new byte[iSize];

		int iSrcSize = dst.Length;
		
		// Writing iSize bytes at iDestPos must fit within dst, otherwise it logs and copies
		// nothing.
		if( iSrcSize < iDestPos + iSize )
		{
			iSize = iSrcSize;

			string strErrMessage = "memcpy dst buffer is not enough";
			NetMng.DebugMsg(strErrMessage);
			return;
		}

		for (int i = 0; i < iSize; i++)
		{
			dst[iDestPos+ i] = src[i];
		}
	} 

	/// <summary>
	/// Moves the bytes after the first iSize down to the front. The last iSize bytes keep their old
	/// values.
	/// </summary>
	public static void memmove(ref byte[] dst, int iSize)
	{
		if( dst.Length - iSize <0)
			return;

		for (int i = 0; i < dst.Length - iSize; i++)
		{
			dst[i] = dst[iSize + i];
		}
	}

	public static byte[] StructureToByte(object obj)
	{
		int nSize = Marshal.SizeOf(obj);
	
		// The struct is marshalled into unmanaged memory, copied out as bytes, and the memory is
		// then freed.
		IntPtr buff = Marshal.AllocHGlobal(nSize);
	
		Marshal.StructureToPtr(obj, buff, false);
	
		byte[] data = new byte[nSize];
	
		Marshal.Copy(buff, data, 0, nSize);
		Marshal.FreeHGlobal(buff);
	
		return data;
	}
	
	public static object ByteToStructure(byte[] data, System.Type type)
	{
		if( data.Length <= 0 )
			return null;
	
		IntPtr buff = Marshal.AllocHGlobal(data.Length);
	
		Marshal.Copy(data, 0, buff, data.Length);
	
	
		object obj = Marshal.PtrToStructure(buff, type);
	
		Marshal.FreeHGlobal(buff);
	
		// The struct is rebuilt from a copy in unmanaged memory. Null comes back when data is
		// empty or its length differs from the struct's marshalled size.
		if(Marshal.SizeOf(obj) != data.Length)
		{
			return null;
		}
	
		return obj;
	}

}
