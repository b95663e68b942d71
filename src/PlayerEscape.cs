/*
 * Handles the trigger zones the player walks into, chosen by the other collider's tag: the escape
 * checkpoint tells the wife she is safe, the computer room switches off cameras, door and light,
 * the initial checkpoint shows the level's item icon, and CCTV light sounds an alarm and alerts
 * enemies. One-shot flags stop the two checkpoints and the computer room from firing again.
 */
using UnityEngine;
using System.Collections;

public class PlayerEscape : MonoBehaviour {
	public Civilian wife;
	public GameObject keyicon;
	public GameObject Gernadeicon;
	public GameObject GasCylinderIcon;
	public AudioClip CollectSound;
	public AudioClip alarmSound;
	public AudioClip ComputerOffSound;
	public TextMesh gasCylinderText;
	public GameObject ComputerLight;
	public GameObject HolyEffect;
	private bool firsttime = true;
	public bool ComputerFirstTime = true;
	private bool isAlarmSoundPlaying;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Skips a missing clip; it also needs an AudioSource on this object.
	/// </summary>
	void playSound(AudioClip sound) {
		if (sound != null) {
			this.gameObject.GetComponent<AudioSource> ().PlayOneShot(sound);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider collision){

		// firsttime keeps wife.reachSafeArea to the first entry only.
		if(collision.gameObject.tag.Equals(Constants.TANK3D_TAG_ESCAPE_CHECKPOINT) && firsttime){
			firsttime = false;
			wife.reachSafeArea ();
		}

		if (collision.gameObject.tag.Equals ("ComputerRoom") && ComputerFirstTime) {
			playSound(ComputerOffSound);
			Instantiate (HolyEffect, new Vector3 (collision.transform.position.x, collision.transform.position.y + 0.5f, collision.transform.position.z), Quaternion.identity);
			ComputerFirstTime = false;
			ComputerLight.SetActive (false);
			Constants.ComputerRoomReached = true;
			// FindGameObjectWithTag returns a single object, so only one "cctvcameras" and one
			// "LockedDoor" object are hidden.
			GameObject.FindGameObjectWithTag("cctvcameras").SetActive (false);
			GameObject.FindGameObjectWithTag("LockedDoor").SetActive (false);

		}
		if(collision.gameObject.tag.Equals("initialCheckPoint"))
		{
			Instantiate(HolyEffect,new Vector3(collision.transform.position.x,collision.transform.position.y+0.5f,collision.transform.position.z),Quaternion.identity);
			Constants.initalReached = true;
			playSound(CollectSound);
			// The grenade flag wins over the gas cylinder flag; with neither set, the key icon
			// shows.
			if(Constants.isGernadeLevel == true)
				Gernadeicon.SetActive(true);
			else if(Constants.isGasCylinderLevel == true){
				GasCylinderIcon.SetActive(true);
				gasCylinderText.gameObject.SetActive (true);
				
				// Hides the cylinder message two seconds later through HideCylinderMsg.
				Invoke("HideCylinderMsg",2f);
			}else
				keyicon.SetActive(true);
			
		}

		if (collision.gameObject.tag.Equals("CCTVLight"))
		{
			Debug.LogError ("Collide with CCTVLight *************");
			// While the flag is set, new contacts in the seven-second window start no new alarm.
			if(!isAlarmSoundPlaying)
			StartCoroutine (playSoundForAlarm ());
			GameObject[] enemyAIs = GameObject.FindGameObjectsWithTag (Constants.TANK3D_TAG_ENEMY);
			if(enemyAIs != null && enemyAIs.Length > 0)
			{
				for(int i=0; i<enemyAIs.Length;i++)
				{
					enemyAIs[i].GetComponent<AIController>().runThreshold = 50; 
				}
			}
		}



	} // end OnTriggerEnter

	/// <summary>
	/// The flag is set only when a clip exists, and it clears after seven seconds in either case.
	/// </summary>
	IEnumerator playSoundForAlarm() {
		if (alarmSound != null) {
			this.gameObject.GetComponent<AudioSource> ().PlayOneShot(alarmSound);
			isAlarmSoundPlaying = true;
		}
		yield return new WaitForSeconds(7);
		isAlarmSoundPlaying = false;
	}
	void HideCylinderMsg()
	{
		gasCylinderText.gameObject.SetActive (false);
	}
}
