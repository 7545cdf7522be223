using UnityEngine;

/// <summary>
/// This class is used as a tile to teleport the player.
/// You need to "link" two teleporter type tile in the Unity inspector to have it work propely.
/// </summary>
public class PETeleporterTile : PEGameElement
{
	/// <summary>
	/// Set in the inspector to the paired tile. A missing link only logs a warning.
	/// </summary>
	public PEElementInfo linkedTeleporter;

	public override void Initialize()
	{	
		if (linkedTeleporter == null) {
			PEDebugUtils.LogWarning (GetType (), name + " is teleporter type and have no linked counterparty");
		}
	}

	/// <summary>
	/// Returns null when no counterpart was linked.
	/// </summary>
	public PEElementInfo GetLinkedTeleporter()
	{
		return linkedTeleporter;
	}

	public override void RunAction (PERenderAction action)
	{
		if (action.GetActionType () == PERenderAction.actionType.Animation) {

			string trigger = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());

			if (trigger != null) {
				// Uses the Animator on this object itself.
				gameObject.GetComponent<Animator> ().SetTrigger (trigger);
				action.Done ();
			} else {
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
		} else if(action.GetActionType()== PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		} else {
			action.Done ();
			PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public static PERenderAction GetTeleporterAnimationAction (int order)
	{
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"teleporterAnimate", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=activate",
			},
			order
		);
	}

}
