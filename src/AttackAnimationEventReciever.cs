using UnityEngine;

/// <summary>
/// Holds the enemy's weapon, which is put away when the enemy dies.
/// </summary>
public class AttackAnimationEventReciever : MonoBehaviour
{
    public Weapon weapon;

    public void disableWeaponObject()
    {
        weapon.gameObject.SetActive(false);
    }
}
