/*
 * Re-evaluates each assigned level button's open or locked state on start, or whenever
 * refreshLevels is called.
 */
using UnityEngine;

public class LevelButtonsInitializer : MonoBehaviour
{
    int selectedLevel = 0;
    public LevelButtonController[] levels;
    public bool isEscapeLevel;
    // Use this for initialization
    void Start()
    {
        refreshLevels();
    }

    public void refreshLevels()
    {
        foreach (LevelButtonController lBC in levels)
        {
            lBC.refreshLevel();
        }
    }
}
