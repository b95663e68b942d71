using UnityEngine;

/// <summary>
/// The mission player's controller state.
/// </summary>
public class Controller3DExample : MonoBehaviour
{
    public bool isDead;
}
