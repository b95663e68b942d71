using UnityEngine;

/// <summary>
/// The pooled shot. Each time the pool hands it out it is enabled, and its DestroyBullet spins it
/// and recycles it after its lifetime.
/// </summary>
public class Bullet : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<DestroyBullet>().playAnim();
    }
}
