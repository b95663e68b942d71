/*
 * At start, launches one iTween rotation of the object's z angle to zValue over time seconds. With
 * the default ping-pong loop, it swings back and forth with a bouncing ease.
 */
using UnityEngine;

public class TiltObject : MonoBehaviour {

	public float time = 1.7f;
	public float zValue = -800;
	
	public iTween.EaseType ease = iTween.EaseType.easeInOutBounce;
	public iTween.LoopType looptype = iTween.LoopType.pingPong;
		              
	// Use this for initialization
	void Start () {
		iTween.RotateTo(gameObject,iTween.Hash("z",zValue, "time", time, "looptype", looptype, "easetype", ease));
	}
}
