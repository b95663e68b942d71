// Stand-in for the iTween animation library: each tween is an iTween component added to the target
// object and advanced in its Update with Time.deltaTime (move, scale, rotate, value with an
// "onupdate" message, position/rotation shakes). A new tween of the same kind on the same object
// replaces the running one. Each finite tween ends on the exact target, then removes itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these five ease types and three loop types exist in this stub; iTween itself offers
    /// many more ease curves, and using a name missing here will not compile.
    /// </summary>
    public enum EaseType { linear, easeInOutSine, easeOutExpo, easeOutBounce, easeInOutBounce }
    public enum LoopType { none, loop, pingPong }

    static readonly List<iTween> live = new List<iTween>();

    string kind, onupdate;
    bool local, done;
    float time, elapsed;
    Vector3 from, to;                 // for shakes: from = rest value, to = amount
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop = LoopType.none;

    /// <summary>
    /// An odd number of arguments silently drops the last one in this stub, unlike iTween, whose
    /// Hash logs an error and returns null.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            h[args[i] is string s ? s.ToLowerInvariant() : args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        bool isLocal = Flag(args, "islocal");
        Vector3 cur = isLocal ? target.transform.localPosition : target.transform.position;
        Launch(target, "move", args, cur, Vec(args, "position", cur), isLocal);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        Vector3 cur = target.transform.localScale;
        Launch(target, "scale", args, cur, Vec(args, "scale", cur), true);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        bool isLocal = Flag(args, "islocal");
        Vector3 cur = isLocal ? target.transform.localEulerAngles : target.transform.eulerAngles;
        // Angles are blended component by component from the current Euler angles, so 350 to 10
        // degrees turns 340 degrees the long way; iTween instead picks the shorter turn on each
        // axis.
        Vector3 end = new Vector3(Num(args, "x", cur.x), Num(args, "y", cur.y), Num(args, "z", cur.z));
        Launch(target, "rotate", args, cur, end, isLocal);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        Launch(target, "value", args, new Vector3(Num(args, "from", 0f), 0, 0), new Vector3(Num(args, "to", 0f), 0, 0), false);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        if (target == null) return;
        Launch(target, "shakePosition", Hash("time", time), target.transform.localPosition, amount, true);
    }

    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        if (target == null) return;
        Launch(target, "shakeRotation", Hash("time", time), target.transform.localEulerAngles, amount, true);
    }

    static void Launch(GameObject go, string kind, Hashtable args, Vector3 from, Vector3 to, bool isLocal)
    {
        string callback = kind == "value" ? args["onupdate"] as string : null;
        live.RemoveAll(x => x == null || x.done);
        foreach (iTween old in live)
        {
            if (old.gameObject != go || old.kind != kind || old.onupdate != callback) continue;
            if (kind.StartsWith("shake")) from = old.from;     // keep the true rest value
            old.Stop();
        }
        iTween tw = go.AddComponent<iTween>();
        tw.kind = kind; tw.onupdate = callback; tw.from = from; tw.to = to; tw.local = isLocal;
        tw.time = Num(args, "time", 1f);
        if (args["easetype"] is EaseType et) tw.ease = et;
        if (args["looptype"] is LoopType lt) tw.loop = lt;
        else if (Flag(args, "isloop")) tw.loop = LoopType.loop;
        live.Add(tw);
        if (tw.time <= 0f) tw.Finish();
    }

    void Update()
    {
        if (done) return;
        elapsed += Time.deltaTime;
        if (loop == LoopType.none && elapsed >= time) { Finish(); return; }
        float p;
        if (loop == LoopType.loop) p = (elapsed % time) / time;
        else if (loop == LoopType.pingPong)
        {
            float c = elapsed % (2f * time);
            p = c <= time ? c / time : 2f - c / time;
        }
        else p = elapsed / time;

        if (kind.StartsWith("shake"))
        {
            float k = 1f - p;
            Set(from + new Vector3(Rnd(to.x), Rnd(to.y), Rnd(to.z)) * k);
        }
        else Set(from + (to - from) * Ease(ease, p));
    }

    void Finish()
    {
        Set(kind.StartsWith("shake") ? from : to);
        Stop();
    }

    void Stop()
    {
        done = true;
        Destroy(this);
    }

    void Set(Vector3 v)
    {
        Transform t = transform;
        switch (kind)
        {
            case "move": if (local) t.localPosition = v; else t.position = v; break;
            case "scale": t.localScale = v; break;
            case "rotate": if (local) t.localEulerAngles = v; else t.eulerAngles = v; break;
            case "shakePosition": t.localPosition = v; break;
            case "shakeRotation": t.localEulerAngles = v; break;
            case "value": if (onupdate != null) gameObject.SendMessage(onupdate, v.x); break;
        }
    }

    static float Rnd(float a) { return a == 0f ? 0f : UnityEngine.Random.Range(-a, a); }

    static bool Flag(Hashtable args, string key) { return args[key] is bool b && b; }

    static float Num(Hashtable args, string key, float fallback)
    {
        object v = args[key];
        return v == null ? fallback : Convert.ToSingle(v);
    }

    static Vector3 Vec(Hashtable args, string key, Vector3 fallback)
    {
        object v = args[key];
        return v is Vector3 v3 ? v3 : fallback;
    }

    static float Ease(EaseType e, float t)
    {
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.easeInOutSine: return 0.5f - 0.5f * MathF.Cos(MathF.PI * t);
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f + 0.5f * Bounce(2f * t - 1f);
        }
        return t;
    }

    // Piecewise parabolas: reaches 1, then three shrinking bounces back up to 1.
    static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d; return n * t * t + 0.984375f;
    }
}
