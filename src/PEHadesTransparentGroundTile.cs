/*
 * Transparent ground tile whose only reaction is to start or stop the particle system in its
 * children, driven by an Activation action with an "active" parameter. Other action types are
 * marked done and dismissed.
 */
using UnityEngine;

public class PEHadesTransparentGroundTile : PEGameElement
{
    public override void Initialize ()
    {
    }

    public override void RunAction (PERenderAction action)
    {
        if (action.GetActionType() == PERenderAction.actionType.Activation)
        {
            string activeParam = PERenderAction.GetParameterValue("active", action.GetActionParameters());

            if (activeParam != null)
            {
                // Only the exact text "True" starts the particles; any other value, including
                // "true", stops them. GetCloudEffectActivation writes bool.ToString(), which
                // yields "True" or "False", so its actions match this check.
                if (activeParam == "True")
                {
                    GetComponentInChildren<ParticleSystem>().Play();
                }
                else
                {
                    GetComponentInChildren<ParticleSystem>().Stop();
                }
                action.Done();
            }
            else
            {
                action.Done();
                PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.ParameterNull);
            }
        }
        else
        {
            action.Done();
            PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.TypeNotUsed);
        }

    }

    public static PERenderAction GetCloudEffectActivation(bool active, int order)
    {
        return new PERenderAction(PERenderAction.actionType.Activation, "cloudEffectActivation", new string[]{ "active" + "=" + active.ToString() }, order);
    }
}
