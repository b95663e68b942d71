// Stand-in for Unity's UnityEngine.Input: the host sets the held keys/buttons, axes, touches and
// mouse position; the game reads them. Down/up are worked out at the start of each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    Mouse0 = 323, Mouse1, Mouse2
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch
{
    public int fingerId, tapCount;
    public Vector2 position, deltaPosition;
    public TouchPhase phase;
    public float deltaTime;
}

public static class Input
{
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static Touch[] touchList = new Touch[0];
    public static Vector3 mousePosition;

    // host side
    public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }
    public static void SetMouseButton(int button, bool isHeld) => SetKey(KeyCode.Mouse0 + button, isHeld);
    public static void SetAxis(string axis, float value) => axes[axis] = value;
    public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];
    internal static void NewFrame()
    {
        down.Clear(); up.Clear();
        foreach (KeyCode k in held) if (!last.Contains(k)) down.Add(k);
        foreach (KeyCode k in last) if (!held.Contains(k)) up.Add(k);
        last.Clear(); last.UnionWith(held);
    }
    internal static void Clear()
    {
        held.Clear(); last.Clear(); down.Clear(); up.Clear(); axes.Clear();
        touchList = new Touch[0]; mousePosition = Vector3.zero;
    }

    // game side
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
    /// <summary>
    /// Returns exactly the value the host set, and 0 for an unknown name; Unity smooths keyboard
    /// axes in GetAxis and throws for an axis that is not set up.
    /// </summary>
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    public static bool anyKey => held.Count > 0;
    public static bool anyKeyDown => down.Count > 0;
    public static int touchCount => touchList.Length;
    public static Touch GetTouch(int index) => touchList[index];
    public static Touch[] touches => touchList.ToArray();
}
