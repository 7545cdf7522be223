/*
 * Runs one level made of an ordered list of platform scenes that are loaded additively. Awake
 * checks its references, picks the starting platform index from the game mode, places the cameras
 * and starts the async scene load, which hands off to Init when it completes. Each move request
 * goes through Calculate, which queues actions and calls Render. Elements report back through
 * NotifyRenderComplete, and Update closes the cycle once all of them have reported. NextPlatform
 * either ends the chapter through a GUI fade or sets changePlatform, so Update can run the camera
 * move and fade before respawning on the next platform; a reset unloads and then reloads the
 * current scene through two chained callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine.Analytics;

/// <summary>
/// Pe level controller.
/// This is the main script for a Level management.
/// It launch the scene loading of the current platform.
/// It rendered the element's actions
/// It set the camera
/// It spawn the character
/// It controls this character moves
/// </summary>
public partial class PELevelController : MonoBehaviour
{

    //ATTRIBUTS
	public Component levelData;
	/// <summary>
	/// Must carry a PEGUIIngameController; Awake throws if it is null or the component is missing.
	/// </summary>
	public GameObject guiIngame;
	public GameObject background;

	/// <summary>
	/// When true, the per-platform camera offsets are not applied, and the cameras' Animator gets a
	/// "next" trigger on each platform change instead.
	/// </summary>
	public bool thirdPartyCameraMove = false;
	public bool usingDemeter = false;
	public bool usingHades = false;
	
	/// <summary>
	/// Singleton fetched in Awake; it holds the mode flags and progress that decide the starting
	/// platform and the end-of-chapter routing.
	/// </summary>
	protected PEGameController gameController;
	/// <summary>
	/// Scene names in play order, indexed by currentPlatform; the names are also used to load,
	/// unload and filter objects by scene.
	/// </summary>
	protected string[] platformList;
	protected int currentPlatform;
    /// <summary>
    /// Index of the scene loaded first in Awake; every branch there sets it equal to
    /// currentPlatform.
    /// </summary>
    private int initLoading;
	private AsyncOperation loadingOp;
    /// <summary>
    /// Preload of a later platform started by NextPlatform; Update polls it every frame and clears
    /// it once isDone.
    /// </summary>
    private AsyncOperation inGameLoadingOp;
    private string inGameDynamicSceneLoaded;
    /// <summary>
    /// Index of the preloaded scene, currentPlatform + maxPlatformAtOnce at the time NextPlatform
    /// ran.
    /// </summary>
    private int newPlatformIndex;
    /// <summary>
    /// Set by NextPlatform; while true, Update retries the camera move and fade each frame until
    /// both finish.
    /// </summary>
    private bool changePlatform;
    /// <summary>
    /// Elements that take part in a render; its Count is the number of NotifyRenderComplete calls
    /// that ends a cycle.
    /// </summary>
    private List<PEElementInfo> currentPlatformMap;
    /// <summary>
    /// Number of finished move cycles that were not unbalanced; zeroed on reset and on platform
    /// change.
    /// </summary>
    private int resolveCount;
    /// <summary>
    /// Incremented by each ResetCurrentPlatform and zeroed by NextPlatform, so it counts resets on
    /// the current platform only.
    /// </summary>
    private int resetCount;

    protected PEGUIIngameController gui;
    protected GameObject currentPlayableCharacter;
    /// <summary>
    /// Keyed by direction vector; the four compass entries are recomputed after each cycle, and
    /// None is set true in Awake and never recomputed.
    /// </summary>
    private Dictionary<Vector3, bool> possibleMove;

    /// <summary>
    /// Set by Render and cleared by Update at the end of a cycle, or by a reset; Calculate ignores
    /// input while it is true.
    /// </summary>
    protected bool waitingForRender;
    /// <summary>
    /// Marks a cycle that only played the unbalanced animation, so Update does not count it in
    /// resolveCount.
    /// </summary>
    private bool wasAnUnbalancedRender;
    private int totalCompleteRender;
    /// <summary>
    /// Set by NotifyRenderComplete once every element in currentPlatformMap has reported.
    /// </summary>
    protected bool allRenderDone;


    /// <summary>
    /// Corpses kept on the platform; cleared on reset and destroyed before moving to the next
    /// platform.
    /// </summary>
    private List<PEElementInfo> corpsLine;
    private List<PEElementInfo> respawnPoints;


    /// <summary>
    /// When set, SpawnACharacter(false) runs after the move calculation, or after an extra Charon
    /// cycle in Update.
    /// </summary>
    private bool respawnNeeded;

	/// <summary>
	/// Root camera object found by name in Awake; its IsoTransform is shifted per platform.
	/// </summary>
	private GameObject cameras;
    private float camerasMoveStartTime;
	private float camerasStartSize;
	/// <summary>
	/// Per-platform camera offsets and sizes indexed by platform number; filled only when
	/// thirdPartyCameraMove is false.
	/// </summary>
	private List<Vector3> camerasOffsets;
	private List<float> camerasSizes;
    private Vector3 camerasOriginalPosition;
	private SpriteRenderer [] spRends;

    protected int [] platformPositionOffsets;

    private List<PEElementInfo> corpsToBeRemovedFromLine;

    private PERenderAction characterMove;
    private PERenderAction characterWalkStart;
    private bool mustReturnOnIdle;
    /// <summary>
    /// Time of the first frame of a platform change, latched once by fadeStartTimeSet and used as
    /// the fade origin.
    /// </summary>
    private float fadeStartTime;
    private bool fadeStartTimeSet;

    private Animator cameraThirdPartyAnimator;

    /// <summary>
    /// Only looked up in boss fight mode, where Awake throws if the manager object is missing.
    /// </summary>
    private PEBossFightManager bossFightManager;

    private PESceneChoiceManager startChoiceManager;

    /// <summary>
    /// Cleared as soon as a valid move is accepted in Calculate.
    /// </summary>
    private PERenderAction spawnWaitAction;

    /// <summary>
    /// Set by SetCharonPresent and cleared when leaving the platform; Update uses Charon to chain
    /// extra cycles.
    /// </summary>
    private bool charonPresent;
    private PECharonManager charon;

    private bool cerberPresent;
    private PECerberManager cerber;

    /// <summary>
    /// Cleared on each platform start and reset; if it is still false when the final Demeter
    /// platform is finished, ACH_HATS_OFF is unlocked.
    /// </summary>
    private bool tpUsed = false;

    private bool characterMovedOnActivator;
    private bool characterPushedBox;


    //OPERATIONS
    public virtual void Awake () {
		// Input stays off until the first platform has spawned its character.
		gameController = PEGameController.GetInstance ();
		gameController.SetMenuMode(false);
        gameController.SetPlayerMoveInputActive(false);
        // Solution mode keeps cinematic mode as it is; every other mode turns it off.
        if (!gameController.IsSolutionModeOn())  {
            gameController.SetCinematicModeOff();
        }
        
		// These checks throw before any scene load starts, so a misconfigured level never
		// half-loads.
		if (levelData == null) {
			throw new PEException("LevelData cannot be null on the Level Controller");
		}
		if (!(levelData is IPELevelData)) {
			throw new PEException("LevelData is not an interface of ILevelData");
		}
		if (guiIngame == null) {
			throw new PEException("GUI in game cannot be null on the Level Controller");
		}
		if (background == null) {
			throw new PEException("Background cannot be null on the Level Controller");
		}

		//find the cameras :
		cameras = GameObject.Find(PEValuesMapping.CAMERAS);
		// The cameras object is found by name, so the scene must contain an object named
		// PEValuesMapping.CAMERAS.
		if (cameras == null) {
			throw new PEException("Cameras game object not found !");
		}

        //find the ingame gui and Set it up with the current level :
        gui = guiIngame.GetComponent<PEGUIIngameController>();
        if (gui == null) {
			throw new PEException("Cannot find the PEGUIIngameController on the Current GUI");
		}

        //init variables
        corpsToBeRemovedFromLine = new List<PEElementInfo>();
        // All four directions start blocked until the first CalculatePossiblePlayerMove; None
        // stays true.
        possibleMove = new Dictionary<Vector3, bool>();
        possibleMove.Add(PEDirections.Nord, false);
        possibleMove.Add(PEDirections.Est, false);
        possibleMove.Add(PEDirections.Sud, false);
        possibleMove.Add(PEDirections.West, false);
        possibleMove.Add(PEDirections.None, true);
        corpsLine = new List<PEElementInfo>();
        respawnPoints = new List<PEElementInfo>();

        // Registers this controller with the game controller before any platform state is built.
        gameController.SetCurrentLevelController(this);

        currentPlatformMap = new List<PEElementInfo>();
		// The platform scene names and position offsets come from the level data in the same
		// order.
		platformList = ((IPELevelData) levelData).GetPlatformList().ToArray();
        platformPositionOffsets = ((IPELevelData)levelData).GetOffsets().ToArray();

        // Picks the starting platform by mode. In secret mode the number wraps modulo
        // MAX_CHAPTER_PERSEPHONE, so a value one above that constant maps to platform 1, and
        // maxPlatformAtOnce = 1 makes each preload target the very next platform.
        if (gameController.IsSecretModeOn()) {

            initLoading = gameController.GetSecretPlatformNumber() % PEValuesMapping.MAX_CHAPTER_PERSEPHONE ;
            currentPlatform = gameController.GetSecretPlatformNumber() % PEValuesMapping.MAX_CHAPTER_PERSEPHONE ;
            maxPlatformAtOnce = 1;

        } else if (gameController.IsBossFightModeOn()) {
            // Direct access to the boss final platform starts at index 3; otherwise the boss fight
            // starts at 0.
            if (gameController.GetBossFinalPlatformDirectAccess()) {
                
                initLoading = 3;
                currentPlatform = 3;
                gameController.SetCurrentPlatform(3);
            } else {
                initLoading = 0;
                currentPlatform = 0;
                gameController.SetCurrentPlatform(0);
            }

        }
        else if (gameController.IsStartChoiceModeOn())
        {
            initLoading = 0;
            currentPlatform = 0;
            gameController.SetCurrentPlatform(0);
        }
        else if(gameController.IsSolutionModeOn()) {

            initLoading = 0;
            currentPlatform = 0;
            gameController.SetCurrentPlatform(0);
            maxPlatformAtOnce = 1;

        } else {

            // Normal mode resumes at the platform the game controller remembers.
            initLoading = gameController.GetCurrentPlatform();
            currentPlatform = (gameController.GetCurrentPlatform ());

        }

        
        // The in-game GUI is hidden during solution playback and shown otherwise.
        if (gameController.IsSolutionModeOn())          {
            guiIngame.GetComponent<PEGUIIngameController>().SetGuiInGame(false);
        } else {
            guiIngame.GetComponent<PEGUIIngameController>().SetGuiInGame(true);
        }


        //Start the level with the boss/start choice manager if one of them is selected :
        if (gameController.IsBossFightModeOn()) {
            // Boss and start-choice scenes must contain their manager objects; a missing one
            // throws.
            GameObject managerObject = GameObject.Find(PEValuesMapping.BOSS_FIGHT_MANAGER);
			if (managerObject != null) {
				bossFightManager = managerObject.GetComponent<PEBossFightManager>();
			} else {
				throw new PEException("Cannot find the Boss fight manager on the boss fight scene");
			}
		}

        if (gameController.IsStartChoiceModeOn()) {
            GameObject managerObject = GameObject.Find(PEValuesMapping.START_CHOICE_MANAGER);
            if (managerObject != null) {
                startChoiceManager = managerObject.GetComponent<PESceneChoiceManager>();
            } else {
                throw new PEException("Cannot find the Start Choice manager on the Start choice scene");
            }
        }
		//Start the level :
        if (!thirdPartyCameraMove)
        {
            // Pre-places the camera at the current platform's offset plus a vertical shift of
            // yOffsetTiles * snap y * platform index. For example, with yOffsetTiles 2, snap y 0.5
            // and platform 3, the shift is 3.0 in y.
            camerasOffsets = ((IPELevelData)levelData).GetCameraOffsets();
            camerasSizes = ((IPELevelData)levelData).GetCameraSize();
            camerasOriginalPosition = cameras.GetComponent<IsoTransform>().Position;
            //we pre-set the camera to the end of the last level for the camera effects : 
            float yPlatformOffset = yOffsetTiles * gameController.GetSnapDistances().y;
            cameras.GetComponent<IsoTransform>().Position += camerasOffsets[currentPlatform] + new Vector3(0f, yPlatformOffset*currentPlatform, 0f);
        }

        if (thirdPartyCameraMove)
        {
            // The Animator is optional; without it the "next" trigger in Update is skipped.
            cameraThirdPartyAnimator = cameras.GetComponent<Animator>();
            if(cameraThirdPartyAnimator != null) {
                cameraThirdPartyAnimator.enabled = true;
            }   
        }

		// Loads the starting platform additively so the level's own objects stay loaded; Init runs
		// when the load completes.
		loadingOp = SceneManager.LoadSceneAsync(platformList[initLoading], LoadSceneMode.Additive);
		loadingOp.completed += Init;

        // Called with true here and with false from Update during platform changes.
        CamerasMove(currentPlatform,true);
		

	}

	// Update is called once per frame
	void Update () {


        // Platform transition: the fade start time is latched on the first frame so the fade is
        // measured from that frame.
        if (changePlatform) {
            if (!fadeStartTimeSet) {
                fadeStartTime = Time.time;
                fadeStartTimeSet = true;
            }
            // The fade takes 1 s, or 0.1 s in start choice mode.
            float duration = 1f;
            if (gameController.IsStartChoiceModeOn()) {
                duration = 0.1f;
            } 

            // The non-short-circuit & runs CamerasMove and FadePlatform on every frame even when
            // one is already done. The switch happens only once the camera move returns true and
            // the fade returns 0.
            if (CamerasMove(currentPlatform + 1,false) & (FadePlatform(platformList[currentPlatform], true, fadeStartTime, duration) == 0 )){
                camerasMoveFirstPass = true;
                // Map, respawn points and render count are cleared before the layers are
                // reassigned, so nothing from the old platform is counted.
                currentPlatformMap.Clear();
                respawnPoints.Clear();
                totalCompleteRender = 0;
              
                ActivateSceneParticules(platformList[currentPlatform + 1]);
                // The next platform becomes the current layer and the old one the default layer.
                // The one after, if any, goes to the next layer; with 5 platforms and
                // currentPlatform 3, index 5 is out of range and is skipped.
                SetElementsSceneForLayer (platformList[currentPlatform + 1], PEValuesMapping.LAYER_CURRENT,false,currentPlatform+1);
                SetElementsSceneForLayer(platformList[currentPlatform], PEValuesMapping.LAYER_DEFAULT, false, currentPlatform );

                if (platformList.Length > currentPlatform + 2) {
                    SetElementsSceneForLayer(platformList[currentPlatform + 2], PEValuesMapping.LAYER_NEXT, false, currentPlatform + 2);
                }
                
                changePlatform = false;
                fadeStartTimeSet = false;
                // The old character is destroyed before the index moves on, then a new one is
                // spawned on the new platform.
                Destroy(currentPlayableCharacter);
                currentPlatform++;
                
                // Activator and breaking tiles under elements are set before spawning, so they
                // start in the right state.
                CheckStartActivatedTiles();

                SpawnACharacter(true);
                SpawnElements(true);
                Render();
                CalculatePossiblePlayerMove();

                if (thirdPartyCameraMove && cameraThirdPartyAnimator != null) {
                    cameraThirdPartyAnimator.SetTrigger("next");
                }

                // Boss fights keep earlier platform scenes loaded; other modes unload the one just
                // left.
                if (!gameController.IsBossFightModeOn()) {
                    SceneManager.UnloadSceneAsync(platformList[currentPlatform - 1]);
                }

                //activate inputs
                PEGameController.GetInstance().SetPlayerMoveInputActive(true);

                gui.ReleaseButtons();

                // The analytics event name is the chapter name and platform scene name joined by
                // "-".
                AnalyticsEvent.LevelStart(gameController.GetCurrentChapterName() + "-" + platformList[currentPlatform], null);

                // The mouse indicator follows the cursor's visibility on the new character.
                if (Cursor.visible) {
                    currentPlayableCharacter.GetComponent<PEMainCharacter>().mouseIndicator.Show();
                } else {
                    currentPlayableCharacter.GetComponent<PEMainCharacter>().mouseIndicator.Hide(false);
                }
                

            }
            
        }

        // Once the preload finishes, its scene is put on the under layer and its particles are
        // stopped.
        if (inGameLoadingOp != null) {
            if (inGameLoadingOp.isDone) {
                SetElementsSceneForLayer(inGameDynamicSceneLoaded, PEValuesMapping.LAYER_UNDER, true, newPlatformIndex);
                KillSceneParticules(platformList[newPlatformIndex], false);
                inGameLoadingOp = null;
                inGameDynamicSceneLoaded = null;
            }
        }


        //The new game cycle :
        if (this.waitingForRender && allRenderDone) {

            CleanCurrentMap();

            // If Charon must move objects, another cycle runs at once: attack animation, moves in
            // Charon's direction, activation checks, then Render. waitingForRender stays true, so
            // player input remains blocked.
            if (charonPresent && charon.MustMoveObjects()) {
                charon.AddRenderAction(PECharonManager.GetAnimationAttack(0));
                MoveElements(charon.GetMoveDirection());
                CheckActivation(false, charon.GetMoveDirection());

                allRenderDone = false;
                wasAnUnbalancedRender = false;
                totalCompleteRender = 0;

                if (respawnNeeded)  {
                    SpawnACharacter(false);
                } 
                 
                Render();

            } else {

                
                // During a platform change the possible moves are left alone, since Update's
                // transition branch recomputes them after spawning.
                if (!changePlatform) {
                    CalculatePossiblePlayerMove();
                    if (! wasAnUnbalancedRender) {
                        resolveCount++;
                    }
                }
         
                waitingForRender = false;
                allRenderDone = false;
                wasAnUnbalancedRender = false;
                totalCompleteRender = 0;
            }
        } 

    }

    //PUBLICS METHODS :

    public Camera GetCamera()
    {
        return cameras.GetComponentInChildren<Camera>();
    }

    public string [] GetPlatformList() {
    	return platformList;
    }

    public string GetCurrentPlatform() {
    	return platformList[currentPlatform];
    }

    public int GetCurrentPlatformNumber() {
    	return currentPlatform;
    }

    public float GetCurrentCameraSize() {
    	// Only valid when thirdPartyCameraMove is false, since the size and offset lists are
    	// filled only then.
    	return camerasSizes[currentPlatform];
    }

    public Vector3 GetCurrentCameraOffset() {
    	return camerasOffsets[currentPlatform];
    }
    
    public void SetCharonPresent(PECharonManager c) {
        charonPresent = true;
        charon = c;
    }

    public void SetCerberPresent(PECerberManager cerber) {
        cerberPresent = true;
        this.cerber = cerber;
        
    }

    public void NotifyRenderComplete() {
        // Each element calls this once per render. With 12 elements in the map, the 12th call sets
        // allRenderDone; with an empty map the first call does.
        totalCompleteRender++;
        if (totalCompleteRender >= currentPlatformMap.Count) {
            allRenderDone = true;
        }
    }

    public void CalculatePossiblePlayerMove() {
        // Only the four compass directions are checked through CanMove; the None entry keeps its
        // value.
        PEElementInfo character = GetCharacter().GetComponent<PEElementInfo>();
        possibleMove[PEDirections.Nord] = CanMove(character, PEDirections.Nord, false, true);
        possibleMove[PEDirections.Est] = CanMove(character, PEDirections.Est, false, true);
        possibleMove[PEDirections.Sud] = CanMove(character, PEDirections.Sud, false, true);
        possibleMove[PEDirections.West] = CanMove(character, PEDirections.West, false, true);
    }

    public Dictionary<Vector3, bool> GetCurrentPossibleMove() {
        // Returns the live dictionary, so callers see later recalculations.
        return possibleMove;
    }

    public bool IsWaitingForRender() {
        return this.waitingForRender;
    }

    public void AddRespawnPoint(PEElementInfo respawnPoint) {
        this.respawnPoints.Add(respawnPoint);
    }

    public void PushUpDown(PEElementInfo elementToPush, Vector3 direction, float speed) {
        // Only Up or Down moves are applied, and only to non-static elements; any other direction
        // does nothing. The simulated location is the normalized position plus the direction, and
        // a standard move action at the given speed is queued.
        if (direction == PEDirections.Up  && !elementToPush.IsStatic()) {
            elementToPush.SetSimulatedFloor(elementToPush.Floor + 1);
            elementToPush.SetCurrentMove(direction);
            elementToPush.SetSimulatedLocation(NormalizeCoordinate(elementToPush, false) + direction);
            elementToPush.GetElementActions().AddRenderAction(PEGameElement.GetStandardMoveAction(PEDirections.Up, speed));
            elementToPush.SetSimulatedFloor(elementToPush.Floor + 1);
        }

        if (direction == PEDirections.Down && !elementToPush.IsStatic()) {
            elementToPush.SetSimulatedFloor(elementToPush.Floor - 1);
            elementToPush.SetCurrentMove(direction);
            elementToPush.SetSimulatedLocation(NormalizeCoordinate(elementToPush, false) + direction);
            elementToPush.GetElementActions().AddRenderAction(PEGameElement.GetStandardMoveAction(PEDirections.Down, speed));
            elementToPush.SetSimulatedFloor(elementToPush.Floor - 1);
        }

    }

    public GameObject GetCharacter() {
    	return currentPlayableCharacter;
    }

    //---- GAME CONTROLLER C.R (RESET METHODS) :


    public void EngineResetPlatform() {
        StartCoroutine(EngineResetPlatformRoutine());
    }

    public IEnumerator EngineResetPlatformRoutine() {
        // Waits frame by frame until the running render cycle ends, so the reset does not cut a
        // cycle in half.
        while(IsWaitingForRender()) {
            yield return null;
        }
        ResetCurrentPlatform();

        GameObject gfs = GameObject.Find(PEValuesMapping.FADING_SCREEN);
        if (gfs != null) {
            // The white screen is applied only if a fading screen object exists.
            gfs.GetComponent<PEFadingScreenGUI>().WhiteScreen();
        }
    }

    /// <summary>
    /// Resets the current platform.
    /// </summary>
    public virtual void ResetCurrentPlatform () {

        PEDebugUtils.FlushPatternDirection();
        // Input is disabled first; ResetSceneReloaded re-enables it after the reload.
        gameController.SetPlayerMoveInputActive(false);
        gameController.PlatformReset();
        
        PEGameElement.ResetWaitingRoom();
        resolveCount = 0;
        resetCount++;

        //reset character :
        currentPlayableCharacter.GetComponent<PEMainCharacter>().ResetAll();

        //Clear text and waiting room animations from PEElement.cs (static objects)
        PEGameElement.ResetAnimationNotifications();

        Destroy(currentPlayableCharacter);

        //hard reset of render phase :
        waitingForRender = false;
        allRenderDone = false;
        totalCompleteRender = 0;

        // The unload completion chains to ResetSceneUnloaded, which reloads the same scene; the
        // lists are cleared meanwhile.
        SceneManager.UnloadSceneAsync(platformList[currentPlatform]).completed += ResetSceneUnloaded;
        currentPlatformMap.Clear();
        respawnPoints.Clear();

        corpsLine.Clear();

        if (cerberPresent) {
            // A present Cerberus restarts at cycle 1.
            cerberCycle = 1;
        }


        if (gameController.HadesMode) {
            GameObject.Find("TrashManager").GetComponent<PETrashManager>().ResetTrash();
        }

        if (gameController.IsBossFightModeOn()) {
            bossFightManager.ResetPlatformNotification();
        }

        if (gameController.IsSecretModeOn()) {
            
            // The secret background manager type depends on which secret chapter is loaded.
            if (gameController.GetCurrentChapterName() == PEValuesMapping.SCENENAME_SECRET) {

                GameObject.Find(PEValuesMapping.GO_BG_SECRET_MANAGER).GetComponent<PESecretBackgroundManager>().Reset();
            } else if (gameController.GetCurrentChapterName() == PEValuesMapping.SCENENAME_SECRET_DEMETER) {

                GameObject.Find(PEValuesMapping.GO_BG_SECRET_MANAGER).GetComponent<PESecretDemeterBackgroundManager>().Reset();
            }
        }
        
        tpUsed = false;
          
	}

	public void ResetSceneUnloaded(AsyncOperation op) {
		// Reloads the platform just unloaded; its completion runs ResetSceneReloaded.
		SceneManager.LoadSceneAsync(platformList[currentPlatform], LoadSceneMode.Additive).completed += ResetSceneReloaded;
	}

	public void ResetSceneReloaded(AsyncOperation op) {

		
		// Rebuilds the current layer from the fresh scene; a platform without a start tile throws.
		SetElementsSceneForLayer(platformList[currentPlatform], PEValuesMapping.LAYER_CURRENT, true, currentPlatform);

        if (GetElementInfoForTag(PEValuesMapping.TAG_START_TILE).Count == 0) {
            throw new PEException("Cannot find StartPoint Tile");
        }


        CheckStartActivatedTiles();
        
        // Same spawn, render and move-check sequence as a platform change, followed by the GUI
        // fade out.
        SpawnACharacter(true);
        SpawnElements(true);
        Render();
        CalculatePossiblePlayerMove();

        //re-activate inputs
        gameController.SetPlayerMoveInputActive(true);

        gui.FadeOut();

        // Indicate the level start
		AnalyticsEvent.LevelStart(gameController.GetCurrentChapterName() + "-" + platformList[currentPlatform], null);

    }


    /// <summary>
    /// Nexts the platform.
    /// </summary>
    public virtual void NextPlatform() {

        // Hides the indicator and blocks input and buttons until the next platform is ready.
        currentPlayableCharacter.GetComponent<PEMainCharacter>().mouseIndicator.Hide(true);
        
        PEDebugUtils.FlushPatternDirection();

        PEGameController.GetInstance().SetPlayerMoveInputActive(false);
        gui.BlockButtons();

        resetCount = 0;

        if (gui.helpButton != null) {
            gui.helpButton.SetActive(false);
        }

        if (charonPresent) {
            charonPresent = false;
            charon = null;
        }

        CleanCurrentMap();

        // Leftover waiting room actions are logged one by one, then cleared together.
        bool debugItemLeft = false;
        foreach (KeyValuePair<string, PERenderAction> kp in PEGameElement.GetWaitingRoom())
        {
			PEDebugUtils.LogWarning(this.GetType(), "On platform " + platformList[currentPlatform] + ", There are still actions in the waiting room : " + kp.Key + " ; ");
            debugItemLeft = true;
        }
        if (debugItemLeft) {
            PEGameElement.ResetWaitingRoom();
        }

        resolveCount = 0;

        // Last platform of the chapter: the branches below route to the ending, the next chapter
        // or the boss.
        if ((currentPlatform + 1) == platformList.Length ) {

            // Finishing the Demeter finale sets the flag, unlocks achievements and loads the end
            // cinematic, returning before the save push.
            if (gameController.GetCurrentChapterNumber() + 1 == PEValuesMapping.MAX_CHAPTER_DEMETER) {
                gameController.SetDemeterFinished(true);
                AnalyticsEvent.LevelComplete(gameController.GetCurrentChapterName() + "-" + platformList[currentPlatform], null);
                PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_WINDY_HELL);
                if (! tpUsed) {
                    PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_HATS_OFF);
                }
                gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_END);
                gui.FadeIn();
                return;
            }

            // When this is not the last Persephone chapter, the next chapter is unlocked only if
            // it was the latest discovered. For example, with discovered 3 and current 2, since 2
            // == 3 - 1, discovered becomes 4 and finished goes up by one.
            if (gameController.GetCurrentChapterNumber() + 1 != PEValuesMapping.MAX_CHAPTER_PERSEPHONE) {
                if (gameController.GetCurrentChapterNumber() == gameController.GetCurrentDiscoveredChapter() - 1) {
                    gameController.SetDiscoveredChapter(gameController.GetCurrentDiscoveredChapter() + 1);
                    gameController.SetFinishedChapter(gameController.GetCurrentFinishedChapter() + 1);
                    gameController.SetMostAdvancedPlatform(0);
                }
                gameController.SetCurrentChapterNumber(gameController.GetCurrentChapterNumber() + 1);
                gameController.SetCurrentPlatform(0);
            } else if (! gameController.IsBossAccessible()) {
                gameController.SetBossAccessible(true);
            } else if (gameController.GetCurrentChapterName().Equals(PEValuesMapping.SCENENAME_BOSS)) {
                gameController.SetBossLevelFinished(true);
                AnalyticsEvent.LevelComplete(gameController.GetCurrentChapterName() + "-" + platformList[currentPlatform], null);
                PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_POISONOUS_HELL);
                PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_THE_END);

                gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_CINEMATIC_END1);
                // Beating the boss jumps to chapter 5 and returns before the save push.
                gameController.SetCurrentChapterNumber(5);
                gameController.SetCurrentPlatform(0);
                if (gameController.GetCurrentDiscoveredChapter() == PEValuesMapping.MAX_CHAPTER_PERSEPHONE) {
                    gameController.SetDiscoveredChapter(PEValuesMapping.MAX_CHAPTER_PERSEPHONE + 1);
                    gameController.SetMostAdvancedPlatform(0);
                }
                gui.FadeIn();
                return;
            }

            AnalyticsEvent.LevelComplete(gameController.GetCurrentChapterName() + "-" + platformList[currentPlatform], null);
            gameController.SetEndOfChapter(true);

            // Start choice mode wipes progress back to chapter 0 with one chapter discovered.
            if (PEGameController.GetInstance().IsStartChoiceModeOn()) {
                gameController.SetEndOfChapter(false);
                PEGameController.GetInstance().SetStartChoiceModeOff();
                gameController.SetMostAdvancedPlatform(0);
                gameController.SetCurrentChapterNumber(0);
                gameController.SetDiscoveredChapter(1);
                gameController.SetFinishedChapter(0);
            }

            //setting the next scene :
            if (gameController.HadesMode) {
                gameController.SetHadesFinished(true);
                gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_HADES);
                PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_CLEAR_CLEAN);
            } else {
                // The chapter number is read after the increment above, so finishing chapter 0
                // gives case 1. Below the Persephone maximum the start scene loads; otherwise the
                // Demeter scene loads.
                if (gameController.GetCurrentChapterNumber() < PEValuesMapping.MAX_CHAPTER_PERSEPHONE) {
                    switch (gameController.GetCurrentChapterNumber()) {
                        case 1:
                            PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_GREEN_WELCOME);
                            break;
                        case 2:
                            PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_STONE_PATHWAY);
                            break;
                        case 3:
                            PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_FROZEN_LAND);
                            break;
                        case 4:
                            if (gameController.GetCurrentChapterName().Equals(PEValuesMapping.SCENENAME_CHAPTER_4)) {
                                PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_BURNING_CAVERN);
                            }
                            break;
                    }
                    gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_START);
                } else {
                    switch (gameController.GetCurrentChapterNumber()) {
                        case 6:
                            PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_WELCOME_JUNGLE);
                            break;
                        case 7:
                            PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_SANDY_PACE);
                            break;
                        case 8:
                            PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_UNDERGROUND_PINE);
                            break;
                    }
                    gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_DEMETER);
                }
            }

            gui.FadeIn();

        } else {

            // Not the last platform: corpses are destroyed rather than carried over.
            foreach (PEElementInfo ei in corpsLine) {
                DestroyCorps(ei, true);
            }
            corpsLine.Clear();
        	
        	// Persistent platform progress is written only in normal mode.
        	if (!gameController.IsSecretModeOn() && !gameController.IsBossFightModeOn() && !gameController.IsStartChoiceModeOn() && !gameController.HadesMode) {
        		gameController.SetCurrentPlatform(currentPlatform+1);
	            gameController.CheckMostAdvancedPlatform(currentPlatform+1);

        	}
            if (gameController.HadesMode && gameController.GetHadesCurrentLevel() < currentPlatform + 1) {
                gameController.SetHadesCurrentLevel(currentPlatform + 1);
            }
            if (gameController.IsBossFightModeOn()) {
                bossFightManager.ChangePlatformNotification(currentPlatform + 1);
            }
            
            // Preloads the platform maxPlatformAtOnce ahead, when it exists. With currentPlatform
            // 2 and a value of 1, scene 3 loads.
            newPlatformIndex = currentPlatform + maxPlatformAtOnce;

            if (newPlatformIndex < platformList.Length) {
                inGameLoadingOp = SceneManager.LoadSceneAsync(platformList[newPlatformIndex], LoadSceneMode.Additive);
                inGameDynamicSceneLoaded = platformList[newPlatformIndex];
            }
            
            //kill particules on previous scene
            KillSceneParticules(platformList[currentPlatform],true);

            // Scans every GameObject and keeps those in the current scene by name, so their
            // animators stop before the fade.
            GameObject[] allObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
            foreach (GameObject obj in allObjects) {
                if (obj.scene.name == platformList[currentPlatform]) {
                    DisableAnimatorRecursively(obj);
                }
            }
           
            // Hands the rest of the transition to Update.
            changePlatform = true;
            totalCompleteRender = 0;

            AnalyticsEvent.LevelComplete(gameController.GetCurrentChapterName() + "-" + platformList[currentPlatform], null);

            tpUsed = false;
        }
        // Reached on every path except the Demeter and boss endings, which return earlier.
        PEPluginsManager.GetInstance().PushSave();

    }

    public void GoToSecretPlatform() {
    	PEDebugUtils.FlushPatternDirection();
    	// Chapters above 4 use the Demeter secret scene.
    	if (PEGameController.GetInstance().GetCurrentChapterNumber() > 4) {
            gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_SECRET_DEMETER);
        } else {
            gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_SECRET);
        }
        gui.FadeIn();

    }

    public void BackFromSecretPlatform() {
    	PEDebugUtils.FlushPatternDirection();
    	// Goes back by reloading the current chapter's scene through the GUI fade.
    	gui.SetNextSceneToLoad(gameController.GetCurrentChapterName());
		gui.FadeIn();
    }

    public int GetResolveCount() {
    	return resolveCount;
    }

    public int GetResetCount() {
    	return resetCount;
    }

    public UnityEngine.SceneManagement.Scene GetCurrentPlatformScene() {
        return SceneManager.GetSceneByName(platformList[currentPlatform]);
    }

    public PEGUIIngameController GetInGameGUIController() {
        return gui;
    }
    
    /// <summary>
    /// Calculate actions to be done in the map
    /// @character move direction : the way of the character (never corps) with a current move
    /// </summary>
    public void Calculate(Vector3 characterMoveDirection) {

        PEDebugUtils.RegisterDirection(characterMoveDirection);

        // Input is ignored during a render cycle and for directions marked impossible.
        if (!waitingForRender) {
            if (possibleMove[characterMoveDirection]) {

                if (spawnWaitAction != null) {
                    spawnWaitAction = null;
                }

                // An unbalanced move only plays the stumble animation and a 0.7 s wait; no element
                // moves, and the cycle is not counted.
                if (!PreCheckForUnbalancedMove(characterMoveDirection)) {
                    if (gameController.IsBossFightModeOn()) {
                        bossFightManager.CalculateNotification(resolveCount);
                    }
                    // SpawnElements reports whether a respawn occurred, and CalculateMoves uses
                    // that flag.
                    bool respawn = SpawnElements(false);
                	CalculateMoves(characterMoveDirection, respawn);

                    //delayed respawn after last move calc after death :
                    if (respawnNeeded) {
                    	SpawnACharacter(false);
                    }
                } else {
                	PEMainCharacter mainCharacter = (PEMainCharacter) currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions();
                    mainCharacter.SetFirstTry(characterMoveDirection);
                    mainCharacter.AddRenderAction(PEMainCharacter.GetSetCharacterDirection(characterMoveDirection, 0));
                    mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionUnbalanced(0));
                    mainCharacter.AddRenderAction(PEGameElement.GetTimeWaitAction(0.7f, 0));
                    wasAnUnbalancedRender = true;
                    
                }

                // Charon's state animation is queued each turn for states 1 and 2.
                if (charonPresent) {
                    if (charon.GetCurrentState() == 1) {
                        charon.AddRenderAction(PECharonManager.GetAnimationState1(0));
                    } else if (charon.GetCurrentState() == 2){
                        charon.AddRenderAction(PECharonManager.GetAnimationState2(0));
                    }

                }
        
                // Both branches end in Render, which starts the cycle that Update later closes.
                Render ();
            }
        }
    }

    public void Render () {
        // Set before rendering so a completion reported during the loop cannot leave the flag
        // false.
        waitingForRender = true;
        foreach (PEElementInfo ei in currentPlatformMap) {
            ei.GetElementActions().Render();
            
        }
    }

    /// <summary>
    /// Changes the tin by tag.
    /// </summary>
    /// <param name="tag">Tag.</param>
    /// <param name="tint">Tint.</param>
    public void ChangeTintByTag(string tag, Color tint) {
        // The tint component is disabled so it cannot override the color set directly on the
        // sprite.
        foreach (PEElementInfo ei in GetElementInfoForTag(tag)) {
            PEElementTint mtint = ei.GetComponentInChildren<PEElementTint>();
            if(mtint != null) { 
                mtint.enabled = false;
            }
            SpriteRenderer sprRender = ei.GetComponentInChildren<SpriteRenderer>();
            if (sprRender != null) {
                sprRender.color  = tint;
            }
        }

    }

    private void CheckStartActivatedTiles() {
        // For every non-static element, the tile below is checked: an activator is marked occupied
        // and triggered, and a breaking ground tile is set as broken.
        foreach (PEElementInfo ei in GetElementInfoIsStatic(false)) {
            PEElementInfo eiBelow = GetBelowElement(ei, false, "");
            if (eiBelow != null) {
                if (eiBelow.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE) {
                    ((PEActivatorTile)eiBelow.GetElementActions()).SetSomethingInIt(true);
                    TriggerActivator(eiBelow, true);
                }

                if (eiBelow.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING) {
                    ((PEGroundBreakTile)eiBelow.GetElementActions()).SetBreaked();
                }
            }
        }
    }


}
