using UnityEngine;

/// <summary>
/// An enemy's weapon: its trigger hurts the player it meets by hitDamage.
/// </summary>
public class Weapon : MonoBehaviour
{
    public int hitDamage = 1;
    public int deathType = 0;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
            other.gameObject.GetComponent<HealthController>().getHitWithDamage(hitDamage, deathType);
    }
}
