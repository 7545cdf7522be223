/*
 * A spike hole variant that sends animation triggers to the inspector-assigned trapAnimator
 * instead of the Animator on its own object. Activation and wait handling match PESpikeHoleTile.
 * Initialize and the action builders are inherited from that class.
 */
using UnityEngine;

/// <summary>
/// This tile is the spike hold tile for the palcement N3_Clothe. This one has 2 trap type in it. 3th and 4th trap in fact.
/// </summary>

public class PESpikeHoleDoubleBTile: PESpikeHoleTile {
	/// <summary>
	/// Must be assigned in the inspector, because every Animation action with a trigger is sent to
	/// it.
	/// </summary>
	public Animator trapAnimator; 

	public override void RunAction (PERenderAction action)
	{
		if (action.GetActionType () == PERenderAction.actionType.Animation) {

			// Reads the literal key "trigger", the same key GetTrapTriggerAnimation writes.
			string trigger = PERenderAction.GetParameterValue ("trigger", action.GetActionParameters ());

			if (trigger != null) {
				trapAnimator.SetTrigger (trigger);
				action.Done ();
			} else {
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
		} else if (action.GetActionType () == PERenderAction.actionType.Activation) {
			string param = PERenderAction.GetParameterValue ("active", action.GetActionParameters ());

			if (param != null) {
				// "True" is what bool.ToString produces in GetTrapTriggerActivation; any other
				// text makes the tile safe.
				if (param == "True") {
					gameObject.GetComponent<PEElementInfo> ().isDeadlyToWalkOn = true;
				} else {
					gameObject.GetComponent<PEElementInfo> ().isDeadlyToWalkOn = false;
				}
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
}
