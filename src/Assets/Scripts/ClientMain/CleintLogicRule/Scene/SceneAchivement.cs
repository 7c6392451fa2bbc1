/*
 * Manages the achievement screen: on transit in, it loads the Unity level whose index is its own
 * scene ID. Every other hook is empty, and it handles no packets.
 */
using UnityEngine;

internal class SceneAchivement : SceneRoot {

	public SceneAchivement(ESceneID eSceneID) : base (eSceneID) {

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

	public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
	{
		G2C_PROTOCOL g2cProtocol = (G2C_PROTOCOL) btType;

		switch( g2cProtocol ) 
		{
		default :
			// Returns false for every protocol, so this scene never counts a packet as handled.
			return false;
		}
	}
}
