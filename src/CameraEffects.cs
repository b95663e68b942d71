/*
 * Toggles the camera between a wide and a zoomed view, and shakes this object. Zooming tweens the
 * camera's local position and field of view with iTween, notifies OnZoomChanged listeners, and
 * shows a sprite partway into the zoom-in. A shared isShaking flag, cleared by a timed Invoke,
 * stops shakes from overlapping.
 */
using UnityEngine;

public class CameraEffects : MonoBehaviour {

    public GameObject myCamera;

    public GameObject zoomSprite;
    public GameObject zoomPoint;

    private bool isZoomed = false;
    private bool isShaking = false;

    /// <summary>
    /// Field of view in degrees: 60 wide, 30 zoomed.
    /// </summary>
    const float zoomFieldMax = 60;
    const float zoomFieldMin = 30;

    /// <summary>
    /// Tracks the current field of view so a reversal mid-tween starts from wherever the tween
    /// reached.
    /// </summary>
    float zoomField = zoomFieldMax;

    const float zoomTime = 1f;

    public static System.Action<bool> OnZoomChanged;

    // Use this for initialization
    void Start () {
	
        zoomField = zoomFieldMax;
        myCamera.GetComponent<Camera>().fieldOfView = zoomField;
        NGUITools.SetActive(zoomSprite, false);

    }

    public void changeZoom(){

        if (isZoomed)
        {

            isZoomed = false;

            if (OnZoomChanged != null) OnZoomChanged(isZoomed);

            iTween.MoveTo(myCamera, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", zoomTime));
            // The field-of-view tween lasts zoomTime / 2 (0.5 s) while the move takes 1 s; iTween
            // passes each step to updateField by name.
            iTween.ValueTo(gameObject, iTween.Hash("from", zoomField, "to", zoomFieldMax, "onupdate", "updateField", "time", zoomTime / 2f));

            // Cancels a sprite still pending from a quick zoom-in, so it cannot appear after
            // zooming back out.
            CancelInvoke("delyaedSprite");
            NGUITools.SetActive(zoomSprite, false);
		
        }
        else
        {

            isZoomed = true;

            if (OnZoomChanged != null) OnZoomChanged(isZoomed);
			

            iTween.MoveTo(myCamera, iTween.Hash("position", zoomPoint.transform.localPosition, "islocal", true, "time", zoomTime));
            iTween.ValueTo(gameObject, iTween.Hash("from", zoomField, "to", zoomFieldMin, "onupdate", "updateField", "time", zoomTime / 2f));

            // The sprite appears at 0.5 s, as the field-of-view tween finishes.
            Invoke("delyaedSprite", zoomTime / 2f);
        }
    }

    /// <summary>
    /// Called by name from iTween's onupdate, so renaming it breaks the zoom.
    /// </summary>
    void updateField(float newField)
    {
        zoomField = newField;
        myCamera.GetComponent<Camera>().fieldOfView = zoomField;
    }


    void delyaedSprite()
    {
        NGUITools.SetActive(zoomSprite, true);
    }


    public void fireShakeCamera()
    {
        // A running shake blocks a new one. isShaking clears when the shake ends (0.35 s here,
        // 0.8 s for a hit), so a new shake starts from the rest position.
        if (isShaking)
            return;

        isShaking = true;

		float finalShakeAmt = 0.2f;
		float finalRotAmt = 0.5f;
		float shakeTime = 0.35f;

		iTween.ShakePosition(gameObject, new Vector3(finalShakeAmt,finalShakeAmt,finalShakeAmt), shakeTime);
		iTween.ShakeRotation(gameObject, new Vector3(finalRotAmt,finalRotAmt,finalRotAmt), shakeTime);

		Invoke("resetShake", shakeTime);
    }

	
	public void hitShakeCamera()
    {
        if (isShaking)
            return;

        isShaking = true;
		
		float finalShakeAmt = 0.5f;
		float finalRotAmt = 0.8f;
		float shakeTime = 0.8f;
		
		iTween.ShakePosition(gameObject, new Vector3(finalShakeAmt,finalShakeAmt,finalShakeAmt), shakeTime);
		iTween.ShakeRotation(gameObject, new Vector3(finalRotAmt,finalRotAmt,finalRotAmt), shakeTime);

		Invoke("resetShake", shakeTime);
    }


    void resetShake()
    {
        isShaking = false;
    }





}
