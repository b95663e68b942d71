// Stand-in for Unity's GameObject and Component: components, activation, tags, SendMessage and the
// scene searches (Find, FindGameObjectWithTag) over active scene objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal readonly Transform tr;
    internal bool active = true, isTemplate, keep;
    /// <summary>
    /// Any string is taken as a tag; Unity throws when a tag that is not defined in its tag manager
    /// is set.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        nm = name;
        tr = new Transform { go = this };
        comps.Add(tr);
        Host.objects.Add(this);
        Host.comps.Add(tr);
    }

    public Transform transform => tr;
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (tr.p == null || tr.p.go.activeInHierarchy);
    internal bool InScene => !destroyed && !tr.root.go.isTemplate;

    public void SetActive(bool value)
    {
        if (active == value) return;
        bool was = activeInHierarchy;
        active = value;
        if (was != activeInHierarchy && InScene) Host.ActiveChanged(this, value);
    }
    public bool CompareTag(string t) => tag == t;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        if (type == typeof(Transform)) return tr;
        return Attach(type, true);
    }
    internal Component Attach(Type type, bool announce)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        comps.Add(c);
        Host.comps.Add(c);
        if (announce) Host.Added(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in comps) if (!c.destroyed && c is T t) return t;
        return default(T);
    }
    public Component GetComponent(Type type) => comps.Find(c => !c.destroyed && type.IsInstanceOfType(c));
    // Self first, then children depth-first; active objects only unless includeInactive.
    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        T[] all = GetComponentsInChildren<T>(includeInactive);
        return all.Length > 0 ? all[0] : default(T);
    }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var l = new List<T>();
        if (includeInactive || activeInHierarchy) Collect(this, includeInactive, l);
        return l.ToArray();
    }
    static void Collect<T>(GameObject g, bool inc, List<T> l)
    {
        foreach (Component c in g.comps) if (!c.destroyed && c is T t) l.Add(t);
        foreach (Transform k in g.tr.kids) if (inc || k.go.active) Collect(k.go, inc, l);
    }

    // Every MonoBehaviour's method of that name (with or without the argument) is called.
    public void SendMessage(string methodName) => Send(methodName, null, false);
    public void SendMessage(string methodName, object value) => Send(methodName, value, true);
    void Send(string n, object arg, bool hasArg)
    {
        bool any = false;
        foreach (Component c in comps.ToArray())
        {
            if (!(c is MonoBehaviour) || c.destroyed) continue;
            Type t = c.GetType();
            MethodInfo m = hasArg ? Host.Find(t, n, 1) ?? Host.Find(t, n, 0) : Host.Find(t, n, 0) ?? Host.Find(t, n, 1);
            if (m == null) continue;
            any = true;
            ParameterInfo[] ps = m.GetParameters();
            Host.Call(c, m, ps.Length == 0 ? null : new[] { Coerce(arg, ps[0].ParameterType) });
        }
        if (!any) Debug.LogError("SendMessage " + n + " has no receiver!");
    }
    static object Coerce(object v, Type t)
    {
        if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        try
        {
            if (!t.IsInstanceOfType(v) && t.IsEnum) return Enum.ToObject(t, v);
            if (!t.IsInstanceOfType(v) && v is IConvertible) return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }
        catch (Exception) { }
        return v;
    }

    // name may be a path "Parent/Child" (matched at the end of the object's path).
    public static GameObject Find(string name)
    {
        string[] parts = name.Trim('/').Split('/');
        return Host.objects.Find(g => g.InScene && g.activeInHierarchy && Match(g.tr, parts, parts.Length - 1, name.StartsWith("/")));
    }
    static bool Match(Transform t, string[] parts, int i, bool rooted) =>
        t.go.nm == parts[i] && (i == 0 ? !rooted || t.p == null : t.p != null && Match(t.p, parts, i - 1, rooted));
    /// <summary>
    /// A tag that is not defined just finds nothing here; Unity throws for such a tag.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(g => g.tag == tag && g.InScene && g.activeInHierarchy);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.FindAll(g => g.tag == tag && g.InScene && g.activeInHierarchy).ToArray();
}

public class Component : Object
{
    internal GameObject go;
    internal bool awoken, held; // held: added during Host.Build, waiting for its end
    [SerializeField] internal bool m_Enabled = true;

    public GameObject gameObject => go;
    public Transform transform => go.tr;
    public string tag { get => go.tag; set => go.tag = value; }
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public bool CompareTag(string t) => go.tag == t;
    public void SendMessage(string methodName) => go.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    // Engine components copy their non-serialized state on Instantiate here.
    internal virtual void CopyState(Component src) { }
}
