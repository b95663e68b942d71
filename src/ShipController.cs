/*
 * Drives a six-wheel tracked vehicle by differential torque. The move methods set the per-side
 * speedLeft and speedRight, and ControlChanged sets a shared drive torque, brake torque and rear
 * steer angle from an analog vector. FixedUpdate, which only acts on a PlayerTank-tagged object,
 * sums these into every WheelCollider, halves the side speeds above 70 rpm and sets the backward
 * flag. Turret methods rotate toFollow, and followTurret turns the hull toward it.
 */
using UnityEngine;
using System.Collections;

public class ShipController : MonoBehaviour {
	
	public WheelCollider leftFront, leftMiddle, leftBack;
	public WheelCollider rightFront, rightMiddle, rightBack;
	
	public GameObject toFollow;

    private float speedLeft = 0;
    private float speedRight = 0;

    private float t_speed;
    private float t_brake;

    public float forwardTorque = 500f;
    private float backwardTorque = 40f;

    public float turretTorque = 0.5f;

    public float t_speed_max = 10f;
    public float t_streerAngle = 10f;

    private bool backward = false;
	
	// Use this for initialization
	void Start () {


		// Lowers the centre of mass 1.8 units below the origin.
		GetComponent<Rigidbody>().centerOfMass = new Vector3 (0.0f, -1.8f, 0.0f);


        // Overrides the field's 40 with two thirds of forwardTorque, e.g. 500 gives about 333.3.
        backwardTorque = forwardTorque * 2 / 3f;

        speedLeft = 0;
        speedRight = 0;

        backward = false;
    }



    const float steerTorque = 1;
    const float steerBiasHigh = 1.05F;
    const float steerBiasLow = 1f;


    const float tireDispTorque = 10f;
	
	const float speedMax = 70f;
	const float chainBias = 0.1f;

    public void setIdle()
    {
        speedLeft = 0;
        speedRight = 0;
    }

    /// <summary>
    /// Both sides take the larger of the two speeds, e.g. left 525 and right -500 become 525 each.
    /// </summary>
    public void setIdleRotation()
    {
        if (speedLeft > speedRight)
        {
            speedRight = speedLeft;
        }
        else
        {
            speedLeft = speedRight;
        }
    }

    public void followTurret()
    {
        // Adding 360 and taking % 360 keeps both headings in 0–360.
        float myYRotation = (transform.rotation.eulerAngles.y + 360) % 360;
        float toFollowYRotation = (toFollow.transform.rotation.eulerAngles.y + 360) % 360;

        myYRotation = myYRotation - toFollowYRotation;
        // This zeroes toFollowYRotation, so the checks below compare the hull's offset against 0.
        toFollowYRotation = toFollowYRotation - toFollowYRotation;
       
        // Wraps the offset into -180..180, e.g. hull 350 and turret 10 gives -20.
        if (myYRotation < -180f)
        {
            myYRotation += 360;
        }

        if (myYRotation > 180f)
        {
            myYRotation -= 360;
        }

        // Within 5 degrees either way the hull just drives forward.
        if ((toFollowYRotation ) + 5 > Mathf.Abs(myYRotation))
        {
            moveForward();
        }
        else if (myYRotation > toFollowYRotation)
        {
            speedLeft = -forwardTorque * steerTorque * steerBiasLow;
            // Left track reverses at 500 while the right drives at 500 * 1.05 * 1.1 = 577.5,
            // spinning the hull in place.
            speedRight = forwardTorque * steerTorque * steerBiasHigh * 1.1f;
        }
        else if (myYRotation < toFollowYRotation)
        {
            speedLeft = forwardTorque * steerTorque * steerBiasHigh;
            speedRight = -forwardTorque * steerTorque * steerBiasLow;
        }
    }

	public void moveForward()
    {
        speedLeft = forwardTorque;
        speedRight = forwardTorque;
	}
	
	public void moveBackward()
    {
        speedLeft = -backwardTorque;
        speedRight = -backwardTorque;
	}

	public void moveLeft()
    {
        if (!backward)
        {
            speedLeft = -forwardTorque * steerTorque * steerBiasLow;
            speedRight = forwardTorque * steerTorque * steerBiasHigh * 1.1f;
        }
        else
        {
            // While reversing, both signs flip so the steering matches the backward motion.
            speedLeft = forwardTorque * steerTorque * steerBiasLow;
            speedRight = -forwardTorque * steerTorque * steerBiasHigh * 1.1f;
        }
	}
	
	public void moveRight()
    {
        if (!backward) { 
            speedLeft = forwardTorque * steerTorque * steerBiasHigh;
            speedRight = -forwardTorque * steerTorque * steerBiasLow;
        }
        else
        {
		    speedLeft = -forwardTorque * steerTorque * steerBiasHigh;
            speedRight = forwardTorque * steerTorque * steerBiasLow;
        }
	}

    public void turnTurretLeft()
    {
        // Turns turretTorque (0.5) degrees per call, so the turn rate follows the frame rate.
        toFollow.transform.Rotate(new Vector3(0, -turretTorque, 0));

    }

    public void turnTurretRight()
    {
        toFollow.transform.Rotate(new Vector3(0, turretTorque, 0));
	
	}

    public void turnTurretLeft(float factor)
    {
        toFollow.transform.Rotate(new Vector3(0, -turretTorque * factor, 0));

    }

    public void turnTurretRight(float factor)
    {
        toFollow.transform.Rotate(new Vector3(0, turretTorque * factor, 0));

    }

    void LateUpdate() {
     
	}
	
    public void fireRocket()
    {

        StartCoroutine(fireRocketCoroutine());
	}
	
    IEnumerator fireRocketCoroutine()
    {
        yield return null;
    }

    public void fireGuidedRocket()
    {
        // Plays the sound only on a PlayerTank-tagged object while sound is enabled.
        if (gameObject.CompareTag("PlayerTank"))
        {
            if (Methods.isSoundEnabled)
            {
                gameObject.GetComponent<AudioSource>().Play();
            }
        }
    }


   
    public void ControlChanged(Vector3 change)
    {
        // Analog drive, e.g. y = 0.5 with torque 500 gives 250.
        t_speed = change.y * forwardTorque;

        // Brakes when input opposes the wheel's spin: rpm 20 with y = -0.5 brakes at 250. At
        // exactly 0 rpm, t_brake keeps its previous value.
        if (leftMiddle.rpm > 0)
        {
            if (change.y < 0)
            t_brake = Mathf.Abs(change.y) * forwardTorque;
            else
            t_brake = 0;
        }
        else if (leftMiddle.rpm < 0)
        {
            if (change.y > 0)
            t_brake = Mathf.Abs(change.y) * forwardTorque;
            else
            t_brake = 0;
        }


        // Ignores steering inside ±0.3; beyond it the rear wheels turn opposite to x, up to 10
        // degrees.
        if (change.x > 0.3 || change.x < -0.3f)
        {
            leftBack.steerAngle = change.x * -t_streerAngle;
            rightBack.steerAngle = change.x * -t_streerAngle;
        }
        else
        {
            leftBack.steerAngle = 0;
            rightBack.steerAngle = 0;
        }
        

        // Zeroes drive at t_speed_max (10) rpm forward or half that backward; speedLeft and
        // speedRight still apply.
        if (leftMiddle.rpm >= t_speed_max)
            t_speed = 0f;
        else if (leftMiddle.rpm <= -(t_speed_max / 2f))
            t_speed = 0f;
    }

    

	void FixedUpdate () {
		
        if (CompareTag("PlayerTank"))
        {

            // Halving repeats every physics step above 70 rpm, e.g. 500, 250, 125.
            if (Mathf.Abs(rightMiddle.rpm) > speedMax || Mathf.Abs(leftMiddle.rpm) > speedMax)
            {
                speedLeft = speedLeft / 2;
                speedRight = speedRight / 2;
            }

            // Each track gets its own speed on top of ControlChanged's drive torque; all six wheels
            // get the same brake torque.
            leftFront.motorTorque = t_speed + speedLeft;
            leftMiddle.motorTorque = t_speed + speedLeft;
            leftBack.motorTorque = t_speed + speedLeft;

            rightFront.motorTorque = t_speed + speedRight;
            rightMiddle.motorTorque = t_speed + speedRight;
            rightBack.motorTorque = t_speed + speedRight;

            leftFront.brakeTorque = t_brake;
            leftMiddle.brakeTorque = t_brake;
            leftBack.brakeTorque = t_brake;

            rightFront.brakeTorque = t_brake;
            rightMiddle.brakeTorque = t_brake;
            rightBack.brakeTorque = t_brake;

            // Recomputed each step; backward is only true while both middle wheels turn below -2
            // rpm.
            backward = false;

            // backward check

            if (rightMiddle.rpm < -2f && leftMiddle.rpm < -2f)
            {
                backward = true;
            }



        }
    }
}
