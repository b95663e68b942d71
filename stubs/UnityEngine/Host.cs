// Stand-in for the part of Unity's engine that runs the game. Host is the frame loop used by start/
// and the tests (messages, coroutines, Invoke, physics, destroy queue, scene loading); also Time,
// Debug, PlayerPrefs, Screen, Application and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    public static float FrameTime = 0.02f;
    public static readonly List<Exception> Errors = new List<Exception>();
    public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.InScene).ToList();

    internal static double clock;
    internal static int frame, fixedCount, building;
    internal static bool inFrame;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Component> comps = new List<Component>();
    internal static readonly List<Coroutine> routines = new List<Coroutine>();
    internal static readonly List<Invocation> invokes = new List<Invocation>();
    static List<Component> held = new List<Component>();
    static readonly List<Object> doomed = new List<Object>();
    static List<Action> later = new List<Action>();
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static string loadName; static int loadAt; static AsyncOperation loadOp;

    internal class Invocation { public MonoBehaviour owner; public string name; public double at; public bool dead; }

    public static void RegisterScene(string name, Action build) => scenes[name] = build;
    public static void RunLater(Action action) => later.Add(action);
    public static GameObject Template(string name) => new GameObject(name) { isTemplate = true };

    // No messages while build runs; then Awake and OnEnable per component, in creation order.
    public static void Build(Action build)
    {
        building++;
        try { build(); } finally { building--; }
        if (building > 0) return;
        List<Component> list = held; held = new List<Component>();
        foreach (Component c in list) c.held = false;
        foreach (Component c in list) if (!c.destroyed && c.go.InScene && c.go.activeInHierarchy) Wake(c);
        if (!inFrame) { Flush(); if (loadName != null && loadOp == null) LoadPending(); }
    }

    public static void Run(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
    public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }

    static void Frame()
    {
        inFrame = true;
        List<Action> now = later; later = new List<Action>();
        clock += FrameTime; frame++;
        Input.NewFrame();
        for (bool more = true; more;)
        {
            more = false;
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour mb && !mb.started && mb.live)
                {
                    mb.started = more = true;
                    if (Send(mb, "Start") is IEnumerator e) mb.Run(e, null);
                }
        }
        // FixedUpdate and the physics step run exactly once per frame, with the same step as
        // Update; Unity runs them zero or more times per frame on a separate fixed timestep.
        fixedCount++;
        Each("FixedUpdate");
        PhysicsSim.Step(FrameTime);
        Resume(true);
        Each("Update");
        Resume(false);
        foreach (Invocation iv in invokes.ToArray())
            if (!iv.dead && clock >= iv.at - 1e-6)
            {
                iv.dead = true;
                MethodInfo m = Find(iv.owner.GetType(), iv.name, 0);
                if (m != null) Call(iv.owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + iv.owner.GetType().Name + "." + iv.name + " couldn't be called.");
            }
        invokes.RemoveAll(i => i.dead);
        foreach (Component c in comps.ToArray()) if (c is NavMeshAgent a && a.live) a.Move(FrameTime);
        Each("LateUpdate");
        foreach (Action a in now) try { a(); } catch (Exception ex) { Report(ex, "Host.RunLater"); }
        Flush();
        inFrame = false;
        if (loadName != null && frame >= loadAt) LoadPending();
        objects.RemoveAll(g => g.destroyed);
        comps.RemoveAll(c => c.destroyed);
    }

    static void Each(string msg)
    {
        foreach (Component c in comps.ToArray()) if (c is MonoBehaviour mb && mb.started && mb.live) Send(mb, msg);
    }

    public static void Reset()
    {
        inFrame = false; building = 0;
        foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.tr.p == null) Kill(g, g.InScene);
        objects.Clear(); comps.Clear(); routines.Clear(); invokes.Clear(); held.Clear(); doomed.Clear(); later.Clear();
        loadName = null; loadOp = null; clock = 0; frame = fixedCount = 0;
        PlayerPrefs.DeleteAll(); Input.Clear(); Application.Clear(); Resources.cache.Clear(); PhysicsSim.Clear();
        Random.InitState(0);
        Errors.Clear(); Debug.Lines.Clear();
    }

    // ---- messages: found by name on the most derived type first, public or not ----
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
    internal static MethodInfo Find(Type type, string name, int args)
    {
        if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
        for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args);
        return methods[(type, name, args)] = found;
    }
    internal static object Send(Component c, string name, params object[] args)
    {
        MethodInfo m = c is MonoBehaviour && !c.destroyed ? Find(c.GetType(), name, args.Length) : null;
        return m == null ? null : Call(c, m, args.Length == 0 ? null : args);
    }
    internal static object Call(object target, MethodInfo m, object[] args)
    {
        try { return m.Invoke(target, args); }
        catch (Exception e) { Report(e is TargetInvocationException t ? t.InnerException : e, target.GetType().Name + "." + m.Name); }
        return null;
    }
    internal static void Report(Exception e, string where)
    {
        Errors.Add(e);
        Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + where + ") " + (e.StackTrace ?? "").Split('\n')[0].Trim());
    }

    // ---- lifecycle ----
    internal static void Added(Component c)
    {
        if (!c.go.InScene) return;
        if (building > 0) { c.held = true; held.Add(c); }
        else if (c.go.activeInHierarchy) Wake(c);
    }
    internal static void Wake(Component c)
    {
        if (c.destroyed || c.held) return;
        if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
        if (c is Behaviour b && b.m_Enabled && !b.live && !c.destroyed && c.go.activeInHierarchy)
        {
            b.live = true; b.Toggled(true); Send(c, "OnEnable");
        }
    }
    internal static void Sleep(Component c)
    {
        if (c is Behaviour b && b.live) { b.live = false; b.Toggled(false); Send(c, "OnDisable"); }
    }
    internal static void ActiveChanged(GameObject g, bool on)
    {
        foreach (Component c in g.comps.ToArray())
            if (on) Wake(c);
            else { Sleep(c); if (c is MonoBehaviour mb) StopRoutines(mb, null); }
        foreach (Transform k in g.tr.kids.ToArray()) if (k.go.active && !k.go.destroyed) ActiveChanged(k.go, on);
    }
    static void Stop(MonoBehaviour mb) { StopRoutines(mb, null); CancelInvokes(mb, null); }

    // Destroy waits for the end of the frame (or of Build); outside both it is done at once.
    internal static void Destroy(Object o, bool now)
    {
        if (!Object.Alive(o)) return;
        if (now || (!inFrame && building == 0)) Kill(o, true);
        else if (!doomed.Contains(o)) doomed.Add(o);
    }
    static void Flush()
    {
        while (doomed.Count > 0) { Object[] list = doomed.ToArray(); doomed.Clear(); foreach (Object o in list) Kill(o, true); }
    }
    static void Kill(Object o, bool messages)
    {
        if (o == null) return;
        if (o is GameObject g)
        {
            if (messages && g.InScene) Farewell(g);
            g.tr.p?.kids.Remove(g.tr);
            g.tr.p = null;
            Mark(g);
        }
        else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
        else if (o is Component c)
        {
            if (messages && c.go.InScene) { Sleep(c); if (c.awoken) Send(c, "OnDestroy"); }
            c.destroyed = true;
            c.go.comps.Remove(c);
            if (c is MonoBehaviour mb) Stop(mb);
        }
        else o.destroyed = true;
    }
    static void Farewell(GameObject g)
    {
        foreach (Component c in g.comps.ToArray()) { Sleep(c); if (c.awoken) Send(c, "OnDestroy"); }
        foreach (Transform k in g.tr.kids.ToArray()) Farewell(k.go);
    }
    static void Mark(GameObject g)
    {
        g.destroyed = true;
        foreach (Component c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) Stop(mb); }
        foreach (Transform k in g.tr.kids) Mark(k.go);
    }

    // ---- coroutines and invokes ----
    internal static void StopRoutines(MonoBehaviour mb, Func<Coroutine, bool> which)
    {
        foreach (Coroutine co in routines) if (co.owner == (object)mb && (which == null || which(co))) co.done = true;
    }
    internal static void CancelInvokes(MonoBehaviour mb, string name)
    {
        foreach (Invocation i in invokes) if (i.owner == (object)mb && (name == null || i.name == name)) i.dead = true;
    }
    internal static void Advance(Coroutine co)
    {
        bool more = false;
        try { more = co.routine.MoveNext(); }
        catch (Exception e)
        {
            string n = co.routine.GetType().Name; // compiler names it <Method>d__N
            Report(e, co.owner.GetType().Name + "." + n.Substring(n.IndexOf('<') + 1, Math.Max(0, n.IndexOf('>') - n.IndexOf('<') - 1)));
        }
        if (!more || co.done || co.owner.destroyed)
        {
            co.done = true; // whoever waits on this coroutine goes on at once
            foreach (Coroutine p in routines.ToArray()) if (!p.done && p.kind == 3 && p.waitOn == co) Advance(p);
            return;
        }
        object y = co.routine.Current;
        co.readyFrame = frame + 1; co.kind = 0; co.waitOn = null;
        if (y is WaitForSeconds w) { co.kind = 1; co.until = clock + w.seconds; }
        else if (y is WaitForFixedUpdate) { co.kind = 2; co.readyFixed = fixedCount + 1; }
        else if (y is Coroutine || y is AsyncOperation) { co.kind = 3; co.waitOn = y; }
        else if (y is IEnumerator ie) { co.kind = 3; co.waitOn = co.owner.Run(ie, null); }
    }
    static void Resume(bool fixedStep)
    {
        foreach (Coroutine co in routines.ToArray())
            if (!co.done && (fixedStep ? co.kind == 2 && fixedCount >= co.readyFixed
                : co.kind == 0 ? frame >= co.readyFrame
                : co.kind == 1 ? frame >= co.readyFrame && clock >= co.until - 1e-6
                : co.kind == 3 && (co.waitOn is Coroutine c ? c.done : co.waitOn is AsyncOperation op ? op.isDone : true)))
                Advance(co);
        routines.RemoveAll(c => c.done);
    }

    // ---- scenes ----
    internal static void Load(string name, AsyncOperation op)
    {
        loadName = name; loadOp = op; loadAt = op != null ? frame + 1 : frame;
        if (op == null && !inFrame && building == 0) LoadPending();
    }
    static void LoadPending()
    {
        string name = loadName; AsyncOperation op = loadOp;
        loadName = null; loadOp = null;
        if (!scenes.TryGetValue(name, out Action build))
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered with Host.RegisterScene.");
            return;
        }
        Flush();
        foreach (GameObject g in objects.ToArray())
            if (!g.destroyed && g.tr.p == null && g.InScene && !g.keep && (g.hideFlags & HideFlags.DontSave) == 0) Kill(g, true);
        Flush();
        objects.RemoveAll(g => g.destroyed);
        comps.RemoveAll(c => c.destroyed);
        Application.loadedLevelName = name;
        Build(build);
        if (op != null) op.isDone = true;
    }
}

public static class Time
{
    /// <summary>
    /// Every frame lasts exactly FrameTime, and fixedDeltaTime is the same value; Unity's deltaTime
    /// is the measured time of the last frame.
    /// </summary>
    public static float deltaTime => Host.FrameTime;
    public static float fixedDeltaTime => Host.FrameTime;
    public static float time => (float)Host.clock;
    public static int frameCount => Host.frame;
}

public static class Debug
{
    public static readonly List<string> Lines = new List<string>();
    public static void Log(object message)
    {
        string s = message?.ToString() ?? "Null";
        Lines.Add(s);
        Console.Out.WriteLine(s);
    }
    /// <summary>
    /// Warnings and errors are written exactly like Log, with no severity kept; Unity logs them as
    /// separate types.
    /// </summary>
    public static void LogWarning(object message) => Log(message);
    public static void LogError(object message) => Log(message);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Kept only in memory and emptied by Host.Reset; Unity keeps preferences on disk between runs.
    /// </summary>
    static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetFloat(string key, float value) => prefs[key] = value;
    public static void SetString(string key, string value) => prefs[key] = value;
    static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static void DeleteKey(string key) => prefs.Remove(key);
    public static void DeleteAll() => prefs.Clear();
    /// <summary>
    /// Does nothing; Unity writes the preferences to disk here.
    /// </summary>
    public static void Save() { }
}

/// <summary>
/// Settable fields that stay at 1280 by 720 unless changed; Unity's are read-only properties giving
/// the real window size.
/// </summary>
public static class Screen { public static int width = 1280, height = 720; }

public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

public static class Application
{
    public static string loadedLevelName { get; internal set; } = "";
    public static int QuitCalled;
    public static readonly List<string> OpenedURLs = new List<string>();
    /// <summary>
    /// Only scenes given to Host.RegisterScene can load; Unity loads scenes from the build
    /// settings.
    /// </summary>
    public static void LoadLevel(string name) => Host.Load(name, null);
    public static AsyncOperation LoadLevelAsync(string levelName) { var op = new AsyncOperation(); Host.Load(levelName, op); return op; }
    /// <summary>
    /// Only counts and logs the call; Unity quits a built player and ignores the call in the
    /// editor.
    /// </summary>
    public static void Quit() { QuitCalled++; Debug.Log("Application.Quit"); }
    /// <summary>
    /// Only records and logs the address; Unity hands it to the system to open.
    /// </summary>
    public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("Application.OpenURL " + url); }
    internal static void Clear() { QuitCalled = 0; OpenedURLs.Clear(); loadedLevelName = ""; }
}
