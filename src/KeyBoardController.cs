/*
 * Polls the keyboard each frame and forwards input to the tank. Space shakes the camera and fires,
 * A and D turn the turret, the arrow keys drive, and releasing any arrow sets the tank idle.
 */
using UnityEngine;

public class KeyBoardController : MonoBehaviour {

    // the tank
    public ShipController Tank;

	// Update is called once per frame
	void Update () {
	
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Looks up the holder by tag on every press, so an object tagged "cameraholder" with
            // CameraEffects must exist.
            GameObject.FindGameObjectWithTag("cameraholder").GetComponent<CameraEffects>().fireShakeCamera();
            Tank.fireRocket();
        }


        // Note: All of the key bindings are self explanatory for WADS and Arrows controller
        if (Input.GetKey(KeyCode.A))
        {
            Tank.turnTurretLeft();
        }

        if (Input.GetKey(KeyCode.D))
        {
            Tank.turnTurretRight();
        }

        // The idle call comes before the GetKey checks, so a still-held arrow overrides it in the
        // same frame.
        if (Input.GetKeyUp(KeyCode.UpArrow) || 
            Input.GetKeyUp(KeyCode.DownArrow) || 
            Input.GetKeyUp(KeyCode.LeftArrow) ||
            Input.GetKeyUp(KeyCode.RightArrow))
        {
           Tank.setIdle();
        }


        if (Input.GetKey(KeyCode.UpArrow))
        {
            Tank.moveForward();
        }

        
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Tank.moveBackward();
        }
        

        // Later calls overwrite both track speeds: Up with Right ends as a right turn, and Right
        // with Left ends as moveLeft.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Tank.moveRight();
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Tank.moveLeft();
        }

    }
}
