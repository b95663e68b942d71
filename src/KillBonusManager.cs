/*
 * Counts the enemies in a level, spawns pickups when they die, plays their death, and ends the
 * level when the count reaches zero. Start waits one physics step and gathers every object tagged
 * as an enemy. Outside survival mode it counts each one and subscribes giveBonus to its
 * HealthController.onDeath; in survival, SurvialOnDeath does the subscribing for objects handed to
 * it. giveBonus spawns drops, starts AnimateDeath, and updates the kill text and counter before
 * checking for level completion.
 */
using UnityEngine;
using System.Collections;
using System;

public class KillBonusManager : MonoBehaviour
{
    GameObject[] KillObjects;
    public HudScript hud;
    public GameObject healthBonus;
    public GameObject cashBonus;
    public GameObject TimeBonus;
    public TextMesh killedbar;
    int enemyCount = 0;
    int enemiesKilled = 0;

    IEnumerator Start()
    {
        // Deferring the tag search by one fixed step means objects that appear during the first
        // frame are included.
        yield return new WaitForFixedUpdate();
        KillObjects = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);

        foreach (GameObject KillObject in KillObjects)
        {
            if (Constants.SelectedGameMode == Constants.GAME_MODE.SURVIVAL)
            {
                // In survival the count is pinned at 10000 instead of counted. It is only set
                // inside the loop, so if no tagged object exists it stays 0 in any mode.
                enemyCount = 10000;
            }
            else
            {
                enemyCount++;
                KillObject.GetComponent<HealthController>().onDeath += giveBonus;
            }
        }
    }

    public void SurvialOnDeath(GameObject go)
    {
        go.GetComponent<HealthController>().onDeath += giveBonus;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void giveBonus(GameObject GO)
    {
        HealthController hc = GO.GetComponent<HealthController>();
        // canGiveBonus only gates the drops; the death animation, counting and level-complete
        // check run for every death routed here.
        if (hc.canGiveBonus)
        {
            Vector3 pos = new Vector3(GO.transform.position.x, GO.transform.position.y, GO.transform.position.z);
            switch (GO.GetComponent<HealthController>().characterType)
            {
                case HealthController.ObjectType.ENEMY:
                    switch (hc.dropType)
                    {
                        case Bonus.BonusType.CASH:
                            {
                                // Enemy drops copy the HealthController's dropValue onto the
                                // spawned Bonus, replacing the prefab's own value.
                                Bonus b = ((GameObject)Instantiate(cashBonus, pos, GO.transform.rotation)).GetComponent<Bonus>();
                                b.value = hc.dropValue;
                                break;
                            }

                        case Bonus.BonusType.HEALTH:
                            {
                                Bonus b = ((GameObject)Instantiate(healthBonus, pos, GO.transform.rotation)).GetComponent<Bonus>();
                                b.value = hc.dropValue;
                                break;
                            }

                        case Bonus.BonusType.TIME:
                            {
                                Bonus b = ((GameObject)Instantiate(TimeBonus, pos, GO.transform.rotation)).GetComponent<Bonus>();
                                b.value = hc.dropValue;
                                break;
                            }
                    }
                    break;

                case HealthController.ObjectType.FURNITURE:
                    // Furniture drops keep the prefab's value. A 50% roll gates two independent
                    // 40% rolls, so each pickup appears with chance 0.5 × 0.4 = 0.2, and both
                    // appear together with chance 0.5 × 0.4 × 0.4 = 0.08.
                    if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
                    {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.6f)
                        {
                            Instantiate(healthBonus, pos, GO.transform.rotation);
                        }
                        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.6f)
                        {
                            Instantiate(TimeBonus, pos, GO.transform.rotation);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        StartCoroutine(AnimateDeath(GO));

        // Any object routed here raises enemiesKilled and lowers enemyCount, whatever its
        // characterType.
        enemiesKilled++;
        if (Constants.SelectedGameMode == Constants.GAME_MODE.SURVIVAL)
        {
            Constants.lastSurvKilled++;
        }
        GAManager.LogDesignEvent(
            Constants.Return_Game_Mode() +
            "Mission" + Constants.Selected_Level +
            ":Enemy" + enemiesKilled +
            "Killed");
        enemyCount--;
        killedbar.text = enemiesKilled.ToString();
        // The exact check completes the level only on the kill that brings the count to zero. For
        // example, with 3 counted enemies the third kill calls lvlComplete(false), unless the
        // spawn definition marks an escape level.
        if (enemyCount == 0 && !hud.spawnManager.def.isEscapeLevel)
        {
            hud.lvlComplete(false);
        }

    }

    IEnumerator AnimateDeath(GameObject GO)
    {
        // AI, collider and navigation are switched off first so the body stops acting and
        // colliding. The Animator is then put into its death state with the HealthController's
        // DeathType and root motion.
        GO.GetComponent<AIController>().hudOverride = true;
        GO.GetComponent<AIController>().isDead = true;
        GO.GetComponent<AIController>().stopRandomAttack();
        GO.GetComponent<AIController>().enabled = false;
        GO.GetComponent<CapsuleCollider>().enabled = false;
        GO.GetComponent<NavMeshAgent>().enabled = false;
        GO.GetComponent<Animator>().SetBool("IsAngry", false);
        GO.GetComponent<Animator>().SetBool("Attacking", false);
        GO.GetComponent<Animator>().SetInteger("State", 2);
        GO.GetComponent<Animator>().SetInteger("DeathType", GO.GetComponent<HealthController>().DeathType);
        GO.GetComponent<Animator>().applyRootMotion = true;
        // Blood spills one second into the death, and the object is destroyed seven seconds after
        // the coroutine started.
        yield return new WaitForSeconds(1);
        GO.GetComponent<bloodSpillScript>().spillBlood();
        yield return new WaitForSeconds(6);
        Destroy(GO);
    }
}
