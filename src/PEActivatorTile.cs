/*
 * A game element tile that holds links to other game objects and an Animator, and keeps a flag,
 * set from outside, for whether something is on it. RunAction plays the Animation actions it
 * receives by firing their trigger parameter on the animator. It passes WaitFor actions to
 * RunWaitingAction and dismisses every other type. Static factories build its walk-in and walk-out
 * actions.
 */
using UnityEngine;

public class PEActivatorTile : PEGameElement
{
    public GameObject[] linked;
    public Animator activator;

    private bool somethingInIt = false;
    public PEElementInfo wasABurningWoodBox;

    public override void Initialize(){
        // A missing or empty link list only logs a warning; initialisation goes on.
        if (this.linked == null || this.linked.Length == 0)
        {
            PEDebugUtils.LogWarning(this.GetType(), this.gameObject.name + " is activator type and have no linked counterparty");
        }
    }

    public GameObject[] GetLinkedGameObject(){
        return this.linked;
    }

    public bool IsSomethingInIt()
    {
        return this.somethingInIt;
    }

    public void SetSomethingInIt(bool isIn)
    {
        this.somethingInIt = isIn;
    }

    public override void RunAction(PERenderAction action)
    {
        if (action.GetActionType() == PERenderAction.actionType.Animation)
        {
            // If the trigger parameter yields null, the action is still marked done and is then
            // logged as dismissed with the ParameterNull cause.
            string trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
            if(trigger != null)
            {
                this.activator.SetTrigger(trigger);
                action.Done();
                return;
            }
            action.Done();
            PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
            return;
        }
        else if (action.GetActionType() == PERenderAction.actionType.WaitFor)
        {
            this.RunWaitingAction(action);
            return;
        }
        // Any action type other than Animation or WaitFor is marked done and logged as unused.
        action.Done();
        PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
        return;
    }

    public static PERenderAction GetWalkInAnimationAction(int order)
    {
        PERenderAction.actionType actionType = PERenderAction.actionType.Animation;
        string actor = "activatorAnimateIn";
        // The parameter is built as the trigger key followed by "=on", the same key RunAction
        // looks up. The walk-out action below uses "=off".
        string[] parameters = new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=on" };
        return new PERenderAction(actionType, actor, parameters, order);
    }
    public static PERenderAction GetWalkOutAnimationAction(int order)
    {
        PERenderAction.actionType actionType = PERenderAction.actionType.Animation;
        string actor = "activatorAnimateOut";
        string[] parameters = new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=off" };
        return new PERenderAction(actionType, actor, parameters, order);
    }

}
