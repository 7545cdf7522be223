/*
 * Drives the credits menu. Start shows the cursor, fades the screen out and clears the current
 * menu. Back picks the return scene from the last menu and starts a fade-in. LoadNextScene then
 * loads that scene. The link handlers open external web pages, and QuitApplication shuts plugins
 * down before exiting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEGUICreditMenuController : MonoBehaviour, IPEGUIMenuController
{
	private string nextSceneToLoad;

	private GameObject fadingScreen;

	public void Start()
	{
		Cursor.visible = true;
		fadingScreen = GameObject.Find(PEValuesMapping.FADING_SCREEN);
		fadingScreen.GetComponent<PEFadingScreenGUI>().FadeOut();
		PEGameController.GetInstance().SetCurrentMenu(null);
	}

	public void Back()
	{
		if (PEGameController.GetInstance().GetLastMenu() == PEGameController.LastMenu.Persephone)
		{
			nextSceneToLoad = PEValuesMapping.SCENENAME_START;
		}
		else if (PEGameController.GetInstance().GetLastMenu() == PEGameController.LastMenu.Hades)
		{
			nextSceneToLoad = PEValuesMapping.SCENENAME_HADES;
		}
		else
		{
			// Any last menu other than Persephone or Hades returns to the Demeter scene.
			nextSceneToLoad = PEValuesMapping.SCENENAME_DEMETER;
		}
		// Back only records the target scene here; the scene change itself happens in
		// LoadNextScene.
		fadingScreen.GetComponent<PEFadingScreenGUI>().FadeIn(null);
	}

	public void QuitApplication()
	{
		PEPluginsManager.GetInstance().Shutdown();
		Application.Quit();
	}

	public void LoadNextScene(string startMusic = null)
	{
		// Before Back has run, nextSceneToLoad is null and this call does nothing.
		if (nextSceneToLoad != null)
		{
			SceneManager.LoadScene(nextSceneToLoad);
		}
	}

	public void BtInternetClicked()
	{
		Application.OpenURL("http://www.studio.example/");
	}

	public void BtInstagramClicked()
	{
		Application.OpenURL("https://www.instagram.com/examplestudio/");
	}

	public void BtFacebookClicked()
	{
		Application.OpenURL("https://www.facebook.com/exampleStudio/");
	}

	public void BtTwitterClicked()
	{
		Application.OpenURL("https://twitter.com/ExampleStudio");
	}

	public void BtDiscordClicked()
	{
		Application.OpenURL("https://discordapp.com/invite/example-studio/");
	}

	public void BtWishlistSteamClicked()
	{
		Application.OpenURL("https://store.steampowered.com/app/1132180/Persephone/");
	}
}
