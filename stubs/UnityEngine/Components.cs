// Stand-in for Unity's engine components the game uses: Camera, Animator (keeps its parameters),
// AudioClip/AudioSource (record what is played), NavMeshAgent (moves straight at its speed),
// TextMesh, ParticleEmitter and ParticleAnimator.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView = 60f;
    public static Camera main
    {
        get
        {
            Camera first = null;
            foreach (Component c in Host.comps)
                if (c is Camera cam && cam.m_Enabled && cam.go.InScene && cam.go.activeInHierarchy)
                {
                    if (cam.go.tag == "MainCamera") return cam;
                    // With no enabled camera tagged MainCamera, this gives the first enabled
                    // camera it finds; Unity gives null.
                    first = first ?? cam;
                }
            return first;
        }
    }
    // Pinhole: fieldOfView spans the screen height; Screen.width/height in pixels.
    public Ray ScreenPointToRay(Vector3 pos)
    {
        float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float x = (pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, y = (pos.y / Screen.height * 2 - 1) * tan;
        // The ray starts at the camera's position; Unity starts it on the near clip plane.
        return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
    }
}

public class Animator : Behaviour
{
    public bool applyRootMotion;
    public float speed = 1f;
    [NonSerialized] public List<string> firedTriggers = new List<string>();
    Dictionary<string, object> values = new Dictionary<string, object>();
    /// <summary>
    /// Any parameter name is accepted and an unset one reads as 0 or false; Unity warns when a
    /// parameter is missing from its controller.
    /// </summary>
    object Get(string name) => values.TryGetValue(name, out object v) ? v : null;
    public void SetFloat(string name, float value) => values[name] = value;
    public float GetFloat(string name) => Get(name) is float f ? f : 0f;
    public void SetBool(string name, bool value) => values[name] = value;
    public bool GetBool(string name) => Get(name) is bool b && b;
    public void SetInteger(string name, int value) => values[name] = value;
    public int GetInteger(string name) => Get(name) is int i ? i : 0;
    public void SetTrigger(string name) { values[name] = true; firedTriggers.Add(name); }
    public void ResetTrigger(string name) => values[name] = false;
    internal override void CopyState(Component src) => values = new Dictionary<string, object>(((Animator)src).values);
}

public class AudioClip : Object
{
    public AudioClip() { }
    public AudioClip(string name) { this.name = name; }
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;
    [NonSerialized] public List<AudioClip> played = new List<AudioClip>();
    public bool isPlaying { get; private set; }
    public void Play() { played.Add(clip); isPlaying = clip != null; }
    public void PlayOneShot(AudioClip c)
    {
        if (c == null) Debug.LogError("PlayOneShot was called with a null AudioClip.");
        else played.Add(c);
    }
    public void Stop() => isPlaying = false;
}

public class NavMeshAgent : Behaviour
{
    public float speed = 3.5f, stoppingDistance, angularSpeed = 120f, acceleration = 8f;
    public bool isStopped;
    bool hasDest;
    Vector3 dest;
    public Vector3 velocity { get; set; }
    public bool hasPath => hasDest;
    public Vector3 destination { get => hasDest ? dest : transform.position; set => SetDestination(value); }
    public float remainingDistance => hasDest ? Vector3.Distance(transform.position, dest) : 0f;
    public bool SetDestination(Vector3 target)
    {
        if (!isActiveAndEnabled || destroyed || !go.InScene)
        {
            Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
            return false;
        }
        dest = target; hasDest = true;
        return true;
    }
    public void ResetPath() { hasDest = false; velocity = Vector3.zero; }
    public void Stop() => isStopped = true;
    public void Resume() => isStopped = false;
    internal override void Toggled(bool on) { if (!on) ResetPath(); }
    // Each frame (Host): straight toward the destination, stopping at stoppingDistance.
    internal void Move(float dt)
    {
        velocity = Vector3.zero;
        Vector3 d = dest - transform.position;
        // Unity's agent follows a NavMesh path with acceleration and angularSpeed; this one goes
        // in a straight line at full speed.
        float dist = d.magnitude, step = Math.Min(speed * dt, dist - stoppingDistance);
        if (!hasDest || isStopped || step <= 0) return;
        transform.position += d / dist * step;
        velocity = d / dist * (step / dt);
    }
}

public class TextMesh : Component
{
    public string text = "";
    public Color color = Color.white;
}

public class ParticleEmitter : Component { public bool emit = true; }

public class ParticleAnimator : Component { public bool autodestruct; }
