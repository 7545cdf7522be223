using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Class managing VISUAL effects of the start menu.
/// Deals with effects at click, Mouse/context adaptation, Animation Call....
/// </summary>
public class PEGUIStartMenuV2 : MonoBehaviour, IPEGUIMenu
{
    /// <summary>
    /// Chapter's screen name. Helps internal navigation.
    /// </summary>
    private enum ScreensName { settings, main, chapter1, chapter2, chapter3, chapter4, chapter5 }


    /// <summary>
    /// !Specific PROPERTIES!
    /// </summary>
    public string premiumAdLinkAndroid { get; private set; }
    public string premiumAdLinkIOS { get; private set; }

    /// <summary>Default premium link for Android.</summary>
    public string linkAndroidDefault = "www.studio.example";

    /// <summary>Default premium link for iOS.</summary>
    public string linkiOSDefault = "www.studio.example";

    /// <summary>Half reference ratio for vertical screen movements.</summary>
    public float verticalHeightRef = 1080.0f;

    /// <summary>Time needed for a screen transition.</summary>
    [Tooltip("In seconds. DLC trigger.")]
    public double transitionScreenSecond;

    /// <summary>Screens entity containing different menus.</summary>
    public GameObject screens;

    /// <summary>AudioMixer reference for Sound options.</summary>
    public AudioMixer masterMixer;

    /// <summary>Time to wait, in seconds, before a requested move starts.</summary>
    public double waitTimeForMove;

    /// <summary>Button giving access to the boss level.</summary>
    public GameObject bossButon;

    /// <summary>Button giving direct access to the boss level's final platform.</summary>
    public GameObject finalPlatformBossButon;

    /// <summary>Sample FX to let player taste new volume configurations.</summary>
    public PEElementAudio sampleSFX;

    /// <summary>Filler for Saves only for ChromeCasts</summary>
    public GameObject saveFiller;

    /// <summary>For opening Demeter's menu, triggers the closing animation of the Demeter/Persephone menus</summary>
    public Animator demeterAccessPlantAnimator;
    /// <summary>For not opening Demeter's but telling player it can.</summary>
    public GameObject demeterAccessEye;
    /// <summary>For not opening Demeter's but telling player it can.</summary>
    public GameObject demeterAccessParticles;
    /// <summary>For opening Demeter's menu, same as demeterAccessPlantAnimator but seen from Persephone.
    /// If refactor, place script in a DemeterMenuManager
    /// </summary>
    public Animator demeterAccessPlantAnimatorB;
    /// <summary>For opening Demeter's menu</summary>
    public GameObject demeterAccessHalo;
    /// <summary>Button managin click on Demeter's button menu from Persephone</summary>
    public GameObject demeterCh5AccessButton;

    /// <summary>
    /// Plant's fruit above Hades's pillar
    /// </summary>
    public GameObject hadesFireBallActive;
    /// <summary>
    /// Plant's Raw fruit above Hades's pillar
    /// </summary>
    public GameObject hadesFireBallInactive;
    /// <summary>
    /// Plant's Halo above Hades's pillar
    /// </summary>
    public GameObject hadesAccessHalo;

    /// <summary>
    /// Cube's secret cube one of Hades's Box
    /// </summary>
    public GameObject hadesCube1;

    /// <summary>
    /// Cube's secret cube two of Hades's Box
    /// </summary>
    public GameObject hadesCube2;

    /// <summary>
    /// Cube's secret cube three of Hades's Box
    /// </summary>
    public GameObject hadesCube3;

    /// <summary>
    /// Cube's secret cube four of Hades's Box
    /// </summary>
    public GameObject hadesCube4;

    /// <summary>
    /// Cube's secret cube five of Hades's Box
    /// </summary>
    public GameObject hadesCube5;

    /// <summary>
    /// Button managing click on Hades's on Persephone's menu
    /// </summary>
    public GameObject hadesButton;

    /// <summary>
    /// Window for quit validation.
    /// </summary>
    public GameObject QuitWindow;

    /// <summary>
    /// Navigation meta button manager.
    /// </summary>
    public PEControllerButtonNavigationManager buttonManager;

    /// <summary>Vertical movement has beg  asked.</summary>
    private bool movingVerticallyUp, movingVerticallyDown;

    /// <summary>Moment when vertical movement has beg  asked.</summary>
    private DateTime moveTimeStamp;

    /// <summary>Vertical screen position for delta calcul while moving.</summary>
    private float screenRefVerticalPosition;

    /// <summary>Current shown screen while navigating. Not to confound with screens.</summary>
    private ScreensName currentScreen;

    private bool prepareDownMove;

    /// <summary>Shown chapter in the menu, while navigating.</summary>
    private int currentChapterNumber, numberOfChapter = PEValuesMapping.MAX_CHAPTER_PERSEPHONE;

    /// <summary>Audio main supervisor. Handles it.</summary>
    private PESupervisorAudio audioSupervisor;

    /// <summary>Animators managing chapter menu's chapter's characters.</summary>
    private List<Animator> listAnimatorsPersephone = new List<Animator>();
    
    /// <summary>Animators managing chapter menu's chapter's aura.</summary>
    private List<Animator> listAnimatorsAuraStele = new List<Animator>();

    /// <summary>Animators managing chapter menu's chapter's top stele. Not to be confusede with listAnimatorPillar</summary>
    private List<Animator> listAnimatorsAnimStele = new List<Animator>();

    /// <summary>Animators managing chapter menu's chapter's parallax background. Not to be confused with listAnimatorsAnimStele </summary>
    private List<Animator> listAnimatorForeground = new List<Animator>();

    /// <summary>Animators managing chapter menu's chapter's pillar.</summary>
    private List<Animator> listAnimatorPillar = new List<Animator>();

    /// <summary>Managers managing plants connectecd to level buttons within ForeGround.</summary>
    private List<PEGUIMenuForeGroundManager> listForeGroundManager = new List<PEGUIMenuForeGroundManager>();

    /// <summary>If player is about to enter a level.</summary>
    private bool enteringLevel;

    /// <summary>If somebody is waiting for his move down.</summary>
    private bool waitForDownMove;

    /// <summary>If somebody is waiting for his move up.</summary>
    private bool waitForUpMove;

    /// <summary>Time reference of a move, to let his animation finish properly.</summary>
    private DateTime waitForMoveTimeStamp;

    /// <summary>Se if it's ok to start press button actions.</summary>
    private bool ignoreButton;

    private bool avoidSFXPlay;

    private PEGUIMenuLoader menuLoader;

    private PEGameController gameController;

    private bool exitConfirmation;

    private GameObject bossButtonParticles;



    /// <summary>
    /// Initialize variables and start animation adapted to screen/chapter. Initialize Menu.
    /// </summary>
    void Start()
    {
        Cursor.visible = true;


        /// Singleton for PremiumApp links.
        premiumAdLinkAndroid = linkAndroidDefault;
        premiumAdLinkIOS = linkiOSDefault;

        /// Use of GameController to determine several options.
        gameController = PEGameController.GetInstance();
        gameController.SetMenuMode(true);
        menuLoader = gameController.GetMenuLoader();
        gameController.SetCurrentMenu(this);
        currentScreen = ScreensName.main;

        /// Audio options 
        audioSupervisor = GameObject.Find("AudioFX").GetComponent<PESupervisorAudio>();
        float settingsValue = gameController.GetCurrentMusicLvl();
        Slider volumeSlider;
        volumeSlider = GameObject.Find(PEValuesMapping.SLIDER_MUSIC).GetComponent<Slider>();
        volumeSlider.value = settingsValue;


        settingsValue = gameController.GetCurrentSFXLvl();
        volumeSlider = GameObject.Find(PEValuesMapping.SLIDER_SFX).GetComponent<Slider>();

        // We don't want FX jingle at each start.
        if (settingsValue != volumeSlider.maxValue)
        {
            avoidSFXPlay = true;
        }
        volumeSlider.value = settingsValue;


        /// Configuration of buttons and their animation (class GUIMenuManmanger it does the configuration)
        listAnimatorForeground.Add(screens.transform.Find("SettingsMenu/ForeGround").GetComponent<Animator>());
        // Add order is part of the logic: index 0 is settings, 1 is main, and 2 and up are
        // chapters 1..N. This matches the ScreensName ordinals, so (int)currentScreen indexes this
        // list directly.
        listAnimatorForeground.Add(screens.transform.Find("MainMenu/ForeGround").GetComponent<Animator>());

        // Keep it simple : Quit manager on main screen is on my menu for buttons animation simplicity.
        // Also quit manager is on top level, I reference it separatly to be sure to call it.
        listForeGroundManager.Add(screens.transform.Find("MainMenu/ForeGround").GetComponent<PEGUIMenuForeGroundManager>());

        for (int i = 1; i <= numberOfChapter; i++)
        {
            // Each chapter screen must be named "Chapitre{i}Menu" with the child paths below. Find
            // returns null for a missing object, and .gameObject or GetComponent on it then
            // throws.
            GameObject go = screens.transform.Find("Chapitre" + i + "Menu").gameObject;
            listAnimatorsPersephone.Add(go.transform.Find("ForeGround/Persephone").GetComponent<Animator>());
            listAnimatorsAuraStele.Add(go.transform.Find("ForeGround/AuraStele").GetComponent<Animator>());
            listAnimatorsAnimStele.Add(go.transform.Find("ForeGround/Anm_stele").GetComponent<Animator>());
            listAnimatorForeground.Add(go.transform.Find("ForeGround").GetComponent<Animator>());
            listAnimatorPillar.Add(go.transform.Find("LevelsChapter" + i + "/LvlPillar").GetComponent<Animator>());
            listForeGroundManager.Add(go.transform.Find("ForeGround").GetComponent<PEGUIMenuForeGroundManager>());
        }

        // Level buttons initialization
        PEGUIMenuLevelButtonManager[] levelButtonsManagers = GetComponentsInChildren<PEGUIMenuLevelButtonManager>();
        foreach (PEGUIMenuLevelButtonManager levelButtonManager in levelButtonsManagers)
        {
            levelButtonManager.ConfigureButtons(gameController.GetCurrentDiscoveredChapter(), gameController.GetMostAdvancedPlatform());
        }

        // Plants initialization
        PEGUIMenuForeGroundManager[] foregroundManagers = GetComponentsInChildren<PEGUIMenuForeGroundManager>();
        foreach (PEGUIMenuForeGroundManager foregroundManager in foregroundManagers)
        {
            // Main menu managers are recognised by their parent's name "MainMenu" and skipped. A
            // renamed parent would make them configured like chapter plants.
            if (!foregroundManager.transform.parent.gameObject.name.Equals("MainMenu"))
            {
                foregroundManager.ConfigureButtons(gameController.GetCurrentDiscoveredChapter());
            }
        }

        // Boss/FinalPlatform button setting.
        if (bossButon != null && gameController.IsBossAccessible())
        {
            bossButon.GetComponent<Button>().enabled = true;
            bossButon.GetComponent<Button>().interactable = true;

            Image[] images = bossButon.GetComponentsInChildren<Image>();
            // Starts at 1. GetComponentsInChildren lists the root's own components first, so the
            // first Image found is left as it is. The final platform button below enables all of
            // its images instead.
            for (int i = 1; i < images.Length; i++)
            {
                images[i].enabled = true;
            }

            if (!gameController.IsBossLevelFinished())
            {
                // Particles exist only while the boss is reachable but not finished. CleanMenu
                // destroys the instance kept in bossButtonParticles.
                bossButtonParticles = (GameObject)Instantiate(Resources.Load("levelButtonParticles"));
                bossButtonParticles.transform.SetParent(bossButon.transform, false);

                if (!gameController.IsBossButtonAnimationSeen())
                {
                    bossButon.GetComponent<Animator>().SetTrigger(PEValuesMapping.ANIMATOR_PROP_BOSSMENU);
                    // The flag is set right after the trigger, so the intro animation fires only
                    // on the first load after the boss becomes accessible.
                    gameController.SetBossButtonAnimationSeen(true);
                }
            }
        }

        // The final platform button unlocks once the boss level is finished, and all of its images
        // are shown, including the root's.
        if (finalPlatformBossButon != null && gameController.IsBossLevelFinished())
        {
            finalPlatformBossButon.GetComponent<Button>().interactable = true;

            Image[] images = finalPlatformBossButon.GetComponentsInChildren<Image>();
            foreach (Image image in images)
            {
                image.enabled = true;
            }
        }


        /// Player position on main Screen wathever where he/s is coming from.
        if (gameController.IsEndOfChapter())
        {
            // GetCurrentChapterNumber is 0-based, and screens and foreground managers use 1-based
            // chapters, hence the + 1. A chapter just discovered with no platform reached yet is a
            // first arrival. It grows its plants and is excluded from the plant-in pass.
            if (gameController.GetCurrentChapterNumber() + 1 == gameController.GetCurrentDiscoveredChapter() && gameController.GetMostAdvancedPlatform() == 0)
            {
                PositionAndConfigureScreens(gameController.GetCurrentChapterNumber() + 1, true);
                // The index is the 1-based chapter number, because index 0 is the main menu's
                // manager. For example, leaving chapter index 1 grows the plants of
                // listForeGroundManager[2].
                listForeGroundManager[gameController.GetCurrentChapterNumber() + 1].LaunchPlantsGrowthAnimation();
                LaunchPlantInAnimation(1, gameController.GetCurrentChapterNumber() + 1);
            }
            else
            {
                PositionAndConfigureScreens(gameController.GetCurrentChapterNumber() + 1, true, true);
                LaunchPlantInAnimation();
            }
        }
        else if (gameController.IsReturnFromLevel())
        {
            PositionAndConfigureScreens(gameController.GetCurrentChapterNumber() + 1);
            LaunchPlantInAnimation();
            // Cleared so the next menu load is not treated as a return from a level.
            gameController.SetReturnFromLevel(false);
        }
        else if (!gameController.IsMainMenuSeen())
        {
            // Index 1 of listAnimatorForeground is the main screen.
            listAnimatorForeground[1].SetTrigger("InitOn");
            listForeGroundManager[0].LaunchPlantsGrowthAnimation();
            gameController.SetMainMenuSeen(true);
        }
        else
        {
            // Entered the game from main menu and seen beginning cinematic
            listAnimatorForeground[1].SetTrigger("InitOn");
            LaunchPlantInAnimation();
        }

        // Main menu plants come in as long as first chapter's secrets are not completed.
        if (!gameController.IsSecretsForChapterCompleted(1))
        {
            // Index 0 is the main menu's foreground manager.
            listForeGroundManager[0].LaunchPlantsInAnimation();
        }


        /// Demeter's access init
        if (gameController.IsBossLevelFinished())
        {
            if (demeterAccessParticles != null)
            {
                demeterAccessParticles.SetActive(true);
            }
            if (demeterAccessEye != null)
            {
                demeterAccessEye.SetActive(true);
            }
            if (demeterAccessPlantAnimator != null)
            {
                demeterAccessPlantAnimator.gameObject.SetActive(false);
            }
            if (demeterAccessHalo != null)
            {
                // CleanMenu puts the halo back at (35, 0).
                demeterAccessHalo.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 103);
            }
            if (demeterCh5AccessButton != null)
            {
                demeterCh5AccessButton.SetActive(true);
            }
        }

        /// Demeters life number initialization
        int demeterProgress = gameController.GetCurrentDiscoveredChapter();
        if (demeterProgress <= PEValuesMapping.MAX_CHAPTER_PERSEPHONE)
        {
            // Post-decrement: the progress object numbered with the discovered chapter gets its
            // animator enabled, and every lower one is deactivated. Example: discovered chapter 3
            // animates progress 3 and hides 2 and 1, leaving higher numbers as they are. A value
            // of 0 or less would look up a missing object and throw.
            demeterAccessHalo.transform.Find(PEValuesMapping.GO_BUTTON_PROGRESS + (demeterProgress--)).gameObject.GetComponent<Animator>().enabled = true;
            while (demeterProgress >= 1)
            {
                demeterAccessHalo.transform.Find(PEValuesMapping.GO_BUTTON_PROGRESS + (demeterProgress--)).gameObject.SetActive(false);
            }
        }
        else
        {
            // Beyond the last Persephone chapter every progress object is hidden, and the halo's
            // own animator runs instead.
            for (int i = PEValuesMapping.MAX_CHAPTER_PERSEPHONE; i >= 1; i--)
            {
                demeterAccessHalo.transform.Find(PEValuesMapping.GO_BUTTON_PROGRESS + i).gameObject.SetActive(false);
            }
            demeterAccessHalo.GetComponent<Animator>().enabled = true;
        }


        /// Hades secret cube acces initialization. The resolution counter eys at one for Hades talks.
        int hadesCubes = 1;

        // Show only TaledSecrets if the chapter with secrets are completed.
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


        // Is Hades accessible ?
        if (gameController.IsBossBeaten())
        {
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
            // Post-decrement again: bar number hadesCubes is animated and all lower bars are
            // hidden. Example: secrets of two chapters done gives 3, which animates bar 3 and
            // hides bars 2 and 1.
            hadesAccessHalo.transform.Find(PEValuesMapping.GO_HADES_PROGRESS_BAR + (hadesCubes--)).gameObject.GetComponent<Animator>().enabled = true;
            while (hadesCubes >= 1)
            {
                hadesAccessHalo.transform.Find(PEValuesMapping.GO_HADES_PROGRESS_BAR + (hadesCubes--)).gameObject.SetActive(false);
            }
        }


        gameController.SetLastMenu(PEGameController.LastMenu.Persephone);

        // Runs last, so the fade-out reveals screens that are already positioned and configured.
        InitializeMenuAndFade();
    }


    /// <summary>
    /// Trigger vertival screen movements.
    /// </summary>
    void Update()
    {
        // If move screen in process.
        if (movingVerticallyUp || movingVerticallyDown)
        {
            RectTransform screenRectTransform = screens.GetComponent<RectTransform>();
            TimeSpan timeSpan = DateTime.Now - moveTimeStamp;

            // End.
            if (timeSpan.TotalSeconds >= transitionScreenSecond)
            {
                //Change screen boolean
                if (movingVerticallyDown)
                {
                    // Snaps to the exact full offset, because the last eased frame can stop short
                    // of 1. Moving down raises y by one verticalHeightRef. The moving flag is
                    // cleared before the screen change so the next frame does not animate again.
                    MoveVerticalCoordinate(screenRectTransform, verticalHeightRef);
                    movingVerticallyDown = false;
                    ChangeCurrentScreenAndLaunchAnimations(true);
                }
                else
                {
                    MoveVerticalCoordinate(screenRectTransform, -verticalHeightRef);
                    movingVerticallyUp = false;
                    ChangeCurrentScreenAndLaunchAnimations(false);
                }

                // Plants growth and withdraw
                if (currentChapterNumber != 0)
                {
                    CheckPlantsAnimation();
                }

                ignoreButton = false;
            }
            // Transition / Move.
            else
            {
                float ratio = (float)timeSpan.TotalSeconds / (float)transitionScreenSecond;
                // Smootherstep easing, 6x^5 - 15x^4 + 10x^3, with zero speed at both ends. This
                // branch runs only while elapsed < transitionScreenSecond, so ratio stays in [0,
                // 1). Example with verticalHeightRef 1080: ratio 0.25 gives about 0.1035 × 1080 ≈
                // 111.8, and ratio 0.5 gives 0.5 × 1080 = 540.
                float plotRef = ratio * ratio * ratio * (ratio * (6.0f * ratio - 15.0f) + 10.0f) * verticalHeightRef; //y= x^3(x(6x - 15) + 10) where 0 <= x <= 1

                if (movingVerticallyDown)
                {
                    MoveVerticalCoordinate(screenRectTransform, plotRef);
                }
                else
                {
                    MoveVerticalCoordinate(screenRectTransform, -plotRef);
                }
            }
        }
        // if somebody is waiting for move up/down due to player waiting for current animation to end
        else if (waitForDownMove || waitForUpMove)
        {
            // The move starts waitTimeForMove seconds after the request, so the current animation
            // can finish.
            if (waitForMoveTimeStamp.AddSeconds(waitTimeForMove) < DateTime.Now)
            {
                if (waitForDownMove)
                {
                    // Play the "Move Down" animation for current chapter
                    if (currentScreen == ScreensName.main)
                    {
                        // If it is the first time to see it, show the discovery
                        if (gameController.IsFirstChapterDiscovered())
                        {
                            // Index + 1 is the screen below the current one in ordinal order:
                            // settings (0) to main (1), main (1) to chapter1 (2).
                            listAnimatorForeground[((int)currentScreen) + 1].SetTrigger("ArrivesUp");
                            // listAnimatorPillar[0] is chapter 1's pillar. The discovery path
                            // plays FirstArrival and plant growth once, then records the
                            // discovery.
                            listAnimatorPillar[0].SetTrigger("ArrivesUp");
                        }
                        else
                        {
                            listAnimatorForeground[((int)currentScreen) + 1].SetTrigger("ArrivesUp");
                            listAnimatorPillar[0].SetTrigger("FirstArrival");
                            screens.transform.Find("Chapitre1Menu/ForeGround").GetComponent<PEGUIMenuForeGroundManager>().LaunchPlantsGrowthAnimation();
                            gameController.SetFirstChapterDiscovered(true);
                        }

                        listAnimatorForeground[((int)currentScreen)].SetTrigger("MoveDown");
                        NextScreen();
                    }
                    else if (currentScreen == ScreensName.settings)
                    {
                        listAnimatorForeground[((int)currentScreen) + 1].SetTrigger("ArrivesUp");
                        listAnimatorForeground[((int)currentScreen)].SetTrigger("MoveDown");
                        NextScreen();
                    }

                    waitForDownMove = false;
                }
                else
                {
                    // The delayed upward move is requested only from the main screen, so this
                    // always goes from main (1) to settings (0).
                    listAnimatorForeground[((int)currentScreen)].SetTrigger("MoveUp");
                    listAnimatorForeground[((int)currentScreen) - 1].SetTrigger("ArrivesDown");
                    PreviousScreen();
                    waitForUpMove = false;
                }

                audioSupervisor.PlayClip(PEValuesMapping.INTERSCREEN_AUDIO);
            }
        }
    }



    /// <summary>
    /// Animate start and chrono.
    /// </summary>
    public void NextScreen()
    {
        // The base must be read before the moving flag is set, because Update offsets from it.
        screenRefVerticalPosition = screens.GetComponent<RectTransform>().localPosition.y;
        movingVerticallyDown = true;
        moveTimeStamp = DateTime.Now;
    }


    /// <summary>
    /// Animate start and chrono.
    /// </summary>
    public void PreviousScreen()
    {
        screenRefVerticalPosition = screens.GetComponent<RectTransform>().localPosition.y;
        movingVerticallyUp = true;
        moveTimeStamp = DateTime.Now;
    }


    /// <summary>
    /// PrepareScreen (Persephone) to go down.
    /// </summary>
    public void PrepareNextScreen(bool swipe = false)
    {
        if (ignoreButton)
        {
            return;
        }

        if (currentScreen == ScreensName.main || currentScreen == ScreensName.settings)
        {
            waitForMoveTimeStamp = DateTime.Now;
            waitForDownMove = true;
        }
        else
        {
            // Swipe forbidden either current Menu is current known menu or last Chapter is not unlocked.
            if (currentChapterNumber == gameController.GetCurrentDiscoveredChapter() || currentChapterNumber == PEValuesMapping.MAX_CHAPTER_PERSEPHONE)
            {
                if (currentChapterNumber == PEValuesMapping.MAX_CHAPTER_PERSEPHONE)
                {
                    ChangeToDemeterMenu();
                }
                return;
            }

            // Chapter-to-chapter moves do not start here. The direction is stored, the out
            // animations play, and LaunchScreenMove performs the actual move.
            prepareDownMove = true;
            AnimationsOut();
            listAnimatorPillar[currentChapterNumber - 1].SetTrigger("MoveDown");
        }
        // Stays set until the move ends in Update, so further requests are dropped meanwhile.
        ignoreButton = true;
    }


    /// <summary>
    /// PrepareScreen (Persephone) to go up.
    /// </summary>
    public void PreparePreviousScreen()
    {
        if (ignoreButton)
        {
            return;
        }
        // Swipe forbidden either option/main Menu.
        if (currentScreen == ScreensName.settings)
        {
            return;
        }
        if (currentScreen == ScreensName.main)
        {
            waitForMoveTimeStamp = DateTime.Now;
            waitForUpMove = true;
        }
        else
        {
            prepareDownMove = false;
            AnimationsOut();
            listAnimatorPillar[currentChapterNumber - 1].SetTrigger("MoveUp");
        }
        ignoreButton = true;
    }

    /// <summary>
    /// LaunchScreenMove (Persephone) to go up.
    /// </summary>
    public void LaunchScreenMove()
    {
        // Once a level load has begun, screen moves are ignored so the menu is not moved during
        // the fade.
        if (enteringLevel)
        {
            return;
        }

        audioSupervisor.PlayClip(PEValuesMapping.INTERSCREEN_AUDIO);

        if (prepareDownMove)
        {
            listAnimatorForeground[((int)currentScreen) + 1].SetTrigger("ArrivesUp");
            // currentChapterNumber + 1 - 1 is the 0-based pillar index of the next chapter.
            listAnimatorPillar[currentChapterNumber + 1 - 1].SetTrigger("ArrivesUp");
            listAnimatorForeground[((int)currentScreen)].SetTrigger("MoveDown");
            NextScreen();
        }
        else
        {
            // Starting chapter has been reached. No need to launch this animation
            if (((int)currentScreen) - 1 != (int)ScreensName.main)
            {
                listAnimatorPillar[currentChapterNumber - 1 - 1].SetTrigger("ArrivesDown");
            }

            listAnimatorForeground[((int)currentScreen) - 1].SetTrigger("ArrivesDown");
            listAnimatorForeground[((int)currentScreen)].SetTrigger("MoveUp");
            PreviousScreen();
        }
    }


    /// <summary>
    /// Make Music evatuation.
    /// </summary>
    /// <param name="newValue">New value of the music slider.</param>
    public void VolumeMusicChanged(float newValue)
    {
        Slider slider = GameObject.Find(PEValuesMapping.SLIDER_MUSIC).GetComponent<Slider>();
        // At the slider's minimum the mixer gets -80 dB, the AudioMixer's silent floor, whatever
        // the slider minimum is. Any other value goes to the mixer unchanged, so the slider range
        // is in decibels.
        if (slider.minValue == newValue)
        {
            masterMixer.SetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_MVOLUME, -80f);
        }
        else
        {
            masterMixer.SetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_MVOLUME, newValue);
        }
        gameController.SetCurrentMusicLvl(newValue);
    }


    /// <summary>
    /// Make SFX evaluation.
    /// </summary>
    /// <param name="newValue">New value of the SFX slider.</param>
    public void VolumeFXChanged(float newValue)
    {
        Slider slider = GameObject.Find(PEValuesMapping.SLIDER_SFX).GetComponent<Slider>();

        if (slider.minValue == newValue)
        {
            masterMixer.SetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_SFXVOLUME, -80f);
        }
        else
        {
            masterMixer.SetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_SFXVOLUME, newValue);

            // No FX jingle at start
            if (avoidSFXPlay)
            {
                avoidSFXPlay = false;
            }
            else
            {
                // Stop first so dragging the slider restarts the sample instead of layering
                // copies.
                sampleSFX.StopAudio();
                sampleSFX.PlayClip();
            }
        }
        gameController.SetCurrentSFXLvl(newValue);
    }


    /// <summary>
    /// Calls quit confirmation window
    /// </summary>
    public void Exit()
    {
        ToggleQuitScreen(true);
    }





    /// <summary>
    /// Calls Demeter menu.
    /// </summary>
    public void ChangeToDemeterMenu()
    {
        if (ignoreButton)
        {
            return;
        }

        // Demeter's menu opens only after the boss level is finished. Before that, the tap only
        // animates the plant and input stays open.
        if (gameController.IsBossLevelFinished())
        {
            menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_DEMETER);
            demeterAccessPlantAnimatorB.SetTrigger(PEValuesMapping.ANIMATOR_PROP_TAP);
            ignoreButton = true;
        }
        else
        {
            demeterAccessPlantAnimator.SetTrigger(PEValuesMapping.ANIMATOR_PROP_TAP);
        }
    }
    /// <summary>
    /// Calls Hades menu. 
    /// </summary>
    public void toHadesMenu()
    {
        // Unlike ChangeToHadesMenu, this has no IsBossBeaten check. Start only activates
        // hadesButton when the boss is beaten.
        if (ignoreButton)
        {
            return;
        }

        menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_HADES);
        ignoreButton = true;
    }


    /// <summary>
    /// Resets all achivements.
    /// </summary>
    public void ResetAchivements()
    {
        PEPluginsManager.GetInstance().ResetAchivements();
    }

    /// <summary>
    /// Fills SAVE with a predefined progression state.
    /// </summary>
    /// <param name="state">New Game / DemeterDiscovery / HadesBoss / FinalCinematic  </param>
    public void FillSave(int state)
    {
        // The order matters: drop the save, reset every visual, write the chosen state, then
        // rebuild from it. Chapter numbers passed to the controller are 0-based. A state value
        // outside 0 to 5 skips the switch, and the menu reloads from the removed save.
        gameController.RemoveSaveFile();
        CleanMenu();
        gameController.SetMainMenuSeen(true); // not to see beginning cinematic;
        switch (state)
        {
            case 0: // new player
                gameController.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_1);
                gameController.SetCurrentChapterNumber(0);
                gameController.SetCurrentPlatform(0);
                gameController.SetDiscoveredChapter(1);
                gameController.SetMostAdvancedPlatform(0);
                break;
            case 1: // beginning cinematic
                gameController.SetBossAccessible(true);
                gameController.SetBossButtonAnimationSeen(true);
                gameController.SetChapterSecretState(0, 0, 1);
                gameController.SetChapterSecretState(1, 1, 1);
                gameController.SetChapterSecretState(2, 2, 1);
                gameController.SetChapterSecretState(3, 3, 1);
                gameController.SetChapterSecretState(4, 4, 1);
                gameController.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_5);
                gameController.SetCurrentChapterNumber(4);
                gameController.SetCurrentPlatform(9);
                gameController.SetDiscoveredChapter(5);
                gameController.SetFirstChapterDiscovered(true);
                gameController.SetFirstCinematicSeen(true);
                gameController.SetMostAdvancedPlatform(9);
                break;
            case 2: // Demeter discovery with secrets
                gameController.SetBossAccessible(true);
                gameController.SetBossBeaten(true);
                gameController.SetBossButtonAnimationSeen(true);
                gameController.SetBossLevelFinished(true);
                gameController.SetChapterSecretState(0, 0, 2);
                gameController.SetChapterSecretState(1, 1, 2);
                gameController.SetChapterSecretState(2, 2, 2);
                gameController.SetChapterSecretState(3, 3, 2);
                gameController.SetChapterSecretState(4, 4, 2);
                gameController.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_5);
                gameController.SetCurrentChapterNumber(4);
                gameController.SetCurrentPlatform(9);
                gameController.SetDiscoveredChapter(6);
                gameController.SetFirstChapterDiscovered(true);
                gameController.SetFirstCinematicSeen(true);
                gameController.SetMostAdvancedPlatform(0);
                break;
            case 3: // Hades reached
                gameController.SetBossAccessible(true);
                gameController.SetBossBeaten(true);
                gameController.SetBossButtonAnimationSeen(true);
                gameController.SetBossLevelFinished(true);
                gameController.SetChapterSecretState(0, 0, 2);
                gameController.SetChapterSecretState(1, 1, 2);
                gameController.SetChapterSecretState(2, 2, 2);
                gameController.SetChapterSecretState(3, 3, 2);
                gameController.SetChapterSecretState(4, 4, 2);
                gameController.SetChapterSecretState(5, 5, 1);
                gameController.SetChapterSecretState(6, 6, 1);
                gameController.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_5);
                gameController.SetCurrentPlatform(0);
                gameController.SetDemeterMenuSeen(true);
                gameController.SetFirstChapterDiscovered(true);
                gameController.SetFirstCinematicSeen(true);
                gameController.SetMostAdvancedPlatform(0);

                // These later calls override the values set above in this case: chapter number and
                // discovered chapter 9, current and most advanced platform 10.
                gameController.SetCurrentChapterNumber(9);
                gameController.SetDiscoveredChapter(9);
                gameController.SetCurrentPlatform(10);
                gameController.SetMostAdvancedPlatform(10);
                break;
            case 4: // Hades secrets animated
                gameController.SetBossAccessible(true);
                gameController.SetBossBeaten(true);
                gameController.SetBossButtonAnimationSeen(true);
                gameController.SetBossLevelFinished(true);
                gameController.SetChapterSecretState(0, 0, 2);
                gameController.SetChapterSecretState(1, 1, 2);
                gameController.SetChapterSecretState(2, 2, 2);
                gameController.SetChapterSecretState(3, 3, 2);
                gameController.SetChapterSecretState(4, 4, 2);
                gameController.SetChapterSecretState(5, 5, 2);
                gameController.SetChapterSecretState(6, 6, 2);
                gameController.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_5);
                gameController.SetCurrentPlatform(0);
                gameController.SetDemeterMenuSeen(true);
                gameController.SetFirstChapterDiscovered(true);
                gameController.SetFirstCinematicSeen(true);
                gameController.SetMostAdvancedPlatform(0);

                gameController.SetCurrentChapterNumber(9);
                gameController.SetDiscoveredChapter(9);
                gameController.SetCurrentPlatform(10);
                gameController.SetMostAdvancedPlatform(10);
                gameController.SetChapterSecretState(7, 7, 2);
                gameController.SetChapterSecretState(8, 8, 2);
                break;
            case 5: // Hades finished, team credit
                gameController.SetBossAccessible(true);
                gameController.SetBossBeaten(true);
                gameController.SetBossButtonAnimationSeen(true);
                gameController.SetBossLevelFinished(true);
                gameController.SetChapterSecretState(0, 0, 2);
                gameController.SetChapterSecretState(1, 1, 2);
                gameController.SetChapterSecretState(2, 2, 2);
                gameController.SetChapterSecretState(3, 3, 2);
                gameController.SetChapterSecretState(4, 4, 2);
                gameController.SetChapterSecretState(5, 5, 2);
                gameController.SetChapterSecretState(6, 6, 2);
                gameController.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_5);
                gameController.SetCurrentPlatform(0);
                gameController.SetDemeterMenuSeen(true);
                gameController.SetFirstChapterDiscovered(true);
                gameController.SetFirstCinematicSeen(true);
                gameController.SetMostAdvancedPlatform(0);

                gameController.SetCurrentChapterNumber(9);
                gameController.SetDiscoveredChapter(10);
                gameController.SetCurrentPlatform(10);
                gameController.SetMostAdvancedPlatform(11);
                gameController.SetChapterSecretState(7, 7, 2);
                gameController.SetChapterSecretState(8, 8, 2);
                gameController.SetHadesCurrentLevel(11);
                break;
        }
        ReloadMenu();
    }

    /// <summary>
    /// Resets Main Menu logikal visual components.
    /// </summary>
    public void CleanMenu()
    {
        // No null checks here, unlike Start. Every referenced field must be assigned before
        // FillSave can run.
        demeterAccessParticles.SetActive(false);
        demeterAccessEye.SetActive(false);
        demeterAccessPlantAnimator.gameObject.SetActive(true);
        demeterAccessHalo.GetComponent<Animator>().enabled = false;
        bossButon.GetComponent<Button>().enabled = false;
        demeterAccessHalo.GetComponent<RectTransform>().anchoredPosition = new Vector2(35, 0);
        for (int i = PEValuesMapping.MAX_CHAPTER_PERSEPHONE; i >= 1; i--)
        {
            string progressButtonName = PEValuesMapping.GO_BUTTON_PROGRESS + i;
            // ReloadMenu only deactivates progress objects, so they must all be reactivated here
            // first.
            demeterAccessHalo.transform.Find(progressButtonName).gameObject.SetActive(true);
            demeterAccessHalo.transform.Find(progressButtonName).gameObject.GetComponent<Animator>().enabled = false;
        }
        hadesButton.SetActive(false);
        hadesFireBallActive.SetActive(false);
        hadesFireBallInactive.SetActive(true);
        hadesCube1.SetActive(false);
        hadesCube2.SetActive(false);
        hadesCube3.SetActive(false);
        hadesCube4.SetActive(false);
        hadesCube5.SetActive(false);
        bossButon.GetComponent<Button>().interactable = false;
        Image[] images = bossButon.GetComponentsInChildren<Image>();
        for (int i = 1; i < images.Length; i++)
        {
            images[i].enabled = false;
        }
        Destroy(bossButtonParticles);
        demeterCh5AccessButton.SetActive(false);
        finalPlatformBossButon.GetComponent<Button>().interactable = false;
        foreach (Image image in finalPlatformBossButon.GetComponentsInChildren<Image>())
        {
            image.enabled = false;
        }

        PEGUIMenuLevelButtonManager[] levelButtonsManagers = GetComponentsInChildren<PEGUIMenuLevelButtonManager>();
        foreach (PEGUIMenuLevelButtonManager levelButtonManager in levelButtonsManagers)
        {
            levelButtonManager.ResetButtons();
        }

        // Plants initialization
        PEGUIMenuForeGroundManager[] foregroundManagers = GetComponentsInChildren<PEGUIMenuForeGroundManager>();
        foreach (PEGUIMenuForeGroundManager foregroundManager in foregroundManagers)
        {
            if (!foregroundManager.transform.parent.gameObject.name.Equals("MainMenu"))
            {
                foregroundManager.ResetButtons();
            }

        }
    }


    /// <summary>
    /// Reloads Main Menu according to current player progression.
    /// </summary>
    public void ReloadMenu()
    {
        // Level buttons initialization
        PEGUIMenuLevelButtonManager[] levelButtonsManagers = GetComponentsInChildren<PEGUIMenuLevelButtonManager>();
        foreach (PEGUIMenuLevelButtonManager levelButtonManager in levelButtonsManagers)
        {
            levelButtonManager.ConfigureButtons(gameController.GetCurrentDiscoveredChapter(), gameController.GetMostAdvancedPlatform());
        }

        // Plants initialization
        PEGUIMenuForeGroundManager[] foregroundManagers = GetComponentsInChildren<PEGUIMenuForeGroundManager>();
        foreach (PEGUIMenuForeGroundManager foregroundManager in foregroundManagers)
        {
            if (!foregroundManager.transform.parent.gameObject.name.Equals("MainMenu"))
            {
                foregroundManager.ConfigureButtons(gameController.GetCurrentDiscoveredChapter());
            }
        }

        // Boss button setting.
        if (bossButon != null && gameController.IsBossAccessible())
        {
            bossButon.GetComponent<Button>().enabled = true;
            bossButon.GetComponent<Button>().interactable = true;

            Image[] images = bossButon.GetComponentsInChildren<Image>();
            for (int i = 1; i < images.Length; i++)
            {
                images[i].enabled = true;
            }

            if (!gameController.IsBossLevelFinished())
            {
                bossButtonParticles = (GameObject)Instantiate(Resources.Load("levelButtonParticles"));
                bossButtonParticles.transform.SetParent(bossButon.transform, false);

                if (!gameController.IsBossButtonAnimationSeen())
                {
                    bossButon.GetComponent<Animator>().SetTrigger(PEValuesMapping.ANIMATOR_PROP_BOSSMENU);
                    gameController.SetBossButtonAnimationSeen(true);
                }
            }
        }


        // Demeter's access init
        if (gameController.IsBossLevelFinished())
        {
            demeterAccessParticles.SetActive(true);
            demeterAccessEye.SetActive(true);
            demeterAccessPlantAnimator.gameObject.SetActive(false);
            if (demeterAccessHalo != null)
            {
                demeterAccessHalo.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 103);
            }
            demeterCh5AccessButton.SetActive(true);
            finalPlatformBossButon.GetComponent<Button>().interactable = true;
            foreach (Image image in finalPlatformBossButon.GetComponentsInChildren<Image>())
            {
                image.enabled = true;
            }
        }

        // Demeters life number initialization.
        int demeterProgress = gameController.GetCurrentDiscoveredChapter();
        if (demeterProgress <= PEValuesMapping.MAX_CHAPTER_PERSEPHONE)
        {
            demeterAccessHalo.transform.Find(PEValuesMapping.GO_BUTTON_PROGRESS + (demeterProgress--)).gameObject.GetComponent<Animator>().enabled = true;
            while (demeterProgress >= 1)
            {
                demeterAccessHalo.transform.Find(PEValuesMapping.GO_BUTTON_PROGRESS + (demeterProgress--)).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = PEValuesMapping.MAX_CHAPTER_PERSEPHONE; i >= 1; i--)
            {
                demeterAccessHalo.transform.Find(PEValuesMapping.GO_BUTTON_PROGRESS + i).gameObject.SetActive(false);
            }
            demeterAccessHalo.GetComponent<Animator>().enabled = true;
        }

        if (gameController.IsSecretsForChapterCompleted(1))
        {
            hadesCube1.SetActive(true);
        }
        if (gameController.IsSecretsForChapterCompleted(2))
        {
            hadesCube2.SetActive(true);
        }
        if (gameController.IsSecretsForChapterCompleted(3))
        {
            hadesCube3.SetActive(true);
        }
        if (gameController.IsSecretsForChapterCompleted(4))
        {
            hadesCube4.SetActive(true);
        }
        if (gameController.IsSecretsForChapterCompleted(5))
        {
            hadesCube5.SetActive(true);
        }


        // Is Hades accessible ?
        if (gameController.IsBossBeaten())
        {
            hadesButton.SetActive(true);
            hadesFireBallActive.SetActive(true);
            hadesFireBallInactive.SetActive(false);
        }
    }




    /// <summary>
    /// Redirection of the player to external website to view more content.
    /// </summary>
    public void GoToPremium()
    {
        Application.OpenURL("http://www.studio.example/");
    }


    /// <summary>
    /// Called after back call on cinematic.
    /// Load Credit scene after ending game.
    /// </summary>
    public void LoadCredit()
    {
        if (ignoreButton)
        {
            return;
        }
        // ignoreButton is set after the load call, so repeated taps during the fade start nothing
        // else.
        menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_CREDIT);
        ignoreButton = true;
    }

    /// <summary>
    /// Called after back call on cinematic.
    /// Load Cinematic scene.
    /// </summary>
    public void LoadCinematic(int id)
    {
        if (ignoreButton)
        {
            return;
        }

        switch (id)
        {
            case 1:
                // The cinematic loads as chapter index 0, platform 0. Only id 1 maps to a scene.
                ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CINEMATIC_1, 0, 0);
                break;
        }
        ignoreButton = true;
    }

    /// <summary>
    /// Called after back call on Chapter's menu.
    /// Load Level scene.
    /// </summary>
    public void LoadLevel(int index)
    {
        if (ignoreButton)
        {
            return;
        }

        // Buttons pass 1-based level numbers, while platforms are 0-based.
        index--;

        // Only chapter screens map to a scene. Chapter screen n loads with chapter index n - 1.
        switch (currentScreen)
        {
            case ScreensName.chapter1:
                ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_1, 0, index);
                break;
            case ScreensName.chapter2:
                ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_2, 1, index);
                break;
            case ScreensName.chapter3:
                ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_3, 2, index);
                break;
            case ScreensName.chapter4:
                ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_4, 3, index);
                break;
            case ScreensName.chapter5:
                ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_CHAPTER_5, 4, index);
                break;
        }
        ignoreButton = true;
    }

    /// <summary>
    /// Called after back call on Chapter's menu.
    /// Load Secret scene.
    /// </summary>
    public void LoadSecret(int index)
    {
        if (ignoreButton)
        {
            return;
        }
        // -1 as the chapter number marks secret mode for ConfigureAndLoadLevel.
        ConfigureAndLoadLevel(PEValuesMapping.SCENENAME_SECRET, -1, index);
        ignoreButton = true;
    }

    /// <summary>
    /// Called after back call on Chapter's menu.
    /// Load Boss scene.
    /// </summary>
    public void LoadBoss(bool finalPlatform)
    {
        if (ignoreButton)
        {
            return;
        }
        gameController.SetBossFinalPlatformDirectAccess(finalPlatform);
        // The boss level is stored under chapter index 4, the fifth chapter.
        gameController.SetCurrentChapterNumber(4);
        menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_BOSS);
        ignoreButton = true;
    }



    /// <summary>
    /// Move vertical position of rect transform (altering position).
    /// </summary>
    /// <param name="rectTransform">Concerned rect transform.</param>
    /// <param name="verticalCoordinate">Vertical coordinate add to current position (x and z remain the same).</param>
    private void MoveVerticalCoordinate(RectTransform rectTransform, float verticalCoordinate)
    {
        // The offset is added to screenRefVerticalPosition, not to the current y. Each frame
        // therefore sets an absolute position and errors never pile up. NextScreen and
        // PreviousScreen must capture that base before the first call of a move.
        rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, screenRefVerticalPosition + verticalCoordinate, rectTransform.localPosition.z);
    }


    /// <summary>
    /// Updates current screen variable and launch animation on characters if necessary.
    /// </summary>
    /// <param name="next">True (next) or false (previous).</param>
    private void ChangeCurrentScreenAndLaunchAnimations(bool next)
    {
        switch (currentScreen)
        {
            case ScreensName.settings:
                // Settings-specific handling is switched off on leaving settings and switched on
                // when entering them from main.
                buttonManager.GetSettings().QuitSettings();

                currentScreen = ScreensName.main;
                break;
            case ScreensName.main:
                if (next)
                {
                    currentScreen = ScreensName.chapter1;
                    currentChapterNumber = 1;
                }
                else
                {
                    buttonManager.GetSettings().OnSettings();
                    currentScreen = ScreensName.settings;
                }
                break;
            case ScreensName.chapter1:
                if (next)
                {
                    currentScreen = ScreensName.chapter2;
                    currentChapterNumber = 2;
                }
                else
                {
                    currentScreen = ScreensName.main;
                    currentChapterNumber = 0;
                }
                break;
            case ScreensName.chapter2:
                if (next)
                {
                    currentScreen = ScreensName.chapter3;
                    currentChapterNumber = 3;
                }
                else
                {
                    currentScreen = ScreensName.chapter1;
                    currentChapterNumber = 1;
                }
                break;
            case ScreensName.chapter3:
                if (next)
                {
                    currentScreen = ScreensName.chapter4;
                    currentChapterNumber = 4;
                }
                else
                {
                    currentScreen = ScreensName.chapter2;
                    currentChapterNumber = 2;
                }
                break;
            case ScreensName.chapter4:
                if (next)
                {
                    currentScreen = ScreensName.chapter5;
                    currentChapterNumber = 5;
                }
                else
                {
                    currentScreen = ScreensName.chapter3;
                    currentChapterNumber = 3;
                }
                break;
            case ScreensName.chapter5:
                // You should never get further, used in escape touch/key.
                currentScreen = ScreensName.chapter4;
                currentChapterNumber = 4;
                break;

        }

        // Character animations exist only on chapter screens.
        if (currentChapterNumber != 0)
        {
            AnimationsIn();
        }
    }


    /// <summary>
    /// Save parameters then Load appropriate level according to parameters.
    /// </summary>
    /// <param name="chapterName">Chapter name reference to acces right data</param>
    /// <param name="chapterNumber">Chapter number reference to acces right data</param>
    /// <param name="levelNumber">Level number reference to best adapt menu after entering the level</param>
    private void ConfigureAndLoadLevel(string chapterName, int chapterNumber, int levelNumber)
    {
        // Secret hack to resolve differently.
        if (chapterNumber != -1)
        {
            gameController.SetCurrentChapterNumber(chapterNumber);
            gameController.SetCurrentChapterName(chapterName);
        }
        else
        {
            gameController.SetSecretModeOn(levelNumber);
            switch (levelNumber)
            {
                case 0:
                    gameController.SetCurrentChapterNumber(0);
                    break;
                case 1:
                    gameController.SetCurrentChapterNumber(1);
                    break;
                case 2:
                    gameController.SetCurrentChapterNumber(2);
                    break;
                case 3:
                    gameController.SetCurrentChapterNumber(3);
                    break;
                case 4:
                    gameController.SetCurrentChapterNumber(4);
                    break;
            }
        }

        gameController.SetCurrentPlatform(levelNumber);

        // Set before the out animations, so LaunchScreenMove is blocked from here on.
        enteringLevel = true;
        AnimationsOut();
        menuLoader.CallFadeIn(chapterName);
    }


    /// <summary>
    /// Position screens at start adequatly from where player is comming.
    /// </summary>
    /// <param name="chapterNumber">Concerned chapter Menu.</param>
    /// <param name="endOfChapter">True if comming from an end of chapter.</param>
    private void PositionAndConfigureScreens(int chapterNumber, bool endOfChapter = false, bool knownChapter = false)
    {
        RectTransform screenRectTransform = screens.GetComponent<RectTransform>();
        // Offset from a base of 0, because screenRefVerticalPosition is only captured by
        // NextScreen and PreviousScreen. Example: chapter 3 with a 1080 reference places the
        // screens at y = 3240.
        float heightScreen = verticalHeightRef * chapterNumber;

        // no use of a for loop to hardcode a tiny bit.
        switch (chapterNumber)
        {
            case 1:
                currentScreen = ScreensName.chapter1;
                break;
            case 2:
                currentScreen = ScreensName.chapter2;
                break;
            case 3:
                currentScreen = ScreensName.chapter3;
                break;
            case 4:
                currentScreen = ScreensName.chapter4;
                break;
            case 5:
                currentScreen = ScreensName.chapter5;
                break;
        }

        currentChapterNumber = chapterNumber;
        AnimationsIn();
        // Arriving from a finished chapter slides in from below. A known chapter's pillar starts
        // in place, and a new one plays FirstArrival.
        if (endOfChapter)
        {
            listAnimatorForeground[((int)currentScreen)].SetTrigger("ArrivesUp");
            if (knownChapter)
            {
                listAnimatorPillar[currentChapterNumber - 1].SetTrigger("InitOn");
            }
            else
            {
                listAnimatorPillar[currentChapterNumber - 1].SetTrigger("FirstArrival");
            }
        }
        else
        {
            listAnimatorForeground[((int)currentScreen)].SetTrigger("InitOn");
            listAnimatorPillar[currentChapterNumber - 1].SetTrigger("InitOn");
        }
      
        MoveVerticalCoordinate(screenRectTransform, heightScreen);

        if (currentChapterNumber != 0)
        {
            CheckPlantsAnimation();
        }
    }


    /// <summary>
    /// Animate Current chatacter and accessories.
    /// </summary>
    private void AnimationsIn()
    {
        // Requires currentChapterNumber ≥ 1: on main it is 0 and the index would be -1. Callers
        // guard with currentChapterNumber != 0.
        listAnimatorsAnimStele[currentChapterNumber - 1].SetTrigger("InMenu");
        listAnimatorsAuraStele[currentChapterNumber - 1].SetTrigger("InMenu");
        listAnimatorsPersephone[currentChapterNumber - 1].SetTrigger("InMenu");
        audioSupervisor.PlayClip("TPIn");

        // Controller/KB
        if (PEGameController.GetInstance().controllerTypeConnected != PEGameController.ControllerTypeConnected.None)
        {
            buttonManager.SelectButtonOnChapter(currentChapterNumber - 1);
        }
    }


    /// <summary>
    /// Animate Current chatacter and accessories.
    /// </summary>
    private void AnimationsOut()
    {
        listAnimatorsAnimStele[currentChapterNumber - 1].SetTrigger("OutMenu");
        listAnimatorsAuraStele[currentChapterNumber - 1].SetTrigger("OutMenu");
        listAnimatorsPersephone[currentChapterNumber - 1].SetTrigger("OutMenu");
        audioSupervisor.PlayClip("TPOut");
    }

    /// <summary>
    /// Animate plant Last entering plant. Does not look at exist, used to enter player at a chapter start
    /// </summary>
    /// <param name="exception">Chapter where it shouldn't happen.</param>
    private void LaunchPlantInAnimation(int startingChapter = 1, int exception = -1)
    {
        // Starts at 1 by default, skipping the main menu's manager at index 0. Chapters whose
        // secrets are already animated, and the excepted chapter, get no plant-in animation.
        for (int i = startingChapter; i < listForeGroundManager.Count; i++)
        {
            if (i != exception && !gameController.IsSecretsForChapterAnimated(i))
            {
                listForeGroundManager[i].LaunchPlantsInAnimation();
            }
        }
    }

    /// <summary>
    /// Configure and call smooth fade at initialization.
    /// </summary>
    private void InitializeMenuAndFade()
    {
        menuLoader.CallFadeOut();
        PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.SCENENAME_START);
    }

    /// <summary>
    /// assigns animations to plants in menu
    /// </summary>
    private void CheckPlantsAnimation()
    {
        // currentChapterNumber is 1-based, and SetChapterSecretState takes the 0-based index.
        // Example: chapter 2 withdraws listForeGroundManager[2] and writes state 3 for index 1.
        if (gameController.IsSecretsForChapterCompleted(currentChapterNumber) && !gameController.IsSecretsForChapterAnimated(currentChapterNumber))
        {
            listForeGroundManager[currentChapterNumber].LaunchPlantsWithdrawAnimation();
            gameController.SetChapterSecretState(currentChapterNumber - 1, currentChapterNumber - 1, 3);
        }
    }


    //============================================================================================================================
    //============================================================================================================================
    //============================================================================================================================
    // IPEGUImenu


    /// <summary>
    /// Get the current button manager to interact with buttons first ones. Takes care of navigation.
    /// </summary>
    public PEControllerButtonNavigationManager GetButtonManager()
    {
        return buttonManager;
    }

    /// <summary>
    /// If player is on main Screen.
    /// </summary>
    public bool IsOnMainScreen()
    {
        return currentScreen == ScreensName.main;
    }

    /// <summary>
    /// If player is on settings.
    /// </summary>
    public bool IsOnSettings()
    {
        return currentScreen == ScreensName.settings;
    }

    /// <summary>
    /// Place in Persephone menu.
    /// </summary>
    public void ChangeToPersephoneMenu()
    {
    }

    /// <summary>
    /// Place in Hades menu after checking if player has beaten it.
    /// </summary>
    public void ChangeToHadesMenu()
    {
        if (ignoreButton)
        {
            return;
        }

        // Without a beaten boss the call does nothing and input stays open.
        if (gameController.IsBossBeaten())
        {
            menuLoader.CallFadeIn(PEValuesMapping.SCENENAME_HADES);
            ignoreButton = true;
        }
    }

    /// <summary>
    /// Check if player is on Demeter Menu.
    /// </summary>
    public bool IsDemeter()
    {
        // Fixed answers: this class is always the Persephone menu.
        return false;
    }

    /// <summary>
    /// Check if player is on Persephone Menu.
    /// </summary>
    public bool IsPersephone()
    {
        return true;
    }

    /// <summary>
    /// Check if player is on Hades Menu.
    /// </summary>
    public bool IsHades()
    {
        return false;
    }

    /// <summary>
    /// Check if player should validate his choice by confirming Quit action.
    /// </summary>
    public bool IsOnExitConfirmation()
    {
        return exitConfirmation;
    }





    // Exit button
    public void QuitGame()
    {
        // Plugins shut down before the application quits.
        PEPluginsManager.GetInstance().Shutdown();
        Application.Quit();
    }

    public void ToggleQuitScreen(bool show = false)
    {
        // exitConfirmation always mirrors the window's visibility. Calling without an argument
        // hides it.
        exitConfirmation = show;
        QuitWindow.SetActive(show);
    }
}
