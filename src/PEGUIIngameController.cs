/*
 * Drives the in-level GUI. Awake caches the game controller, the level controller and the fading
 * screen, and hides the help button. The reset, help and back-to-menu handlers act on the level
 * controller. BackToMenu and HelpClicked choose the next scene, which LoadNextScene loads
 * asynchronously. blockButtons is set by BackToMenu or BlockButtons and cleared by ReleaseButtons;
 * while it is set, reset and back-to-menu ignore clicks.
 */
using UnityEngine.UI;
using UnityEngine;
using Lean.Touch;
using UnityEngine.SceneManagement;

public class PEGUIIngameController : MonoBehaviour, IPEGUIMenuController{

	private PELevelController lvlController;
	private GameObject fadingScreen;

	private string nextSceneToLoad;

	private bool isQuad = false;
	private PEGUIArrowSwipeManager arrowSwipeManager;
	private bool blockButtons=false;
	private GameObject touch;

	private PEGameController gameController;
	public GameObject GUI;

	public GameObject helpButton;


	void Awake()	
	{
		gameController = PEGameController.GetInstance ();
		lvlController = gameController.GetCurrentLevelController ();
		fadingScreen =GameObject.Find (PEValuesMapping.FADING_SCREEN);
		if (helpButton != null)
		{
			helpButton.SetActive (false);
		}
	}

	//======================Fade Public =======================
	public void FadeOut()
	{
		fadingScreen.GetComponent<PEFadingScreenGUI> ().FadeOut ();

	}

	public void FadeIn()
	{
		fadingScreen.GetComponent<PEFadingScreenGUI> ().FadeIn ();
	}



	//=========================== Set GUI  ======================

	public void SetGuiInGame(bool inGame)
	{
		if (this.GUI != null)
		{
			this.GUI.SetActive (inGame);
		}
		arrowSwipeManager = this.GetComponentInChildren <PEGUIArrowSwipeManager>();
		// GameObject.Find skips inactive objects, so LeanTouch is looked up once and cached. After
		// SetActive(false), only the cached reference can turn it back on.
		if (touch == null)
		{
			touch = GameObject.Find ("LeanTouch");
		}
		if (touch != null)
		{
			touch.SetActive (inGame);
		}

	}


	//======================Button Calling   ========================

	public void ResetClicked()
	{

		if(blockButtons) return;
		// Resets are skipped while the level is waiting for a render, and each reset flashes the
		// screen white.
		if(gameController.GetCurrentLevelController () != null && !lvlController.IsWaitingForRender())
		{
			lvlController.ResetCurrentPlatform();
			fadingScreen.GetComponent<PEFadingScreenGUI>().WhiteScreen();
			// The help button appears only outside boss and secret modes, and only once the reset
			// count exceeds resetCountBeforHelp. With a limit of 3, a count of 4 shows it.
			if(!gameController.IsBossFightModeOn() && !gameController.IsSecretModeOn() && lvlController.GetResetCount () > lvlController.resetCountBeforHelp && helpButton != null)
			{
				helpButton.SetActive(true);
			}
		}

	}

	public void HelpClicked()
	{

		// This handler is not gated by blockButtons. It records the platform, camera and current
		// scene name for the solution scene, then loads that scene at once.
		gameController.SetSolutionModeOn();
		gameController.SetSolutionData(lvlController.GetCurrentPlatform(), lvlController.GetCurrentCameraSize (), lvlController.GetCurrentCameraOffset (), gameObject.scene.name, lvlController.GetCurrentPlatformNumber(), !lvlController.usingDemeter);
		this.SetNextSceneToLoad (PEValuesMapping.SCENENAME_SOLUTION);
		this.LoadNextScene ();
	}

	public void BackToMenu()
	{
		if(blockButtons) return;


		gameController.SetReturnFromLevel (true);

		// The destination is the Hades menu in Hades mode. Otherwise it is the start menu for
		// chapters below MAX_CHAPTER_PERSEPHONE, and the Demeter menu for the rest. Only the name
		// is stored here; LoadNextScene does the load.
		if (gameController.HadesMode)
		{
			this.nextSceneToLoad = PEValuesMapping.SCENENAME_HADES;
		} else if (gameController.GetCurrentChapterNumber () < PEValuesMapping.MAX_CHAPTER_PERSEPHONE)
		{
			this.nextSceneToLoad = PEValuesMapping.SCENENAME_START;
		} else
		{
			this.nextSceneToLoad = PEValuesMapping.SCENENAME_DEMETER;
		}

		gameController.SetSecretModeOff();
		gameController.SetBossFightModeOff();
		blockButtons = true;
	}

	// switching scene when fadin over
	public void LoadNextScene( string startMusic=null)
	{
		if (nextSceneToLoad != null)
		{
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (nextSceneToLoad);
		}
	}

	public void SetNextSceneToLoad(string nextSceneToLoad)
	{
		this.nextSceneToLoad = nextSceneToLoad;
	}

	//==================Swip function
	public void CallSwipeArrow(LeanFinger finger)
	{
		if (arrowSwipeManager != null)
		{
			arrowSwipeManager.LaunchArrow (finger);
		}
	}

	public void BlockButtons()
	{
		blockButtons = true;
	}

	public void ReleaseButtons()
	{
		blockButtons =false;

	}

	private bool onButton = false;
	public void CursorOnButton()
	{
		onButton = true;
		// Hides the character's mouse indicator while the pointer is over a GUI button;
		// CursorOffButton shows it again.
		PEGameController.GetInstance ().GetCurrentLevelController ().GetCharacter ().GetComponent<PEMainCharacter> ().mouseIndicator.Hide (true);
	}

	public void CursorOffButton()
	{
		onButton = false;
		PEGameController.GetInstance ().GetCurrentLevelController ().GetCharacter ().GetComponent<PEMainCharacter> ().mouseIndicator.Show ();
	}

	public bool IsCursorOnButton()
	{
		return onButton;
	}
	
}
