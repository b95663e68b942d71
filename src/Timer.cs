/*
 * Measures elapsed time between startTime and stopTime with a Stopwatch and returns it rounded to
 * whole seconds.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using Dorretro;
public class Timer : MonoBehaviour
{
    Stopwatch stopwatch;
    double seconds;
    string time;
    // Use this for initialization
    void Start()
    {
        stopwatch = new Stopwatch();
    }
    /// <summary>
    /// Needs Start to have run first, since the Stopwatch is created there.
    /// </summary>
    public void startTime()
    {
        stopwatch.Reset();
        stopwatch.Start();
    }
    public float stopTime()
    {
        stopwatch.Stop();
        time = stopwatch.Elapsed.ToString();
        // The elapsed TimeSpan is turned into text and parsed back. Example: 2.6 seconds elapsed
        // is logged, and stopTime returns 3.
        seconds = TimeSpan.Parse(time).TotalSeconds;
        UnityEngine.Debug.Log("******Time-Elapsed::::" + seconds);
        return Mathf.Round((float)seconds);
    }
}
