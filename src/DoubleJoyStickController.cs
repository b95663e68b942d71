using UnityEngine;

/// <summary>
/// Maps the two on-screen joysticks to ShipController calls every frame.
/// </summary>
public class DoubleJoyStickController : MonoBehaviour {

    public UMJDemo_Joystick TankControlJoyStick;
    public UMJDemo_Joystick TurretControlJoyStick;

    // the tank
    public ShipController Tank;

    // touch force at which idle
    private const float touchForce = 20f;

    // tank x direction force
    private const float touchX = 60f;

    // tank y direction force
    private const float touchY = 50f;

    // force to turn the tank right or left
    private const float touchForceTurret = 30f;

    // certain x force to control the turret.
    private const float touchXTurret = 30f;

    // set all the directions and rotations for the tank control and turret control joysticks.
    void Update()
    {
        // The turret turns only when the force exceeds 30 and x is beyond ±30; anything weaker is
        // ignored.
        if (TurretControlJoyStick.JSK_TouchForce > touchForceTurret)
        {
            if (TurretControlJoyStick.JSK_Direction.x > touchXTurret)
            {

                Tank.turnTurretRight();

            }
            else if (TurretControlJoyStick.JSK_Direction.x < -touchXTurret)
            {

                Tank.turnTurretLeft();
            }

        }



        // Below a force of 20 the tank idles. Above it, the x checks run after the y checks, so on
        // a diagonal push the turn overwrites the drive speeds.
        if (TankControlJoyStick.JSK_TouchForce < touchForce)
        {
             Tank.setIdle();

        }
        else
        {

            if (TankControlJoyStick.JSK_Direction.y > touchY)
            {

                Tank.moveForward();

            }

            if (TankControlJoyStick.JSK_Direction.y < -touchY)
            {

                Tank.moveBackward();
            }

            if (TankControlJoyStick.JSK_Direction.x > touchX)
            {

                Tank.moveRight();

            }

            if (TankControlJoyStick.JSK_Direction.x < -touchX)
            {

                Tank.moveLeft();
            }

        }
              
    }
}
