/*
 * Polls Input once per frame in LateUpdate and forwards only the first touch to three virtual
 * hooks for subclasses to override. Any other touches only decide whether the event is tagged
 * MULTI. touchStartTime is set when a touch begins, and the Moved and End hooks receive the
 * seconds elapsed since then.
 */
using UnityEngine;

/// <summary>
/// Turns the first touch into OnTouchStart, OnTouchMoved and OnTouchEnd calls. The dispatch runs in
/// LateUpdate, so a subclass may hide Update with its own.
/// </summary>
public class TouchHandler : MonoBehaviour
{
    public Camera cam;
    public Collider collider;

    float touchStartTime;

    void LateUpdate()
    {
        if (Input.touchCount == 0)
            return;
        Touch touch = Input.GetTouch(0);
        ScreenTouchType touchType = Input.touchCount > 1 ? ScreenTouchType.MULTI : ScreenTouchType.SINGLE;
        Vector3 position = touch.position;
        // A Stationary touch matches no case and calls no hook.
        switch (touch.phase)
        {
            case TouchPhase.Began:
                touchStartTime = Time.time;
                OnTouchStart(position, touchType);
                break;
            case TouchPhase.Moved:
                OnTouchMoved(position, touch.deltaPosition, Time.time - touchStartTime, touchType);
                break;
            case TouchPhase.Ended:
            // A cancelled touch is reported through OnTouchEnd just like a lifted one.
            case TouchPhase.Canceled:
                OnTouchEnd(position, Time.time - touchStartTime, touchType);
                break;
        }
    }

    protected virtual void OnTouchStart(Vector3 tapPosition, ScreenTouchType touchType)
    {
    }

    protected virtual void OnTouchMoved(Vector3 tapPosition, Vector3 deltaMove, float duration, ScreenTouchType touchType)
    {
    }

    protected virtual void OnTouchEnd(Vector3 tapPosition, float duration, ScreenTouchType touchType)
    {
    }
}
