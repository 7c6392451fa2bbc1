/*
 * Handles nickname creation and deletion for a new user. Incoming packets go first to the home
 * scene's handler, and only those it rejects are decoded here. A created nickname is added to the
 * home scene's user list and a login is requested, while a confirmed deletion removes that UID
 * from the list. The two static methods send the matching create and delete requests to the
 * server.
 */
using GS_ST;
using UnityEngine;


internal class SceneNewUser : SceneRoot {

	public SceneNewUser(ESceneID eSceneID) : base (eSceneID) {

	}

	public override void OnInit() {
	
	}

	public override void OnTransitIn(ESceneID PreviousScene) {
		Application.LoadLevel( (int)m_eSceneID );
	}

	public override void OnLoadingComplete() {

	}

	public override void OnTransitOut() {

	}

	public override void OnUpdate() {
	
	}
	
	public override void OnRender() {
	
	}

	public override void OnDestroy() {
	
	}

	public override bool OnDisconnectNetwork () {
		return true;
	}


	public override void OnGUI() {

	}

	public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder) {


        // The home scene gets first claim on every packet; this scene handles only the packets it
        // returns false for.
        SceneHome kScene = ClientMain.GetScene( ESceneID.EScene_Home ) as SceneHome;

        if( kScene.ReceiveProcess( btType, bData, PacketOrder ) ) 
        {
            return true;
        }

        G2C_PROTOCOL g2cProtocol = (G2C_PROTOCOL) btType;

		switch( g2cProtocol )
		{

			case G2C_PROTOCOL.G2C_NICKNAME_CREATE:
			{
				
                GC_NicknameCreate RetGC_NicknameCreate = new GC_NicknameCreate();
                RetGC_NicknameCreate = (GC_NicknameCreate) NetMng.GetByteToStruct( RetGC_NicknameCreate , bData );
			
				// Create reports success as 0. Any other code is shown to the user as the name of
				// its _NICKNAME_CREATE_ value.
				if(RetGC_NicknameCreate.btRet == 0)
				{
                    EfUserCommonInfo kUserInfo = new EfUserCommonInfo();
                    kUserInfo.sNickname = RetGC_NicknameCreate.cNickname;
                    kUserInfo.uiUID = RetGC_NicknameCreate.uiUID;

                    kScene.AddUser(kUserInfo);

                    kScene.AskForLogin( 0 );                    
				}
				else
				{
					ClientMain.ShowMessage(((_NICKNAME_CREATE_)RetGC_NicknameCreate.btRet).ToString());
				}

				break;
			}
		
			case G2C_PROTOCOL.G2C_NICKNAME_DELETE :
			{

                GC_NicknameDelete RetGC_NicknameDelete = new GC_NicknameDelete();
                RetGC_NicknameDelete = (GC_NicknameDelete)NetMng.GetByteToStruct(RetGC_NicknameDelete, bData);
				
				// Unlike create, delete treats 1 as success. Other codes are shown as
				// _NICKNAME_DELETE_ names.
				if(RetGC_NicknameDelete.btRet == 1)
				{
                    kScene.DeleteUser(RetGC_NicknameDelete.uiDeleteUID);
                }
				else
				{
					ClientMain.ShowMessage(((_NICKNAME_DELETE_)RetGC_NicknameDelete.btRet).ToString());
				}

				break;
			}

			default :
				return false;
			
		}

        NetMng.DebugMsg("Processed PacketType : " + g2cProtocol.ToString() + " " + PacketOrder.ToString());

		return true;
	}

    /// <summary>
    /// Sends the nickname together with the chosen car item index and colour. The reply arrives
    /// later as G2C_NICKNAME_CREATE and is handled in ReceiveProcess.
    /// </summary>
    public static void AskForCreateNickName( string NickName, ushort CarIndex , int iColor  )
    {
        CG_NicknameCreate CG_NicknameCreate = new CG_NicknameCreate( NickName);
        CG_NicknameCreate.iColor = iColor; 
        CG_NicknameCreate.uiItemIndex = CarIndex;

        
        NetMng.Send((byte)C2G_PROTOCOL.C2G_NICKNAME_CREATE, CG_NicknameCreate);
    }

    public static void AskForDeleteNickName( uint DeleteUID )
    {
        CG_NicknameDelete CG_NicknameDelete = new CG_NicknameDelete(  );
        CG_NicknameDelete.uiDeleteUID = DeleteUID;

        NetMng.Send((byte)C2G_PROTOCOL.C2G_NICKNAME_DELETE, CG_NicknameDelete);
    }
}
