// Stand-in for the CameraFade screen-overlay script: keeps the overlay colour; StartFade moves it
// to the target colour over the given time, frame by frame.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public Color currentColor = new Color(0, 0, 0, 0);
    public bool fading;

    Color fadeFrom, fadeTo;
    float duration, elapsed;

    public void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
        currentColor = newScreenOverlayColor;
        fading = false;
    }

    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
        if (fadeDuration <= 0f) { SetScreenOverlayColor(newScreenOverlayColor); return; }
        fadeFrom = currentColor;
        fadeTo = newScreenOverlayColor;
        duration = fadeDuration;
        elapsed = 0f;
        fading = true;
    }

    void Update()
    {
        if (!fading) return;
        elapsed += Time.deltaTime;
        if (elapsed >= duration) { currentColor = fadeTo; fading = false; }
        else currentColor = Color.Lerp(fadeFrom, fadeTo, elapsed / duration);
    }
}
