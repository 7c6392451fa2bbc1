/*
 * Each frame turns the object to the main camera's yaw while keeping its own x and z Euler angles,
 * using the camera's up as the LookAt up vector; skipped when there is no enabled main camera.
 */
using UnityEngine;

[ AddComponentMenu(@"Bakery/AxisAlignedBillBoard") ]
public class AxisAlignedBillBoard : MonoBehaviour {
	Quaternion q = Quaternion.identity;
	Vector3 vecEuler = Vector3.zero;

	void Start()
	{
		this.useGUILayout = false;
	}
	void Update()
	{
		if ( Camera.mainCamera == null || Camera.mainCamera.enabled == false) return;
		
		q = Camera.mainCamera.transform.rotation;
		vecEuler = q.eulerAngles;		
		
		vecEuler.x = this.transform.eulerAngles.x;
		vecEuler.z = this.transform.eulerAngles.z;
		
		q = Quaternion.Euler(vecEuler);		
		this.transform.LookAt( this.transform.position + q * Vector3.forward, Camera.mainCamera.transform.rotation * Vector3.up);	
	}
}
