/*
 * Routes outgoing packets to an in-process packet processor when the client runs with a local
 * server; otherwise it only logs them. Init creates the processor and the local data store once.
 * PushPacket and Update do nothing until then, and PushPacket also drops packets in quick-race
 * mode.
 */
using UnityEngine;

public class ServerPacketData
{
    public byte              ProTocol        = 0;
    public ENetObjectType    eNetObjectType;
    public object            Obj             = null;
    public EPacketOrder      ePacketOrder;
}

public class EFLocalServer
{
    public static EFServerPacketProc m_PacketProc = null;
    public static LocalDataMng m_LocalDataMng     = null;

    public static void Init()
    {
        if( m_LocalDataMng == null )
        {
            m_LocalDataMng = new LocalDataMng();
        }

        if( m_PacketProc == null )
        {
            m_PacketProc = new EFServerPacketProc();
        }
    }

    public static void PushPacket(byte eProTocol, object Obj, EPacketOrder PacketOrder)
    {
        // Logging runs before the mode checks, but DisPlayLog itself returns early in local-server
        // mode.
        DisPlayLog( eProTocol );

        if( ClientMain.LOCALSERVER == false )
        {
            return;
        }

        if( ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE )
        {
            return;
        }

        if( m_PacketProc != null )
        {
            m_PacketProc.PushPacket( eProTocol, Obj, PacketOrder );
        }
    }

    private static void DisPlayLog( byte eProTocol )
    {
        if( ClientMain.LOCALSERVER == true )
        {
            return;
        }

        // The protocol byte is shown as a login or game protocol name, depending on which server
        // is connected. Heartbeats to the game server are not logged.
        if (NetMng.GetCurConnectedSever() == ENetObjectType.ENET_OBJ_LOGINSERVER)
        {
            NetMng.DebugMsg( ((C2L_PROTOCOL)eProTocol).ToString() );
        }
        else if (NetMng.GetCurConnectedSever() == ENetObjectType.ENET_OBJ_GAMESERVER)
        {
            if (eProTocol != (byte)C2G_PROTOCOL.C2G_HEARTBEAT)
                NetMng.DebugMsg( ((C2G_PROTOCOL)eProTocol).ToString() );
        }
    }

    public static void Update()
    {
        if( ClientMain.LOCALSERVER == false )
        {
            return;
        }

        if( m_PacketProc != null )
        {
            m_PacketProc.Update();
        }
    }
}
