/*
 * Drives one enemy's chase-and-attack behaviour. Start caches the target and the NavMeshAgent,
 * holds the agent off for one physics step, then launches the endless RandomAttack loop. Each
 * Update, unless hudOverride is set or isEnabled is false, it may retarget to the nearer of player
 * and primary target. It walks home when the target is beyond runThreshold; otherwise it chases
 * and turns toward the target, and every tenth frame decides whether to attack, dodge or stop.
 * RandomAttack only fires animator triggers while isAttacking is true and isDead is false, and
 * Update, OnAttackStart and OnAttackEnd all write isAttacking.
 */
using UnityEngine;
using System.Collections;

 
public class AIController : MonoBehaviour
{

    // Use this for initialization
    IEnumerator Start()
    {
        // Target always starts as the primary tag; resetTarget may switch it to the player tag
        // each frame.
        Target_Tag = PrimaryTarget_Tag;

        // Update reads player's position every enabled frame, so an object carrying this tag must
        // exist in the scene.
        player = GameObject.FindGameObjectWithTag(Target_Tag);

		agent = gameObject.GetComponent<NavMeshAgent>();

        // The spawn position is kept as the spot MoveToDefaultLocation sends the agent back to.
        defaultLocation = gameObject.transform.position;

        // Seeding prevLocation with the spawn spot makes the first frame's movementSpeed zero.
        prevLocation = defaultLocation;


        // While the agent is off for this one fixed step, Update's agent.enabled checks skip every
        // SetDestination call.
        agent.enabled = false;
        yield return new WaitForFixedUpdate();
        agent.enabled = true;

        // Started by string name so stopRandomAttack's StopCoroutine("RandomAttack") can find it;
        // Unity only stops string-started coroutines by name.
        StartCoroutine("RandomAttack");

        Anim.SetFloat("Translate", 0);
    }

    /// <summary>
    /// punch, stick and taser each map to one fixed attack trigger; random picks one of the three
    /// on each attack.
    /// </summary>
    public enum animationType
    {
        punch,
        stick,
        taser,
        random
    };

    /// <summary>
    /// Picks whichever tagged object is closer, with ties going to the primary target; e.g. player
    /// at 3 m and primary at 5 m selects the player. Both tags must be present.
    /// </summary>
    void resetTarget()
    {
        GameObject taggedPlayer = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER);

        float playerDistance = Vector3.Distance(gameObject.transform.position, taggedPlayer.transform.position);

        GameObject primaryTarget = GameObject.FindGameObjectWithTag(PrimaryTarget_Tag);

        float primaryDistance = Vector3.Distance(gameObject.transform.position, primaryTarget.transform.position);

        if (playerDistance < primaryDistance)
        {
            Target_Tag = Constants.TANK3D_TAG_PLAYER;
            player = taggedPlayer;
        }
        else
        {
            Target_Tag = PrimaryTarget_Tag;
            player = GameObject.FindGameObjectWithTag(Target_Tag);

        }
    }

    /// <summary>
    /// While true, Update does nothing; HealthController.playHitAnimation sets it for 1.12 s during
    /// a hit reaction.
    /// </summary>
    public bool hudOverride = false;
    /// <summary>
    /// Only RandomAttack checks this; Update keeps chasing and setting isAttacking regardless.
    /// </summary>
    public bool isDead;
    public string PrimaryTarget_Tag;
    public bool isEnabled;
    public animationType type;
    /// <summary>
    /// Distance in world units; at 2 or closer the attack/dodge decision runs.
    /// </summary>
    public float AttackThreshold = 2f;
    /// <summary>
    /// Beyond 4 units the enemy gives up and returns to defaultLocation.
    /// </summary>
    public float runThreshold = 4f;
    public float movementThreshold = 1f;

    public string Target_Tag = string.Empty;

    private NavMeshAgent agent;

    private Vector3 defaultLocation;

    private Vector3 prevLocation;

    public Animator Anim;

    private GameObject player;

    /// <summary>
    /// False while a dodge animation plays, so a second Dodge call within that second is ignored.
    /// </summary>
    private bool isDadge = true;

    /// <summary>
    /// Frame counter for the every-tenth-frame check; it only advances while Update's guard passes.
    /// </summary>
    int interval = 0;

    public bool isAttacking = false;

    int attackID = 0;
    
    void Update()
    {
        if (!hudOverride && isEnabled)
        {
			
			// When the primary target is itself the player, no retargeting is needed.
			if(PrimaryTarget_Tag != Constants.TANK3D_TAG_PLAYER){
			resetTarget();
			}

        
			float dist = Vector3.Distance(gameObject.transform.position, player.transform.position);

			// Distance moved since the previous frame, per frame rather than per second; it feeds
			// the Translate animator float.
			float movementSpeed = Vector3.Distance(gameObject.transform.position, prevLocation);

			prevLocation = gameObject.transform.position;

			// This and the next check are complementary, so exactly one branch runs each frame.
			if (dist > runThreshold)
			{
				stopAttack();
				isAttacking = false;
				MoveToDefaultLocation();
			}
			
			if (dist <= runThreshold)
            {

			    if(agent && agent.enabled){
				    agent.SetDestination(player.transform.position);
				    Anim.SetBool("IsAngry", false);
                    
			     }

                // Orient towards the target.
                float speed = 2;
                // Slerp with Time.deltaTime * 2 closes about 3% of the remaining angle per frame
                // at 60 fps, giving an easing turn.
                Quaternion targetRotation = Quaternion.LookRotation(player.transform.position - gameObject.transform.position);

                // Smoothly rotate towards the target point.
                Quaternion mylook = Quaternion.Slerp(gameObject.transform.rotation, targetRotation, Time.deltaTime * speed);

                gameObject.transform.rotation = mylook;

                // Decisions happen on interval 0, 10, 20 and so on, roughly six times a second at
                // 60 fps.
                if (interval % 10 == 0)
			    {
				     if (dist <= AttackThreshold)
				    {
                        GetComponent<EnemyController>().isInsideDodgeArea = true;


                        // Random.Range(0, 10) returns 0 to 9, and values 4 to 9 dodge, so this
                        // gives a 60% dodge and 40% attack split.
                        if (Constants.isAttackStart && PreferenceManager.getEscapeLevel() >= 4)
                        {

                            if (Random.Range(0, 10) > 3)
                            {
                                // If a dodge is already running, Dodge does nothing, so this
                                // branch can yield neither a dodge nor an attack.
                                Dodge();
                            }
                            else
                            {
                                isAttacking = true;
                                Anim.SetFloat("Translate", movementSpeed);
                            }
                        }
                        else
                        {
                            isAttacking = true;
                            Anim.SetFloat("Translate", movementSpeed);
                        }
										
				     }
				     else 
				     {
                        GetComponent<EnemyController>().isInsideDodgeArea = false;

                        stopAttack();
					    isAttacking = false;
					    // Translate is pinned to 1 while closing in, instead of the measured
					    // speed.
					    Anim.SetFloat("Translate", 1);

				     }
			     }
            }

            interval++;

        }
		
    }

   


    private void Dodge()
    {
        if (isDadge)
        {
            isDadge = false;
            StartCoroutine(PlayDodge());
        }
    }

    IEnumerator PlayDodge()
    {
        // Triggers the Animator on this object, which need not be the one in the Anim field.
        GetComponent<Animator>().SetTrigger("Dodge");
        yield return new WaitForSeconds(1f);
        isDadge = true;
    }

    private void stopAttack()
    {
        attackID = 0;
        Anim.SetBool("Attacking", false);
    }

    IEnumerator updatePrevLocation()
    {
        yield return new WaitForSeconds(1f);
        prevLocation = gameObject.transform.position;
	}


    // function for attack
    IEnumerator RandomAttack()
    {

        while (true)
        {

            if (isAttacking && !isDead)
            {

                if (type == animationType.taser)
                {
                    Anim.SetTrigger("TriggerAttack");
                }
                else if (type == animationType.punch)
                {
                    Anim.SetTrigger("TriggerAttack1");
                }
                else if (type == animationType.stick)
                {
                    Anim.SetTrigger("TriggerAttack2");
                }
                else if (type == animationType.random)
                {
                    // The integer Range excludes its upper bound, so 0, 1 and 2 each pick one of
                    // the three triggers.
                    int attack = Random.Range(0, 3);

                    if (attack == 0)
                    {
                        Anim.SetTrigger("TriggerAttack");
                    }
                    else if (attack == 1)
                    {
                        Anim.SetTrigger("TriggerAttack1");
                    }
                    else if (attack == 2)
                    {
                        Anim.SetTrigger("TriggerAttack2");
                    }
                }

                // Integer Range(0, 2) gives 0 or 1, passed to the animator as a float.
                attackID = Random.Range(0, 2);
                Anim.SetBool("Attacking", true);
                Anim.SetFloat("AttackID", attackID);
            }

            // Resetting the field does not touch the animator, which keeps the last AttackID until
            // the next set.
            attackID = 0;

            // A float Range is inclusive, so checks are spaced 0 to 3 s apart, 1.5 s on average.
            float randomwait = Random.Range(0f, 3f);

            yield return new WaitForSeconds(randomwait);



        }

    }

    public void stopRandomAttack()
    {
        StopCoroutine("RandomAttack");
    }

    /// <summary>
    /// Public entry point that sets the flag RandomAttack polls.
    /// </summary>
    public void OnAttackStart()
    {
        isAttacking = true;
        UpdateAttackStateMachine();
    }

    public void OnAttackEnd()
    {
        isAttacking = false;
        UpdateAttackStateMachine();
    }

    void UpdateAttackStateMachine()
    {
    }

    public void MoveToDefaultLocation()
    {
        if (agent && agent.enabled)
        {
            agent.SetDestination(defaultLocation);
        }
    }

    void PlayerIsNear()
    {
        if (agent && agent.enabled)
        {
            agent.SetDestination(player.transform.position);
        }
    }



}
