/*
 * Plays a non-null audio source only while isSoundEnabled is set.
 */
using UnityEngine;

public class Methods
{
    public static bool isSoundEnabled = true;

    public static void playSound(AudioSource source)
    {
        if (isSoundEnabled && source != null)
            source.Play();
    }
}
