/*
 * Loading scene that waits on the server before the game starts. Entering it loads the level, and
 * loading completion sends C2G_LOADDONE. G2C_LOADALLDONE then moves on to the Game scene, while
 * G2C_LOADDONE and G2C_CREATEQUEST are accepted without action.
 */
using UnityEngine;

internal class SceneLoading : SceneRoot
{
    public SceneLoading(ESceneID eSceneID) : base(eSceneID) {}

    // Interface

    public override void OnInit()
    {
    }

    public override void OnTransitIn(ESceneID PreviousScene)
    {
    	Application.LoadLevel((int)m_eSceneID);
    }

    public override void OnLoadingComplete()
    {
		// The server is told this client has loaded only after the level exists.
		SendLoadEnd();
    }

    public override void OnTransitOut()
    {
    }

    public override void OnUpdate()
    {
    }

    public override void OnRender()
    {
    }

    public override void OnDestroy()
    {
    }

    public override bool OnDisconnectNetwork()
    {
        return true;
    }

    public override void OnGUI()
    {
    }

    public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
    {
        G2C_PROTOCOL eType = (G2C_PROTOCOL)btType;

        switch(eType)
        {
			// Acknowledged with true but no action; only LOADALLDONE triggers the scene change.
			case G2C_PROTOCOL.G2C_LOADDONE:
			{
				break;
			}

			case G2C_PROTOCOL.G2C_CREATEQUEST:
			{
				
				break;
			}

			case G2C_PROTOCOL.G2C_LOADALLDONE:
			{
				MoveSceneMng.MoveScene(ESceneID.EScene_Game);
				break;
			}

			default:
			{
				return false;
			}
		}

        NetMng.DebugMsg("Processed PacketType : " + eType.ToString() + " " + PacketOrder.ToString());
        return true;
    }

	// send =================================================================
	public void SendLoadEnd()
	{
		NetMng.Send((byte)C2G_PROTOCOL.C2G_LOADDONE);
	}
}
