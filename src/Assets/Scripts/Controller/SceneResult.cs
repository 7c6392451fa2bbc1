/*
 * Result scene that only loads its level on entry. Its other hooks do nothing, and ReceiveProcess
 * returns false for every packet, so none are handled here.
 */
using UnityEngine; 
 
internal class SceneResult :SceneRoot 
{ 
	public SceneResult(ESceneID eSceneID):base(eSceneID) 
	{ 
	} 
	#region SCENE_MGR 
	public override void OnInit() 
	{ 
	} 
	public override void OnTransitIn(ESceneID PreviousScene) 
	{ 
		Application.LoadLevel((int)m_eSceneID); 
	} 
	public override void OnLoadingComplete(){} 
	public override void OnTransitOut(){} 
	public override void OnUpdate(){} 
	public override void OnRender(){} 
	public override void OnDestroy() 
	{ 
	} 
 	public override bool OnDisconnectNetwork()
 	{
 		return true;
 	}
 	/// <summary> 
	/// GUI 
 	/// </summary> 
	public override void OnGUI() 
	{ 
	} 
	public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder) 
	{ 
		return false; 
	}	 
 	#endregion 
	 
} 
