/*
 * An explosion plays its sound on start, turns off its capsule collider after 0.1 seconds and
 * deactivates itself after 5 seconds. While the collider is on, a hit on an enemy-tagged object
 * with a HealthController deals 50 damage, and a hit on a "BlockedDoor" object hides it and spawns
 * DoorExplosion half a unit above it.
 */
using UnityEngine;
using System;

public class ExplosionScript : MonoBehaviour
{
    public GameObject DoorExplosion;
    public AudioClip ExplosionSound;

    /// <summary>
    /// Passed unchanged to getHitWithDamage along with the fixed 50 damage.
    /// </summary>
    public int DeathType;

    // Use this for initialization
    void Start()
    {
        // Damage and door hits can land only within this short window before the collider is
        // disabled.
        Invoke("DestroyNow", 0.1f);
        Invoke("DisableEffect", 5f);

        playSound(ExplosionSound);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void playSound(AudioClip sound)
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(sound);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals(Constants.TANK3D_TAG_ENEMY))
        {
            HealthController hc = collision.gameObject.GetComponent<HealthController>();
            if (hc != null)
            {
                hc.getHitWithDamage(50f, DeathType);
            }
        } else if (collision.gameObject.tag.Equals("BlockedDoor"))
        {
            collision.gameObject.SetActive(false);
            Instantiate(
				DoorExplosion, 
				new Vector3(
					collision.transform.position.x, 
					collision.transform.position.y + 0.5f, 
					collision.transform.position.z), 
				Quaternion.identity);
        }
    }

    void DestroyNow()
    {
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
    }

    void DisableEffect()
    {
        gameObject.SetActive(false);
    }


}
