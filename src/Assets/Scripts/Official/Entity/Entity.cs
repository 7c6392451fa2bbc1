/*
 * Switches which view is live by toggling the enabled state of the Camera, AudioListener and
 * CameraFade components on a given view object and on this entity.
 */
using UnityEngine;

/// <summary>
/// <para>Desc			: Entity 클래스</para>
/// </summary>
public class Entity : MonoBehaviour 
{
	#region
	/// <summary>
	/// Exposed read-only through EntityState; this class never assigns it.
	/// </summary>
	protected Entity_State		entityState;
	#endregion
	
	#region Property	
	//==============================================================//
	///<summary>Property for entity state</summary>
	public Entity_State EntityState 	{ get { return entityState; } }
	#endregion	
	
	#region Interface
	//==============================================================//
	///<summary>Switch to origrinity view or other view for using.</summary>
	///<param name="view">switch view object</param>
	public virtual void SwitchView(Transform view)
	{
		// Each component is flipped rather than set, so a switch is a hand-off only when the two
		// sides start in opposite states, and a second call restores both.
		if (view != null)
		{
			Camera otherCamera = view.GetComponent(typeof(Camera)) as Camera;
			if (otherCamera != null)
				otherCamera.enabled = !otherCamera.enabled;

			AudioListener otherAudio = view.GetComponent(typeof(AudioListener)) as AudioListener;
			if(otherAudio != null)
				otherAudio.enabled = !otherAudio.enabled;
			
			CameraFade otherFade = view.GetComponent(typeof(CameraFade)) as CameraFade;
			if(otherFade != null)
				otherFade.enabled = !otherFade.enabled;
		}
		
		if (camera != null)
			camera.enabled = !camera.enabled;

		AudioListener audio1 = GetComponent(typeof(AudioListener)) as AudioListener;
		if(audio1 != null)
			audio1.enabled = !audio1.enabled;
		
		CameraFade cFade = GetComponent(typeof(CameraFade)) as CameraFade;
		if (cFade != null)
			cFade.enabled = !cFade.enabled;
	}
	#endregion
}
