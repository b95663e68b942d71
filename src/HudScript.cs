using UnityEngine;

/// <summary>
/// Mission HUD: the mission text, the player's health bar, the start and next buttons, and the
/// complete and failed panels.
/// </summary>
public class HudScript : MonoBehaviour
{
    public EnemySpawnManager spawnManager;
    public TextMesh missionDetailText;
    public Transform healthBar;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;

    public void setMissionDetailText(string text)
    {
        missionDetailText.text = text;
    }

    public void onPlayerHit(float health, float totalHealth)
    {
        healthBar.localScale = new Vector3(health / totalHealth, healthBar.localScale.y, healthBar.localScale.z);
        if (health <= 0)
            levelFailedPanel.SetActive(true);
    }

    /// <summary>
    /// Shows the complete panel and unlocks the next level of the mode that was played.
    /// </summary>
    public void lvlComplete(bool escaped)
    {
        levelCompletePanel.SetActive(true);
        if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
            PreferenceManager.setRiotLevelUnlocked(Constants.Selected_Level + 1);
        else
            PreferenceManager.setLevelUnlocked(Constants.Selected_Level + 1);
    }

    /// <summary>
    /// The mission-start button: enemies only move and survival only spawns after it.
    /// </summary>
    void OnMissionStartPressed()
    {
        Constants.isAttackStart = true;
        spawnManager.survival_mode_started = true;
        spawnManager.EnableEnemies();
    }

    void OnNextPressed()
    {
        Constants.OnNextPressed = true;
        Application.LoadLevel("Menu");
    }
}
