// The console host: does Unity's part. It registers the scenes, loads the first one, runs frames at a
// fixed step and takes one command a line from stdin (see README.md).
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads one command per line and steps frames after it, so each command's effect has run before
/// the next line is read.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed for an unknown command and whenever a command's arguments fail to parse.
    /// </summary>
    const string Usage = "commands: tap OBJECT MESSAGE [INT] | key KEYCODE SECONDS | touch X Y DX DY | mouse SECONDS | wait SECONDS | load SCENE | text | quit";

    public static void Main()
    {
        Scenes.Register();
        Scenes.Start();
        // One step runs before any input is read, so the first loaded scene gets a frame before
        // the first command.
        Host.Step();
        string line;
        // Input ends at end of stream as well as at quit.
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces produce no empty words, so extra spacing between arguments is
            // harmless.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            // Too few words raise IndexOutOfRangeException, bad numbers raise FormatException and
            // unknown key names raise ArgumentException; each prints the usage text. Any other
            // exception is not caught and ends Main.
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    static float Number(string word)
    {
        // The invariant culture reads 0.5 with a dot on every system locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public static void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                // GameObject.Find only returns active objects, so an inactive target gets the
                // message below.
                GameObject target = GameObject.Find(words[1]);
                if (target == null)
                    Console.WriteLine("no active object " + words[1]);
                else if (words.Length > 3)
                    target.SendMessage(words[2], int.Parse(words[3]));
                else
                    target.SendMessage(words[2]);
                Host.Step();
                break;
            case "key":
                // The parse ignores case, so space and Space both name KeyCode.Space.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                Input.SetKey(key, true);
                // The key is held for the given seconds of frames and then released, and one more
                // step lets the code see the release.
                Host.Run(Number(words[2]));
                Input.SetKey(key, false);
                Host.Step();
                break;
            case "touch":
                Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "mouse":
                Input.SetMouseButton(0, true);
                Host.Run(Number(words[1]));
                Input.SetMouseButton(0, false);
                Host.Step();
                break;
            case "wait":
                Host.Run(Number(words[1]));
                break;
            case "load":
                // Scene names may contain spaces, as office environment does, so all words after
                // load are joined back together.
                Application.LoadLevel(string.Join(" ", words, 1, words.Length - 1));
                Host.Step();
                break;
            case "text":
                // Lists only active objects that carry a TextMesh, each as name: text.
                foreach (GameObject go in Host.SceneObjects)
                {
                    TextMesh mesh = go.GetComponent<TextMesh>();
                    if (mesh != null && go.activeInHierarchy)
                        Console.WriteLine(go.name + ": " + mesh.text);
                }
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    /// <summary>
    /// One finger down at (x, y), dragged by (dx, dy) over ten frames, then lifted. The drag also
    /// moves the "Mouse X" and "Mouse Y" axes, as a touch does on a device.
    /// </summary>
    static void Drag(float x, float y, float dx, float dy)
    {
        // A drag of dx = 100 moves the touch 10 pixels on each of the ten Moved frames and sets
        // Mouse X to 100 / 10 * 0.1 = 1 on each of them.
        const int steps = 10;
        Touch touch = new Touch();
        touch.position = new Vector2(x, y);
        touch.phase = TouchPhase.Began;
        Input.SetTouches(touch);
        Host.Step();
        touch.phase = TouchPhase.Moved;
        touch.deltaPosition = new Vector2(dx / steps, dy / steps);
        Input.SetAxis("Mouse X", dx / steps * 0.1f);
        Input.SetAxis("Mouse Y", dy / steps * 0.1f);
        for (int i = 0; i < steps; i++)
        {
            touch.position += touch.deltaPosition;
            Input.SetTouches(touch);
            Host.Step();
        }
        // Ended is shown for one frame so that OnTouchEnd fires, and the touch list is then
        // emptied so the following frame sees no touch.
        touch.phase = TouchPhase.Ended;
        touch.deltaPosition = Vector2.zero;
        Input.SetTouches(touch);
        // The axes return to zero on the lift frame, so nothing keeps reading the last drag delta.
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 0);
        Host.Step();
        Input.SetTouches();
        Host.Step();
    }
}
