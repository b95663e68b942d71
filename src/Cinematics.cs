/*
 * Waits 25 seconds after start, then sets escape mode at the saved escape level, fades to black
 * and loads the gameplay scene.
 */
using UnityEngine;

public class Cinematics : MonoBehaviour {
	public CameraFade fadeoverlay;

	// Use this for initialization
	void Start () {
		Invoke("loadGamePlayScene",25);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void loadGamePlayScene(){

		// Logged before the mode and level change, so it reports the previous values.
		GAManager.LogDesignEvent("SplashStartCineMatics"+Constants.Return_Game_Mode()+"Mission"+Constants.Selected_Level);
		Constants.SelectedGameMode = Constants.GAME_MODE.ESCAPE;
		Constants.Selected_Level = PreferenceManager.getEscapeLevel();
		fadeoverlay.StartFade(new Color(0,0,0,1), 5);
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
		Application.LoadLevel("office environment");
		PreferenceManager.SetCineMaticHasPlayed();
	}
}
