/*
 * Hades pylon that registers with the scene's trash manager at initialization. It handles render
 * actions for its own animator and for Hades level effects. Animation triggers go to its animator.
 * Activation actions, chosen by id, start end-of-level particles, stop ambient particles or
 * desaturate the background through the current Hades level controller. WaitFor, WaitTime and
 * Engine actions pass to the base handlers, and other types are marked done and dismissed.
 */
using UnityEngine;

public class PEHadesPylon : PEGameElement
{
    private Animator animator;

    public override void Initialize ()
    {
        animator = GetComponent<Animator> ();

        // Initialize needs a scene object named "TrashManager" that carries a PETrashManager. If
        // none exists, GameObject.Find returns null and the registration call throws.
        GameObject trashController = GameObject.Find ("TrashManager");
        trashController.GetComponent<PETrashManager> ().RegisterPylon (this);
    }

    public override void RunAction (PERenderAction action) 
    {
        if (action.GetActionType () == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());
            if (triggerParameter != null)
            {
                // A missing animator is skipped without a warning, and the action is marked done
                // either way.
                if (animator != null)
                {
                    animator.SetTrigger (triggerParameter);       
                }


                action.Done ();
            }
            else
            {
                action.Done ();
                PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
            }
        }
        else if (action.GetActionType () == PERenderAction.actionType.WaitFor)
        {
            RunWaitingAction (action);
        }       
        else if (action.GetActionType () == PERenderAction.actionType.WaitTime)
        {
            RunWaitTimeAction (action);
        }   
        else if (action.GetActionType () == PERenderAction.actionType.Activation)
        {
            // Activation actions are routed by id, and each recognised id returns right after
            // Done. Any other id is marked done and dismissed as unused. Each branch casts the
            // current level controller to PELevelControllerHades.
            if (action.GetActionId () == "endLevelParticule")
            {
                ((PELevelControllerHades)PEGameController.GetInstance ().GetCurrentLevelController ()).StartEndParticle ();
                action.Done ();
                return;
            }

            if (action.GetActionId () == "ambiantLevelParticule")
            {
                ((PELevelControllerHades)PEGameController.GetInstance ().GetCurrentLevelController ()).StopAmbiantParticle ();
                action.Done ();
                return;                
            }


            if (action.GetActionId () == "desaturateBackground")
            {
                // Desaturation runs only when the Hades level controller has a desaturate script
                // assigned, but the action is marked done either way.
                if (((PELevelControllerHades)PEGameController.GetInstance ().GetCurrentLevelController ()).desaturateScript != null)
                {
                    ((PELevelControllerHades)PEGameController.GetInstance ().GetCurrentLevelController ()).desaturateScript.Desaturate ();
                }
                action.Done ();
                return;
            }

            action.Done ();
            PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
        }
        else if (action.GetActionType () == PERenderAction.actionType.Engine)
        {
            // Engine actions go to the base engine handler.
            RunEngineAction (action);
        }
        else
        {
            action.Done ();
            PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
        }  
    }

    public static PERenderAction GetAnimationPylonActivate(int order)
    {
        // Builds the Animation action that fires "activate" on the pylon's animator.
        return new PERenderAction(PERenderAction.actionType.Animation, "activatePylon", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=activate" }, order);
    }
}
