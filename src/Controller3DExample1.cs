using UnityEngine;

/// <summary>
/// The menu's player model: holds the model of the equipped item and walks between the store spot
/// and the door.
/// </summary>
public class Controller3DExample1 : MonoBehaviour
{
    /// <summary>
    /// Item n's model is weapons[n - 1].
    /// </summary>
    public GameObject[] weapons;
    public Vector3[] spots;
    int spot = 0;

    public void refreshWeapon()
    {
        int equipped = PreferenceManager.getItemEquipped();
        for (int i = 0; i < weapons.Length; i++)
            weapons[i].SetActive(i + 1 == equipped);
    }

    public void togglePosition()
    {
        spot = (spot + 1) % spots.Length;
        transform.localPosition = spots[spot];
    }
}
