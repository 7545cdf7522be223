/*
 * Routes each frame's gamepad, keyboard and mouse input according to a set of mode flags, and
 * reads and writes progress, settings, secrets and play time in one Easy Save file. Awake keeps
 * the first instance alive across scene loads, hooks InControl device events to re-detect the
 * controller, repairs the saved secret table and captures the stored play time; Start then builds
 * the controller bindings. Update takes exactly one branch per frame, in this priority: menu mode,
 * cinematic or solution mode (both only with a controller), gameplay moves, and finally backing
 * out of the credit menu. In gameplay, stick, face-button or keyboard-axis input becomes a
 * direction vector handed to the registered level controller's Calculate. Other components
 * register the current level controller and menu through setters and switch the modes on and off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Lean.Touch;
using UnityEngine;
using InControl;
using Random = UnityEngine.Random;

/// <summary>
/// Only one instance lives at a time: reach it through GetInstance, and don't add a second one
/// expecting it to survive Awake.
/// </summary>
public class PEGameController : MonoBehaviour
{
    /// <summary>
    /// Registered from outside through SetCurrentLevelController. Update's gameplay branch, the
    /// solution branch, SetReturnFromLevel, CallTransitionToMenu and the chapter-8 secret path
    /// dereference it, so it must be set before those run.
    /// </summary>
    private PELevelController currentLevelController;
    /// <summary>
    /// Returned as-is by GetSnapDistances; the y component of 0.81 differs from x and z of 1.0.
    /// </summary>
    private Vector3 snapDistances = new Vector3(1.0f, 0.81f, 1.0f);

    /// <summary>
    /// Chooses how keyboard axes map to directions in GetDirectionVector; controller sticks ignore
    /// it and always use GetControllerDirectionVector.
    /// </summary>
    private ControlMode selectedControlMode;

    private enum Directions
    {
        West,
        North,
        East,
        South
    }

    /// <summary>
    /// Raw Input.GetAxis values, overwritten each gameplay frame and only compared against ±0.3
    /// before mapping.
    /// </summary>
    private float vertical;
    private float horizontal;

    /// <summary>
    /// Seconds since the last accepted move. It resets to 0 on every accepted direction or platform
    /// reset and grows by deltaTime on idle gameplay frames; other classes read it through
    /// GetTimeAfterLastInput.
    /// </summary>
    private float timeAfterLastInput;

    /// <summary>
    /// When false, Update skips the gameplay branch entirely. Cinematic (unless skippable) and
    /// solution modes clear it, and their Off methods set it back to true.
    /// </summary>
    private bool moveInputActive = true;

    private LeanFinger swipingFinger;

    /// <summary>
    /// Returned by GetCorpsPerPlatform.
    /// </summary>
    private int lifePerPlatform = 3;

    /// <summary>
    /// One-shot flag: IsEndOfChapter returns true once and clears it, so only the first caller
    /// after SetEndOfChapter(true) sees it.
    /// </summary>
    private bool endOfChapter = false;

    private bool returnFromLevel;

    private bool cinematicMode;

    private bool secretMode;

    private bool bossFightMode;

    private bool startChoiceMode;

    private bool solutionMode;

    private bool startChoiceLastPlatform;

    /// <summary>
    /// Set with SetSecretModeOn and reset to 0 by SetSecretModeOff; it is not cleared by anything
    /// else.
    /// </summary>
    private int secretPlatformNumber;

    private PEGUIMenuLoader menuLoader;

    private LastMenu lastMenu;

    /// <summary>
    /// Menu that Update drives while menuMode is true; null means keyboard menu keys do nothing,
    /// and controller input only checks for the credit-menu back-out.
    /// </summary>
    private IPEGUIMenu currentMenu;

    private bool bossFinalPlatformDirectAccess;

    /// <summary>
    /// Play time loaded from the save in Awake; GetCurrentPlayTime adds the session's Time.time to
    /// it.
    /// </summary>
    private float initialPlayedTime;

    /// <summary>
    /// Starts true, so the first frames after load are treated as menu frames until
    /// SetMenuMode(false) is called.
    /// </summary>
    private bool menuMode = true;

    /// <summary>
    /// The fields from here to solutionUsePersephone are written together only by SetSolutionData.
    /// Until then, the -1 size and level number and the empty strings are the unset values.
    /// </summary>
    private string solutionLevel = "";

    private float solutionCameraSize = -1;

    private Vector3 solutionCameraOffset = Vector3.zero;

    private string solutionComeFromChapter = "";

    private int solutionComeFromLevelNumber = -1;

    private bool solutionUsePersephone = true;

    /// <summary>
    /// Created in Start, so any Update branch that reads actions depends on Start having run first.
    /// </summary>
    private PEControllerPlayerActions actions;

    // Mouse
    private Vector3 lastMousePosition;
    /// <summary>
    /// Time.fixedTime of the last mouse movement or left-button hold; CheckMouseVisibility hides
    /// the cursor once this is more than 2 seconds old.
    /// </summary>
    private float lastMouseInputTime;
    /// <summary>
    /// Grace period in seconds after scriptStartTime during which CheckMouseVisibility leaves the
    /// cursor alone.
    /// </summary>
    private float startShowDelay = 1.0f;
    private float scriptStartTime;

    //ControllerType
    [HideInInspector]
    public ControllerTypeConnected controllerTypeConnected;

    /// <summary>
    /// Keyboard mapping schemes used by GetDirectionVector; each scheme maps the same axis signs to
    /// different PEDirections.
    /// </summary>
    public enum ControlMode
    {
        Straight,
        Digonal,
        Lateral
    }

    /// <summary>
    /// Returned by GetUnifiedSpeed; public so it can be tuned in the inspector.
    /// </summary>
    public float unifedSpeed = 0.2f;
    public int maxMoveStack = 5;
    public int moveAccelerationThreshold = 2;

    /// <summary>
    /// Stored and returned by SetLastMenu / GetLastMenu only; nothing else in this class reads it.
    /// </summary>
    public enum LastMenu
    {
        Persephone,
        Demeter,
        Hades
    }

    // ControllerType
    public enum ControllerTypeConnected
    {
        /// <summary>
        /// Set by TryToDetectControllerType from the first joystick name. Every controller-only
        /// path in Update, including mouse hiding, is skipped when this is None.
        /// </summary>
        Xbox,
        Playstation,
        Other,
        None
    }

    public bool HadesMode
    {
        get; set;
    }


    // Not Const but not configured in editor
    private static PEGameController singleton;
    /// <summary>
    /// Returns null until the first Awake has run, so callers in other Awake methods may see null
    /// depending on script order.
    /// </summary>
    public static PEGameController GetInstance()
    {
        return singleton;
    }

    /// <summary>
    /// Keeps the first instance as the singleton and destroys later copies. Those copies arrive
    /// when a scene that also contains this component is loaded.
    /// </summary>
    private void Awake()
    {
        if (singleton == null)
        {
            // Only the first instance is kept across scene loads, and only it subscribes to device
            // events, so the handlers are registered once.
            DontDestroyOnLoad(gameObject);
            InputManager.OnDeviceDetached += DeviceDisconnected;
            InputManager.OnDeviceAttached += DeviceConnected;
            // Repairs the secret table before anything reads it; InitPlayedTime then captures the
            // stored total before Time.time starts adding to it.
            CheckAndCorrectSecretSave();
            InitPlayedTime();
            TryToDetectControllerType();
            // Assigned last, so the setup calls above run while GetInstance still returns null.
            singleton = this;
        }
        else if (singleton != this)
        {
            // Only the GameObject is destroyed here, but scriptStartTime below is still written on
            // this instance in the same Awake.
            Destroy(gameObject);
        }

        // Baseline for CheckMouseVisibility's startShowDelay grace period.
        scriptStartTime = Time.fixedTime;
    }

    /// <summary>
    /// Builds the InControl action set with default bindings. Several actions share a physical
    /// button, and the mode branch in Update decides which one a press means.
    /// </summary>
    void Start()
    {
        // Forces invariant number and date formatting on threads created afterwards, so parsing
        // and formatting don't depend on the player's locale.
        CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        // Init controller
        actions = new PEControllerPlayerActions();

        // Each direction binds both the left stick and the D-pad, so actions.move sees either.
        actions.up.AddDefaultBinding(InputControlType.LeftStickUp);
        actions.up.AddDefaultBinding(InputControlType.DPadUp);

        actions.down.AddDefaultBinding(InputControlType.LeftStickDown);
        actions.down.AddDefaultBinding(InputControlType.DPadDown);

        actions.right.AddDefaultBinding(InputControlType.LeftStickRight);
        actions.right.AddDefaultBinding(InputControlType.DPadRight);

        actions.left.AddDefaultBinding(InputControlType.LeftStickLeft);
        actions.left.AddDefaultBinding(InputControlType.DPadLeft);

        //Xbox
        actions.padNorth.AddDefaultBinding(InputControlType.Action4);
        // Face buttons: Action1 is also bound to pass and select, Action2 to scrollDown and
        // Action4 to scrollUp, so one press can mean a move, a menu scroll or a skip depending on
        // the current mode.
        actions.padEst.AddDefaultBinding(InputControlType.Action2);
        actions.padSud.AddDefaultBinding(InputControlType.Action1);
        actions.padWest.AddDefaultBinding(InputControlType.Action3);

        // Stick clicks reset the platform and go back to the menu.
        actions.resetPlatform.AddDefaultBinding(InputControlType.RightStickClick);
        actions.goToMenu.AddDefaultBinding(InputControlType.LeftStickClick);
        actions.help.AddDefaultBinding(InputControlType.Command);
        // Command serves both help and credit, and Action1 serves both pass and select; Update
        // only checks the one that fits the current mode.
        actions.pass.AddDefaultBinding(InputControlType.Action1);
        actions.scrollUp.AddDefaultBinding(InputControlType.Action4);
        actions.scrollDown.AddDefaultBinding(InputControlType.Action2);
        actions.select.AddDefaultBinding(InputControlType.Action1);
        actions.credit.AddDefaultBinding(InputControlType.Command);
        // Both menu shortcuts share LeftBumper, and both goToHades and goToDemeterFromHades share
        // RightBumper. Update's else-if order in the main-screen menu decides which one fires.
        actions.goToPersephone.AddDefaultBinding(InputControlType.LeftBumper);
        actions.goToDemeter.AddDefaultBinding(InputControlType.LeftBumper);
        actions.goToDemeterFromHades.AddDefaultBinding(InputControlType.RightBumper);
        actions.goToHades.AddDefaultBinding(InputControlType.RightBumper);
    }

    /// <summary>
    /// Runs one exclusive branch per frame. Each later branch only runs when the earlier conditions
    /// are false, so for example a cinematic without a controller falls through to the gameplay
    /// branch.
    /// </summary>
    void Update()
    {
        // Cursor auto-hiding only runs while a controller is connected; without one the cursor
        // visibility is left as is.
        if (controllerTypeConnected != ControllerTypeConnected.None)
        {
            CheckMouseVisibility();
        }

        // Set when the controller stick produced a move this frame, so the keyboard axis check
        // further down doesn't send a second Calculate in the same frame.
        bool keyboardPressed = false;
        if (menuMode == true)
        {
            // Keyboard menu navigation works whether or not a controller is present; the arrow
            // keys, Escape and Return are mutually exclusive per frame.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (currentMenu != null)
                {
                    currentMenu.PreparePreviousScreen();
                }
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (currentMenu != null)
                {
                    currentMenu.PrepareNextScreen();
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape opens the exit confirmation from a menu, and on the confirmation screen
                // it toggles the quit screen instead of exiting.
                if (currentMenu != null && currentMenu.IsOnExitConfirmation() == false)
                {
                    currentMenu.Exit();
                }
                else if (currentMenu != null && currentMenu.IsOnExitConfirmation())
                {
                    currentMenu.ToggleQuitScreen();
                }
            }
            else if (Input.GetKeyDown(KeyCode.Return))
            {
                // Return only quits while the exit confirmation is showing; the plugin manager is
                // shut down before the application quits.
                if (currentMenu != null && currentMenu.IsOnExitConfirmation())
                {
                    PEPluginsManager.GetInstance().Shutdown();
                    Application.Quit();
                }
            }

            // Controller menu handling is split by screen: main screen, settings, any other screen
            // with a button manager, and finally the credit menu.
            if (controllerTypeConnected != ControllerTypeConnected.None)
            {
                // On the main screen only the first matching action in this chain is handled each
                // frame.
                if (currentMenu != null && currentMenu.IsOnMainScreen())
                {
                    if (actions.scrollUp.WasPressed)
                    {
                        currentMenu.PreparePreviousScreen();
                    }
                    else if (actions.scrollDown.WasPressed)
                    {
                        currentMenu.PrepareNextScreen();
                    }
                    else if (currentMenu.IsOnExitConfirmation() == false && actions.credit.WasPressed)
                    {
                        currentMenu.LoadCredit();
                    }
                    else if (currentMenu.IsDemeter() == false && currentMenu.IsHades() == false && actions.goToDemeter.WasPressed)
                    {
                        // With LeftBumper shared, a press on the Persephone menu reaches this
                        // goToDemeter branch first. On Demeter this branch is skipped because
                        // IsDemeter is true, and goToPersephone below handles the same press.
                        currentMenu.ChangeToDemeterMenu();
                    }
                    else if (currentMenu.IsHades() == false && actions.goToHades.WasPressed)
                    {
                        // On Persephone or Demeter, RightBumper lands here. On Hades this is
                        // skipped and the goToDemeterFromHades branch takes the same button
                        // instead.
                        currentMenu.ChangeToHadesMenu();
                    }
                    else if (currentMenu.IsPersephone() == false && actions.goToPersephone.WasPressed)
                    {
                        // From Hades, LeftBumper reaches this branch because the Demeter check
                        // above excludes Hades, so LeftBumper goes to Persephone and RightBumper
                        // goes to Demeter.
                        currentMenu.ChangeToPersephoneMenu();
                    }
                    else if (currentMenu.IsHades() && actions.goToDemeterFromHades.WasPressed)
                    {
                        // From Hades, RightBumper goes to Demeter because the goToHades branch
                        // above is skipped while IsHades is true.
                        currentMenu.ChangeToDemeterMenu();
                    }
// Exit menu
                    else if (currentMenu.IsOnExitConfirmation() == false && actions.goToMenu.WasPressed)
                    {
                        // Left-stick click opens the exit confirmation; a second click on that
                        // screen quits the application.
                        currentMenu.Exit();
                    }
                    else if (currentMenu.IsOnExitConfirmation() && actions.goToMenu.WasPressed)
                    {
                        PEPluginsManager.GetInstance().Shutdown();
                        Application.Quit();
                    }
                    else if (currentMenu.IsOnExitConfirmation() && actions.help.WasPressed)
                    {
                        // Help toggles the quit screen while the confirmation is showing.
                        currentMenu.ToggleQuitScreen();
                    }
                    
                    // This is a separate if, not part of the chain above, so on the Hades main
                    // screen button selection and select presses are handled in addition to any
                    // shortcut in the same frame.
                    if (currentMenu.IsHades())
                    {
                        if (actions.select.WasPressed)
                        {
                            currentMenu.GetButtonManager().ClickCurrent();
                        }

                        // The stick value is passed through every frame, including zero, and the
                        // button manager decides when it changes the selection.
                        currentMenu.GetButtonManager().ChangeSelection(actions.move.Value);
                    }
                }
                else if (currentMenu != null && currentMenu.IsOnSettings())
                {
                    // The settings screen can only move forward with scrollDown; the stick drives
                    // the settings selection.
                    if (actions.scrollDown.WasPressed)
                    {
                        currentMenu.PrepareNextScreen();
                    }
                    
                    // Assumes GetButtonManager returns a manager with settings on this screen.
                    currentMenu.GetButtonManager().GetSettings().ChangeSelection(actions.move.Value);
                }
                else if (currentMenu != null && currentMenu.GetButtonManager() != null)
                {
                    // Generic screens get scrolling, selection with select, and stick navigation;
                    // scrolling takes priority over select in the same frame.
                    if (actions.scrollUp.WasPressed)
                    {
                        currentMenu.PreparePreviousScreen();
                    }
                    else if (actions.scrollDown.WasPressed)
                    {
                        currentMenu.PrepareNextScreen();
                    }
                    else if (actions.select.WasPressed)
                    {
                        currentMenu.GetButtonManager().ClickCurrent();
                    }

                    // Stick navigation runs every frame even when a scroll or click was handled
                    // above.
                    currentMenu.GetButtonManager().ChangeSelection(actions.move.Value);
                }
                else if (actions.goToMenu.WasPressed)
                {
                    // Fallback when no menu with buttons is active: goToMenu backs out of the
                    // credit menu if a GameObject with that name exists in the scene.
                    GameObject creditMenu = GameObject.Find("GUI_creditMenu");
                    if (creditMenu != null)
                    {
                        creditMenu.GetComponent<PEGUICreditMenuController>().Back();
                    }
                }
            }
        }
        else if (cinematicMode && controllerTypeConnected != ControllerTypeConnected.None)
        {
            // Skipping a cinematic starts a half-second fade on the black fading screen;
            // GameObject.Find returns null if that object is missing, and GetComponent would then
            // throw.
            if (actions.pass.WasPressed)
            {
                // The fade duration is 0.5 seconds; nothing here ends cinematic mode, so that is
                // left to whatever the fade triggers.
                GameObject.Find("blackFadingScreen").GetComponent<PEFadingScreenGUI>()
                    .CallFadeIn(0.5f);
            }
            else if (actions.goToMenu.WasPressed)
            {
                GameObject creditMenu = GameObject.Find("GUI_creditMenu");
                if (creditMenu != null)
                {
                    creditMenu.GetComponent<PEGUICreditMenuController>().Back();
                }
            }
            
        }
        else if (solutionMode && controllerTypeConnected != ControllerTypeConnected.None)
        {
            // Only pass is handled in solution mode; move input is already off because
            // SetSolutionModeOn cleared moveInputActive.
            if (actions.pass.WasPressed)
            {
                // Needs the current level controller to carry a PESolutionManager component.
                currentLevelController.GetComponent<PESolutionManager>().QuitSolution();
            }
        }
        else if (moveInputActive)
        {
            // Gameplay input only runs once a level controller has been registered.
            if (GetInstance().GetCurrentLevelController() != null)
            {
                GameObject character = GetCurrentLevelController().GetCharacter();
                // Stays null when the level has no character, in which case idle frames take the
                // final else and Time.timeScale is not reset.
                Queue<Vector2> moveStack = null;
                if (character != null)
                {
                    // The character's queued moves; an empty queue is what allows the time scale
                    // reset below.
                    moveStack = character.GetComponent<PEMainCharacter>().GetMoveStack();
                }
                
                // Controller handling first: reset, menu and help take priority over movement, and
                // startChoiceMode blocks those three but not movement.
                if (controllerTypeConnected != ControllerTypeConnected.None)
                {
                    // Combined stick and D-pad vector from the move action.
                    Vector2 axisV = actions.move.Value;

                    if (startChoiceMode == false && actions.resetPlatform.WasPressed)
                    {
                        // Right-stick click acts the same as pressing the in-game reset button.
                        currentLevelController.GetInGameGUIController().ResetClicked();
                    }
                    else if (startChoiceMode == false && actions.goToMenu.WasPressed)
                    {
                        currentLevelController.GetInGameGUIController().BackToMenu();
                    }
                    else if (startChoiceMode == false && actions.help.WasPressed && currentLevelController.GetInGameGUIController().helpButton.activeSelf)
                    {
                        // Help only works while the in-game help button is shown.
                        currentLevelController.GetInGameGUIController().HelpClicked();
                    }
                    else if (axisV != Vector2.zero)
                    {
                        // Set even when the level is waiting for render and nothing is sent, so
                        // the keyboard check below stays suppressed for this frame.
                        keyboardPressed = true;
                        // Input is dropped, not queued, while the level controller is waiting for
                        // render.
                        if (GetInstance().GetCurrentLevelController().IsWaitingForRender() == false)
                        {
                            // Sticks use the fixed diagonal mapping in
                            // GetControllerDirectionVector no matter which ControlMode is
                            // selected.
                            Vector3 direction = GetControllerDirectionVector(axisV.x, axisV.y);
                            if (direction != Vector3.zero)
                            {
                                // A zero vector (stick in a dead zone) is not sent, but the idle
                                // timer still resets on the next line.
                                GetInstance().GetCurrentLevelController().Calculate(direction);
                            }

                            // Any stick deflection counts as input for the idle timer, even a
                            // dead-zone one that produced no move.
                            timeAfterLastInput = 0f;
                        }
                    }
                    else if (actions.padNorth.WasPressed)
                    {
                        // Face buttons map one to one to directions: north (Action4), east
                        // (Action2), south (Action1) and west (Action3). They only fire on the
                        // press frame, while the stick repeats every frame it is held.
                        if (GetInstance().GetCurrentLevelController().IsWaitingForRender() == false)
                        {
                            GetInstance().GetCurrentLevelController().Calculate(PEDirections.Nord);
                            timeAfterLastInput = 0f;
                        }
                    }
                    else if (actions.padEst.WasPressed)
                    {
                        if (GetInstance().GetCurrentLevelController().IsWaitingForRender() == false)
                        {
                            GetInstance().GetCurrentLevelController().Calculate(PEDirections.Est);
                            timeAfterLastInput = 0f;
                        }
                    }
                    else if (actions.padSud.WasPressed)
                    {
                        if (GetInstance().GetCurrentLevelController().IsWaitingForRender() == false)
                        {
                            GetInstance().GetCurrentLevelController().Calculate(PEDirections.Sud);
                            timeAfterLastInput = 0f;
                        }
                    }
                    else if (actions.padWest.WasPressed)
                    {
                        if (GetInstance().GetCurrentLevelController().IsWaitingForRender() == false)
                        {
                            GetInstance().GetCurrentLevelController().Calculate(PEDirections.West);
                            timeAfterLastInput = 0f;
                        }
                    }
                }

                // Keyboard or Unity-axis input is read every gameplay frame, with or without a
                // controller, using a ±0.3 threshold on either axis.
                vertical = Input.GetAxis("Vertical");
                horizontal = Input.GetAxis("Horizontal");
                if (vertical >= 0.3f || vertical <= -0.3f || horizontal >= 0.3f || horizontal <= -0.3f)
                {
                    // Skipped when the controller stick already moved this frame or while the
                    // level is waiting for render; in the latter case the idle timer does not
                    // reset either.
                    if (keyboardPressed == false && GetInstance().GetCurrentLevelController().IsWaitingForRender() == false)
                    {
                        // The keyboard mapping depends on the selected ControlMode, read through
                        // the singleton.
                        Vector3 direction = GetDirectionVector(horizontal, vertical, GetInstance().GetCurrentControlMode());
                        if (direction != Vector3.zero)
                        {
                            GetInstance().GetCurrentLevelController().Calculate(direction);
                        }

                        timeAfterLastInput = 0f;
                    }
                }
                else if (moveStack != null && moveStack.Count == 0)
                {
                    // When there is no axis input and the character's move queue is empty,
                    // Time.timeScale is reset to normal speed, which undoes any speed-up applied
                    // elsewhere while moves were stacked.
                    Time.timeScale = 1;
                    timeAfterLastInput += Time.deltaTime;
                }
                else
                {
                    // Moves are still queued, so the time scale is left alone and only the idle
                    // timer advances.
                    timeAfterLastInput += Time.deltaTime;
                }
            }
        }
        else if (controllerTypeConnected != ControllerTypeConnected.None)
        {
            // Reached when no mode applies and move input is off, for example in a non-skippable
            // cinematic, where only goToMenu is checked to back out of the credit menu.
            if (actions.goToMenu.WasPressed)
            {
                GameObject creditMenu = GameObject.Find("GUI_creditMenu");
                if (creditMenu != null)
                {
                    creditMenu.GetComponent<PEGUICreditMenuController>().Back();
                }
            }
        }
    }

    /// <summary>
    /// Hides the cursor after 2 seconds without mouse activity and shows it again as soon as the
    /// mouse moves or the left button is held. It stays inactive during the first startShowDelay
    /// seconds after Awake.
    /// </summary>
    private void CheckMouseVisibility()
    {
        // Example: scriptStartTime 0 and startShowDelay 1 means nothing happens until fixedTime
        // passes 1.0.
        if (Time.fixedTime - scriptStartTime > startShowDelay)
        {
            // The mouse is hidden only if its position matches the last recorded one and the last
            // activity is more than 2 seconds old, measured in fixedTime.
            if (lastMousePosition == Input.mousePosition && (Time.fixedTime - lastMouseInputTime) > 2)
            {
                // No input on mouse since we lunched game we need to hide it
                Cursor.visible = false;
            }
            else
            {
                // Input on mouse since last script frame we need to show it
                if (lastMousePosition != Input.mousePosition || Input.GetMouseButton(0))
                {
                    // Recording position and time only on real activity lets the 2-second
                    // countdown start from the last movement, not from the last frame.
                    lastMousePosition = Input.mousePosition;
                    lastMouseInputTime = Time.fixedTime;
                }

                Cursor.visible = true;
            }
        }
    }
    
    /// <summary>
    /// Other classes can seed the position and time so the next CheckMouseVisibility comparison
    /// treats the mouse as idle or active.
    /// </summary>
    public void SetLastMousePosition(Vector3 pos)
    {
        lastMousePosition = pos;
    }
    
    public Vector3 GetLastMousePosition()
    {
        return lastMousePosition;
    }
    
    public void SetLastMouseInputTime(float time)
    {
        lastMouseInputTime = time;
    }
    
    public float GetLastMouseInputTime()
    {
        return lastMouseInputTime;
    }

    /// <summary>
    /// Attach and detach both re-run detection, so controllerTypeConnected always reflects the
    /// current first joystick slot.
    /// </summary>
    private void DeviceDisconnected(InputDevice inputDevice)
    {
        TryToDetectControllerType();
    }

    private void DeviceConnected(InputDevice inputDevice)
    {
        TryToDetectControllerType();
    }

    /// <summary>
    /// Classifies the controller from only the first joystick name, matching "xbox" or
    /// "playstation" case-insensitively. Any other non-empty name counts as Other, and a missing
    /// list or empty first name counts as None.
    /// </summary>
    private void TryToDetectControllerType()
    {
        // Later joysticks in the list are ignored, so a second pad never changes the detected
        // type.
        string[] joysticks = UnityEngine.Input.GetJoystickNames();

        // An empty first name counts as no controller, which disables every controller branch in
        // Update and mouse hiding.
        if (joysticks == null || joysticks.Length == 0 || string.IsNullOrEmpty(joysticks[0]))
        {
            controllerTypeConnected = ControllerTypeConnected.None;
            Debug.Log("No controller detected");
        }
        else if (joysticks[0].ToLower().Contains("xbox"))
        {
            controllerTypeConnected = ControllerTypeConnected.Xbox;
            Debug.Log("Xbox controller detected");
        }
        else if (joysticks[0].ToLower().Contains("playstation"))
        {
            controllerTypeConnected = ControllerTypeConnected.Playstation;
            Debug.Log("Playstation controller detected");
        }
        else
        {
            controllerTypeConnected = ControllerTypeConnected.Other;
            Debug.Log("Other controller detected : " + joysticks[0]);
        }
    }

    /// <summary>
    /// The solution getters return the unset values (empty string, -1, zero vector, true) until
    /// SetSolutionData has been called.
    /// </summary>
    public string GetSolutionLevel()
    {
        return solutionLevel;
    }

    public string GetComeFromChapter()
    {
        return solutionComeFromChapter;
    }

    public int GetComeFromLevelNumber()
    {
        return solutionComeFromLevelNumber;
    }

    public float GetSolutionCameraSize()
    {
        return solutionCameraSize;
    }

    public Vector3 GetSolutionCameraOffset()
    {
        return solutionCameraOffset;
    }

    public bool GetSolutionUsePersephone()
    {
        return solutionUsePersephone;
    }

    /// <summary>
    /// Writes all solution fields in one call; persephone defaults to true when omitted. The data
    /// stays until overwritten, since nothing clears it.
    /// </summary>
    public void SetSolutionData(string level, float zoom, Vector3 cameraOffs, string comeFromChapter, int comeFromLevelNumber, bool persephone = true)
    {
        solutionLevel = level;
        solutionCameraSize = zoom;
        solutionCameraOffset = cameraOffs;
        solutionComeFromChapter = comeFromChapter;
        solutionComeFromLevelNumber = comeFromLevelNumber;
        solutionUsePersephone = persephone;
    }

    /// <summary>
    /// Resets the idle timer just like ResetTimeAfterLastInput.
    /// </summary>
    public void PlatformReset()
    {
        timeAfterLastInput = 0.0f;
    }

    public float GetTimeAfterLastInput()
    {
        return timeAfterLastInput;
    }

    public void ResetTimeAfterLastInput()
    {
        timeAfterLastInput = 0f;
    }

    /// <summary>
    /// Setting this to false stops gameplay input in Update. Cinematic and solution mode Off
    /// methods set it back to true regardless of the value set here.
    /// </summary>
    public void SetPlayerMoveInputActive(bool active)
    {
        moveInputActive = active;
    }

    /// <summary>
    /// Maps a controller stick onto the four directions with diagonals taking priority. Example:
    /// (0.5, 0.5) is Nord, (0.5, -0.5) is Est, (-0.5, -0.5) is Sud and (-0.5, 0.5) is West.
    /// </summary>
    private Vector3 GetControllerDirectionVector(float inputHorizontal, float inputVertical)
    {
        // Diagonals need both axes beyond ±0.3; if only vertical passes, control falls through to
        // the straight checks below.
        if (inputVertical < -0.3f)
        {
            if (inputHorizontal < -0.3f)
            {
                return PEDirections.Sud;
            }
            else if (inputHorizontal > 0.3f)
            {
                return PEDirections.Est;
            }
        }
        else if (inputVertical > 0.3f)
        {
            if (inputHorizontal < -0.3f)
            {
                return PEDirections.West;
            }
            else if (inputHorizontal > 0.3f)
            {
                return PEDirections.Nord;
            }
        }

        // Straight pushes map onto a diagonal direction only past ±0.9. Example: (0.1, 0.95) gives
        // Nord, while (0.5, 0.2) fails every test and returns zero.
        if (inputVertical > 0.9f)
        {
            return PEDirections.Nord;
        }

        if (inputVertical < -0.9f)
        {
            return PEDirections.Sud;
        }

        if (inputHorizontal > 0.9f)
        {
            return PEDirections.Est;
        }

        if (inputHorizontal < -0.9f)
        {
            return PEDirections.West;
        }

        // Zero means no move, and callers skip Calculate when they get it.
        return Vector3.zero;
    }

    /// <summary>
    /// Maps keyboard axes to a direction using the selected scheme; any nonzero value counts, since
    /// Update already applied the ±0.3 threshold.
    /// </summary>
    public Vector3 GetDirectionVector(float inputHorizontal, float inputVertical, ControlMode controlMode)
    {
        // Diagonal mode needs both axes nonzero. Example: horizontal 1 with vertical 0 returns
        // zero, while (1, 1) returns Nord and (-1, -1) returns Sud.
        if (controlMode == ControlMode.Digonal)
        {
            // A single arrow key produces no move in this mode.
            if (inputVertical == 0 || inputHorizontal == 0)
            {
                return Vector3.zero;
            }

            if (inputVertical < 0)
            {
                if (inputHorizontal < 0)
                {
                    return PEDirections.Sud;
                }
                else if (inputHorizontal > 0)
                {
                    return PEDirections.Est;
                }
            }
            else
            {
                if (inputHorizontal < 0)
                {
                    return PEDirections.West;
                }
                else if (inputHorizontal > 0)
                {
                    return PEDirections.Nord;
                }
            }

            return Vector3.zero;
        }
        else if (controlMode == ControlMode.Lateral)
        {
            // Lateral mode is rotated: left is Sud, right is Nord, down is Est and up is West.
            // Horizontal wins when both axes are pressed.
            if (inputHorizontal < 0)
            {
                return PEDirections.Sud;
            }
            else if (inputHorizontal > 0)
            {
                return PEDirections.Nord;
            }
            else if (inputVertical < 0)
            {
                return PEDirections.Est;
            }
            else if (inputVertical > 0)
            {
                return PEDirections.West;
            }

            return Vector3.zero;
        }
        else if (controlMode == ControlMode.Straight)
        {
            // Straight mode maps left, right, down and up to West, Est, Sud and Nord, again with
            // horizontal taking priority over vertical.
            if (inputHorizontal < 0)
            {
                return PEDirections.West;
            }
            else if (inputHorizontal > 0)
            {
                return PEDirections.Est;
            }
            else if (inputVertical < 0)
            {
                return PEDirections.Sud;
            }
            else if (inputVertical > 0)
            {
                return PEDirections.Nord;
            }

            return Vector3.zero;
        }

        // Reached only for an unknown enum value.
        return Vector3.zero;
    }

    /// <summary>
    /// Advances the saved chapter index and returns the new chapter's name, or wraps to the first
    /// name at the end without changing the save.
    /// </summary>
    public string GetNextChapterName()
    {
        // Example: with 10 chapters and current index 3, this saves 4 and returns chapterList[4].
        // With current index 9 it returns chapterList[0] and the index stays 9.
        if (GetCurrentChapterNumber() + 1 < GetLevelsCount())
        {
            ES3.Save<int>(PEValuesMapping.SAVE_CURRENT_CHAPTER_NUMBER, GetCurrentChapterNumber() + 1, PEValuesMapping.SAVE_FILE_NAME);
            // Reads the index that was just saved, so it returns the name for the incremented
            // index.
            return PEGameData.chapterList[GetCurrentChapterNumber()];
        }
        else
        {
            return PEGameData.chapterList[0];
        }
    }

    /// <summary>
    /// With skipPossible true, move input stays on, so a skippable cinematic without a controller
    /// still lets the gameplay branch in Update run.
    /// </summary>
    public void SetCinematicModeOn(bool skipPossible = false)
    {
        if (skipPossible == false)
        {
            moveInputActive = false;
        }

        cinematicMode = true;
    }

    public void SetCinematicModeOff()
    {
        moveInputActive = true;
        cinematicMode = false;
    }

    /// <summary>
    /// Secret mode only stores the flag and platform number here; Update does not branch on it.
    /// </summary>
    public void SetSecretModeOn(int secretPlatformNum)
    {
        secretMode = true;
        secretPlatformNumber = secretPlatformNum;
    }

    public void SetSecretModeOff()
    {
        secretMode = false;
        secretPlatformNumber = 0;
    }

    public void SetBossFightModeOn()
    {
        bossFightMode = true;
    }

    public void SetBossFightModeOff()
    {
        bossFightMode = false;
    }

    public void SetStartChoiceModeOn()
    {
        startChoiceMode = true;
    }

    public void SetStartChoiceModeOff()
    {
        startChoiceMode = false;
    }

    /// <summary>
    /// Solution mode blocks gameplay input so that only the pass action reaches the solution
    /// manager.
    /// </summary>
    public void SetSolutionModeOn()
    {
        moveInputActive = false;
        solutionMode = true;
    }

    public void SetSolutionModeOff()
    {
        moveInputActive = true;
        solutionMode = false;
    }

    public int GetSecretPlatformNumber()
    {
        return secretPlatformNumber;
    }

    /// <summary>
    /// Counts entries in the chapter list rather than levels; GetNextChapterName uses it as the
    /// wrap limit.
    /// </summary>
    public int GetLevelsCount()
    {
        return PEGameData.chapterList.Length;
    }

    /// <summary>
    /// Each getter below loads from the same save file and falls back to its default when the key
    /// is missing, here the first chapter name.
    /// </summary>
    public string GetCurrentChapterName()
    {
        return ES3.Load<string>(PEValuesMapping.SAVE_CURRENT_CHAPTER_NAME, PEValuesMapping.SAVE_FILE_NAME, PEGameData.chapterList[0]);
    }

    public int GetCurrentDiscoveredChapter()
    {
        // The discovered-chapter count defaults to 1, while the current chapter index defaults to
        // 0; CheckMostAdvancedPlatform relies on that offset of one.
        return ES3.Load<int>(PEValuesMapping.SAVE_CURRENT_DISCOVERED_CHAPTER, PEValuesMapping.SAVE_FILE_NAME, 1);
    }

    /// <summary>
    /// Each call reloads from the save file and nothing is cached in memory, so values written by
    /// setters are visible right away.
    /// </summary>
    public int GetCurrentPlatform()
    {
        return ES3.Load<int>(PEValuesMapping.SAVE_CURRENT_PLATFORM, PEValuesMapping.SAVE_FILE_NAME, 0);
    }

    public int GetCurrentFinishedChapter()
    {
        return ES3.Load<int>(PEValuesMapping.SAVE_FINISHED_CHAPTER, PEValuesMapping.SAVE_FILE_NAME, 0);
    }

    public void SetFinishedChapter(int finishedChapter)
    {
        ES3.Save<int>(PEValuesMapping.SAVE_FINISHED_CHAPTER, finishedChapter, PEValuesMapping.SAVE_FILE_NAME);
    }

    public void SetDiscoveredChapter(int discoveredChapter)
    {
        ES3.Save<int>(PEValuesMapping.SAVE_CURRENT_DISCOVERED_CHAPTER, discoveredChapter, PEValuesMapping.SAVE_FILE_NAME);
    }

    public void SetCurrentChapterName(string levelName)
    {
        ES3.Save<string>(PEValuesMapping.SAVE_CURRENT_CHAPTER_NAME, levelName, PEValuesMapping.SAVE_FILE_NAME);
    }

    public void SetCurrentPlatform(int platformNumber)
    {
        ES3.Save<int>(PEValuesMapping.SAVE_CURRENT_PLATFORM, platformNumber, PEValuesMapping.SAVE_FILE_NAME);
    }

    public void SetMostAdvancedPlatform(int platformNumber)
    {
        ES3.Save<int>(PEValuesMapping.SAVE_MOST_ADVANCE_PLATFORM, platformNumber, PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// Only records progress while playing the furthest discovered chapter, and only moves it
    /// forward. Example: discovered 3, current index 2, stored 4, platform 6 saves 6; platform 3
    /// leaves 4.
    /// </summary>
    public void CheckMostAdvancedPlatform(int platformNumber)
    {
        if (GetCurrentDiscoveredChapter() == GetCurrentChapterNumber() + 1 && GetMostAdvancedPlatform() < platformNumber)
        {
            ES3.Save<int>(PEValuesMapping.SAVE_MOST_ADVANCE_PLATFORM, platformNumber, PEValuesMapping.SAVE_FILE_NAME);
        }
    }

    /// <summary>
    /// Defaults to 0 when no platform has been recorded yet.
    /// </summary>
    public int GetMostAdvancedPlatform()
    {
        return ES3.Load<int>(PEValuesMapping.SAVE_MOST_ADVANCE_PLATFORM, PEValuesMapping.SAVE_FILE_NAME, 0);
    }

    public float GetCurrentMusicLvl()
    {
        // Music and SFX levels both default to 0 when never saved.
        return ES3.Load<float>(PEValuesMapping.SAVE_MUSIC_LEVEL, PEValuesMapping.SAVE_FILE_NAME, 0);
    }

    public void SetCurrentMusicLvl(float level)
    {
        ES3.Save<float>(PEValuesMapping.SAVE_MUSIC_LEVEL, level, PEValuesMapping.SAVE_FILE_NAME);
    }

    public float GetCurrentSFXLvl()
    {
        return ES3.Load<float>(PEValuesMapping.SAVE_SFX_LEVEL, PEValuesMapping.SAVE_FILE_NAME, 0);
    }

    public void SetCurrentSFXLvl(float level)
    {
        ES3.Save<float>(PEValuesMapping.SAVE_SFX_LEVEL, level, PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// Zero-based chapter index, used as the row into the secrets table and as the key for
    /// GetSecretLevelState.
    /// </summary>
    public int GetCurrentChapterNumber()
    {
        return ES3.Load<int>(PEValuesMapping.SAVE_CURRENT_CHAPTER_NUMBER, PEValuesMapping.SAVE_FILE_NAME, 0);
    }

    public void SetCurrentChapterNumber(int levelN)
    {
        ES3.Save<int>(PEValuesMapping.SAVE_CURRENT_CHAPTER_NUMBER, levelN, PEValuesMapping.SAVE_FILE_NAME);
    }

    public bool IsFirstChapterDiscovered()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_FIRST_CHAPTER_DISCOVERED, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetFirstChapterDiscovered(bool firstChapterDiscovered)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_FIRST_CHAPTER_DISCOVERED, firstChapterDiscovered, PEValuesMapping.SAVE_FILE_NAME);
    }
    
    public bool IsSixthChapterDiscovered()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_SIXTH_CHAPTER_DISCOVERED, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetSixthChapterDiscovered(bool sixthChapterDiscovered)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_SIXTH_CHAPTER_DISCOVERED, sixthChapterDiscovered, PEValuesMapping.SAVE_FILE_NAME);
    }
    
    public bool IsMainMenuSeen()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_MAIN_MENU_SEEN, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetMainMenuSeen(bool mainMenuSeen)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_MAIN_MENU_SEEN, mainMenuSeen, PEValuesMapping.SAVE_FILE_NAME);
    }
    
    public bool IsDemeterMenuSeen()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_DEMETER_MENU_SEEN, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetDemeterMenuSeen(bool demeterMenuSeen)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_DEMETER_MENU_SEEN, demeterMenuSeen, PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// Takes a 1-based chapter number and returns its row of secret slots, from the save or the
    /// default table. Chapter 0 or a number past the table is out of range.
    /// </summary>
    public int[] GetSecretState(int chapter)
    {
        int[][] chapterSecrets = null;
        // Loads the saved table when present, otherwise the in-memory default, which is not
        // written back here.
        if (ES3.KeyExists(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME))
        {
            chapterSecrets = ES3.Load<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME);
        }
        else
        {
            chapterSecrets = GetDefaultChaptersSecrets();
        }

        // Example: chapter 1 returns row 0, which by default is {-1, -1, -1, 0}.
        return chapterSecrets[chapter - 1];
    }

    /// <summary>
    /// Both arguments are 1-based; for example (2, 2) reads row 1 column 1, which holds the
    /// chapter's secret slot in the default table.
    /// </summary>
    public int GetSecretState(int chapter, int level)
    {
        int[][] chapterSecrets = null;
        if (ES3.KeyExists(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME))
        {
            chapterSecrets = ES3.Load<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME);
        }
        else
        {
            chapterSecrets = GetDefaultChaptersSecrets();
        }

        return chapterSecrets[chapter - 1][level - 1];
    }

    /// <summary>
    /// Takes a zero-based secret index and returns the value of that chapter's single secret slot.
    /// Rows 0 and 2 use column 3, row 1 uses column 1, and rows 3 to 8 use column 2.
    /// </summary>
    public int GetSecretLevelState(int secretLevel)
    {
        int[][] chapterSecrets = null;
        if (ES3.KeyExists(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME))
        {
            chapterSecrets = ES3.Load<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME);
        }
        else
        {
            chapterSecrets = GetDefaultChaptersSecrets();
        }

        // The cases mirror where GetDefaultChaptersSecrets puts the 0 in each row;
        // SetChapterSecretState and CurrentSecretResolved use the same layout.
        switch (secretLevel)
        {
            case 0:
                return chapterSecrets[0][3];
            case 1:
                return chapterSecrets[1][1];
            case 2:
                return chapterSecrets[2][3];
            case 3:
                return chapterSecrets[3][2];
            case 4:
                return chapterSecrets[4][2];
            case 5:
                return chapterSecrets[5][2];
            case 6:
                return chapterSecrets[6][2];
            case 7:
                return chapterSecrets[7][2];
            case 8:
                return chapterSecrets[8][2];
            // Indexes outside 0–8 return 0, the same as an undiscovered secret.
            default:
                return 0;
        }
    }

    /// <summary>
    /// Builds the starting table: one row per chapter, each with four slots where -1 marks no
    /// secret and 0 marks the single secret slot. The array size comes from MAX_CHAPTER, and rows 0
    /// to 9 are filled.
    /// </summary>
    private int[][] GetDefaultChaptersSecrets()
    {
        // Ten rows are written below, so MAX_CHAPTER has to be at least 10 for this to run.
        int[][] chapterSecrets = new int[PEValuesMapping.MAX_CHAPTER][];
        chapterSecrets[0] = new[] {-1, -1, -1, 0};
        chapterSecrets[1] = new[] {-1, 0, -1, -1};
        chapterSecrets[2] = new[] {-1, -1, -1, 0};
        chapterSecrets[3] = new[] {-1, -1, 0, -1};
        chapterSecrets[4] = new[] {-1, -1, 0, -1};
        chapterSecrets[5] = new[] {-1, -1, 0, -1};
        chapterSecrets[6] = new[] {-1, -1, 0, -1};
        chapterSecrets[7] = new[] {-1, -1, 0, -1};
        chapterSecrets[8] = new[] {-1, -1, 0, -1};
        chapterSecrets[9] = new[] {-1, -1, 0, -1};

        return chapterSecrets;
    }

    /// <summary>
    /// Writes value into the secret slot of the given zero-based row, picking the column from
    /// secretLevel the same way GetSecretLevelState does. Unlisted secretLevel values change
    /// nothing, but the table is still saved.
    /// </summary>
    public void SetChapterSecretState(int chapter, int secretLevel, int value)
    {
        int[][] chapterSecrets = null;
        if (ES3.KeyExists(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME))
        {
            chapterSecrets = ES3.Load<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME);
        }
        else
        {
            chapterSecrets = GetDefaultChaptersSecrets();
        }

        // Row and column come from different arguments here: chapter selects the row, secretLevel
        // only selects the column.
        switch (secretLevel)
        {
            case 0:
                chapterSecrets[chapter][3] = value;
                break;
            case 1:
                chapterSecrets[chapter][1] = value;
                break;
            case 2:
                chapterSecrets[chapter][3] = value;
                break;
            case 3:
                chapterSecrets[chapter][2] = value;
                break;
            case 4:
                chapterSecrets[chapter][2] = value;
                break;
            case 5:
                chapterSecrets[chapter][2] = value;
                break;
            case 6:
                chapterSecrets[chapter][2] = value;
                break;
            case 7:
                chapterSecrets[chapter][2] = value;
                break;
            case 8:
                chapterSecrets[chapter][2] = value;
                break;
        }

        // Always saves, which also writes the default table to disk the first time if no table was
        // saved yet.
        ES3.Save<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, chapterSecrets, PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// Marks the current chapter's secret slot as 2 unless it is already 2 or higher. In chapter
    /// index 8 it also deactivates Cerber on the level controller, even when the secret was already
    /// resolved.
    /// </summary>
    public void CurrentSecretResolved()
    {
        int[][] chapterSecrets = null;
        if (ES3.KeyExists(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME))
        {
            chapterSecrets = ES3.Load<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME);
        }
        else
        {
            chapterSecrets = GetDefaultChaptersSecrets();
        }

        // The current chapter index doubles as the secret index; values of 2 or more end the
        // method early without saving.
        if (GetSecretLevelState(GetCurrentChapterNumber()) >= 2)
        {
            // Cerber is turned off on every resolve in chapter 8, so replaying the chapter still
            // removes it.
            if (GetCurrentChapterNumber() == 8)
            {
                currentLevelController.DeactivateCerber();
            }

            return;
                }
        
        // Same column layout as GetSecretLevelState; any chapter index outside 0–8 falls through,
        // and the table is saved unchanged.
        switch (GetCurrentChapterNumber())
        {
            case 0:
                chapterSecrets[GetCurrentChapterNumber()][3] = 2;
            break;
            case 1:
                chapterSecrets[GetCurrentChapterNumber()][1] = 2;
                break;
            case 2:
                chapterSecrets[GetCurrentChapterNumber()][3] = 2;
                break;
            case 3:
                chapterSecrets[GetCurrentChapterNumber()][2] = 2;
                break;
            case 4:
                chapterSecrets[GetCurrentChapterNumber()][2] = 2;
                break;
            case 5:
                chapterSecrets[GetCurrentChapterNumber()][2] = 2;
                break;
            case 6:
                chapterSecrets[GetCurrentChapterNumber()][2] = 2;
                break;
            case 7:
                chapterSecrets[GetCurrentChapterNumber()][2] = 2;
                break;
            // Chapter 8 sets the slot and removes Cerber in the same step.
            case 8:
                chapterSecrets[GetCurrentChapterNumber()][2] = 2;
                currentLevelController.DeactivateCerber();
                break;
        }

        // Saving here also persists the default table if none existed before.
        ES3.Save<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, chapterSecrets, PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// A chapter counts as complete when no slot is 0 or 1. Example: {-1, -1, 2, -1} is complete,
    /// while the default {-1, -1, 0, -1} is not.
    /// </summary>
    public bool IsSecretsForChapterCompleted(int chapter)
    {
        int[] chapterSecrets = GetSecretState(chapter);
        
        for (int i = 0; i < chapterSecrets.Length; i++)
        {
            // Only the values 0 and 1 block completion; -1 and 2 or higher pass.
            if (chapterSecrets[i] == 0 || chapterSecrets[i] == 1)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Stricter than the completion check: 2 also blocks, so a slot must be raised above 2 or be -1
    /// for this to return true.
    /// </summary>
    public bool IsSecretsForChapterAnimated(int chapter)
    {
        int[] chapterSecrets = GetSecretState(chapter);
        
        for (int i = 0; i < chapterSecrets.Length; i++)
        {
            if (chapterSecrets[i] == 0 || chapterSecrets[i] == 1 || chapterSecrets[i] == 2)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Mode getters just return the flags set by the On and Off methods above.
    /// </summary>
    public bool IsCinematicModeOn()
    {
        return cinematicMode;
    }

    public bool IsSecretModeOn()
    {
        return secretMode;
    }

    public bool IsBossFightModeOn()
    {
        return bossFightMode;
    }

    public bool IsStartChoiceModeOn()
    {
        return startChoiceMode;
    }

    public bool IsSolutionModeOn()
    {
        return solutionMode;
    }

    /// <summary>
    /// Flag stored in memory only; it is lost on restart, unlike the saved values.
    /// </summary>
    public bool IsStartChoiceLastPlatform()
    {
        return startChoiceLastPlatform;
    }

    public void SetStartChoiceLastPlatform(bool startChoiceLP)
    {
        startChoiceLastPlatform = startChoiceLP;
    }

    public bool IsFirstCinematicSeen()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_FIRST_CINEMATIC_SEEN, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public bool IsBossAccessible()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_BOSS_ACCESSIBLE, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetBossAccessible(bool accessible)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_BOSS_ACCESSIBLE, accessible, PEValuesMapping.SAVE_FILE_NAME);
    }

    public bool IsBossBeaten()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_BOSS_BEATEN, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetBossBeaten(bool beaten)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_BOSS_BEATEN, beaten, PEValuesMapping.SAVE_FILE_NAME);
    }

    public bool IsHadesMenuSeen()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_HADES_MENU_SEEN, PEValuesMapping.SAVE_FILE_NAME, false);
    }
    public void SetHadesMenuSeen(bool seen)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_HADES_MENU_SEEN, seen, PEValuesMapping.SAVE_FILE_NAME);
    }

    public bool IsBossLevelFinished()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_BOSS_FINISHED, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetBossLevelFinished(bool finished)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_BOSS_FINISHED, finished, PEValuesMapping.SAVE_FILE_NAME);
    }

    public bool IsBossButtonAnimationSeen()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_BOSS_BUTTON_ANIMATION_SEEN, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetBossButtonAnimationSeen(bool animationSeen)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_BOSS_BUTTON_ANIMATION_SEEN, animationSeen, PEValuesMapping.SAVE_FILE_NAME);
    }

    public void SetFirstCinematicSeen(bool seen)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_FIRST_CINEMATIC_SEEN, seen, PEValuesMapping.SAVE_FILE_NAME);
    }

    public bool IsDemeterFinished()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_DEMETER_FINISHED, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetDemeterFinished(bool finished)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_DEMETER_FINISHED, finished, PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// In-memory references, set by whichever scene component currently owns the role; they are not
    /// cleared automatically when that component is destroyed.
    /// </summary>
    public void SetMenuLoader(PEGUIMenuLoader loader)
    {
        menuLoader = loader;
    }

    public PEGUIMenuLoader GetMenuLoader()
    {
        return menuLoader;
    }

    public LastMenu GetLastMenu()
    {
        return lastMenu;
    }

    public void SetLastMenu(LastMenu menu)
    {
        lastMenu = menu;
    }

    /// <summary>
    /// May be null before a level registers itself; Update checks this, but several other methods
    /// here do not.
    /// </summary>
    public PELevelController GetCurrentLevelController()
    {
        return currentLevelController;
    }

    public void SetCurrentLevelController(PELevelController lvlCtr)
    {
        currentLevelController = lvlCtr;
    }

    public IPEGUIMenu GetCurrentMenu()
    {
        return currentMenu;
    }

    public void SetCurrentMenu(IPEGUIMenu menu)
    {
        currentMenu = menu;
    }

    /// <summary>
    /// Shared tuning values exposed through getters.
    /// </summary>
    public Vector3 GetSnapDistances()
    {
        return snapDistances;
    }

    public float GetUnifiedSpeed()
    {
        return unifedSpeed;
    }

    /// <summary>
    /// Returns lifePerPlatform, which is 3.
    /// </summary>
    public int GetCorpsPerPlatform()
    {
        return lifePerPlatform;
    }

    public void SetEndOfChapter(bool value)
    {
        endOfChapter = value;
    }

    /// <summary>
    /// Reading the flag consumes it: the first call after SetEndOfChapter(true) returns true and
    /// clears it, and later calls return false.
    /// </summary>
    public bool IsEndOfChapter()
    {
        if (endOfChapter == true)
        {
            endOfChapter = false;
            return true;
        }

        // At this point the flag is always false.
        return endOfChapter;
    }

    public bool IsReturnFromLevel()
    {
        return returnFromLevel;
    }

    /// <summary>
    /// Switches Update between the menu branch and the mode and gameplay branches.
    /// </summary>
    public void SetMenuMode(bool inMenu)
    {
        menuMode = inMenu;
    }

    /// <summary>
    /// Setting this to true immediately triggers the departure animation on the current character,
    /// so a level controller with a character must be registered at that point.
    /// </summary>
    public void SetReturnFromLevel(bool returnFromLevel)
    {
        this.returnFromLevel = returnFromLevel;
        if (returnFromLevel)
        {
            // The trigger name comes from PEValuesMapping.
            currentLevelController.GetCharacter().GetComponent<PEMainCharacter>().characterAnimator.SetTrigger(PEValuesMapping.ANIMATOR_PROP_DEPARTURE);
        }
    }

    /// <summary>
    /// Only fades out of a level when SetReturnFromLevel(true) was called earlier; otherwise it
    /// does nothing.
    /// </summary>
    public void CallTransitionToMenu()
    {
        if (returnFromLevel)
        {
            currentLevelController.GetInGameGUIController().FadeIn();
        }
    }

    /// <summary>
    /// Changes the keyboard mapping from the next frame on; the controller stick mapping is not
    /// affected.
    /// </summary>
    public void SetControlMode(ControlMode cm)
    {
        selectedControlMode = cm;
    }

    public ControlMode GetCurrentControlMode()
    {
        return selectedControlMode;
    }

    public bool GetBossFinalPlatformDirectAccess()
    {
        return bossFinalPlatformDirectAccess;
    }

    public void SetBossFinalPlatformDirectAccess(bool finalPlatform)
    {
        bossFinalPlatformDirectAccess = finalPlatform;
    }

    /// <summary>
    /// Hades progress defaults to level 0 and not finished.
    /// </summary>
    public int GetHadesCurrentLevel()
    {
        return ES3.Load<int>(PEValuesMapping.SAVE_HADES_CURRENT_LEVEL, PEValuesMapping.SAVE_FILE_NAME, 0);
    }

    public void SetHadesCurrentLevel(int currentLevel)
    {
        ES3.Save<int>(PEValuesMapping.SAVE_HADES_CURRENT_LEVEL, currentLevel, PEValuesMapping.SAVE_FILE_NAME);
    }

    public bool IsHadesFinished()
    {
        return ES3.Load<bool>(PEValuesMapping.SAVE_HADES_FINISHED, PEValuesMapping.SAVE_FILE_NAME, false);
    }

    public void SetHadesFinished(bool finished)
    {
        ES3.Save<bool>(PEValuesMapping.SAVE_HADES_FINISHED, finished, PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// Runs once in Awake; calling it again later would count this session's Time.time twice at the
    /// next save.
    /// </summary>
    public void InitPlayedTime()
    {
        initialPlayedTime = GetPlayedTime();
    }

    /// <summary>
    /// Writes the loaded total plus this session's Time.time; called from OnApplicationQuit.
    /// </summary>
    public void SavePlayedTime()
    {
        ES3.Save<float>(PEValuesMapping.SAVE_TOTAL_TIME_PLAYED, GetCurrentPlayTime(), PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// Example: 3600 loaded and Time.time at 120 gives 3720 seconds.
    /// </summary>
    public float GetCurrentPlayTime()
    {
        return initialPlayedTime + Time.time;
    }

    public float GetPlayedTime()
    {
        return ES3.Load<float>(PEValuesMapping.SAVE_TOTAL_TIME_PLAYED, PEValuesMapping.SAVE_FILE_NAME, 0f);
    }

    /// <summary>
    /// Runs in Awake before anything reads secrets. It pads an older saved table to MAX_CHAPTER
    /// rows, then turns slot [5][2] from -1 into 0 so chapter index 5 has a discoverable secret.
    /// </summary>
    private void CheckAndCorrectSecretSave()
    {
        // Without a saved table nothing is done, and the default table already has 0 at [5][2].
        if (ES3.KeyExists(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME) == true)
        {
            int[][] savedSecrets = ES3.Load<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME);
            // Example: a saved table with 9 rows and MAX_CHAPTER 10 keeps those 9 rows and gains
            // the default row 9.
            if (savedSecrets.Length != PEValuesMapping.MAX_CHAPTER)
            {
                // Saved rows overwrite the defaults row by row, so existing progress is kept.
                int[][] chapterSecrets = GetDefaultChaptersSecrets();
                for (int i = 0; i < savedSecrets.Length; i++)
                {
                    chapterSecrets[i] = savedSecrets[i];
                }

                ES3.Save<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, chapterSecrets, PEValuesMapping.SAVE_FILE_NAME);
            }

            // Reloaded so the [5][2] check sees the padded table just saved.
            savedSecrets = ES3.Load<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, PEValuesMapping.SAVE_FILE_NAME);
            // Only -1 is changed; a 0, 1 or 2 already stored there is kept.
            if (savedSecrets[5][2] == -1)
            {
                savedSecrets[5][2] = 0;
                ES3.Save<int[][]>(PEValuesMapping.SAVE_CHAPTER_SECRETS, savedSecrets, PEValuesMapping.SAVE_FILE_NAME);
            }
        }
    }

    /// <summary>
    /// Deletes the whole file, which removes progress, secrets, audio levels, play time and
    /// achievement steps, since every key in this class uses the same file name.
    /// </summary>
    public void RemoveSaveFile()
    {
        ES3.DeleteFile(PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// The achievement name is used directly as the save key, in the same file as every other
    /// value.
    /// </summary>
    public void SaveProgressiveAchievement(string achievementName, int step)
    {
        ES3.Save<int>(achievementName, step, PEValuesMapping.SAVE_FILE_NAME);
    }

    /// <summary>
    /// Returns 0 for an achievement that has never been saved.
    /// </summary>
    public int GetProgressiveAchievement(string achievementName)
    {
        return ES3.Load<int>(achievementName, PEValuesMapping.SAVE_FILE_NAME, 0);
    }

    /// <summary>
    /// Play time is only written here and through direct SavePlayedTime calls, so a session that
    /// ends without a clean quit doesn't add its time.
    /// </summary>
    void OnApplicationQuit()
    {
        SavePlayedTime();
    }

    /// <summary>
    /// Rebuilds the start menu in place if one is in the loaded scene, and does nothing otherwise.
    /// </summary>
    public void ReloadMenu() {
        Debug.Log("Reloading menu.");
        // Finds the first active PEGUIStartMenuV2 in the scene.
        PEGUIStartMenuV2 menu = FindObjectOfType<PEGUIStartMenuV2>();
        // The menu is cleaned before being rebuilt.
        if (menu != null) {
            menu.CleanMenu();
            menu.ReloadMenu();
        }
    }

}
