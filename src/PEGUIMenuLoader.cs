/*
 * This is the base menu loader. CallFadeIn records the target scene and starts the fade, and
 * LoadNextScene then loads that scene asynchronously. Subclasses set GC and fadingScreen in their
 * Start.
 */
using UnityEngine;

// script handling persephone loading operations
public class PEGUIMenuLoader : MonoBehaviour, IPEGUIMenuController
{
	protected string nextSceneToLoad = "";
	protected PEGameController GC;
	protected PEFadingScreenGUI fadingScreen;
	
	public void CallFadeOut()
	{
		fadingScreen.FadeOut();
		
	}
	
	public void CallFadeIn(string nextSceneToLoad)
	{
		this.nextSceneToLoad = nextSceneToLoad;
		fadingScreen.FadeIn();
	}

	public void LoadNextScene(string startMusic=null)
	{
		if (nextSceneToLoad != null)
		{
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(nextSceneToLoad);
		}
	}
}
