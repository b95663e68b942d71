/*
 * After timeOut seconds, stops the child legacy particle emitter and sets autodestruct so the
 * object is removed once its particles are gone.
 */
using UnityEngine;

public class SmokeScript : MonoBehaviour {
	
	public float timeOut = 0.5f;
	
	void Start () {
		Invoke ("KillObject", timeOut);	
	}
	
	public void KillObject() {
		
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter> ();
		
		// Each null check lets the object lack either component.
		if (emitter != null) {
			emitter.emit = false;
		}
			
		
		
		ParticleAnimator particleAnimator = gameObject.GetComponentInChildren<ParticleAnimator> ();
		
		if (particleAnimator != null) {
			particleAnimator.autodestruct = true;
        }
    }
}
