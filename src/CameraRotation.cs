/*
 * Turns this object with touch drags inside a central screen box. It keeps yaw and pitch in static
 * fields x and y, so every instance shares them, and clamps pitch between limits derived from
 * SmoothFollow's values.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour
{

    public Vector2 speed = new Vector2(135f, 135f);

    public Vector2 maxSpeed = new Vector2(100f, 100f);

    /// <summary>
    /// Field initializers read SmoothFollow's statics when the component is created.
    /// </summary>
    private float yMinLimit = SmoothFollow.localHeight / SmoothFollow.minFactor;

    private float yMaxLimit = SmoothFollow.localHeight;
    public int xMinLimit = 0;
    public int xMaxLimit = 180;

    /// <summary>
    /// Start resets the shared yaw to 90 and the pitch to half of SmoothFollow.localHeight.
    /// </summary>
    public static float x = 0;

    public static float y = 0;

    public static float rotationFactor = 0;

    public static bool isBtnClicked = false;

    // Use this for initialization
    void Start()
    {
        isBtnClicked = false;
        rotationFactor = 0;
        x = 90;
        y = SmoothFollow.localHeight / 2f;
    }

    void Update()
    {
        GetInputTouch();
    }

    bool click = false;
    Vector3 preXY;
    Vector3 postXY;
    Vector2 touch0;
    Vector2 touch1;
    float distance;
    float preDistance;


    private void GetInputTouch()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {

            if (Input.GetTouch(i).phase == TouchPhase.Moved)
            {
                // The active box spans 1/3 to 2/3 of the width and 1/2 to 11/12 of the height; on
                // 1920x1080 that is x 640–1280, y 540–990.
                if (Input.GetTouch(i).position.x > Screen.width * 2f / 6f)
                {
                    if (Input.GetTouch(i).position.x < Screen.width * 4f / 6f)
                    {
                        if (Input.GetTouch(i).position.y > Screen.height * 3f / 6f)
                        {
                            if (Input.GetTouch(i).position.y < Screen.height * 5.5f / 6)
                            {
                                // Uses the Mouse X/Y axes rather than the touch delta, capped at
                                // ±maxSpeed; each moving touch in the box applies the same delta
                                // again.
                                x += Mathf.Clamp(Input.GetAxis("Mouse X") * speed.x, -maxSpeed.x, maxSpeed.x) * Time.deltaTime * 0.5f;
                                y -= Mathf.Clamp(Input.GetAxis("Mouse Y") * speed.y, -maxSpeed.y, maxSpeed.y) * Time.deltaTime * 0.4f;

                                y = ClampAngle(y, yMinLimit, yMaxLimit);

                                transform.rotation = Quaternion.Euler(y, x, 0);
                            }
                        }
                    }
                }

                

            }
        }
    }




    /// <summary>
    /// C#'s % keeps the sign, so -30 stays -30 before being clamped to [min, max].
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        angle = angle % 360;
        return Mathf.Clamp(angle, min, max);
    }
}
