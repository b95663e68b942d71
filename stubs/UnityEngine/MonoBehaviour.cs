// Stand-in for Unity's Behaviour and MonoBehaviour: enabled (sends OnEnable/OnDisable), Invoke,
// coroutines and the yield instructions they wait on. Host.cs drives them each frame.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public sealed class WaitForFixedUpdate : YieldInstruction { }
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string name;
    internal bool done;
    internal int kind, readyFrame, readyFixed; // kind: 0 next frame, 1 seconds, 2 fixed step, 3 waitOn
    internal double until;
    internal object waitOn;
}

public class Behaviour : Component
{
    internal bool live; // OnEnable sent and OnDisable not yet
    public bool enabled
    {
        get => m_Enabled;
        set
        {
            if (m_Enabled == value) return;
            m_Enabled = value;
            if (!value) Host.Sleep(this);
            else if (awoken && go.activeInHierarchy && go.InScene) Host.Wake(this);
        }
    }
    public bool isActiveAndEnabled => m_Enabled && go.activeInHierarchy;
    internal virtual void Toggled(bool live) { }
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public static void print(object message) => Debug.Log(message);

    public void Invoke(string methodName, float time)
    {
        if (!destroyed) Host.invokes.Add(new Host.Invocation { owner = this, name = methodName, at = Host.clock + time });
    }
    public void CancelInvoke() => Host.CancelInvokes(this, null);
    public void CancelInvoke(string methodName) => Host.CancelInvokes(this, methodName);
    public bool IsInvoking() => IsInvoking(null);
    public bool IsInvoking(string methodName) =>
        Host.invokes.Exists(i => !i.dead && i.owner == (object)this && (methodName == null || i.name == methodName));

    public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);
    public Coroutine StartCoroutine(string methodName)
    {
        MethodInfo m = Host.Find(GetType(), methodName, 0);
        if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return Run(Host.Call(this, m, null) as IEnumerator, methodName);
        Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
        return null;
    }
    // Runs at once to the first yield, as Unity does.
    internal Coroutine Run(IEnumerator routine, string name)
    {
        if (routine == null || destroyed) return null;
        if (!go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = this, routine = routine, name = name };
        Host.routines.Add(co);
        Host.Advance(co);
        return co;
    }
    public void StopCoroutine(string methodName) => Host.StopRoutines(this, co => co.name == methodName);
    public void StopCoroutine(Coroutine routine) => Host.StopRoutines(this, co => co == routine);
    public void StopAllCoroutines() => Host.StopRoutines(this, null);
}
