/*
 * Enemy plant tile that animates itself and, on a directional kick, also animates the kick object
 * linked to that side. Four optional GameObjects hold the north, east, south and west kicks, and
 * Initialize logs a warning for each one left unset. RunAction fires an Animation action's trigger
 * on the plant's own animator. When that trigger names a direction, it also sends "kick" to that
 * side's animator. WaitFor actions use the base waiting handler, and other types are marked done
 * and dismissed. The static builders create one Animation action per direction.
 */
using UnityEngine;


public class PEEnnemyDeadlyPlantTile : PEGameElement
{
    // An ennemy deadly plant can have deadly plant kick linked to him
    // when he kick (ex = when deadly plant show his head above ground, the kick spine
    // from mouth are animated)
    public GameObject attachedKickNord;
    /// <summary>
    /// The east, south and west kick objects follow the same rule as the north one: each is
    /// optional and is animated only for its own direction's trigger.
    /// </summary>
    public GameObject attachedKickEst;
    public GameObject attachedKickSud;
    public GameObject attachedKickWest;


    /// <summary>
    /// Missing kick objects only produce warnings and do not stop initialization, because RunAction
    /// checks each one for null before using it.
    /// </summary>
    public override void Initialize ()
    {
        if(attachedKickNord == null)
        {
            PEDebugUtils.LogWarning(GetType(), "attachedKickNord for : " + this.gameObject.name + " is not set !");
        }
        if(attachedKickEst == null)
        {
            PEDebugUtils.LogWarning(GetType(), "attachedKickEst for : " + this.gameObject.name + " is not set !");
        }
        if(attachedKickSud == null)
        {
            PEDebugUtils.LogWarning(GetType(), "attachedKickSud for : " + this.gameObject.name + " is not set !");
        }
        if(attachedKickWest == null)
        {
            PEDebugUtils.LogWarning(GetType(), "attachedKickWest for : " + this.gameObject.name + " is not set !");
        }
    }

    public override void RunAction (PERenderAction action) {
        if (action.GetActionType() == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
            if (triggerParameter != null)
            {
                // The plant's own animator on this object always receives the trigger first. After
                // that, at most one kick object is animated, because each check compares against a
                // different trigger name. Example: the trigger "kickEst" sets "kickEst" on the
                // plant and "kick" on attachedKickEst only. A trigger naming no direction animates
                // the plant alone.
                gameObject.GetComponent<Animator>().SetTrigger(triggerParameter);
                if(triggerParameter == "kickNord" && (attachedKickNord != null))
                {
                    attachedKickNord.GetComponent<Animator>().SetTrigger("kick");
                }
                if(triggerParameter == "kickEst" && (attachedKickEst != null))
                {
                    attachedKickEst.GetComponent<Animator>().SetTrigger("kick");
                }
                if(triggerParameter == "kickSud" && (attachedKickSud != null))
                {
                    attachedKickSud.GetComponent<Animator>().SetTrigger("kick");
                }
                if(triggerParameter == "kickWest" && (attachedKickWest != null))
                {
                    attachedKickWest.GetComponent<Animator>().SetTrigger("kick");
                }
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
        else
        {
            action.Done();
            PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.TypeNotUsed);
        }  
    }

    /// <summary>
    /// Each builder pairs a direction action id with the matching trigger, which RunAction routes
    /// to the kick object on that side.
    /// </summary>
    public static PERenderAction GetKickNordAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "EnemyPlantKickNord", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=kickNord" }, order);
    }

    public static PERenderAction GetKickEstAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "EnemyPlantKickEst", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=kickEst" }, order);
    }

    public static PERenderAction GetKickWestAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "EnemyPlantKickWest", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=kickWest" }, order);
    }

    public static PERenderAction GetKickSudAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "EnemyPlantKickSud", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=kickSud" }, order);
    }
}
