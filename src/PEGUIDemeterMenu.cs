/*
 * Drives the Demeter menu scene: a vertical stack of screens (settings, main, then one screen per
 * chapter) that slides up or down inside the screens object, plus volume sliders, level, secret
 * and cinematic launching, the Hades progress display and scene switches. Start reads progress
 * from the shared game controller, caches the per-chapter animators and picks the first screen. A
 * move is requested by PrepareNextScreen or PreparePreviousScreen. It then starts either after a
 * timed wait in Update or from the LaunchScreenMove animation event, is tweened by Update and is
 * finished by ChangeCurrentScreenAndLaunchAnimations. ignoreButton blocks further input from a
 * request until the move ends, and scene loads leave it set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class PEGUIDemeterMenu : MonoBehaviour, IPEGUIMenu {

	/// <summary>
	/// Order matters: the values double as indices into listAnimatorForeground, which Start fills
	/// with settings, main, then chapters from 6 upward, and moving to the next screen goes down
	/// this list.
	/// </summary>
	private enum ScreensName
	{
		settings,main,
        chapter6,chapter7,chapter8,chapter9
	}


    /// <summary>
    /// Duration in seconds of the slide tween run by Update.
    /// </summary>
    public double transitionScreenSecond;
	public GameObject screens;
	/// <summary>
	/// Height of one screen; each completed move shifts the container by exactly this amount.
	/// </summary>
	public float verticalHeightRef = 1080f;
	public AudioMixer masterMixer;
	/// <summary>
	/// Delay in seconds that Update waits after a request from main or settings before starting the
	/// slide, so the foreground animators can play first.
	/// </summary>
	public double waitTimeForMove;
    public PEElementAudio sampleSFX;
    public string linkAndroidDefault = "www.gamestudio.example";
	public string linkiOSDefault = "www.gamestudio.example";

	private List<Animator> listAnimatorsCharacter = new List<Animator>();
	private List<Animator> listAnimatorsAuraStele = new List<Animator>();
	private List<Animator> listAnimatorsAnimStele = new List<Animator>();
	private List<Animator> listAnimatorForeground = new List<Animator>();
    private List<Animator> listAnimatorPillar = new List<Animator>();
    private List<PEGUIMenuForeGroundManager> listForeGroundManager = new List<PEGUIMenuForeGroundManager>();
    /// <summary>
    /// The movingVertically flags mean a tween is running in Update; prepareDownMove tells
    /// LaunchScreenMove which direction a chapter-screen request asked for.
    /// </summary>
    private bool movingVerticallyUp, movingVerticallyDown, prepareDownMove;
	private System.DateTime moveTimeStamp;
	/// <summary>
	/// Container y captured when a move starts; every tween offset is added to it, so per-frame
	/// positions never accumulate error.
	/// </summary>
	private float screenRefVerticalPosition;
	private ScreensName currentScreen;
	/// <summary>
	/// Chapter number of the current screen, 0 on main and settings.
	/// </summary>
	private int currentChapterNumber;
    /// <summary>
    /// currentChapterNumber modulo MAX_CHAPTER_PERSEPHONE; minus one, it indexes the per-chapter
    /// animator lists, whose first entry belongs to chapter 6.
    /// </summary>
    private int currentAdapterChapterNumber;
    private PESupervisorAudio audioSupervisor;
	/// <summary>
	/// enteringLevel stops LaunchScreenMove once a scene load has begun; ignoreButton blocks input
	/// during transitions and loads; avoidSFXPlay suppresses one sample sound.
	/// </summary>
	private bool enteringLevel, waitForDownMove, waitForUpMove, ignoreButton, avoidSFXPlay;
    /// <summary>
    /// First chapter with its own screen; Start looks chapter screens up by name from this number
    /// to numberOfChapter.
    /// </summary>
    private const int indexOfFirstChapterForMenu = 6;

	/// <summary>
	/// Start of the pre-move wait, compared against waitTimeForMove in Update.
	/// </summary>
	private System.DateTime waitForMoveTimeStamp;

	private PEGUIMenuLoader menuLoader;
	private PEGameController gameController;
	private int numberOfChapter = PEValuesMapping.MAX_CHAPTER_DEMETER;
	private bool exitConfirmation;

	public GameObject hadesFireBallActive;
	public GameObject hadesFireBallInactive;
	public GameObject hadesAccessHalo;
	public GameObject hadesCube1, hadesCube2, hadesCube3, hadesCube4, hadesCube5;
	public GameObject hadesButton;

	public string premiumAdLinkAndroid { get; private set; }
	public string premiumAdLinkIOS { get; private set; }

	
	public GameObject QuitWindow;

	public PEControllerButtonNavigationManager buttonManager;

	private void Start () 
	{
		premiumAdLinkAndroid = linkAndroidDefault;
		premiumAdLinkIOS = linkiOSDefault;

		gameController = PEGameController.GetInstance ();
		gameController.SetMenuMode (true);
		menuLoader = gameController.GetMenuLoader ();

        gameController.SetCurrentMenu(this);
        // Main is the default screen; the return-from-level branches below override it.
        currentScreen = ScreensName.main;

        // A scene object named AudioFX must carry the audio supervisor; all transition clips play
        // through it.
        audioSupervisor = GameObject.Find("AudioFX").GetComponent<PESupervisorAudio>();
        
        //Gestion du volume sonore pour le menu par rapport au GameController
        float value = gameController.GetCurrentMusicLvl();
        Slider sl = GameObject.Find(PEValuesMapping.SLIDER_MUSIC).GetComponent<Slider>();
        sl.value = value;
        value = gameController.GetCurrentSFXLvl();
        sl = GameObject.Find(PEValuesMapping.SLIDER_SFX).GetComponent<Slider>();
        // avoidSFXPlay makes VolumeFXChanged skip its next sample sound, so restoring a stored
        // level below the slider maximum through the assignment that follows doesn't play a sound
        // at scene start.
        if (value != sl.maxValue)
            avoidSFXPlay = true;
        sl.value = value;

        // The two fixed screens are added first, so their indices match the enum values settings
        // and main.
        listAnimatorForeground.Add(screens.transform.Find("SettingsMenu/ForeGround").GetComponent<Animator>());
        listAnimatorForeground.Add(screens.transform.Find("MainMenu/ForeGround").GetComponent<Animator>());

        //On initialise les listeners pour la nav des chapitres dans les contrôles en boucle
        Transform trans;
        // listForeGroundManager gets main at index 0 and the chapters after it, so a chapter's
        // manager sits at currentAdapterChapterNumber, not one below it.
        listForeGroundManager.Add(screens.transform.Find("MainMenu/ForeGround").GetComponent<PEGUIMenuForeGroundManager>());
        // Each chapter needs a ChapitreNMenu object with ForeGround children and
        // LevelsChapterN/LvlPillar; if Find returns null, the chained calls throw.
        for (int i = indexOfFirstChapterForMenu; i <= numberOfChapter; i++)
        {
            trans = screens.transform.Find("Chapitre" + i + "Menu");
            listAnimatorsCharacter.Add(trans.Find("ForeGround/Demeter").GetComponent<Animator>());
            listAnimatorsAuraStele.Add(trans.Find("ForeGround/AuraStele").GetComponent<Animator>());
            listAnimatorsAnimStele.Add(trans.Find("ForeGround/Anm_stele").GetComponent<Animator>());
            listAnimatorForeground.Add(trans.Find("ForeGround").GetComponent<Animator>());
            listAnimatorPillar.Add(trans.Find("LevelsChapter" + i + "/LvlPillar").GetComponent<Animator>());
            listForeGroundManager.Add(trans.Find("ForeGround").GetComponent<PEGUIMenuForeGroundManager>());
        }


        // First visit: chapter 6 becomes the discovered chapter with no platform reached, and the
        // flag stops this from resetting progress on later visits.
        if (!gameController.IsDemeterMenuSeen())
        {
            gameController.SetDiscoveredChapter(indexOfFirstChapterForMenu);
            gameController.SetMostAdvancedPlatform(0);
            gameController.SetDemeterMenuSeen(true);
        }
         
		//On configure les boutons de ce menu en fonction de l'avancement dans le jeu
		foreach(PEGUIMenuLevelButtonManager button in transform.GetComponentsInChildren<PEGUIMenuLevelButtonManager>())
		{
            // Level buttons are configured against the furthest discovered chapter and platform,
            // so their locked state follows progress.
            button.ConfigureButtons(gameController.GetCurrentDiscoveredChapter(), gameController.GetMostAdvancedPlatform() );
        }

        foreach (PEGUIMenuForeGroundManager foreground in transform.GetComponentsInChildren<PEGUIMenuForeGroundManager>())
        {
            // The main menu foreground is skipped; chapter foregrounds receive only the discovered
            // chapter.
            if (!foreground.transform.parent.gameObject.name.Equals("MainMenu"))
                foreground.ConfigureButtons(gameController.GetCurrentDiscoveredChapter());
        }

        //On positionne sur le bon menu en fonction de la situation
        if (gameController.IsEndOfChapter()) {
			// Returning from a finished chapter: the stored chapter number is zero-based, so +1
			// gives the screen. The pillar plays its first arrival only when that chapter is the
			// furthest discovered and none of its platforms has been reached; otherwise
			// knownChapter makes it simply appear.
			if((gameController.GetCurrentChapterNumber () + 1) == gameController.GetCurrentDiscoveredChapter()
			  && gameController.GetMostAdvancedPlatform() == 0)
            {
				PositionAndConfigureScreens(gameController.GetCurrentChapterNumber() + 1, true);
			} else {
				PositionAndConfigureScreens(gameController.GetCurrentChapterNumber() + 1, true, true);
			}       
		}else if(gameController.IsReturnFromLevel()){
            // Returning from a level without finishing the chapter lands on the same chapter
            // screen with plain InitOn animations. The flag is cleared so the next Start doesn't
            // repeat this.
            PositionAndConfigureScreens(gameController.GetCurrentChapterNumber() + 1);
            gameController.SetReturnFromLevel(false);
		}else{
            //Si nous sommes à l'initialisation du jeu (On active les listeners et on set le menu sur le bon)
            listAnimatorForeground[(int)currentScreen].SetTrigger("InitOn");
        }

		//On active les listeners pour les pochettes de secrets
		if (gameController.IsSecretsForChapterCompleted(indexOfFirstChapterForMenu)) {
			// Index 0 is the main menu foreground, which is tied to chapter 6's secrets.
			listForeGroundManager [0].LaunchPlantsInAnimation ();
		}
        // Positions start at 1 because index 0 is main, and each maps to chapter i +
        // MAX_CHAPTER_PERSEPHONE. Plants are shown grown here only for secrets already animated; a
        // first growth is left to CheckPlantsAnimation.
        for (int i = 1; i < PEValuesMapping.MAX_CHAPTER_DEMETER % PEValuesMapping.MAX_CHAPTER_PERSEPHONE + 1; i++)
        {
            if (gameController.IsSecretsForChapterAnimated(i + PEValuesMapping.MAX_CHAPTER_PERSEPHONE))
                listForeGroundManager[i].LaunchPlantsInAnimation();
        }

        //Gestion des éléments liés à Hades
        int hadesCubes = 1;
        // hadesCubes starts at 1 and gains one for each chapter from 1 to 5 whose secrets are
        // completed, also showing that chapter's cube. It therefore ends between 1 and 6 and names
        // a progress bar.
        if (gameController.IsSecretsForChapterCompleted(1))
        {
            hadesCube1.SetActive(true);
            hadesCubes++;
        }
        if (gameController.IsSecretsForChapterCompleted(2))
        {
            hadesCube2.SetActive(true);
            hadesCubes++;
        }
        if (gameController.IsSecretsForChapterCompleted(3))
        {
            hadesCube3.SetActive(true);
            hadesCubes++;
        }
        if (gameController.IsSecretsForChapterCompleted(4))
        {
            hadesCube4.SetActive(true);
            hadesCubes++;
        }
        if (gameController.IsSecretsForChapterCompleted(5))
        {
            hadesCube5.SetActive(true);
            hadesCubes++;
        }

        if (gameController.IsBossBeaten())
        {
            // With the boss beaten, the button, the active fireball and the halo animation replace
            // the progress bars, which are all hidden, counting down from HADES_PROGRESSION_BARS.
            hadesButton.SetActive(true);
            hadesFireBallActive.SetActive(true);
            hadesFireBallInactive.SetActive(false);
            hadesAccessHalo.GetComponent<Animator>().enabled = true;
            for (int i = PEValuesMapping.HADES_PROGRESSION_BARS; i >= 1; i--)
            {
                hadesAccessHalo.transform.Find(PEValuesMapping.GO_HADES_PROGRESS_BAR + i).gameObject.SetActive(false);
            }
        }
        else
        {
            // Post-decrement animates bar hadesCubes, and the loop hides every lower bar. Example:
            // two completed secret sets give hadesCubes 3, so bar 3 animates while bars 2 and 1
            // are hidden; higher bars keep their scene state.
            hadesAccessHalo.transform.Find(PEValuesMapping.GO_HADES_PROGRESS_BAR + (hadesCubes--)).gameObject.GetComponent<Animator>().enabled = true;
            while (hadesCubes >= 1)
            {
                hadesAccessHalo.transform.Find(PEValuesMapping.GO_HADES_PROGRESS_BAR + (hadesCubes--)).gameObject.SetActive(false);
            }
        }
        
        //On set le dernier menu parcouru pour la navigation pad
        gameController.SetLastMenu(PEGameController.LastMenu.Demeter);

        //On initialise la fin de fondu
        InitializeMenuAndFade ();
	}   

	/// <summary>
	/// Each frame serves one of two phases: a running tween takes priority over a pending timed
	/// wait, so a wait flag is only handled when no tween is running.
	/// </summary>
	void Update()
	{
		//On gère le scroll entre les fonds de menu
		//Ce premier test vérifie si on est en pleine transition d'écran
		if (movingVerticallyUp || movingVerticallyDown) {
			RectTransform rectTransform = screens.GetComponent<RectTransform> ();
			System.TimeSpan currentTimeMove = System.DateTime.Now - moveTimeStamp;

			// Once the duration is reached, the container snaps to the exact full offset, which
			// absorbs any overshoot from frame timing. The screen state then advances and input is
			// re-enabled.
			if (currentTimeMove.TotalSeconds >= transitionScreenSecond) {
				if (movingVerticallyDown) {
					MoveVerticalCoordinate(rectTransform, verticalHeightRef);
					movingVerticallyDown = false;

					ChangeCurrentScreenAndLaunchAnimations(true);
				} else {
					MoveVerticalCoordinate(rectTransform, - verticalHeightRef);
					movingVerticallyUp = false;

					ChangeCurrentScreenAndLaunchAnimations(false);
				}

                //On vérifie si on doit avoir une animation de poussée de plantes
                if (currentChapterNumber != 0)
                    CheckPlantsAnimation();
                
                //On remet les contrôles
                ignoreButton = false;
               
                return;
			} 
			float progress = (float)currentTimeMove.TotalSeconds / (float)transitionScreenSecond;
			// Smootherstep curve 6p^5 - 15p^4 + 10p^3 scaled to one screen height: p = 0.5 gives
			// half the height and p = 0.25 about 0.10 of it, with zero speed at both ends.
			float progressed = progress * progress * progress * (progress * (6f * progress - 15f) + 10f) * verticalHeightRef;
			// A downward move uses a positive y offset and an upward move a negative one, both
			// relative to the captured start.
			if (movingVerticallyDown) {
				MoveVerticalCoordinate (rectTransform, progressed);
			} else {
				MoveVerticalCoordinate (rectTransform, -progressed);
			}
		} else if(waitForDownMove || waitForUpMove){
			//On tempo avant de descendre pour laisser le temps aux animator de faire leur thing
			if(waitForMoveTimeStamp.AddSeconds(waitTimeForMove) < System.DateTime.Now){
				if(waitForDownMove){
					// From main the next screen is the first chapter, whose pillar is
					// listAnimatorPillar[0].
					if(currentScreen == ScreensName.main){
                        //On change l'anim du pilier si on arrive pour la première fois au chapitre 6
						if(gameController.IsSixthChapterDiscovered()){
							listAnimatorForeground[(int)currentScreen+1].SetTrigger("ArrivesUp");
                            listAnimatorPillar[0].SetTrigger("ArrivesUp");
						}else{
							listAnimatorForeground[(int)currentScreen+1].SetTrigger("ArrivesUp");
				            // The first-arrival pillar animation plays only once; the flag saved
				            // right after it switches later visits to ArrivesUp.
				            listAnimatorPillar[0].SetTrigger("FirstArrival");

                            gameController.SetSixthChapterDiscovered(true);
				        }

						listAnimatorForeground[(int)currentScreen].SetTrigger("MoveDown");

                        NextScreen();
					}else if(currentScreen == ScreensName.settings){
						listAnimatorForeground[(int)currentScreen+1].SetTrigger("ArrivesUp");

						listAnimatorForeground[(int)currentScreen].SetTrigger("MoveDown");
						NextScreen();
					}
					waitForDownMove = false;
				}else{
					// Only main sets waitForUpMove, so this branch always goes from main up to
					// settings.
					listAnimatorForeground[(int)currentScreen].SetTrigger("MoveUp");
					listAnimatorForeground[(int)currentScreen-1].SetTrigger("ArrivesDown");

					PreviousScreen();
					waitForUpMove = false;
				}
				
				//On joue l'audio de transition
                audioSupervisor.PlayClip(PEValuesMapping.INTERSCREEN_AUDIO);
			}
		}

	}

	/// <summary>
	/// Starts a downward tween from the current container y; Update then moves the container and
	/// advances currentScreen.
	/// </summary>
	public void NextScreen()
	{
		screenRefVerticalPosition = screens.GetComponent<RectTransform> ().localPosition.y;
		movingVerticallyDown = true;
		moveTimeStamp = System.DateTime.Now;
	}

	public void PreviousScreen()
	{
		screenRefVerticalPosition = screens.GetComponent<RectTransform> ().localPosition.y;
		movingVerticallyUp = true;
		moveTimeStamp = System.DateTime.Now;
	}

	/// <summary>
	/// From main or settings, the move starts after a timed wait in Update. On a chapter screen
	/// nothing happens at the furthest discovered or last Demeter chapter. Otherwise the exit
	/// animations and the pillar's MoveDown play, and the move continues when the animation event
	/// calls LaunchScreenMove.
	/// </summary>
	public void PrepareNextScreen(bool swipe = false)
	{
        if (ignoreButton) return;
        
		//Note : Vérifier si le level d'après est dévérouillé (à gérer côté Manager ou GC)
		if(currentScreen == ScreensName.main || currentScreen == ScreensName.settings)
		{
			//On prépare les animations de transition
			waitForMoveTimeStamp = System.DateTime.Now;
			waitForDownMove = true;
		} else {
			if (currentChapterNumber == gameController.GetCurrentDiscoveredChapter() 
                || currentChapterNumber == PEValuesMapping.MAX_CHAPTER_DEMETER) return;

			prepareDownMove = true;
            
			AnimationsOut(); //La nav swipe n'est active que si déverrouillé, il faut sortir quand même les persos
            listAnimatorPillar[currentAdapterChapterNumber - 1].SetTrigger("MoveDown");
        }

        // Set for every request that passes the checks, so repeated presses are ignored until
        // Update finishes the move.
        ignoreButton = true;
    }

	public void PreparePreviousScreen()
	{
        if (ignoreButton) return;

        // Settings is the top screen, with nothing above it.
        if (currentScreen == ScreensName.settings) return;
		
		//On prépare les animations de transition
		if(currentScreen == ScreensName.main){
			waitForMoveTimeStamp = System.DateTime.Now;
			waitForUpMove = true;
		}else{
			// Tells LaunchScreenMove to go up when the exit animation's event arrives.
			prepareDownMove = false;
			AnimationsOut();
            listAnimatorPillar[currentAdapterChapterNumber - 1].SetTrigger("MoveUp");
        }

        ignoreButton = true;
    }

	//Lancé en event par les listener lorque tous les éléments sont entrés en haut
	public void LaunchScreenMove(){
        // Once a level load has begun, late animation events must not start a screen move.
        if (enteringLevel) return;

        //On joue l'audio de transition
        audioSupervisor.PlayClip(PEValuesMapping.INTERSCREEN_AUDIO);
        if (prepareDownMove)
        {	
			listAnimatorForeground[(int)currentScreen+1].SetTrigger("ArrivesUp");
            
            // The next chapter's pillar, one index past the current chapter's pillar at
            // currentAdapterChapterNumber - 1.
            listAnimatorPillar[currentAdapterChapterNumber + 1 - 1].SetTrigger("ArrivesUp");

			listAnimatorForeground[(int)currentScreen].SetTrigger("MoveDown");
			NextScreen();
		}else{
            // When the previous screen is main there is no pillar entry to animate; otherwise the
            // previous chapter's pillar is two below the adapter number.
            if ((int)currentScreen - 1 != (int)ScreensName.main)//Gestion du pilier du menu principal (géré dans le menu Principal)
                listAnimatorPillar[currentAdapterChapterNumber - 1 - 1].SetTrigger("ArrivesDown");
            
			listAnimatorForeground[(int)currentScreen-1].SetTrigger("ArrivesDown");
			listAnimatorForeground[(int)currentScreen].SetTrigger("MoveUp");
			PreviousScreen();
		}
	}
    
    /// <summary>
    /// The slider minimum mutes the music group at -80 dB, the mixer's floor; any other value goes
    /// to the mixer unchanged. The raw slider value is stored in the controller in both cases.
    /// </summary>
    public void VolumeMusicChanged(float newValue)
	{
		if(GameObject.Find(PEValuesMapping.SLIDER_MUSIC).GetComponent<Slider>().minValue == newValue)
		{
			masterMixer.SetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_MVOLUME, -80f);
		}else{
			masterMixer.SetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_MVOLUME, newValue);
		}
		
		gameController.SetCurrentMusicLvl(newValue);
    }
    
	public void VolumeFXChanged(float newValue)
	{
		if(GameObject.Find(PEValuesMapping.SLIDER_SFX).GetComponent<Slider>().minValue == newValue)
		{
			masterMixer.SetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_SFXVOLUME, -80f);
		}else{
			masterMixer.SetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_SFXVOLUME, newValue);
            
            //on joue un son de sample
            if (avoidSFXPlay)
                avoidSFXPlay = false;
            else
            {
                // Restarting the sample lets the new level be heard on each slider change.
                sampleSFX.StopAudio();
                sampleSFX.PlayClip();
            }   
        }
        
		gameController.SetCurrentSFXLvl(newValue);
	}

	public void Exit()
	{
		ToggleQuitScreen (true);
	}

	/// <summary>
	/// Fades toward the start scene; ignoreButton stays set because the scene is being left.
	/// </summary>
	public void ToPersephoneMenu()
	{
        if (ignoreButton) return;

        menuLoader.CallFadeIn (PEValuesMapping.SCENENAME_START);
        ignoreButton = true;
    }

    public void ToHadesMenu()
    {
        if (ignoreButton) return;

		menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_HADES);
        ignoreButton = true;
    }

	public void GoToPremium()
	{
		Application.OpenURL("http://www.gamestudio.example/");
	}

	public void LoadCredit()
	{
        if (ignoreButton) return;

        menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_CREDIT);
        ignoreButton = true;
    }
    
    /// <summary>
    /// Cinematic ids map to zero-based chapter numbers: 2 opens the first cinematic as chapter 6
    /// (stored 5) and 3 the second as chapter 9 (stored 8), both at platform 0.
    /// </summary>
    public void LoadCinematic(int id)
	{
        if (ignoreButton) return;

        if (id == 2)
        {
            ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_1, indexOfFirstChapterForMenu-1, 0);
        } else if(id == 3) {
            ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_2, indexOfFirstChapterForMenu+2, 0);
        }
        ignoreButton = true;
    }

	public void LoadLevel(int index)
    {
        if (ignoreButton) return;

        // Buttons pass 1-based levels, but the controller takes 0-based platforms. Chapter numbers
        // are also stored zero-based, so chapter6 passes indexOfFirstChapterForMenu - 1, to which
        // Start adds 1 back when returning.
        index--;
        switch (currentScreen)
        {
			case ScreensName.chapter6:		
				ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_6, indexOfFirstChapterForMenu-1, index);
				break;
			case ScreensName.chapter7:		
				ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_7, indexOfFirstChapterForMenu, index);
				break;
			case ScreensName.chapter8:		
				ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_8, indexOfFirstChapterForMenu+1, index);
				break;
			case ScreensName.chapter9:		
				ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_9, indexOfFirstChapterForMenu+2, index);
				break;  
        }
        ignoreButton = true;
    }

    public void LoadSecret(int index)
	{
        if (ignoreButton) return;

        // -1 selects secret mode in ConfigureAndLoadLevel, where index stands in as the chapter
        // number.
        ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_SECRET_DEMETER, -1, index);
        ignoreButton = true;
    }

	/// <summary>
	/// Sets y to the captured reference plus the given offset and keeps x and z.
	/// </summary>
	private void MoveVerticalCoordinate(RectTransform rectTransform, float verticalCoordinate)
	{
		rectTransform.localPosition = new Vector3 (rectTransform.localPosition.x, screenRefVerticalPosition + verticalCoordinate, rectTransform.localPosition.z);
	}

	/// <summary>
	/// After a tween ends, advances currentScreen one step in the given direction and toggles the
	/// settings panel when entering or leaving settings; chapter9 always goes back to chapter8.
	/// Entering a chapter screen replays its entrance animations.
	/// </summary>
	private void ChangeCurrentScreenAndLaunchAnimations(bool next)
	{
		switch (currentScreen)
		{
			case ScreensName.settings:		
				buttonManager.GetSettings().QuitSettings();
				currentScreen = ScreensName.main;
				break;
			case ScreensName.main:	
				if(next){
					currentScreen = ScreensName.chapter6;
					currentChapterNumber = indexOfFirstChapterForMenu;
				}else{
					buttonManager.GetSettings().OnSettings();
					currentScreen = ScreensName.settings;
				}	
				break;  
			case ScreensName.chapter6:
				if(next){
					currentScreen = ScreensName.chapter7;
					currentChapterNumber = indexOfFirstChapterForMenu + 1;
				}else{
					currentScreen = ScreensName.main;
					currentChapterNumber = 0;
				}
				break;
			case ScreensName.chapter7:
				if(next){
					currentScreen = ScreensName.chapter8;
					currentChapterNumber = indexOfFirstChapterForMenu+2;
				}else{
					currentScreen = ScreensName.chapter6;
					currentChapterNumber = indexOfFirstChapterForMenu;
				}
				break;
			case ScreensName.chapter8:
				if(next){
					currentScreen = ScreensName.chapter9;
                    currentChapterNumber = indexOfFirstChapterForMenu + 3;
				}else{
					currentScreen = ScreensName.chapter7;
					currentChapterNumber = indexOfFirstChapterForMenu + 1;
				}
				break;  
			case ScreensName.chapter9:		
				currentScreen = ScreensName.chapter8;
				currentChapterNumber = indexOfFirstChapterForMenu+2;
				break; 
        }
        
        // Recomputed here so that AnimationsIn, CheckPlantsAnimation and later pillar indices
        // follow the new screen; on main it is 0 and no chapter animation runs.
        currentAdapterChapterNumber = currentChapterNumber % PEValuesMapping.MAX_CHAPTER_PERSEPHONE;
        //On anim les chapitres avant de lancer le menu
        if (currentChapterNumber != 0)
        {
            AnimationsIn();
        }

		
	}

    /// <summary>
    /// Secret loads use levelNumber as the chapter number and derive the platform from it modulo
    /// MAX_CHAPTER_PERSEPHONE.
    /// </summary>
    private void ConfigureAndLoadLevel(string chapterName, int chapterNumber, int levelNumber)
    {
		//On set les valeurs pour entrer le bon niveau dans le NarrativeScene
        if (chapterNumber != -1)
        {
            gameController.SetCurrentChapterNumber(chapterNumber);
            gameController.SetCurrentChapterName(chapterName);
            gameController.SetCurrentPlatform(levelNumber);
        } else
        {
            gameController.SetSecretModeOn(levelNumber);
            gameController.SetCurrentChapterNumber(levelNumber);
    		gameController.SetCurrentPlatform(levelNumber % PEValuesMapping.MAX_CHAPTER_PERSEPHONE);
		}
        // Set before AnimationsOut so its animation events cannot trigger LaunchScreenMove.
        enteringLevel = true;

        //On fait sortir le personnage
        AnimationsOut();

        //On appel lance le Fading de fin de menu
        menuLoader.CallFadeIn(chapterName);
    }

	/// <summary>
	/// Places the container directly on a chapter screen without a tween; Start calls it when
	/// returning from a level.
	/// </summary>
	private void PositionAndConfigureScreens(int chapterNumber, bool endOfChapter = false, bool knownChapter = false)
    {
		//Set le currentscreen en prenant le parent car les animations sont lancées sur les foreground
		switch (chapterNumber)
		{
			case indexOfFirstChapterForMenu:		
				currentScreen = ScreensName.chapter6;
				break;  
			case indexOfFirstChapterForMenu+1:		
				currentScreen = ScreensName.chapter7;
				break;  
			case indexOfFirstChapterForMenu+2:		
				currentScreen = ScreensName.chapter8;
				break;  
			case indexOfFirstChapterForMenu+3:		
				currentScreen = ScreensName.chapter9;
				break; 
		}
        
        //Init du chapterNumber
        currentChapterNumber = chapterNumber;
        currentAdapterChapterNumber = currentChapterNumber % PEValuesMapping.MAX_CHAPTER_PERSEPHONE;

		//On entre l'animation des persos
		AnimationsIn ();


        //On change les valeurs de la position Y du background
        if (endOfChapter) {
			// End of chapter: the foreground arrives from below, and the pillar either appears
			// plainly or plays its first-arrival animation.
			listAnimatorForeground[(int)currentScreen].SetTrigger("ArrivesUp");

			if (knownChapter) {
				listAnimatorPillar[currentAdapterChapterNumber - 1].SetTrigger ("InitOn");
			} else {
				listAnimatorPillar[currentAdapterChapterNumber - 1].SetTrigger ("FirstArrival");
			} 
		} else {
			listAnimatorForeground[(int)currentScreen].SetTrigger("InitOn");
			listAnimatorPillar[currentAdapterChapterNumber - 1].SetTrigger("InitOn");
		}
		
        //on positionne les screen
		RectTransform rectTransform = screens.GetComponent<RectTransform> ();
		
        // One screen height per adapter step. Only Start calls this method, before any move has
        // captured a position, so screenRefVerticalPosition still holds its default 0 and the
        // offset becomes the absolute y.
        float positionRef = verticalHeightRef * currentAdapterChapterNumber;

		MoveVerticalCoordinate (rectTransform, positionRef);

        //On vérifie si on doit avoir une animation de poussée de plantes
        if (currentChapterNumber != 0)
            CheckPlantsAnimation();
    }


	//Animation des personnages lors des mouvement
	private void AnimationsIn()
	{
		//Animation du fond radial
		listAnimatorsAnimStele[currentAdapterChapterNumber-1].SetTrigger("InMenu");
		listAnimatorsAuraStele[currentAdapterChapterNumber-1].SetTrigger("InMenu");

		//Animation des personnages
		listAnimatorsCharacter[currentAdapterChapterNumber-1].SetTrigger("InMenu");

		audioSupervisor.PlayClip("TPIn");

        // With a controller connected, focus moves to this chapter's button so pad navigation
        // starts there.
        if (PEGameController.GetInstance().controllerTypeConnected != PEGameController.ControllerTypeConnected.None)
        {
            buttonManager.SelectButtonOnChapter(currentAdapterChapterNumber-1);
        }
            
        
	}

	/// <summary>
	/// Plays the exit triggers of the current chapter's stele, aura and character. Callers must be
	/// on a chapter screen, since the index is currentAdapterChapterNumber - 1.
	/// </summary>
	private void AnimationsOut()
	{
		//Animation du fond radial
		listAnimatorsAnimStele[currentAdapterChapterNumber-1].SetTrigger("OutMenu");
		listAnimatorsAuraStele[currentAdapterChapterNumber-1].SetTrigger("OutMenu");

		//Animation des personnages
		listAnimatorsCharacter[currentAdapterChapterNumber-1].SetTrigger("OutMenu");

		audioSupervisor.PlayClip("TPOut");
	}

	private void LaunchPlantInAnimation(int startingChapter = 1, int exception = -1)
	{
		//Si on a déjà entré le secret, on l'active sinon il faudra attendre l'évenement 
		for (int i = startingChapter; i < listForeGroundManager.Count; i++)
		{
			if(i != exception && gameController.IsSecretsForChapterCompleted(i)){
				listForeGroundManager[i].LaunchPlantsInAnimation();
			}
				
		}
	}

	/// <summary>
	/// Starts the fade-out that reveals the menu and switches the music to the Demeter theme.
	/// </summary>
	private void InitializeMenuAndFade()
    {
		//On finir par débuter le fondu de fin de menu
		menuLoader.CallFadeOut ();

		//On lance le son de Demeter
		PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.SCENENAME_DEMETER);
	}

	//Donne l'info qu'il faut lancer l'animation de plante
	private void CheckPlantsAnimation()
    {
		// Plants grow only the first time a chapter is shown with completed but not yet animated
		// secrets. The manager index is the adapter number because listForeGroundManager holds
		// main at 0. The chapter's secret state is then updated through the controller with the
		// zero-based chapter number.
		if (gameController.IsSecretsForChapterCompleted(currentChapterNumber)
            && !gameController.IsSecretsForChapterAnimated(currentChapterNumber))
        {
            listForeGroundManager[currentAdapterChapterNumber].LaunchPlantsGrowthAnimation ();
            gameController.SetChapterSecretState(currentChapterNumber-1, currentChapterNumber - 1, 3);
        }
	}

	public PEControllerButtonNavigationManager GetButtonManager()
	{
		return buttonManager;
	}

    public bool IsOnMainScreen()
    {
        return currentScreen == ScreensName.main;
    }

    public bool IsOnSettings()
    {
        return currentScreen == ScreensName.settings;
    }

	public void ChangeToDemeterMenu()
	{
		//Noting to do, we're already on the way. lel
	}

    //Gère les transitions de menu vers le menu d'Hades (si le boss a été vaincu)
	public void ChangeToHadesMenu()
	{
        if (ignoreButton) return;

        // Leaves for Hades only after the boss is beaten; otherwise input stays enabled.
        if (gameController.IsBossBeaten()){
			menuLoader.CallFadeIn (PEValuesMapping.SCENENAME_HADES);
            ignoreButton = true;
        }
	}

    //Gère les transitions de menu vers le menu de Perspephonée (Acutellement Neutral)
	public void ChangeToPersephoneMenu()
	{
        if (ignoreButton) return;

        menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_START);
        ignoreButton = true;
	}

	/// <summary>
	/// Identifies this menu to IPEGUIMenu callers as the Demeter one.
	/// </summary>
	public bool IsDemeter()
	{
		return true;
	}

	public bool IsPersephone()
	{
		return false;
	}

	public bool IsHades()
	{
		return false;
	}

	public void QuitGame()
	{
		// The plugin manager is shut down before the application quits.
		PEPluginsManager.GetInstance().Shutdown ();
		Application.Quit();

	}

	public bool IsOnExitConfirmation()
	{
		return exitConfirmation;
	}

	/// <summary>
	/// The default false hides the window; exitConfirmation mirrors its visibility for
	/// IsOnExitConfirmation.
	/// </summary>
	public void ToggleQuitScreen(bool show = false){
		exitConfirmation = show;
		QuitWindow.SetActive (show);
	}

}
