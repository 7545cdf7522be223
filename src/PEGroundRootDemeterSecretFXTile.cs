/*
 * FX tile whose root effect animator plays a "die" trigger. WaitFor actions go to the base waiting
 * handler, and GetRootFXAnimation builds the matching Animation action.
 */
using UnityEngine;


public class PEGroundRootDemeterSecretFXTile : PEGameElement
{
    public Animator rootFXAnimator;

    public override void Initialize ()
    {
    }

    public override void RunAction (PERenderAction action) {
        if (action.GetActionType () == PERenderAction.actionType.WaitFor)
        {
            RunWaitingAction (action);
        }
        else if (action.GetActionType () == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());
            // Only the "die" trigger is played. Any other trigger is handled like a missing one:
            // marked done and reported as dismissed with a null-parameter cause.
            if (triggerParameter != null && triggerParameter == "die")
            {
                rootFXAnimator.SetTrigger (triggerParameter);
                action.Done ();

            }
            else
            {
                action.Done ();
                PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
            }
        }
    }

    public static PERenderAction GetRootFXAnimation(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "rootAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=die" }, order);
    }
}
