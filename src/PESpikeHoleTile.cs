/*
 * A spike trap tile driven by two kinds of render action. An Animation action fires "enable" or
 * "disable" on the Animator of this same object. An Activation action sets the tile's
 * isDeadlyToWalkOn flag. The two static builders create these actions with the parameter keys that
 * RunAction reads, so the trap's look and its lethality are set by separate actions.
 */
using UnityEngine;

public class PESpikeHoleTile : PEGameElement
{
	public override void Initialize()
	{
		
	}

	public override void RunAction (PERenderAction action)
	{
		if (action.GetActionType () == PERenderAction.actionType.Animation) {

			// Uses the literal key "trigger" rather than PARAMETER_TRIGGER; the builder below
			// writes the same literal.
			string trigger = PERenderAction.GetParameterValue ("trigger", action.GetActionParameters ());

			if (trigger != null) {
				gameObject.GetComponent<Animator> ().SetTrigger (trigger);
				action.Done ();
			} else {
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
		} else if (action.GetActionType () == PERenderAction.actionType.Activation) {
			string param = PERenderAction.GetParameterValue ("active", action.GetActionParameters ());

			if (param != null) {
				// The comparison is case-sensitive against bool.ToString output, so "True" makes
				// the tile deadly while "true" or "False" makes it safe.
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

	/// <summary>
	/// enable = true gives "trigger=enable"; false gives "trigger=disable".
	/// </summary>
	public static PERenderAction GetTrapTriggerAnimation(int order, bool enable) {
	
		string trigger; 
		if (enable) {
			trigger = "enable";
		}else{
			trigger = "disable";
		}
		return new PERenderAction (
			PERenderAction.actionType.Animation,
			"trapTriggerAnimation",
			new string[] { "trigger=" + trigger
			},
			order
		);
	}

	/// <summary>
	/// active = false becomes "active=False", which RunAction reads as safe.
	/// </summary>
	public static PERenderAction GetTrapTriggerActivation(bool active, int order = 0)
	{
		return new PERenderAction(
			PERenderAction.actionType.Activation,
			"trapTriggerActivation",
			new string[] { 
				"active=" + active.ToString ()
			},
			order
		);
	}


}
