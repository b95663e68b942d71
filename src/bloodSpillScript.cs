using UnityEngine;

/// <summary>
/// Shows the blood pool under a dead body.
/// </summary>
public class bloodSpillScript : MonoBehaviour
{
    public GameObject blood;

    public void spillBlood()
    {
        blood.transform.position = transform.position;
        blood.SetActive(true);
    }
}
