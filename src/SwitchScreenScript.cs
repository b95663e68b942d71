/*
 * Starts an async load of the scene named by Target and cycles a dotted Loading label once per
 * second on the TextMesh. The loop runs until the loaded scene replaces this one.
 */
using UnityEngine;
using Artngame.IndieVisibleScripts;
using System.Collections;
using System.Collections.Generic;
using Dorretro;

public class SwitchScreenScript : MonoBehaviour {

	/// <summary>
	/// Static, so it can be set before this scene loads. It falls back to Menu otherwise.
	/// </summary>
	public static string Target = "Menu";
	
	public TextMesh loading;

	// Use this for initialization
	void Start () {
		
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
		
		Application.LoadLevelAsync(Target);
		StartCoroutine(LoadingAnim());
	}

	IEnumerator LoadingAnim() {
		while(true) {
			loading.text = "Loading.";
			yield return new WaitForSeconds(1);
			loading.text = "Loading..";
			yield return new WaitForSeconds(1);
			loading.text = "Loading...";
			yield return new WaitForSeconds(1);
		}
	}
}
