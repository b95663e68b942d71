using UnityEngine;

/// <summary>
/// One enemy spawn point of a level: its transform, which prefab, and its stats and drop.
/// </summary>
public class LevelPositionData : MonoBehaviour
{
    public enum PositionType
    {
        STANDING,
        STANDINGANGRY
    }

    public PositionType type;
    public int prefabID;
    public int damage = 1;
    public float health = 100f;
    public Bonus.BonusType dropType;
    public int dropValue;
}
