using System.Collections.Generic;
using System.Text;

/// <summary>
/// Tags, scene and mode names, and the run state that the menu and the missions share.
/// </summary>
public class Constants
{
    public const string TANK3D_TAG_PLAYER = "Player";
    public const string TANK3D_TAG_ENEMY = "Enemy";
    public const string TANK3D_TAG_ESCAPE_CHECKPOINT = "EscapeCheckPoint";
    public const string TAG_PLAYER_POSITION = "PlayerPosition";
    public const string Kill_BONUS_MANAGER = "KillBonusManager";

    /// <summary>
    /// Escape missions go by three names: Cinematics sets ESCAPE, MainMenu tests SILENT and
    /// EnemySpawnManager tests NORMAL.
    /// </summary>
    public enum GAME_MODE
    {
        NORMAL,
        RIOT,
        SURVIVAL,
        ESCAPE = NORMAL,
        SILENT = NORMAL
    }

    public enum Android_Scene
    {
        LOADING,
        MENU,
        GAMEPLAY
    }

    public static GAME_MODE SelectedGameMode = GAME_MODE.NORMAL;
    public static int Selected_Level = 1;
    public static Android_Scene Current_Scene = Android_Scene.LOADING;
    public static int level = 1;

    public static bool OnNextPressed = false;
    public static bool isAttackStart = false;
    public static bool isAmazonBuild = false;
    public static bool CashSelected = false;
    public static string IAPEventFlowString = string.Empty;
    public static Dictionary<string, string> InApp_PriceList = new Dictionary<string, string>();

    public static bool DoorOpened = true;
    public static bool ComputerRoomLevel = false;
    public static bool ComputerRoomReached = true;
    public static bool isGernadeLevel = false;
    public static bool isGasCylinderLevel = false;
    public static bool initalReached = true;
    public static int lastSurvKilled = 0;

    public static string Return_Game_Mode()
    {
        switch (SelectedGameMode)
        {
            case GAME_MODE.RIOT:
                return "Riot";
            case GAME_MODE.SURVIVAL:
                return "Survival";
            default:
                return "Escape";
        }
    }

    /// <summary>
    /// Breaks the text at spaces so that no line is longer than lineLength; a single word longer
    /// than that stands on a line of its own.
    /// </summary>
    public static string ResolveTextSize(string text, int lineLength)
    {
        StringBuilder result = new StringBuilder();
        int lineSize = 0;
        foreach (string word in text.Split(' '))
        {
            if (word.Length == 0)
                continue;
            if (lineSize > 0 && lineSize + 1 + word.Length > lineLength)
            {
                result.Append('\n');
                lineSize = 0;
            }
            else if (lineSize > 0)
            {
                result.Append(' ');
                lineSize++;
            }
            result.Append(word);
            lineSize += word.Length;
        }
        return result.ToString();
    }

    /// <summary>
    /// Clears the state of the last run when the menu opens.
    /// </summary>
    public static void reset()
    {
        lastSurvKilled = 0;
        isAttackStart = false;
    }
}
