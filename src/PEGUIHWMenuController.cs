/*
 * Runs FadeOut on the fading screen at start. When Next is called, it picks the next scene from
 * the game controller's state and starts FadeIn. LoadNextScene then loads the chosen scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PEGUIHWMenuController : MonoBehaviour, IPEGUIMenuController {

	string nextSceneToLoad;

	GameObject fadingScreen;

	public void Start(){

		fadingScreen = GameObject.Find(PEValuesMapping.FADING_SCREEN);
		fadingScreen.GetComponent<PEFadingScreenGUI> ().FadeOut ();

	}

	public void Next(){

		// Order matters here: until the main menu has been seen, the choice scene wins. After
		// that, Persephone leads to the start scene, Hades to the Hades scene, and any other last
		// menu to Demeter.
		if (!PEGameController.GetInstance().IsMainMenuSeen()) {
			this.nextSceneToLoad = PEValuesMapping.SCENENAME_CHOICE;
		} else if (PEGameController.GetInstance ().GetLastMenu () == PEGameController.LastMenu.Persephone) {
			this.nextSceneToLoad = PEValuesMapping.SCENENAME_START;
		} else if (PEGameController.GetInstance ().GetLastMenu () != PEGameController.LastMenu.Hades) {
			this.nextSceneToLoad =  PEValuesMapping.SCENENAME_DEMETER;
		} else {
			this.nextSceneToLoad = PEValuesMapping.SCENENAME_HADES;
		} 

		fadingScreen.GetComponent<PEFadingScreenGUI> ().FadeIn (null);
	}
	
	public void LoadNextScene(String startMusic = null){
		// Does nothing until Next has set a scene.
		if (nextSceneToLoad != null) {
			SceneManager.LoadScene (nextSceneToLoad);
		}
	}
}
