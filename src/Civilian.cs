using UnityEngine;

/// <summary>
/// The player's partner. On a moving-partner level she follows the player once her agent is
/// enabled; at the escape checkpoint she heads for the safe area and the level is complete.
/// </summary>
public class Civilian : MonoBehaviour
{
    public bool ismovingPartnerLevel;
    public bool isKeyLevel;
    public bool isEscapeLevel;
    public GameObject safeArea;
    public GameObject player;
    public HudScript hud;

    NavMeshAgent agent;
    bool reachedSafeArea = false;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (!reachedSafeArea && ismovingPartnerLevel && agent.enabled)
            agent.SetDestination(player.transform.position);
    }

    public void reachSafeArea()
    {
        reachedSafeArea = true;
        agent.enabled = true;
        agent.SetDestination(safeArea.transform.position);
        hud.lvlComplete(true);
    }
}
