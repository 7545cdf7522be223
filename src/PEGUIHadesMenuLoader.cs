using UnityEngine;

// script handling persephone loading operations
public class PEGUIHadesMenuLoader : PEGUIMenuLoader, IPEGUIMenuController
{

	/// <summary>
	/// Registers as the game controller's menu loader and sets the fading screen, then loads the
	/// Hades content scene additively alongside the menu.
	/// </summary>
	private void Start()
	{
		GC = PEGameController.GetInstance ();
		GC.SetMenuLoader (this);
		fadingScreen = GameObject.Find (PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI> ();
		// load the content to be able to instantiate it when needed
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (PEValuesMapping.SCENENAME_HADESCONTENT, UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}
}
