// Stand-in for Unity's UnityEngine.Object: names, "destroyed == null" equality, Instantiate (clones a
// whole hierarchy and remaps references into it), Destroy, DontDestroyOnLoad, FindObjectOfType;
// plus the inspector attributes and HideFlags the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

[Flags]
public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

public class Object
{
    static int nextId;
    internal int id = ++nextId;
    internal bool destroyed;
    internal string nm = "";
    public HideFlags hideFlags;

    public string name
    {
        get { return this is Component c ? (c.go != null ? c.go.nm : "") : nm; }
        set { if (this is Component c) c.go.nm = value; else nm = value; }
    }
    public int GetInstanceID() => id;
    public override string ToString() => name + " (" + GetType().FullName + ")";

    internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b)
    {
        bool la = Alive(a), lb = Alive(b);
        return la && lb ? ReferenceEquals(a, b) : la == lb;
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
    public override int GetHashCode() => id;

    public static void Destroy(Object obj) => Host.Destroy(obj, false);
    public static void DestroyObject(Object obj) => Host.Destroy(obj, false);
    public static void DestroyImmediate(Object obj) => Host.Destroy(obj, true);
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject g = target as GameObject ?? (target as Component)?.go;
        if (g != null) g.transform.root.go.keep = true;
    }

    public static Object FindObjectOfType(Type type)
    {
        foreach (GameObject g in Host.objects)
        {
            if (!g.InScene || !g.activeInHierarchy) continue;
            if (type.IsInstanceOfType(g)) return g;
            foreach (Component c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
        }
        return null;
    }
    public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;

    public static Object Instantiate(Object original) => Clone(original, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);

    static Object Clone(Object orig, Vector3? pos, Quaternion? rot)
    {
        if (!Alive(orig)) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = orig as GameObject ?? (orig as Component)?.go;
        if (src == null)
        {
            // Objects that are not a GameObject or Component get a shallow memberwise copy that
            // keeps its name, where Unity makes a serialized deep copy named with "(Clone)".
            var copy = (Object)orig.MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var added = new List<Component>();
        GameObject root = CloneTree(src, null, map, added);
        root.nm = src.nm + "(Clone)";
        Transform t = root.transform, st = src.transform;
        t.lp = pos ?? st.position; t.lr = rot ?? st.rotation; t.ls = st.ls;
        foreach (var kv in map)
            if (kv.Key is Component sc && !(sc is Transform))
            {
                var dc = (Component)kv.Value;
                foreach (FieldInfo f in Fields(sc.GetType())) f.SetValue(dc, Copy(f.GetValue(sc), map, 0));
                dc.CopyState(sc);
            }
        foreach (Component c in added) Host.Added(c);
        return map[orig];
    }

    static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> added)
    {
        var g = new GameObject(src.nm) { tag = src.tag, layer = src.layer, active = src.active, hideFlags = src.hideFlags };
        Transform t = g.transform, st = src.transform;
        t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
        if (parent != null) { t.p = parent.transform; parent.transform.kids.Add(t); }
        map[src] = g; map[st] = t;
        foreach (Component c in src.comps.ToArray())
            if (!(c is Transform) && !c.destroyed) { Component d = g.Attach(c.GetType(), false); map[c] = d; added.Add(d); }
        foreach (Transform k in st.kids.ToArray()) CloneTree(k.go, g, map, added);
        return g;
    }

    // What Unity serializes: public or [SerializeField] instance fields, not [NonSerialized] nor
    // readonly, of a serializable type (no delegates, no dictionaries).
    static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
    static List<FieldInfo> Fields(Type type)
    {
        if (fieldCache.TryGetValue(type, out var list)) return list;
        list = new List<FieldInfo>();
        for (Type k = type; k != typeof(Object) && k != typeof(object); k = k.BaseType)
            foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
                    list.Add(f);
        return fieldCache[type] = list;
    }
    static bool Serializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
        if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
        return t.IsValueType || t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract
            && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
    }
    // Deep copy as Unity's serializer would; references into the cloned hierarchy are remapped.
    static object Copy(object v, Dictionary<Object, Object> map, int depth)
    {
        // A null field of a custom serializable class stays null here, while Unity's serializer
        // fills it with a new default instance.
        if (v == null || v is ValueType || v is string) return v;
        if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
        if (depth > 7) return null;
        Type t = v.GetType();
        if (v is Array a)
        {
            Array n = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
            return n;
        }
        if (v is IList l)
        {
            var n = (IList)Activator.CreateInstance(t);
            foreach (object x in l) n.Add(Copy(x, map, depth + 1));
            return n;
        }
        object inst;
        try { inst = Activator.CreateInstance(t, true); } catch (MissingMethodException) { inst = RuntimeHelpers.GetUninitializedObject(t); }
        foreach (FieldInfo f in Fields(t)) f.SetValue(inst, Copy(f.GetValue(v), map, depth + 1));
        return inst;
    }
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
