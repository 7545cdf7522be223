/*
 * Tile leading to a secret level. It stores the level number and an FX flag, and animates its
 * first child animator from render actions. An Animation action fires its trigger on that
 * animator, or only logs a warning when none exists, and is marked done in both cases. WaitFor and
 * WaitTime actions go to the base handlers, and other types are marked done and dismissed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PEGoToSecretPointTile : PEGameElement
{
    // Say if an FX is added when the target level is reached.
    public bool FXEffect;
    
    // Tell at which chapter number heros must go to.
    public int secretLevelNumber;


    public override void Initialize ()
    {
    }

    public override void RunAction (PERenderAction action) {
        if (action.GetActionType() == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
            if (triggerParameter != null)
            {
                Animator animator = this.gameObject.GetComponentInChildren<Animator>();
                if (animator != null)
                {
                    animator.SetTrigger(triggerParameter);       
                }
                else
                {
                    PEDebugUtils.LogWarning(GetType(), "Canot find End animator !");
                }

                // Done is called even when no animator was found, so a missing animator never
                // leaves the action open.
                action.Done();
            }
            else
            {
                action.Done();
                PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.ParameterNull);
            }
        }
        else if (action.GetActionType() == PERenderAction.actionType.WaitFor)
        {
            RunWaitingAction(action);
        }     
        else if(action.GetActionType() == PERenderAction.actionType.WaitTime)
        {
            // Unlike the come-back tile, this tile also accepts WaitTime actions, through the base
            // handler.
            RunWaitTimeAction(action);
        }  
        else
        {
            action.Done();
            PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.TypeNotUsed);
        }  
    }

    public static PERenderAction GetEnableAnimationAction(int order)
    {
        // Builds the Animation action that RunAction turns into the "enable" trigger on the child
        // animator.
        return new PERenderAction(PERenderAction.actionType.Animation, "enableAnmiation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=enable" }, order);
    }

}
