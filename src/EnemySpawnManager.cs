/*
 * Sets up a level scene from a LevelSpawnDef asset loaded from Resources and fills it with
 * enemies. Start resets shared static flags in Constants, then runs one of two coroutines
 * depending on the game mode. Survival loads a fixed definition and starts a timed spawn loop.
 * Normal and riot modes load a per-level definition and spawn every enemy listed in it at once.
 * Both paths call SetPositions to place the player, partner, checkpoints, doors and pickups, then
 * wait one fixed update before turning on the player's NavMeshAgent; bulk-spawned enemies stay
 * idle until EnableEnemies runs, while survival enemies are enabled as they appear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawnManager : MonoBehaviour
{
	public GameObject[] enemyPrefabs;
	/// <summary>
	/// Used instead of enemyPrefabs in riot mode; each spawn position's prefabID indexes whichever
	/// list is in use.
	/// </summary>
	public GameObject[] enemyPrefabs_RiotMode;
	
	/// <summary>
	/// Gate for SurvivalSpawning: while false, the loop keeps polling every two seconds without
	/// spawning.
	/// </summary>
	public bool survival_mode_started=false;
	
	public HudScript HUDscript;
	/// <summary>
	/// Replaced by the asset loaded in Survival or EscapeAndRiotLevels; in any other mode the
	/// inspector value stays.
	/// </summary>
	public LevelSpawnDef def;
	public GameObject wife;
	public GameObject escapeCheckPoint;
	public GameObject safeArea;
	public GameObject guidingArrow;
	public GameObject inital_checkPoint;
	public string missionstring;
	/// <summary>
	/// Every instance this script spawns, kept so EnableEnemies can switch their AI on.
	/// </summary>
	private List<GameObject> enemyObjects = new List<GameObject>();
	/// <summary>
	/// Limit for survival spawning, compared against both the spawn count and spawned minus
	/// Constants.lastSurvKilled.
	/// </summary>
	public int maxspawned=15;

	public GameObject LockedDoor;
	public GameObject BlockedDoor;
	public GameObject Grenade;
	public GameObject Key;
	public GameObject GasCylinder;
	
	public GameObject[] CCTvCamera;

	public GameObject ComputerRoom;

	// Use this for initialization
	void Start () 
	{
		// These Constants flags are static and outlive the scene, so each level starts from these
		// defaults; SetPositions then overrides them from the definition.
		Constants.ComputerRoomLevel = false;
		Constants.isGernadeLevel = false;
		Constants.isGasCylinderLevel = false;
		Constants.DoorOpened = true;
		Constants.ComputerRoomReached = true;
		// All three pickups start hidden; SetPositions shows at most one of them, and only for an
		// escape level with an initial checkpoint.
		Grenade.SetActive (false);
		Key.SetActive (false);
		GasCylinder.SetActive (false);
		if (Constants.SelectedGameMode == Constants.GAME_MODE.SURVIVAL) {
			wife.SetActive(false);
			// Coroutines are started by name, so renaming Survival or EscapeAndRiotLevels needs
			// these strings changed too.
			StartCoroutine ("Survival");
		} else {
			StartCoroutine ("EscapeAndRiotLevels");
		}
	}

	IEnumerator Survival()
	{

		def = (LevelSpawnDef)Resources.Load ("LevelDetails/SurvivalLevel", typeof(LevelSpawnDef));
		HUDscript.setMissionDetailText (def.levelDescription.ToString());
		// Started before SetPositions, but it spawns nothing until survival_mode_started is set.
		StartCoroutine ("SurvivalSpawning");
		SetPositions ();
		GameObject player = GameObject.FindGameObjectWithTag (Constants.TAG_PLAYER_POSITION);
		// SetPositions has just moved the player; the agent is enabled only after a fixed update
		// has passed.
		yield return new WaitForFixedUpdate ();
		player.GetComponentInChildren<NavMeshAgent>().enabled = true;
	}
	
	public void SetPositions()
	{
		if (def.CCTVCameraPos != null) 
		{
			// Indexes CCTvCamera by the definition's count, so the scene array needs at least as
			// many entries as def.CCTVCameraPos.
			for(int i=0;i<def.CCTVCameraPos.Length;i++)
			{
				CCTvCamera [i].SetActive (true);
				CCTvCamera [i].transform.position = def.CCTVCameraPos[i].position;
			}
		}

		// A level without a computer room counts as already reached, e.g. ComputerRoomLevel false
		// gives ComputerRoomReached true.
		Constants.ComputerRoomReached = !def.ComputerRoomLevel;
		Constants.ComputerRoomLevel = def.ComputerRoomLevel;

		GameObject player = GameObject.FindGameObjectWithTag (Constants.TAG_PLAYER_POSITION);
		player.transform.position = def.playerPosition.position;
		player.transform.rotation = def.playerPosition.rotation;
		if (def.wifePosition != null) {
			wife.transform.position = def.wifePosition.position;
			wife.transform.rotation = def.wifePosition.rotation;
			wife.GetComponent<Civilian>().ismovingPartnerLevel=def.MovingPartnerLevel;
		} else {
			wife.SetActive (false);
		}

		if (def.isEscapeLevel) {
			if(def.ComputerRoomLevel)
			{
				ComputerRoom.SetActive(true);
				ComputerRoom.transform.position = def.ComputerRoomPos.position;
			
				// The key branch below can place the same LockedDoor again at the same transform.
				if(def.lockedDoor!= null)
				{
					LockedDoor.transform.position=def.lockedDoor.position;
					LockedDoor.transform.rotation=def.lockedDoor.rotation;
				}
			}

			if(def.initaL_check_point)
			{
				inital_checkPoint.transform.position=def.initaL_check_pos.position;
				inital_checkPoint.transform.rotation=def.initaL_check_pos.rotation;
				// False only when an initial checkpoint exists; without one it is set true below,
				// so that checkpoint counts as passed.
				Constants.initalReached=false;
				if(def.thirdCheckPoint) {
					// Overrides the true set in Start, so the door starts closed on
					// third-checkpoint levels.
					Constants.DoorOpened =false;
				}
				// Grenade wins if both grenade and gas flags are set; grenade and gas levels move
				// BlockedDoor to the door slot, the key level moves LockedDoor.
				if(def.isGrenadeLevel)
				{                  
					Grenade.SetActive(true);
					Constants.isGernadeLevel = true;

					if(def.lockedDoor!= null)
					{
						BlockedDoor.transform.position=def.lockedDoor.position;
						BlockedDoor.transform.rotation=def.lockedDoor.rotation;
					}
				}
				else if(def.isGasCylinderLevel)
				{
					GasCylinder.SetActive(true);
					Constants.isGasCylinderLevel = true;
					
					if(def.lockedDoor!= null)
					{
						BlockedDoor.transform.position=def.lockedDoor.position;
						BlockedDoor.transform.rotation=def.lockedDoor.rotation;
					}
				}  
				else
				{
					Key.SetActive(true);
					if(def.lockedDoor!= null)
					{
						LockedDoor.transform.position=def.lockedDoor.position;
						LockedDoor.transform.rotation=def.lockedDoor.rotation;
					}
				}

				wife.GetComponent<Civilian>().isKeyLevel=def.initaL_check_point;
			}
			else 
			{
				inital_checkPoint.SetActive(false);
				Constants.initalReached=true;
			}

			escapeCheckPoint.transform.position=def.EscapeCheckPint.position;
			escapeCheckPoint.transform.rotation=def.EscapeCheckPint.rotation;
			wife.GetComponent<Civilian>().isEscapeLevel=def.isEscapeLevel;
			safeArea.transform.position=def.SafeArea.position;
			safeArea.transform.rotation=def.SafeArea.rotation;
			wife.GetComponent<Civilian>().safeArea=safeArea;
		} else {
			// Non-escape levels hide every escape objective.
			escapeCheckPoint.SetActive(false);
			guidingArrow.SetActive(false);
			safeArea.SetActive(false);
			inital_checkPoint.SetActive(false);
		}
	}

	IEnumerator EscapeAndRiotLevels()
	{
		// The start event is logged before the definition is loaded.
		GAManager.LogDesignEvent(Constants.Return_Game_Mode()+"Mission"+Constants.Selected_Level+":Start");

		if(Constants.SelectedGameMode==Constants.GAME_MODE.NORMAL)
		{
			def = (LevelSpawnDef)Resources.Load ("LevelDetails/Lvl"+Constants.Selected_Level, typeof(LevelSpawnDef));
			spawnEnemies(enemyPrefabs);
		}
		else if(Constants.SelectedGameMode==Constants.GAME_MODE.RIOT)
		{
			def = (LevelSpawnDef)Resources.Load ("LevelDetails_RiotMode/Lvl"+Constants.Selected_Level, typeof(LevelSpawnDef));
			spawnEnemies(enemyPrefabs_RiotMode);
		}
		missionstring=Constants.ResolveTextSize(def.levelDescription.ToString(),35);

		HUDscript.setMissionDetailText (missionstring);


		SetPositions ();
		GameObject player = GameObject.FindGameObjectWithTag (Constants.TAG_PLAYER_POSITION);
		yield return new WaitForFixedUpdate ();
		player.GetComponentInChildren<NavMeshAgent>().enabled = true;
	}

	void spawnEnemies(GameObject[] enemyPrefabList)
	{
		// One instance per entry in def.positions, each taking its stats, drop and pose from that
		// entry; hit damage comes from the entry here, unlike survival.
		for (int i=0; i< def.positions.Length; i++) {
			GameObject enemyInstance = (GameObject)Instantiate (enemyPrefabList[def.positions[i].prefabID]);
			enemyInstance.transform.position =def.positions[i].transform.position;
			enemyInstance.transform.rotation=def.positions[i].transform.rotation;
			enemyInstance.GetComponent<AttackAnimationEventReciever>().weapon.hitDamage = def.positions[i].damage;

			HealthController healthCon=enemyInstance.GetComponent<HealthController>();
			healthCon.health = def.positions[i].health;
			healthCon.dropType = def.positions[i].dropType;
			healthCon.dropValue = def.positions[i].dropValue;

			// An empty Target_Tag leaves the prefab's own target tag untouched.
			if(def.Target_Tag!=string.Empty)
				enemyInstance.GetComponent<AIController>().PrimaryTarget_Tag=def.Target_Tag;

			enemyInstance.GetComponent<AIController>().runThreshold=def.runThreshold;

			if(def.positions[i].type==LevelPositionData.PositionType.STANDINGANGRY)
			{
				enemyInstance.GetComponent<Animator>().SetBool("IsAngry", true);
			}
			// AI stays off until EnableEnemies.
			enemyObjects.Add (enemyInstance);
		}
	}
	public IEnumerator SurvivalSpawning() {
		int EnemiesSpawned = 0;
		float waittime=2.0f;
		// health is re-read only when an enemy spawns, so the loop sees the player's death at the
		// next spawn and stops after that wait.
		float health=GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).GetComponent<HealthController>().health;

		while (health>0) {

			// Spawns while at most maxspawned have been created or at most maxspawned remain
			// unkilled: with maxspawned 15, 20 spawned and 5 killed gives 15, so one more spawns;
			// 21 spawned and 5 killed gives 16, so it waits.
			if(EnemiesSpawned<=maxspawned || (EnemiesSpawned - Constants.lastSurvKilled<=maxspawned)){
				if(survival_mode_started){
					EnemiesSpawned++;
					health=GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).GetComponent<HealthController>().health;
					// A fresh random position each time, so the same spot can repeat.
					int i = Random.Range (0, def.positions.Length);
					GameObject enemyInstance = (GameObject)Instantiate (enemyPrefabs[def.positions[i].prefabID]);
					enemyInstance.transform.position =def.positions[i].transform.position;
					enemyInstance.transform.rotation=def.positions[i].transform.rotation;
					// Damage cycles with the spawn count: the 1st enemy gets 2, the 4th 5, the 5th
					// 1, the 6th 2 again.
					enemyInstance.GetComponent<AttackAnimationEventReciever>().weapon.hitDamage = (EnemiesSpawned % 5)+1;
					HealthController healthCon=enemyInstance.GetComponent<HealthController>();
					healthCon.health = def.positions[i].health;
					healthCon.dropType = def.positions[i].dropType;
					healthCon.dropValue = def.positions[i].dropValue;

					if(def.Target_Tag!=string.Empty)
						enemyInstance.GetComponent<AIController>().PrimaryTarget_Tag=def.Target_Tag;
					
					enemyInstance.GetComponent<AIController>().runThreshold=def.runThreshold;
					
					if(def.positions[i].type==LevelPositionData.PositionType.STANDINGANGRY)
					{
						enemyInstance.GetComponent<Animator>().SetBool("IsAngry", true);
					}

					enemyInstance.GetComponent<AIController>().isEnabled = true;
					// Each survival enemy is handed to KillBonusManager right after spawning.
					GameObject.FindGameObjectWithTag(Constants.Kill_BONUS_MANAGER).GetComponent<KillBonusManager>().SurvialOnDeath(enemyInstance);
					enemyObjects.Add (enemyInstance);
				}
			}
			// Fixed two-second gap between checks, whether or not an enemy spawned.
			yield return new WaitForSeconds (waittime);
		}
	}

	/// <summary>
	/// Affects only enemies spawned so far; later spawns need their own enabling.
	/// </summary>
	public void EnableEnemies() {
		foreach(GameObject go in enemyObjects) {
			go.GetComponent<AIController>().isEnabled = true;
		}
	}
}
