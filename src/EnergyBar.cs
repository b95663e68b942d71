using UnityEngine;

/// <summary>
/// Scales its bar along x to the share of the maximum energy.
/// </summary>
public class EnergyBar : MonoBehaviour
{
    public Transform bar;

    public void updateBar(int energy)
    {
        bar.localScale = new Vector3(energy / (float)EnergyManager.MaxEnergy, bar.localScale.y, bar.localScale.z);
    }
}
