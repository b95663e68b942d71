using UnityEngine;

/// <summary>
/// Camera follow settings. CameraRotation takes its pitch limits from them: from
/// localHeight / minFactor up to localHeight degrees.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public static float localHeight = 30f;
    public static float minFactor = 3f;
}
