using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


/// <summary>
/// PEGUISplashFading is a class to handle the fading of the splash screen and the transition between scenes
/// </summary>
public class PEGUISplashFading : MonoBehaviour, IPEGUIMenuController
{
	public PEFadingScreenGUI fadingScreen;
	private string nextSceneToLoad="";

	//calls the initial fading out (plain scene to splash screen)
	public void Start()
	{
		CallFadeOut();
	}

	public void CallFadeOut()
	{
		fadingScreen.FadeOut();

	}


	public void CallFadeIn(string nextSceneToLoad)
	{
		this.nextSceneToLoad = nextSceneToLoad;
		fadingScreen.FadeIn();
	}

	//after fade in is done, screen loads new scene
	public void LoadNextScene(string startMusic = null)
	{
		// startMusic is ignored, and the scene switch waits until the plugins are ready.
		StartCoroutine(WaitForFullInit());
	}

	public void RestartWheel()
	{
		fadingScreen.RestartWheel();
	}

	/// <summary>
	/// Coroutine waiting for the plugin manager to be entirely initialized before switching scenes
	/// </summary>
	private IEnumerator WaitForFullInit ()
	{
		// Polls once per frame with no timeout, so it never ends if fullyInitialized stays false.
		while (!PEPluginsManager.GetInstance ().fullyInitialized)
		{
			yield return null;
		}

		Debug.Log ("WaitForFullInit----------------Plugin manager fully initialized\n");
		// The save is pulled before the first menu scene loads.
		PEPluginsManager.GetInstance ().PullSave ();

		// Players who have seen the main menu go straight to it; others go to the choice scene.
		if (PEGameController.GetInstance ().IsMainMenuSeen ())
		{
			SceneManager.LoadSceneAsync (PEValuesMapping.SCENENAME_START);
		} else
		{
			SceneManager.LoadSceneAsync (PEValuesMapping.SCENENAME_CHOICE);
		}
	}
}
