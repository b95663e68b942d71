using UnityEngine;

/// <summary>
/// Marks whether the enemy stands within its attack distance, where it may dodge.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public bool isInsideDodgeArea;
}
