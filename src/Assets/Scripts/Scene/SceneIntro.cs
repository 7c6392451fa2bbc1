/*
 * Intro scene that loads its Unity level when entered and otherwise does nothing; it reports every
 * packet as unhandled.
 */
using UnityEngine;

internal class SceneIntro : SceneRoot
{
	public SceneIntro(ESceneID eSceneID) : base(eSceneID) {}

    // Interface

    public override void OnInit()
    {
    }

    public override void OnTransitIn(ESceneID PreviousScene)
    {
        // The scene ID is used as the level's build index.
        Application.LoadLevel((int)m_eSceneID);
    }

    public override void OnLoadingComplete()
    {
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
			// No packet type is handled, so ReceiveProcess always returns false.
			default:
			{
				return false;
			}
		}
    }
}
