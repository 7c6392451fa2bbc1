/*
 * Destroys its GameObject TimeOut seconds after Awake, optionally detaching children first so they
 * survive.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour {
	public bool DetachChildren = false;
	
	public float TimeOut = 1.0f;
	
	void Awake() 
	{
		Invoke("DestroyNow", TimeOut);
	}
	
	void DestroyNow() 
	{
		if ( DetachChildren )
		{
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}
