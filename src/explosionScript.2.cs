/*
 * Destroys the object timeOut seconds after Awake; with detachChildren false, its children go with
 * it.
 */
using UnityEngine;

public class explosionScript : MonoBehaviour {
	
	public float timeOut = 1f;
	private bool detachChildren = false;

    void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }
	
	void DestroyNow () {
		if (detachChildren) {
			transform.DetachChildren ();
		}
		
		DestroyObject (gameObject);
	}
	
}
