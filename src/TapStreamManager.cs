/*
 * Keeps this object across scene loads and, unless Constants.isAmazonBuild is set, creates the
 * Tapstream session once at start.
 */
using UnityEngine;
using Dorretro;
public class TapStreamManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void Start()
    {
        if (!Constants.isAmazonBuild)
        {
            Tapstream.Config config = new Tapstream.Config();
            Tapstream.Create("Brilaro", "YOUR_TAPSTREAM_SECRET", config);
        }
    }
}
