// Stand-in for 2D Toolkit's tk2dUIScrollableArea: keeps a scroll position (0..1) and nothing else.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    float value;

    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }

    public void SetScrollPercentWithoutEvent(float newScrollPercent)
    {
        Value = newScrollPercent;
    }
}
