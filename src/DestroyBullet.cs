/*
 * Spins the object about z at 1000 degrees per second from playAnim and hands it to Recycle once
 * lifeTime seconds have passed.
 */
using UnityEngine;
using System.Collections;

public class DestroyBullet : MonoBehaviour {

	public int lifeTime = 1;
	private float creationTime;

	// Use this for initialization
	void Start () {
	
	}

	public void playAnim(){
		// Restarting the clock and rotation here lets a reused object begin a fresh lifetime.
		creationTime = Time.time;
		transform.eulerAngles = Vector3.zero;
		
		StartCoroutine(animRoutine());
	}


	IEnumerator animRoutine(){

		while (true) {


			transform.Rotate (0, 0, 1000 * Time.deltaTime);
            
            if (Time.time > creationTime + lifeTime)
            {
                this.Recycle();
            }
            
			yield return null;
		}

	}

}
