/*
 * Runs the Hades chapter menu. Start registers this menu and Hades mode with the game controller,
 * caches the loader, audio and pillar animator, locks level buttons beyond Hades progress, plays
 * the entry cue, consumes progress flags and fades the scene in. Each navigation handler passes a
 * scene name to the menu loader, which stores it and starts a fade, and then sets ignoreButton so
 * that later clicks do nothing. Level and cinematic choices go through ConfigureAndLoadLevel,
 * which first writes the chapter and platform into the game controller.
 */
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEGUIHadesMenu : MonoBehaviour, IPEGUIMenu
{


	private PESupervisorAudio audioSupervisor;
	public GameObject screens;
	public GameObject QuitWindow;
	public string premiumAdLinkAndroid { get; private set; }
	public string premiumAdLinkIOS { get; private set; }
	public string linkAndroidDefault = "www.studio.example";
	public string linkiOSDefault = "www.studio.example";
	bool enteringLevel = false;
	/// <summary>
	/// Every navigation handler sets this to true once it starts a fade, so later clicks return
	/// early. Nothing in this class clears it, so the guard lasts until the scene changes.
	/// </summary>
	bool ignoreButton = false;
	Animator animatorPillar = new Animator ();
	private PEGUIMenuLoader menuLoader;
	private PEGUIMenuForeGroundManager foreGroundManager = new PEGUIMenuForeGroundManager();
	private PEGameController gameController;
	public PEControllerButtonNavigationManager buttonManager;

	// Use this for initialization
	private void Start ()
	{
		premiumAdLinkAndroid = linkAndroidDefault;
		premiumAdLinkIOS = linkiOSDefault;
		gameController = PEGameController.GetInstance();
		gameController.SetMenuMode(true);
		gameController.HadesMode = true;
		menuLoader = gameController.GetMenuLoader ();
		gameController.SetCurrentMenu (this);
		audioSupervisor = GameObject.Find("AudioFX").GetComponent<PESupervisorAudio>();

		animatorPillar = screens.transform.Find ("HadesMenu").Find("LevelsChapter/LvlPillar").GetComponent<Animator>();
		// With hadesMenu set to true, the chapter-name check in ConfigureButtons is bypassed, so
		// the 10 does not decide which buttons lock. Bonus buttons are left untouched.
		GetComponentInChildren<PEGUIMenuLevelButtonManager>().ConfigureButtons(10, gameController.GetHadesCurrentLevel(), false, true);

        this.AnimationsIn();
		animatorPillar.SetTrigger ("FirstArrival");

	
		if (!gameController.IsHadesMenuSeen ())
		{
			gameController.SetHadesMenuSeen (true);
		}

		// Consumes the return flag that the in-game controller's BackToMenu sets.
		if (gameController.IsReturnFromLevel ())
		{
			gameController.SetReturnFromLevel (false);
		}

		// if there's a controller
		if (PEGameController.GetInstance().controllerTypeConnected != PEGameController.ControllerTypeConnected.None)
		{
			buttonManager.SelectButtonOnChapter(0);
		}
		
		gameController.SetLastMenu (PEGameController.LastMenu.Hades);

		// Fading out the cover and starting the Hades music come last, after the buttons and
		// animator are set up.
		this.InitializeMenuAndFade();
	}

	#region ButtonClickFunctions

	public void Exit()
	{
		this.ToggleQuitScreen (true);
	}

	public void ToPersephoneMenu()
	{
	


		if(ignoreButton)
			return;
		
		gameController.HadesMode = false;
		menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_START);
		ignoreButton = true;
	}

	public void ToDemeterMenu()
	{
		

		
		if(ignoreButton)
			return;
		gameController.HadesMode = false;
		menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_DEMETER);
		ignoreButton = true;
	}


	public void LoadCinematic(int id)
	{

		if (ignoreButton)
		{
			return;
		}
		// Only id 1 maps to a scene, and it goes in as chapter 9, platform 0.
		if (id == 1) {
			this.ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_HADES_CINEMATIC_1, 9, 0);
		} 
		
		ignoreButton = true;



	}
	
	public void LoadLevel(int index)
	{
		if(ignoreButton)
			return;

		// Buttons are numbered from 1 but platforms from 0, so button 3 loads platform 2 of
		// chapter 9.
		index--;
		this.ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_10, 9, index);
		ignoreButton = true;
	}

	//configure chapter data and animate loading between chapters
	private void ConfigureAndLoadLevel (string chapterName, int chapterNumber, int levelNumber)
	{
		// A value of -1 marks secret mode. In that case levelNumber serves as both the secret id
		// and the chapter number, and the platform is that number modulo MAX_CHAPTER_PERSEPHONE.
		// The callers in this class always pass 9.
		if (chapterNumber != -1)
		{

		
			gameController.SetCurrentChapterNumber(chapterNumber);
			gameController.SetCurrentChapterName(chapterName);
			gameController.SetCurrentPlatform (levelNumber); 
		} else
		{
			gameController.SetSecretModeOn (levelNumber);
			gameController.SetCurrentChapterNumber (levelNumber);
			gameController.SetCurrentPlatform (levelNumber % PEValuesMapping.MAX_CHAPTER_PERSEPHONE);
		}
		enteringLevel = true;

		// Plays the exit sound, then hands chapterName to the loader, which stores it and fades to
		// cover the screen.
		this.AnimationsOut();
		menuLoader.CallFadeIn (chapterName);
	}

	#endregion

	#region InitializationFunctions



	private void AnimationsIn()
	{
		audioSupervisor.PlayClip ("TPIn");

	}

	private void AnimationsOut()
	{
		audioSupervisor.PlayClip ("TPOut");
	}

	private void InitializeMenuAndFade()
	{

		menuLoader.CallFadeOut ();
		PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.SCENENAME_HADES);
	}

	#endregion

	#region SideMenuFunctions

	/// <summary>
	/// These are navigation and mode hooks that the menu interface requires. This single-screen
	/// menu leaves them empty or returns fixed values.
	/// </summary>
	public void PrepareNextScreen(bool swipe = false){}

	public void PreparePreviousScreen(){}
	public PEControllerButtonNavigationManager GetButtonManager(){
		return buttonManager;
	}
	public bool IsOnMainScreen(){return true;}
	public void LoadCredit(){
		if(ignoreButton)
			return;
		menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_CREDIT);
		ignoreButton = true;
	}

    public void ChangeToHadesMenu(){ }


    /// <summary>
    /// Takes the same steps as ToPersephoneMenu, reached through the interface.
    /// </summary>
    public void ChangeToPersephoneMenu()
    {
        if (ignoreButton)
            return;

        gameController.HadesMode = false;
        menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_START);
        ignoreButton = true;
    }

    public void ChangeToDemeterMenu()
    {
        if (ignoreButton)
            return;
        gameController.HadesMode = false;
        menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_DEMETER);
        ignoreButton = true;
    }


    public bool IsDemeter(){return false;}
	public bool IsPersephone(){return false;}
    public bool IsHades() { return true; }
    #endregion

    #region SettingsFunctions
    //settings do nothing on this menu
    public bool IsOnSettings(){return false;}
	public void VolumeMusicChanged(float newValue){}
	public void VolumeFXChanged(float newValue){}

	#endregion

	#region ExitFunctions
	//Quits game if quit is called
	public void QuitGame()
	{

		// Plugins are shut down before the application quits.
		PEPluginsManager.GetInstance ().Shutdown ();
		Application.Quit ();
	}

	//returns true if in confirmation push
	private bool exitConfirmation = false;
	public bool IsOnExitConfirmation(){return exitConfirmation;}
	//used when pushing buttons to exit
	public void ToggleQuitScreen(bool show = false)
	{

		// exitConfirmation tracks whether the quit window is showing, and IsOnExitConfirmation
		// reports it.
		exitConfirmation = show;
		QuitWindow.SetActive (show);
	}
	#endregion
}
