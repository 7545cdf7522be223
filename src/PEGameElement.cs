/*
 * Plays queued render actions for a game object in ordered slices, one slice at a time across
 * frames. Callers add actions built by the static factory methods and then call Render. On each
 * frame, Update starts every action of the current order through the subclass's RunAction. It
 * moves to the next order once each of those actions reports Done. The Run...Action handlers here
 * start each kind of action and mark it Done, either at once or from a later Update. Wait-for
 * actions use two static collections shared by all elements: a waiting room mapping keys to
 * watched actions, and a set of clip names whose end has not been signalled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public abstract class PEGameElement : MonoBehaviour
{
    /// <summary>
    /// Shared by every element: a key maps to the action a WaitFor is watching. Entries are added
    /// by GetStandardWaitForAction and removed when the wait resolves or when the queue is dropped.
    /// </summary>
    private static Dictionary<string, PERenderAction> waitingRoom = new Dictionary<string, PERenderAction>();
    private static object _lockWaitingRoom = new object();
    /// <summary>
    /// Clip names whose end notification has not arrived yet. A name is added when a wait on it is
    /// built and removed by RelayedNotificationAnimationEnd. A waiting element treats the animation
    /// as ended once the name is gone.
    /// </summary>
    public static HashSet<string> animationEndNotification = new HashSet<string>();
    private static object _lockAnimationEnd = new object();

    /// <summary>
    /// Animated-move state, passed each frame to PETilesToolbox.MoveTo until it reports arrival.
    /// </summary>
    private bool moveInProgress;
    private float moveStartTime;
    private Vector3 moveStartPos;
    private float moveDuration;

    private Vector3 moveDestination = Vector3.zero;
    /// <summary>
    /// Offset passed with the destination to MoveTo; it is zero when the action has no
    /// moveShaveDistance parameter.
    /// </summary>
    private Vector3 shavedDistance = Vector3.zero;


    private bool waitOnAnimationEnd = false;
    private string animationEndToWait;
    private PERenderAction waitOnEndAnimationAction;

    /// <summary>
    /// Order of the slice being played; slices are visited 0, 1, 2 and so on up to highestOrder.
    /// </summary>
    private int currentOrder;

    private bool doRender = false;
    /// <summary>
    /// Set once the current slice's actions have been started, so they run only once while Update
    /// polls for completion.
    /// </summary>
    private bool renderSliceInprogress = false; 

    private bool waitingOnAction = false;
    private bool waitingOnTime = false;
    private float startWaitingAt;
    private float mustWait;
    private PERenderAction waitOntimeAction;
    private PERenderAction currentMove;

    private string currentWaitingActionId;
    private PERenderAction currentWaitingAction;

    private List<PERenderAction> renderActions = new List<PERenderAction>();
    /// <summary>
    /// -1 means no slice is computed yet; Render raises it to the largest order found in
    /// renderActions.
    /// </summary>
    private int highestOrder = -1;

    // 10 Sec
    private float timeOutSec = 10f;
    /// <summary>
    /// Time.time when the current slice started, compared with timeOutSec to detect a stalled
    /// slice.
    /// </summary>
    private float resolveSliceStartedAt;

    public abstract void RunAction(PERenderAction action);
    public abstract void Initialize();

    public static void ResetWaitingRoom()
    {
        lock (_lockWaitingRoom)
        {
            waitingRoom.Clear();
        }
    }

    public static void ResetAnimationNotifications()
    {
        lock (_lockAnimationEnd)
        {
            animationEndNotification.Clear();
        }
    }

    /// <summary>
    /// Returns the element to idle by dropping pending moves and waits without marking their
    /// actions Done, and by clearing the queue. The static waiting room and the clip-name set are
    /// left untouched; the static reset methods clear those.
    /// </summary>
    public void ResetAll()
    {
        renderSliceInprogress = false;
        moveInProgress = false;
        waitingOnAction = false;
        currentWaitingActionId = null;
        currentWaitingAction = null;
        waitingOnTime = false;
        animationEndToWait = null;
        waitOnAnimationEnd = false;
        waitOnEndAnimationAction = null;
        // -1 marks that no timed wait is pending.
        startWaitingAt = -1;
        mustWait = -1;
        waitOntimeAction = null;
        doRender = false;
        currentOrder = 0;
        highestOrder = -1;
        renderActions.Clear();
    }

    public bool MoveInProgress()
    {
        return moveInProgress;
    }

    /// <summary>
    /// Each frame first drives the slice player, then polls four kinds of pending work: move, wait
    /// on action, wait on time, and wait on animation end. These polls run whether or not a render
    /// is active.
    /// </summary>
    public void Update()
    {
        if (doRender)
        {

            //Render a single order
            if (!renderSliceInprogress)
            {
                // All actions of the slice start in the same frame. Instant ones can mark
                // themselves Done right here, so the completion check below may advance in this
                // same frame.
                foreach (PERenderAction a in GetActionsByOrder(currentOrder))
                {
                    RunAction(a);
                }
                renderSliceInprogress = true;
                resolveSliceStartedAt = Time.time;

            }

            // An order with no actions counts as finished, so gaps are passed at one per frame.
            // Example: orders {0,2} play slice 0, pass the empty slice 1, then play slice 2.
            // currentOrder then becomes 3, which exceeds highestOrder 2, and the render ends.
            if (AreActionOrderFinished(currentOrder))
            {
                currentOrder++;
                renderSliceInprogress = false;
                if (currentOrder > highestOrder)
                {
                    doRender = false;
                    currentOrder = 0;
                    highestOrder = -1;
                    renderActions.Clear();
                    // State is cleared before notifying, so the level controller already sees
                    // IsRenderDone as true and can queue a new render.
                    PEGameController.GetInstance().GetCurrentLevelController().NotifyRenderComplete();
                }
            }else if (Time.time - resolveSliceStartedAt > timeOutSec)
            {
                // If a slice of render action don't complete in a reasonable time
                string debugLog = "";
                // Reached once the slice has been unfinished for more than timeOutSec (10 s).
                // Every unfinished action of the slice is logged and forced Done, so the next
                // check advances the render instead of stalling.
                foreach (PERenderAction a in GetActionsByOrder(currentOrder))
                {
                    // Send Debug Log
                    if (!a.IsDone())
                    {
                        string log = "";
                        foreach(string s in a.GetActionParameters()){
                            log = log + s + " ";
                        }
                        debugLog += "Object Name : " + gameObject.name + " Id: " + a.GetActionId() + " type: " + a.GetActionType() + " parameter :" + log + " === ";
                        a.Done();
                    }  
                }
                PEDebugUtils.LogError(this.GetType(), "Render Slice TIMEOUT ! Current Order : " + currentOrder + " details --> " + debugLog);
            }
        }

        // Move Action
        if (moveInProgress)
        {
            // A destination equal to PEDirections.None completes the move at once without moving
            // the object.
            if (moveDestination == PEDirections.None)
            {
                moveInProgress = false;
                currentMove.Done();
            }
            else
            {
                // MoveTo is called every frame with the same start time and start position and
                // returns true on arrival. Until then the move stays in progress.
                moveInProgress = !PETilesToolbox.MoveTo(gameObject, moveDestination, moveDuration, moveStartTime, moveStartPos, shavedDistance);
                if (!moveInProgress)
                {
                    currentMove.Done();
                    currentMove = null;
                }
            }
        }

        // Wait on Action Action

        if (waitingOnAction)
        {
            // While the key is absent from the waiting room, the wait stays pending. It resolves
            // only when the watched action reports Done, and the entry is then removed so the key
            // can be used again.
            if (waitingRoom.ContainsKey(currentWaitingActionId))
            {
                if (waitingRoom[currentWaitingActionId].IsDone())
                {
                    lock (_lockWaitingRoom)
                    {
                        waitingRoom.Remove(currentWaitingActionId);
                    }
                    waitingOnAction = false;
                    currentWaitingActionId = null;
                    currentWaitingAction.Done();
                    currentWaitingAction = null;
                }
            }     
        }

        // Wait On Time
        if(waitingOnTime && (Time.time - startWaitingAt) > mustWait)
        {
            waitingOnTime = false;
            startWaitingAt = -1;
            mustWait = -1;
            waitOntimeAction.Done();
            waitOntimeAction = null;
        }

        //Waiting On Animation End
        if(waitOnAnimationEnd && !animationEndNotification.Contains(animationEndToWait))
        {
            // Reached once the clip name is no longer in the shared set, which happens after
            // RelayedNotificationAnimationEnd has removed it.
            animationEndToWait = null;
            waitOnAnimationEnd = false;
            waitOnEndAnimationAction.Done();
            waitOnEndAnimationAction = null;
        }
    }

    /// <summary>
    /// True when some queued WaitFor action has this order, found by a linear scan of
    /// renderActions.
    /// </summary>
    public bool IsAWaitingActionExistForOrder(int order)
    {
        foreach(PERenderAction a in renderActions)
        {
            if(a.GetActionType() == PERenderAction.actionType.WaitFor)
            {
                if(a.GetActionOrder() == order)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Starts playback on the next Update. With nothing queued, it notifies completion at once so
    /// the level controller is not left waiting.
    /// </summary>
    public void Render()
    {
        if(renderActions.Count > 0)
        {
            doRender = true;
            // highestOrder is only raised here; it was reset to -1 at the end of the previous
            // render or by ResetAll.
            CalculateHighestSlice();
        }
        else
        {
            PEGameController.GetInstance().GetCurrentLevelController().NotifyRenderComplete();
        }
        
    }

    public bool IsRenderDone()
    {
        return !doRender;
    }

    public void AddRenderAction(PERenderAction action)
    {
        renderActions.Add(action);
    }

    public void AddRenderActions(List<PERenderAction> actions)
    {
        renderActions.AddRange(actions);
    }

    /// <summary>
    /// Empties the queue, first removing from the shared waiting room the key of each queued
    /// WaitFor, so no stale entry keeps that key.
    /// </summary>
    public void RemoveAllRenderAction()
    {
        foreach(PERenderAction a in renderActions)
        {
            if(a.GetActionType() == PERenderAction.actionType.WaitFor)
            {
                string key = PERenderAction.GetParameterValue("waitActionId", a.GetActionParameters());
                if(key != null)
                {
                    lock (_lockWaitingRoom)
                    {
                        waitingRoom.Remove(key);
                    }
                }
            }
        }

        renderActions.Clear();
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by callers affect playback.
    /// </summary>
    public List<PERenderAction> GetCurrentActions()
    {
        return renderActions;
    }

    /// <summary>
    /// Starts a WaitFor action, where an animationClip parameter takes precedence over
    /// waitActionId. With neither parameter, the action is finished at once and reported as
    /// dismissed. An action of any other type is also finished and reported.
    /// </summary>
    public void RunWaitingAction(PERenderAction action)
    {
        if (action.GetActionType() == PERenderAction.actionType.WaitFor)
        {
            string clip = PERenderAction.GetParameterValue("animationClip", action.GetActionParameters());
            string waitActionId = PERenderAction.GetParameterValue("waitActionId", action.GetActionParameters());

            if(clip != null)
            {
                //wait for an animation to end!
                waitOnEndAnimationAction = action;
                animationEndToWait = clip;
                waitOnAnimationEnd = true;
            }
            else if(waitActionId != null)
            {
                //wait for an action
                currentWaitingActionId = waitActionId;
                currentWaitingAction = action;
                waitingOnAction = true;
            }
            else
            {
                //==NTR Parameter==
                action.Done();
                PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
            }
        }
        else
        {
            //== NRTG==
            action.Done();
            PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
        }
    }

    /// <summary>
    /// Starts a WaitTime action, which Update finishes once more than waitTime seconds have passed.
    /// Example: waitTime=1.5 started at Time.time 10 finishes on the first frame after 11.5.
    /// </summary>
    public void RunWaitTimeAction(PERenderAction action)
    {
        if (action.GetActionType() == PERenderAction.actionType.WaitTime)
        {
            string strTime = PERenderAction.GetParameterValue("waitTime", action.GetActionParameters());
            if(strTime != null)
            {
                startWaitingAt = Time.time;
                // Parsed with the invariant culture to match the factory, so "1.5" reads the same
                // under any locale. A malformed value makes float.Parse throw.
                mustWait = float.Parse(strTime, CultureInfo.InvariantCulture.NumberFormat);
                waitingOnTime = true;
                waitOntimeAction = action;
            }
            else
            {
                //==NTR Parameter==
                action.Done();
                PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
            }
        }
        else
        {
            //== NRTG==
            action.Done();
            PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
        }
    }

    /// <summary>
    /// Handles Move actions in two ways. With a duration, Update animates the move over frames.
    /// Without one, the move is applied instantly and marked Done at once. A non-Move action is
    /// finished and reported, with the cause MoveInProgress when an animated move is running.
    /// </summary>
    public void RunMoveAction(PERenderAction action)
    {
        if (action.GetActionType() == PERenderAction.actionType.Move)
        {
            string strVect = PERenderAction.GetParameterValue("moveVector", action.GetActionParameters());
            string strShave = PERenderAction.GetParameterValue("moveShaveDistance", action.GetActionParameters());
            string strDur = PERenderAction.GetParameterValue("duration", action.GetActionParameters());

            if ((strVect != null) && (strDur != null))
            {
                Vector3 dest = PERenderAction.GetVectorFromString(strVect);
                Vector3 distance;
                if (strShave != null)
                {
                    distance = PERenderAction.GetVectorFromString(strShave);
                }
                else
                {
                    distance = new Vector3(0, 0, 0);
                }

                
                moveDuration = float.Parse(strDur, CultureInfo.InvariantCulture.NumberFormat);

                // The action stays pending until Update sees arrival and calls Done on
                // currentMove.
                currentMove = action;

                SetMoveDirection(dest);
                shavedDistance = distance;

                moveStartTime = Time.time;
                // The start position is read from the IsoTransform, so the element needs that
                // component for animated moves.
                moveStartPos = gameObject.GetComponent<IsoTransform>().Position;
                moveInProgress = true;
            }
            else if ((strVect != null) && (strDur == null))
            {
                //instant Move
                var dest = PERenderAction.GetVectorFromString(strVect);
                // Exact float comparisons: only a y of exactly -0.8 or 0.8 changes the Floor
                // stored in PEElementInfo.
                if (dest.y == -0.8f)
                {
                    gameObject.GetComponent<PEElementInfo>().Floor -= 1;
                }
                if (dest.y == 0.8f)
                {
                    gameObject.GetComponent<PEElementInfo>().Floor += 1;
                }
                gameObject.GetComponent<IsoTransform>().Translate(dest);
                action.Done();
            }
            else
            {
                //==NTR Parameter==
                action.Done();
                PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
            }
        }
        else
        {
            action.Done();
            if (moveInProgress)
            {
                PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.MoveInProgress);
            }
            else
            {
                //== NRTG==
                PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
            }

        }
    }

    /// <summary>
    /// Engine actions forward a command string to the current level controller and are marked Done
    /// right after the call returns. Unknown or missing commands are finished and reported as
    /// dismissed.
    /// </summary>
    public void RunEngineAction(PERenderAction action)
    {
        if (action.GetActionType() == PERenderAction.actionType.Engine)
        {
            string command = PERenderAction.GetParameterValue("command", action.GetActionParameters());
            if(command != null)
            {
                //Change Platform
                if(command == "changePlatform")
                {
                    PEGameController.GetInstance().GetCurrentLevelController().NextPlatform();
                    action.Done();
                }
                //Go To Secret platform
                else if(command == "goSecretPlatform")
                {
                    PEGameController.GetInstance().GetCurrentLevelController().GoToSecretPlatform();
                    action.Done();
                }
                else if (command == "backFromSecretPlatform")
                {
                    PEGameController.GetInstance().GetCurrentLevelController().BackFromSecretPlatform();
                    action.Done();
                }
                else if(command == "changeCorpsColors")
                {
                    PEGameController.GetInstance().GetCurrentLevelController().SetCorpsColors();
                    action.Done();
                }else if(command == "resetPlatform")
                {
                    PEGameController.GetInstance().GetCurrentLevelController().EngineResetPlatform();
                    action.Done();
                }

                else
                {
                    //==NTR==
                    action.Done();
                    PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
                }
            }
            else
            {
                //==NTR Command==
                action.Done();
                PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
            }
        }
        else
        {
            //==NTR==
            action.Done();
            PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
        }
        
    }

    /// <summary>
    /// Each factory packs its data into "name=value" parameters that the matching Run...Action
    /// reads back through GetParameterValue. Floats are written with the invariant culture so they
    /// parse back under any locale.
    /// </summary>
    public static PERenderAction GetStandardMoveAction(Vector3 moveVector, float duration, int order = 0)
    {
        return new PERenderAction(PERenderAction.actionType.Move, "moveStandard-" + moveVector.ToString(), new string[] { "moveVector=" + moveVector.ToString(), "duration=" + duration.ToString(CultureInfo.InvariantCulture) }, order);
    }

    public static PERenderAction GetShavedMoveAction(Vector3 moveVector, Vector3 shavedDistance, float duration, int order)
    {
        return new PERenderAction(PERenderAction.actionType.Move, "moveStandard-" + moveVector.ToString(), new string[] { "moveVector=" + moveVector.ToString(), "moveShaveDistance="+shavedDistance.ToString(),"duration=" + duration.ToString(CultureInfo.InvariantCulture) }, order);
    }

    public static PERenderAction GetInstantMoveAction(Vector3 moveVector, int order)
    {
        return new PERenderAction(PERenderAction.actionType.Move, "moveInstant-" + moveVector.ToString(), new string[] { "moveVector=" + moveVector.ToString() }, order);
    }

    /// <summary>
    /// Registers waitingOn in the shared waiting room under instance ID + action ID + order and
    /// returns a WaitFor carrying that key. Example: "42", "jump" and 3 give the key "42jump3". A
    /// repeated key is logged and overwritten, so the earlier waiter then watches the new action.
    /// </summary>
    public static PERenderAction GetStandardWaitForAction(string callingGOInstanceID, PERenderAction waitingOn, int order = 0)
    {

        string key = callingGOInstanceID + waitingOn.GetActionId() + order.ToString();
        lock (_lockWaitingRoom)
        {
            // Check if key is already used
            try
            {
                waitingRoom.Add(key, waitingOn);
            }
            catch (ArgumentException)
            {
                PEDebugUtils.LogError(typeof(PEGameElement), "Try to add duplicate key on waitingRoom. Key : " + key + " Render action id : " + waitingOn.GetActionId());
                waitingRoom[key] = waitingOn;
            }
            
        }

        return new PERenderAction(PERenderAction.actionType.WaitFor, "waintForAnAction", new string[] { "waitActionId=" + key }, order);
    }

    /// <summary>
    /// Returns the shared dictionary itself, not a copy.
    /// </summary>
    public static Dictionary<string, PERenderAction> GetWaitingRoom()
    {
        return waitingRoom;
    }

    public static PERenderAction GetTimeWaitAction(float timeInSec, int order)
    {
        return new PERenderAction(PERenderAction.actionType.WaitTime, "waintForTime", new string[] { "waitTime=" + timeInSec.ToString(CultureInfo.InvariantCulture) }, order);
    }

    public static PERenderAction GetChangePlatformEvent(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Engine, "changePlatform", new string[] { "command=changePlatform" }, order);
    }

    public static PERenderAction GetGoSecretPlatformEvent(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Engine, "goSecretPlatform", new string[] { "command=goSecretPlatform" }, order);
    }

    public static PERenderAction GetBackFromSecretPlatformEvent(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Engine, "backFromSecretPlatform", new string[] { "command=backFromSecretPlatform" }, order);
    }

    public static PERenderAction GetChangeCorpsColors(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Engine, "changeCorpsColor", new string[] { "command=changeCorpsColors" }, order);
    }

    public static PERenderAction GetResetPlatformAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Engine, "resetPlatform", new string[] { "command=resetPlatform" }, order);
    }

    /// <summary>
    /// Adds the end event to the clip, ensures the notifier component exists and marks the clip
    /// name as pending, then returns a WaitFor naming the clip. Waits are keyed by clip name only,
    /// so elements waiting on clips with the same name share one entry.
    /// </summary>
    public static PERenderAction GetWaitForAnimationEnd(AnimationClip animationClip, Animator animator, int order = 0)
    {
        SetNotificationEventOn(animationClip, animator);
        return new PERenderAction(PERenderAction.actionType.WaitFor, "animationEnd", new string[] { "animationClip=" + animationClip.name }, order);
    }

    // called by the PEEndAnimationNotification Component
    public static void RelayedNotificationAnimationEnd(string animationClipName)
    {
        // Removing the name lets every element waiting on that clip finish on its next Update;
        // names not in the set are ignored.
        if (animationEndNotification.Contains(animationClipName))
        {
            lock (_lockAnimationEnd)
            {
                animationEndNotification.Remove(animationClipName);
            }
        }
    }

    /// <summary>
    /// Searches the animator controller's clips by name and returns the first match, or null when
    /// none matches.
    /// </summary>
    public static AnimationClip GetAnimationClipNamed(string clipName, Animator animator)
    {
        foreach (AnimationClip a in animator.runtimeAnimatorController.animationClips)
        {
            if (a.name == clipName) { return a; }
        }
        return null;
    }

    private static void SetNotificationEventOn(AnimationClip aClip, Animator animator)
    {
        // Check if Event is already there.
        if (!AnimationEventExistWithFunctionName("NotifyEnd", aClip.events))
        {
            // NotifyEnd is added only once per clip, at its length minus 0.3 s (a 2 s clip fires
            // at 1.7 s), with the clip name as its string parameter.
            AnimationEvent e = new AnimationEvent();
            e.stringParameter = aClip.name;
            e.time = aClip.length - 0.3f;
            e.functionName = "NotifyEnd";
            aClip.AddEvent(e);
        }

        // Unity delivers animation events to components on the animator's GameObject, so a
        // PEEndAnimationNotification is added there if missing.
        if(!animator.gameObject.GetComponent<PEEndAnimationNotification>())
        {
            animator.gameObject.AddComponent<PEEndAnimationNotification>();
        }

        lock (_lockAnimationEnd)
        {
            // Adding a name already in the HashSet has no effect, so the clip stays a single
            // entry.
            animationEndNotification.Add(aClip.name);
        }
    }

    private static bool AnimationEventExistWithFunctionName(string funcName,AnimationEvent[] events)
    {
        foreach(AnimationEvent e in events)
        {
            if(e.functionName == funcName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a new list on each call, so the result can be iterated while renderActions itself is
    /// untouched.
    /// </summary>
    private List<PERenderAction> GetActionsByOrder(int order)
    {
        List<PERenderAction> result = new List<PERenderAction>();
        foreach(PERenderAction a in renderActions)
        {
            if (a.GetActionOrder() == order)
            {
                result.Add(a);
            }
        }
        return result;
    }

    private void CalculateHighestSlice()
    {
        foreach(PERenderAction a in renderActions)
        {
            if(a.GetActionOrder() > highestOrder)
            {
                highestOrder = a.GetActionOrder();
            }
        }
    }

    /// <summary>
    /// True when every action with this order is Done, which includes the case where there are
    /// none.
    /// </summary>
    private bool AreActionOrderFinished(int order)
    {
        foreach(PERenderAction a in GetActionsByOrder(order))
        {
            if (!a.IsDone())
            {
                return false;
            }
        }
        return true;
    }
    
    private void SetMoveDirection(Vector3 destination)
    {
        moveDestination = destination;
    }

    private Vector3 GetMoveDirection()
    {
        return moveDestination;
    }
}
