/*
 * Secret root tile that registers itself with a PEBadRootDemeterManager at initialization. On its
 * "die" animation, it plays the root FX and notifies that manager. The linked FX element is
 * exposed through GetLinkedFX. WaitFor actions go to the base waiting handler, and any trigger
 * other than "die" is marked done and dismissed.
 */
using UnityEngine;


public class PEGroundRootDemeterSecretTile : PEGameElement
{
    public Animator rootFXAnimator;
    public PEElementInfo linkedFX;
    public PEBadRootDemeterManager manager;

    public override void Initialize ()
    {
        // Both links are required. A missing FX or manager throws PEException, and the root
        // registers with its manager only after both checks pass.
        if(linkedFX == null)
        {
            throw new PEException("Attached root FX for : " + this.gameObject.name + " is not set !");
        }

        if(manager == null)
        {
            throw new PEException("Attached root manager for : " + this.gameObject.name + " is not set !");
        }

        manager.RegisterRoot(this);
    }

    public override void RunAction (PERenderAction action) {
        if (action.GetActionType () == PERenderAction.actionType.WaitFor)
        {
            RunWaitingAction (action);
        }
        else if (action.GetActionType () == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());
            if (triggerParameter != null && triggerParameter == "die")
            {
                rootFXAnimator.SetTrigger (triggerParameter);
                // The root is reported to the manager with RegisterBorn before the manager's
                // LaunchCreateEvents is called.
                manager.RegisterBorn(this);
                manager.LaunchCreateEvents();
                action.Done ();

            }
            else
            {
                action.Done ();
                PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
            }
        }
    }

    public PEElementInfo GetLinkedFX()
    {
        return linkedFX;
    }

    public static PERenderAction GetRootAnimation(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "rootAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=die" }, order);
    }
}
