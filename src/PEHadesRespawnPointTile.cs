/*
 * Respawn point for the Hades character. Initialize configures the inherited spawn settings,
 * registers this point's PEElementInfo with the current level controller, and enables it when it
 * is tagged as the start tile. RunAction completes Animation actions without playing anything,
 * passes WaitFor and WaitTime actions to the base handlers, and dismisses other types. The static
 * builders create the enable, disable and spawn Animation actions.
 */
using UnityEngine;


public class PEHadesRespawnPointTile : PERespawnPointTile
{
    public override void Initialize ()
    {
        SetSpawningFrequency (-1);

        // The Hades character is set as the spawn only when the current level controller uses
        // Hades. Otherwise an error is logged, and the point is still registered below.
        if(PEGameController.GetInstance().GetCurrentLevelController().usingHades)
        {
            SetSpawn(PEValuesMapping.RES_PLAYABLE_CHARACTER_HADES);
        }
        else
        {
            PEDebugUtils.LogError(GetType(), "Respawn point HADES find on  non Hades Level Controler");
        }

        SetSpawnDirection (PEDirections.None);
        PEGameController.GetInstance ().GetCurrentLevelController ().AddRespawnPoint (this.gameObject.GetComponent<PEElementInfo>());

        // Only a tile tagged as the start tile is enabled here; for any other tile, Initialize
        // leaves isEnabled untouched.
        if (gameObject.tag == PEValuesMapping.TAG_START_TILE)
        {
            isEnabled = true; 
        }
    }

    public override void RunAction (PERenderAction action) {
        if (action.GetActionType() == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
            // Triggers are accepted but nothing is animated; a non-null trigger simply completes
            // the action.
            if (triggerParameter != null)
            {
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
        return new PERenderAction(PERenderAction.actionType.Animation, "enableAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=enable" }, order);
    }

    public static PERenderAction GetDisableAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "disableAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=disable" }, order);
    }

    /// <summary>
    /// Reuses the "enableAnimation" id of the enable builder but carries the trigger
    /// "enable_spawn".
    /// </summary>
    public static PERenderAction GetSpawnAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "enableAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=enable_spawn" }, order);
    }
}
