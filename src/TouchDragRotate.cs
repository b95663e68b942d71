/*
 * Spins a rigidbody about its y axis. A small idle torque is applied every frame, and while a
 * touch that began on this object's collider is dragged, horizontal drag adds torque in the
 * opposite direction.
 */
using UnityEngine;

public class TouchDragRotate : TouchHandler {

	protected Vector3 orignalPosition;
	
	protected bool isClicked = false;
	private float idleRotation = -8;
	
	public Rigidbody targetRigidBody;
	
	new void Update(){
		// Scaling by deltaTime keeps the idle spin the same regardless of frame rate.
		targetRigidBody.AddTorque(0,idleRotation*Time.deltaTime,0);
	}
	
	protected override void OnTouchStart(Vector3 tapPositon, ScreenTouchType touchType)
	{
		var ray = cam.ScreenPointToRay(tapPositon);
		RaycastHit hit;
		
		// Only touches whose ray hits this object's own collider start a drag.
		if(collider.Raycast(ray, out hit, 100000000.0f))
		{
			orignalPosition = transform.position;
			isClicked = true;
			// The collider stays disabled for the whole drag and is turned back on only in
			// OnTouchEnd.
			collider.enabled = false;
		}
	}
	
	protected override void OnTouchMoved (Vector3 tapPosition, Vector3 deltaMove, float duration, ScreenTouchType touchType)
	{
		if(isClicked){
			targetRigidBody.AddTorque(0,deltaMove.x*-1,0);
		}
	}
		
	protected override void OnTouchEnd(Vector3 tapPosition, float duration, ScreenTouchType touchType)
	{
		if(isClicked){
			isClicked = false;
			collider.enabled = true;
		}
	}
	
	
}
