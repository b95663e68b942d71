/*
 * Tracks one character's health and reacts to damage by tag. It scales a health bar and plays hit
 * and death sounds. For the player tag it plays hit and death animations and reports to the HUD;
 * for the enemy tag it pauses the AI for a hit reaction or raises onDeath.
 */
using UnityEngine;
using System.Collections;

public class HealthController : MonoBehaviour {

    public float health = 100f;

    int hits = 0;
	
    public AudioClip hitSound;
    public AudioClip DeathSound;
    public AudioClip attackSound;
    public AudioClip attackSound2;
    public AudioClip hitVoice;

    public bool canGiveBonus = false;

    public Bonus.BonusType dropType;

    public int dropValue = 0;
    public GameObject healthBar;

    public int DeathType;

    private float totalHealth;

    /// <summary>
    /// Defaults to an empty lambda so raising it works with no subscribers.
    /// </summary>
    public System.Action<GameObject> onDeath = (GameObject GO) => { };

    private float TimeToReclaim = 5f;

    public enum ObjectType
    {
        ENEMY,
        FURNITURE,
        PLAYER
    };

    public ObjectType characterType;

	public AudioClip footsteps;

    // variable to store total health at starts.
    public float TotalHealth
    {
        get
        {
            return totalHealth;
        }
    }
	
	// Use this for initialization
	void Start () {

        // The starting health becomes the denominator for every health-bar ratio.
        totalHealth = health;
		
        if(attackSound2 != null){
		
            // Each instance has a 50% chance to use the second attack sound for its whole life.
            if(Random.Range(0, 2) == 0){
				
                attackSound = attackSound2;
			
            }
		
        }
		
	}
	
	// Update is called once per frame
	void Update () {

	
	}


    // method for taking damge and also for charactere specific death sound
    public void getHitWithDamage(float damage, int DeathT){

        DeathType = DeathT;

        // Once health reaches zero, later hits change nothing except DeathType, so death handling
        // runs only once.
        if (health <= 0)
            return;

        health -= damage;

        // Clamps overkill; 30 health taking 50 damage ends at 0, not -20.
        if (health < 0)
            health = 0;

        if (healthBar != null)
        {
            // Bar width is the health fraction, e.g. 40 of 100 gives x = 0.4.
            healthBar.transform.localScale = new Vector3(health / totalHealth, healthBar.transform.localScale.y, healthBar.transform.localScale.z);

            // At zero, y and z collapse too, so the bar vanishes entirely.
            if (health == 0)
                healthBar.transform.localScale = new Vector3(health / totalHealth, 0f, 0f);

        }

        if (gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
        {

            if (health > 0)
            {
                playSound(hitSound);
                
                gameObject.GetComponentInChildren<Animator>().SetTrigger("GotHit");
            }
            else
            {
                playSound(hitSound);
                
                playSound(DeathSound);

                gameObject.GetComponentInChildren<Controller3DExample>().isDead = true;
                gameObject.GetComponentInChildren<Animator>().SetBool("Attacking", false);
                gameObject.GetComponentInChildren<Animator>().applyRootMotion = true;
                gameObject.GetComponentInChildren<Animator>().SetInteger("State", 2);
            }

            // The HUD is only told about hits once the cinematic flag reads 1.
            if (PreferenceManager.getCineMaticHasPlayed() == 1)
            {
                FindObjectOfType<HudScript>().onPlayerHit(health, totalHealth);
            }

        }



        if (gameObject.CompareTag(Constants.TANK3D_TAG_ENEMY))
        {
            // Plays the source's own assigned clip in addition to the one-shot clips below.
            gameObject.GetComponent<AudioSource>().Play();

            if (health > 0)
            {
                playSound(hitSound);
                playSound(hitVoice);
                StartCoroutine(playHitAnimation());
            }

            if (health <= 0)
            {
                gameObject.GetComponentInChildren<Animator>().applyRootMotion = true;

                GetComponent<AttackAnimationEventReciever>().disableWeaponObject();

                playSound(hitSound);
                playSound(hitVoice);

                // The death sound goes through Invoke instead of a direct call.
                Invoke("PlayEnemyDeathSound", 0);

                // Raises onDeath with this object straight away.
                DelayedDestroy();
            }
        }


    }

    void PlayEnemyDeathSound()
    {
        this.playSound(DeathSound);
    }
	
	void playSound(AudioClip sound){

        gameObject.GetComponent<AudioSource>().PlayOneShot(sound);
    }	
	

      

    void DelayedDestroy()
    {
        if(onDeath != null)
            onDeath(this.gameObject);
    }


    /// <summary>
    /// Needs an AIController on the same object; its Update is paused for 1.12 s while the hit
    /// animation plays.
    /// </summary>
    IEnumerator playHitAnimation()
    {
        
        GetComponent<AIController>().hudOverride = true;

        GetComponent<Animator>().SetBool("Attacking", false);
        GetComponent<Animator>().SetTrigger("GotHit");

         yield return new WaitForSeconds(1.12f);

        GetComponent<AIController>().hudOverride = false;

    }

    public void playWalkSound()
    {
        if(footsteps != null)
        playSound(footsteps);
    }

    public void stopWalkingSound()
    {
    }


    public void playAttackSound(){

        playSound(attackSound);

    }

}
