// Stand-in for the LeanTween animation library: rotateX/Y/Z tween one local Euler angle and
// moveLocalX/Y one local position axis, frame by frame, driven by a LeanTweenDriver component on
// the target (so tweens die with the object). A new tween of the same kind on an object replaces
// the old one; time 0 sets the value at once; each tween ends on the exact target.
using System;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeOutBounce, easeInBack, easeOutBack, easeSpring }

public class LTDescr
{
    internal int kind;                // 0..2 rotate x/y/z, 3..4 move local x/y
    internal float from, to, time, elapsed;
    internal LeanTweenType ease = LeanTweenType.easeOutQuad;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }
}

public static class LeanTween
{
    public static LTDescr rotateX(GameObject gameObject, float to, float time) { return Begin(gameObject, 0, to, time); }
    public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Begin(gameObject, 1, to, time); }
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Begin(gameObject, 2, to, time); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Begin(gameObject, 3, to, time); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Begin(gameObject, 4, to, time); }

    static LTDescr Begin(GameObject go, int kind, float to, float time)
    {
        var d = new LTDescr { kind = kind, to = to, time = time };
        if (go == null) return d;
        LeanTweenDriver drv = go.GetComponent<LeanTweenDriver>();
        if (drv == null) drv = go.AddComponent<LeanTweenDriver>();
        drv.Begin(d);
        return d;
    }

    internal static float Ease(LeanTweenType e, float t)
    {
        const float s = 1.70158f;
        switch (e)
        {
            case LeanTweenType.linear: return t;
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack: { float u = t - 1f; return 1f + u * u * ((s + 1f) * u + s); }
            case LeanTweenType.easeSpring: return 1f - MathF.Cos(t * 4.5f * MathF.PI) * (1f - t) * (1f - t);
            case LeanTweenType.easeOutBounce:
                {
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1f / d) return n * t * t;
                    if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d; return n * t * t + 0.984375f;
                }
        }
        return t * (2f - t);          // easeOutQuad, the default
    }
}

public class LeanTweenDriver : MonoBehaviour
{
    readonly LTDescr[] tweens = new LTDescr[5];
    // The Euler angles this driver last wrote. Reading them back from the rotation can give a
    // different but equivalent triple (e.g. at x = 90), so they are reused while the rotation is
    // still the one written.
    Vector3 euler;
    Quaternion wrote;
    bool hasEuler;

    internal void Begin(LTDescr d)
    {
        d.from = Get(d.kind);
        tweens[d.kind] = d;
        if (d.time <= 0f) { Set(d.kind, d.to); tweens[d.kind] = null; }
    }

    void Update()
    {
        for (int k = 0; k < tweens.Length; k++)
        {
            LTDescr d = tweens[k];
            if (d == null) continue;
            d.elapsed += Time.deltaTime;
            if (d.elapsed >= d.time) { tweens[k] = null; Set(k, d.to); }
            else Set(k, d.from + (d.to - d.from) * LeanTween.Ease(d.ease, d.elapsed / d.time));
        }
    }

    Vector3 Euler()
    {
        Quaternion q = transform.localRotation;
        float dot = q.x * wrote.x + q.y * wrote.y + q.z * wrote.z + q.w * wrote.w;
        return hasEuler && Math.Abs(dot) > 0.999999f ? euler : transform.localEulerAngles;
    }

    float Get(int k)
    {
        Vector3 v = k < 3 ? Euler() : transform.localPosition;
        return k == 0 || k == 3 ? v.x : k == 1 || k == 4 ? v.y : v.z;
    }

    void Set(int k, float value)
    {
        if (k >= 3)
        {
            Vector3 p = transform.localPosition;
            if (k == 3) p.x = value; else p.y = value;
            transform.localPosition = p;
            return;
        }
        Vector3 e = Euler();
        if (k == 0) e.x = value; else if (k == 1) e.y = value; else e.z = value;
        transform.localEulerAngles = e;
        euler = e;
        wrote = transform.localRotation;
        hasEuler = true;
    }
}
