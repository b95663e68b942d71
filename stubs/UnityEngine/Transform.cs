// Stand-in for Unity's Transform: local position/rotation/scale stored, world values computed
// through the parents; the hierarchy (parent, children, Find, root) and the move/rotate helpers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform p;
    internal readonly List<Transform> kids = new List<Transform>();

    internal Transform() { }

    /// <summary>
    /// Assigning parent here keeps the local values, while Unity's parent setter keeps the world
    /// position, rotation and scale.
    /// </summary>
    public Transform parent { get => p; set => SetParent(value, false); }
    // As the contract asks: SetParent(parent) keeps the local values.
    public void SetParent(Transform parent) => SetParent(parent, false);
    public void SetParent(Transform np, bool worldPositionStays)
    {
        if (np == p) return;
        for (Transform a = np; a != null; a = a.p)
            if (a == this) { Debug.LogError("SetParent: a transform cannot be parented under itself"); return; }
        Vector3 wp = position; Quaternion wr = rotation;
        bool was = go.activeInHierarchy, wasScene = go.InScene;
        p?.kids.Remove(this);
        p = np;
        np?.kids.Add(this);
        // Only position and rotation are restored here, whereas Unity with worldPositionStays also
        // adjusts the local scale to keep the world scale.
        if (worldPositionStays) { position = wp; rotation = wr; }
        bool now = go.activeInHierarchy, nowScene = go.InScene;
        if (nowScene && (wasScene ? was != now : now)) Host.ActiveChanged(go, now);
    }
    public Transform root { get { Transform t = this; while (t.p != null) t = t.p; return t; } }
    public int childCount => kids.Count;
    public Transform GetChild(int i) => kids[i];
    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
    public Transform Find(string n)
    {
        Transform t = this;
        foreach (string part in n.Split('/'))
        {
            Transform hit = null;
            foreach (Transform k in t.kids) if (k.go.name == part) { hit = k; break; }
            if (hit == null) return null;
            t = hit;
        }
        return t;
    }
    public void DetachChildren() { foreach (Transform k in kids.ToArray()) k.SetParent(null, true); }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    public Vector3 position
    {
        get => p == null ? lp : p.TransformPoint(lp);
        set => lp = p == null ? value : p.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => p == null ? lr : p.rotation * lr;
        set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;

    public Vector3 TransformPoint(Vector3 v)
    {
        Vector3 r = lp + lr * Vector3.Scale(ls, v);
        return p == null ? r : p.TransformPoint(r);
    }
    public Vector3 InverseTransformPoint(Vector3 v)
    {
        Vector3 q = Quaternion.Inverse(lr) * ((p == null ? v : p.InverseTransformPoint(v)) - lp);
        return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
    }
    static float Div(float a, float b) => b == 0 ? 0 : a / b;
    public Vector3 TransformDirection(Vector3 v) => rotation * v;
    public Vector3 InverseTransformDirection(Vector3 v) => Quaternion.Inverse(rotation) * v;

    // Local space, as Unity's default Space.Self.
    public void Rotate(float x, float y, float z) => lr = lr * Quaternion.Euler(x, y, z);
    public void Rotate(Vector3 euler) => lr = lr * Quaternion.Euler(euler);
    public void Translate(Vector3 v) => position += rotation * v;
    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
}
