/*
 * Pulses this object as a prompt; OpenTheDoor, when the player is within 3 units of the
 * LockedDoor-tagged object, plays a sound, shows a message, hides door and prompt, and starts the
 * partner moving.
 */
using UnityEngine;

public class DoorUnlocking : MonoBehaviour {

	private float distance;
	public GameObject player;
	public GameObject PlayerPartner;
	public AudioClip DoorOpened;
	public TextMesh DoorUnlockedText;
	// Use this for initialization
	void Start () {
		// Loops between the current scale and 1.1 on each axis every half second, back and forth.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", .5f, "islocal", true, "isloop", true , "looptype", iTween.LoopType.pingPong));
	}

	void playSound(AudioClip sound){

		gameObject.GetComponent<AudioSource>().PlayOneShot(sound);
	}

	// Update is called once per frame
	void Update () {
	
	}



	public void OpenTheDoor(){

		distance = Vector3.Distance(GameObject.FindGameObjectWithTag("LockedDoor").GetComponent<Transform>().position,player.transform.position);
		Debug.LogError (distance);

		// Distance is in world units; beyond 3 the call does nothing.
		if(distance < 3){

			if(!DoorUnlockedText.gameObject.activeSelf){
				DoorUnlockedText.gameObject.SetActive(true);
				Invoke("HideDoorUnlocked",2f);
			}

			playSound(DoorOpened);
			GameObject.FindGameObjectWithTag("LockedDoor").SetActive(false);
			gameObject.SetActive(false);
			Constants.DoorOpened = true;
			PlayerPartner.GetComponent<NavMeshAgent>().enabled = true;
			PlayerPartner.GetComponent<Civilian>().ismovingPartnerLevel = true;
		}
		
	}

	void HideDoorUnlocked(){
		DoorUnlockedText.gameObject.SetActive(false);
	}


}
