/*
 * Shows a level button as open or locked by comparing its level with the highest riot or escape
 * level stored in PreferenceManager, and starts that level when play is pressed. Open buttons also
 * raise the static MaxUnlockedLevel, which is shared by every button.
 */
using UnityEngine;

public class LevelButtonController : MonoBehaviour
{
    public GameObject activeState, lockedState;
    LevelButtonsInitializer initHandler;
    public int level = 1;
    public static int MaxUnlockedLevel = 1;

    public TextMesh missionNoTxt;
    public bool isEscapeLevel;

    public MainMenu menu;
    void Start()
    {
        refreshLevel();
    }

    public void refreshLevel()
    {
        if (isEscapeLevel)
        {
            if (PreferenceManager.getEscapeLevel() >= level)
            {
                activeState.SetActive(true);
                lockedState.SetActive(false);
                // The GameObject's name, not level, feeds MaxUnlockedLevel, so each button's name
                // must parse as an integer or int.Parse throws.
                if (int.Parse(gameObject.name) > MaxUnlockedLevel)
                {
                    MaxUnlockedLevel = int.Parse(gameObject.name);
                }
            }
            else
            {
                activeState.SetActive(false);
                lockedState.SetActive(true);

            }
        }
        else
        {
            if (PreferenceManager.getRiotLevel() >= level)
            {
                activeState.SetActive(true);
                lockedState.SetActive(false);
                if (int.Parse(gameObject.name) > MaxUnlockedLevel)
                {
                    MaxUnlockedLevel = int.Parse(gameObject.name);
                }
            }
            else
            {
                activeState.SetActive(false);
                lockedState.SetActive(true);

            }
        }
    }

    void OnPlayPressed()
    {
        // Stored in Constants.Selected_Level before the scene loads; KillBonusManager uses it when
        // building its event names.
        Constants.Selected_Level = level;
        menu.loadGameplayScene();
    }
}
