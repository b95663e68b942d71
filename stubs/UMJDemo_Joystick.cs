// Stand-in for the UMJ on-screen joystick demo script: a touch that begins within `radius` pixels
// of `screenCenter` is captured; while it is held, JSK_Direction is its offset from the centre
// (clamped to radius, in pixels) and JSK_TouchForce that offset's length; on release both are zero.
using UnityEngine;

public class UMJDemo_Joystick : MonoBehaviour
{
    public float radius = 100f;
    public Vector2 screenCenter;
    public Vector2 JSK_Direction;
    public float JSK_TouchForce;

    int finger = -1;

    void Update()
    {
        bool seen = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (finger < 0 && t.phase == TouchPhase.Began && (t.position - screenCenter).magnitude <= radius)
                finger = t.fingerId;
            if (t.fingerId != finger) continue;
            seen = true;
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { Release(); break; }
            Vector2 d = t.position - screenCenter;
            if (d.magnitude > radius) d = d.normalized * radius;
            JSK_Direction = d;
            JSK_TouchForce = d.magnitude;
        }
        if (!seen && finger >= 0) Release();   // the captured touch is gone
    }

    void OnDisable() { Release(); }

    void Release()
    {
        finger = -1;
        JSK_Direction = Vector2.zero;
        JSK_TouchForce = 0f;
    }
}
