using UnityEngine;

/// <summary>
/// A pickup dropped by a killed enemy.
/// </summary>
public class Bonus : MonoBehaviour
{
    public enum BonusType
    {
        CASH,
        HEALTH,
        TIME
    }

    public BonusType type;
    public int value;
}
