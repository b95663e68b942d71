// Stand-in for Unity's physics: colliders (box; sphere; capsule as a sphere; wheel, which takes part in
// nothing), Rigidbody and Collision. Each fixed step rigidbodies turn by their angular velocity and
// newly overlapping colliders get OnTriggerEnter/OnCollisionEnter (and Exit). No forces, no gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Collider : Component
{
    public bool isTrigger;
    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public Rigidbody attachedRigidbody
    {
        get { for (Transform t = transform; t != null; t = t.p) { var r = t.go.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
    }
    // World shape: half extents of an axis-aligned box, or zero and a sphere radius r.
    internal virtual Vector3 Shape(out Vector3 c, out float r) { c = transform.position; r = 0.5f * MaxScale(); return Vector3.zero; }
    internal float MaxScale() { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
    public Bounds bounds { get { Vector3 h = Shape(out Vector3 c, out float r); return new Bounds { center = c, size = h == Vector3.zero ? Vector3.one * 2 * r : h * 2 }; } }

    public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
    {
        hit = new RaycastHit();
        if (!enabled || destroyed) return false;
        Vector3 d = ray.direction.normalized, o = ray.origin, h = Shape(out Vector3 c, out float r);
        float t;
        if (h != Vector3.zero)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float lo = c[i] - h[i] - o[i], hi = lo + 2 * h[i];
                if (Math.Abs(d[i]) < 1e-9f) { if (lo > 0 || hi < 0) return false; continue; }
                near = Math.Max(near, Math.Min(lo / d[i], hi / d[i])); far = Math.Min(far, Math.Max(lo / d[i], hi / d[i]));
            }
            if (near > far) return false;
            t = near;
        }
        else
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), q = m.sqrMagnitude - r * r, disc = b * b - q;
            if (disc < 0 || (q > 0 && b > 0)) return false;
            t = Math.Max(-b - Mathf.Sqrt(disc), 0);
        }
        if (t > maxDistance) return false;
        hit = new RaycastHit { point = o + d * t, distance = t, collider = this };
        return true;
    }
}

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;
    /// <summary>
    /// The box keeps the world axes and ignores the transform's rotation, unlike Unity's
    /// BoxCollider, which turns with its object.
    /// </summary>
    internal override Vector3 Shape(out Vector3 c, out float r)
    {
        Vector3 s = transform.lossyScale;
        c = transform.TransformPoint(center); r = 0;
        return Vector3.Scale(size * 0.5f, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
    }
}

public class SphereCollider : Collider
{
    public Vector3 center;
    public float radius = 0.5f;
    internal override Vector3 Shape(out Vector3 c, out float r) { c = transform.TransformPoint(center); r = radius * MaxScale(); return Vector3.zero; }
}

public class CapsuleCollider : Collider
{
    public Vector3 center;
    public float radius = 0.5f, height = 2f;
    internal override Vector3 Shape(out Vector3 c, out float r) { c = transform.TransformPoint(center); r = radius * MaxScale(); return Vector3.zero; }
}

public class WheelCollider : Collider
{
    public float motorTorque, brakeTorque, steerAngle, rpm, radius = 0.5f;
}

public class Collision
{
    public Collider collider { get; internal set; }
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
}

public class Rigidbody : Component
{
    public Vector3 velocity, angularVelocity, centerOfMass;
    public float mass = 1f;
    public bool isKinematic;
    public void AddForce(Vector3 force) => velocity += force / (mass > 0 ? mass : 1) * Time.fixedDeltaTime;
    /// <summary>
    /// Torque goes straight into angularVelocity, with no inertia tensor and no time step, unlike
    /// Unity's default ForceMode.Force.
    /// </summary>
    public void AddTorque(Vector3 torque) => angularVelocity += torque;
    public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
}

internal static class PhysicsSim
{
    static Dictionary<long, (Collider a, Collider b, bool trig)> touching = new Dictionary<long, (Collider, Collider, bool)>();
    internal static void Clear() => touching.Clear();

    internal static void Step(float dt)
    {
        var live = new List<(Collider c, Vector3 p, Vector3 h, float r)>();
        foreach (Component k in Host.comps.ToArray())
        {
            if (k.destroyed || !k.go.InScene || !k.go.activeInHierarchy) continue;
            if (k is Rigidbody rb && !rb.isKinematic)
            {   // angular velocity in degrees per second, world space
                // The rotation reads angularVelocity as degrees per second, where Unity's
                // Rigidbody.angularVelocity is in radians per second.
                rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * dt) * rb.transform.rotation;
                rb.transform.position += rb.velocity * dt;
            }
            if (k is Collider c && c.enabled && !(c is WheelCollider)) { Vector3 h = c.Shape(out Vector3 p, out float r); live.Add((c, p, h, r)); }
        }
        var now = new Dictionary<long, (Collider, Collider, bool)>();
        var events = new List<(Collider, Collider, bool, string)>();
        for (int i = 0; i < live.Count; i++)
            for (int j = i + 1; j < live.Count; j++)
            {
                var A = live[i]; var B = live[j];
                // Any two overlapping colliders on different objects raise events here, even when
                // neither has a Rigidbody, which Unity needs on at least one of them.
                if (A.c.go == B.c.go || !Overlap(A.p, A.h, A.r, B.p, B.h, B.r)) continue;
                long key = ((long)Math.Min(A.c.id, B.c.id) << 32) | (uint)Math.Max(A.c.id, B.c.id);
                now[key] = (A.c, B.c, A.c.isTrigger || B.c.isTrigger);
                if (!touching.ContainsKey(key)) events.Add((A.c, B.c, A.c.isTrigger || B.c.isTrigger, "Enter"));
            }
        foreach (var kv in touching)
            if (!now.ContainsKey(kv.Key) && live.Exists(x => x.c == kv.Value.a) && live.Exists(x => x.c == kv.Value.b))
                events.Add((kv.Value.a, kv.Value.b, kv.Value.trig, "Exit"));
        touching = now;
        foreach (var (a, b, trig, when) in events) { Tell(a, b, trig, when); Tell(b, a, trig, when); }
    }

    static bool Overlap(Vector3 ap, Vector3 ah, float ar, Vector3 bp, Vector3 bh, float br)
    {
        if (ah != Vector3.zero && bh != Vector3.zero)
            return Math.Abs(ap.x - bp.x) <= ah.x + bh.x && Math.Abs(ap.y - bp.y) <= ah.y + bh.y && Math.Abs(ap.z - bp.z) <= ah.z + bh.z;
        if (ah != Vector3.zero) return Overlap(bp, bh, br, ap, ah, ar);
        // a is a sphere; b a sphere (bh zero) or a box
        Vector3 q = new Vector3(Mathf.Clamp(ap.x, bp.x - bh.x, bp.x + bh.x), Mathf.Clamp(ap.y, bp.y - bh.y, bp.y + bh.y), Mathf.Clamp(ap.z, bp.z - bh.z, bp.z + bh.z));
        return (q - ap).sqrMagnitude <= (ar + br) * (ar + br);
    }

    // To the enabled behaviours on the collider's object and on its rigidbody's object, if another.
    static void Tell(Collider self, Collider other, bool trigger, string when)
    {
        // Only live (enabled) behaviours hear the event in this stub, while Unity also sends
        // collision and trigger messages to disabled MonoBehaviours.
        if (self.destroyed || other.destroyed) return;
        object arg = trigger ? (object)other : new Collision { collider = other };
        Rigidbody rb = self.attachedRigidbody;
        foreach (GameObject g in rb == null || rb.go == self.go ? new[] { self.go } : new[] { self.go, rb.go })
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb && mb.live) Host.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + when, arg);
    }
}
