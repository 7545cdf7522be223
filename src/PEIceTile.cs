/*
 * Ice tile that handles only WaitFor actions, through the base waiting handler, and marks every
 * other type done and dismissed.
 */
using UnityEngine;

public class PEIceTile : PEGameElement
{
    public override void Initialize ()
    {
    }

    public override void RunAction (PERenderAction action)
    {
        if (action.GetActionType () == PERenderAction.actionType.WaitFor)
        {
            RunWaitingAction (action);
        }
        else
        {
            action.Done ();
            PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
        }
    }

    public static PERenderAction GetArrowLinesAnimation(Vector3 fireDirection, int order)
    {
        // Builds an Animation action with a "shot" trigger and the fire direction written as
        // Vector3.ToString() text. This class's RunAction dismisses Animation actions as unused.
        return new PERenderAction(PERenderAction.actionType.Animation, "arrowLineAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=shot", "direction=" + fireDirection.ToString()}, order);
    }    
}
