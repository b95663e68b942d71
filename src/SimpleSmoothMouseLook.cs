using UnityEngine;
using System.Collections;
 
[AddComponentMenu("Camera/Simple Smooth Mouse Look ")]

public class SimpleSmoothMouseLook : MonoBehaviour
{
	
	public Vector2 clampInDegrees = new Vector2(360, 180);
	public Vector2 sensitivity = new Vector2(2, 2);
	public Vector2 smoothing = new Vector2(3, 3);
	private Vector2 _mouseAbsolute;
	private Vector2 _smoothMouse;
	
	private const float FIRE_RATE = 0.5f;
	
	public Vector2 targetDirection;
	public Vector2 targetCharacterDirection;
	
	//************Gun variables**************//
	public Bullet bulletPrefab;
	private bool canFire = true;
	private bool missFrame = false;
	
	//*********** initialisation*********//
	private void Start ()
	{
		// Set target direction to the camera's initial orientation.
		targetDirection = transform.localRotation.eulerAngles;		
	}
 
	// Update is called once per frame
	void Update ()
	{
		
		// Holding the left button fires one pooled bullet, then canFire stays false until
		// enableFire clears it after FIRE_RATE, so at most one shot every 0.5 seconds.
		if(Input.GetMouseButton(0) && canFire) {
            bulletPrefab.Spawn(transform.position, transform.rotation);
			// Skips applying rotation for this frame only; mouse movement still accumulates into
			// _mouseAbsolute, so the view catches up on the next frame.
			missFrame = true;
			canFire = false;
            StartCoroutine("enableFire");
        }
				
		// Allow the script to clamp based on a desired target value.
		var targetOrientation = Quaternion.Euler(targetDirection);
		var targetCharacterOrientation = Quaternion.Euler(targetCharacterDirection);		
 
		// Get raw mouse input for a cleaner reading on more sensitive mice.
		var mouseDelta = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));
 
		
		
		// Scale input against the sensitivity setting and multiply that against the smoothing value.
		mouseDelta = Vector2.Scale(mouseDelta, new Vector2(sensitivity.x * smoothing.x, sensitivity.y * smoothing.y));
 
		// Interpolate mouse movement over time to apply smoothing delta.
		_smoothMouse.x = Mathf.Lerp(_smoothMouse.x, mouseDelta.x, 1f / smoothing.x);
		_smoothMouse.y = Mathf.Lerp(_smoothMouse.y, mouseDelta.y, 1f / smoothing.y);
 
		// Find the absolute mouse movement value from point zero.
		_mouseAbsolute += _smoothMouse;
		
		// Clamp and apply the local x value first, so as not to be affected by world transforms.
		if (clampInDegrees.x < 360)
			_mouseAbsolute.x = Mathf.Clamp(_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);
		
		var xRotation = Quaternion.AngleAxis(-_mouseAbsolute.y, targetOrientation * Vector3.right);
		if(!missFrame)
			transform.localRotation = xRotation;
		
		// Then clamp and apply the global y value.
		if (clampInDegrees.y < 360)
			_mouseAbsolute.y = Mathf.Clamp(_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);
 
		if(!missFrame)
			transform.localRotation *= targetOrientation;
		
		// The up axis is taken after pitch and targetOrientation are applied, so yaw turns about
		// world up expressed in the current local frame.
		var yRotation = Quaternion.AngleAxis(_mouseAbsolute.x, transform.InverseTransformDirection(Vector3.up));
		if(!missFrame)
			transform.localRotation *= yRotation;
	
		missFrame = false;
	}
	
	/// <summary>
	/// Started by its string name, so renaming this method stops the fire cooldown from ever
	/// ending.
	/// </summary>
	IEnumerator enableFire() {
		yield return new WaitForSeconds(FIRE_RATE);
		canFire = true;
    }

}
