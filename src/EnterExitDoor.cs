using UnityEngine;

/// <summary>
/// While overrideMovement is set, the menu player is walked by the menu instead of idling.
/// </summary>
public class EnterExitDoor : MonoBehaviour
{
    public bool overrideMovement = true;
}
