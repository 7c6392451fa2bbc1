/*
 * Routes each incoming server packet first through the registered handler delegates and then, if
 * none of them takes it, through a built-in switch of session-level packets. The delegates run in
 * the order they were added, and the first one that returns true stops the chain. The built-in
 * cases answer keep-alives, send the login after a version packet, report duplicate connections
 * and push profile and user data to other components. The return value tells the caller whether
 * anything consumed the packet.
 */
using System.Collections;

public class GlobalPacketProc {


	private ArrayList m_ProcList = new ArrayList();


	public GlobalPacketProc() {
	
		
	}
	
	/// <summary>
	/// Duplicates are not checked, so adding the same method twice makes it run twice for one
	/// packet.
	/// </summary>
	public void AddDelegateFunc( delReceiveProcess Method )
	{
		delReceiveProcess pObj = new delReceiveProcess( Method );		
		m_ProcList.Add( pObj );
	}
	
	public bool ReceiveProcess( byte btType, byte[] bData, EPacketOrder PacketOrder )
	{
		// Earlier registrations get the packet first, so a delegate that returns true hides that
		// packet from later delegates and from the built-in cases.
		for( int i=0; i<m_ProcList.Count; i++ )
		{
			delReceiveProcess pProc = (delReceiveProcess)m_ProcList[i];
			if( pProc(btType, bData, PacketOrder) == true ) 
				return true;
		}		
		return GlobalReceiveProcess( btType, bData, PacketOrder );
	}
	
	private bool GlobalReceiveProcess(  byte btType, byte[] bData, EPacketOrder PacketOrder  )
	{
		G2C_PROTOCOL packet = (G2C_PROTOCOL)btType;
		
		switch( packet )
		{
		case G2C_PROTOCOL.G2C_ALIVE:
			{
				GS_ST.GC_Alive Packet = new GS_ST.GC_Alive();
				Packet = (GS_ST.GC_Alive)NetMng.GetByteToStruct(Packet, bData);		
							
				// The key stored here is the one the version case copies into the login packet.
				NetMng.m_CryptographicKey =NetMng.CalcCryptoKey( Packet.btNumericalFormula, Packet.btElement );			
				NetMng.Send((byte)CS_PROTOCOL.C2G_ALIVE);
				return true;
			}
			
		case G2C_PROTOCOL.G2C_VERSION: // g2c version
			{
				GS_ST.GC_Version Packet = new GS_ST.GC_Version();
				Packet = (GS_ST.GC_Version)NetMng.GetByteToStruct(Packet, bData);
				string userNickName = string.Empty; 

				// The login packet carries the Game Center nickname for iPhone logins and the user
				// ID otherwise.
				if( NetMng.GetLoginType() == NetMng.LoginType.LoginType_IPhone ) // AppStore
				{
					userNickName = NetMng.m_GameCenterNickName;
				}
				else  // default
				{
					userNickName = NetMng.m_UserID;
				}

				GS_ST.CG_IPhoneLogin IPhonePacket = new GS_ST.CG_IPhoneLogin(); 
				// Each string becomes a byte array whose size is taken from the struct's own field
				// length.
				IPhonePacket.btSerialNumber = NetMng.GetStringToByte( NetMng.m_Serial, IPhonePacket.btSerialNumber.Length );
				IPhonePacket.sNickName = NetMng.GetStringToByte( userNickName, IPhonePacket.sNickName.Length );
				IPhonePacket.uiMainUID = NetMng.m_MainUID;
				IPhonePacket.btCryptographicKey = NetMng.m_CryptographicKey;
				NetMng.Send((byte)CS_PROTOCOL.C2G_IPHONELOGIN, IPhonePacket);
				
			}break;			
		// This case does nothing, but it still counts as handled and returns true.
		case G2C_PROTOCOL.G2C_LOGIN:
			{
			}break;		
		case G2C_PROTOCOL.G2C_DUPLICATECONN:
			{
				GS_ST.GC_DuplicateConn Packet = new GS_ST.GC_DuplicateConn();
				Packet = (GS_ST.GC_DuplicateConn)NetMng.GetByteToStruct(Packet, bData);
				
				string ID = NetMng.GetByteToString(Packet.btID);
				ClientMain.ShowMessage( ID + "Duplicate");
			}break;
		case G2C_PROTOCOL.G2C_DRIVER_PROFILE:
			{
				GS_ST.GC_DriverProfile	Packet = (GS_ST.GC_DriverProfile)NetMng.GetByteToStruct( new GS_ST.GC_DriverProfile(), bData );
				ProfileGUI pox = Util.FindComponent("ProfileGUI", typeof(ProfileGUI)) as ProfileGUI;
				if( pox != null )
					pox.SetProFile( Packet );
			}break;
		case G2C_PROTOCOL.G2C_UP_GP:
			{
				GS_ST.GC_UP_GP Packet = (GS_ST.GC_UP_GP)NetMng.GetByteToStruct( new GS_ST.GC_UP_GP(), bData );
				DataMng.m_UserInfo.iBM = Packet.iBM;
			}break;
		// For unknown types the method returns false, so the caller knows that no handler took the
		// packet.
		default:
			NetMng.WarningMsg("Not Informed Packet Received PacketType : " + packet.ToString()  + " " + PacketOrder.ToString() );
			return false;
		}
		
		// Only cases that end in break reach this log; the alive case returns early and skips it.
		NetMng.DebugMsg("[GLOBAL Processed] PacketType : " + packet.ToString()  + " " + PacketOrder.ToString() );
		return true;
	}
}
