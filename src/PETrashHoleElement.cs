/*
 * A hole element that eats trash through Animation actions. An action either fires the "eat"
 * trigger, or sets a named animator bool ("close" in the builders) and plays a sound when closing.
 * RunAction checks for a trigger first, then for the bool name and value pair, and dismisses the
 * action if neither is present. The static builders create close, open and eat actions in these
 * two forms.
 */
using UnityEngine;

public class PETrashHoleElement : PEGameElement
{
	public Animator hole;
	/// <summary>
	/// Taken from the first child proxy in Initialize and used when the hole closes.
	/// </summary>
	PEElementAudioProxy audioProxy;

	public override void Initialize()
	{
		audioProxy = gameObject.GetComponentInChildren<PEElementAudioProxy>();
	}

	public override void RunAction (PERenderAction action)
	{
		if(action.GetActionType()== PERenderAction.actionType.Animation) {

			string trigger = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());

			string booleanName = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_BOOLEAN_ID, action.GetActionParameters ());
			string booleanValue = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_BOOLEAN_VALUE, action.GetActionParameters ());

			// The trigger takes precedence: an action that also carries bool parameters only fires
			// the trigger.
			if (trigger != null) {
				if (trigger == "eat") {
					if (hole != null) {
						hole.SetTrigger (trigger);
					}
				} else {
					// Unknown triggers are logged as dismissed but still marked done below.
					PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
				}
				action.Done ();
			} else if (booleanName != null && booleanValue != null) {
				bool value;
				// Only PARAMETER_TRUE plays the close sound and sets the bool true; any other
				// value, such as "False" from GetAnimationHoleOpen, sets it false silently.
				if (booleanValue == PEValuesMapping.PARAMETER_TRUE) {
					audioProxy.PlayClip ("close");
					value = true;
				} else {
					value = false;
				}

				if (hole != null) {
					hole.SetBool (booleanName, value);
				}
				action.Done ();
			} else {
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
		} else if(action.GetActionType()== PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		} else if(action.GetActionType()== PERenderAction.actionType.WaitTime) {
			RunWaitTimeAction (action);
		} else {
			action.Done ();
			PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public static PERenderAction GetAnimationHoleClose (int order)
	{
		return new PERenderAction(
			PERenderAction.actionType.Animation, 
			"holeClose", 
			new string[] {PEValuesMapping.PARAMETER_BOOLEAN_ID + "=close",
				PEValuesMapping.PARAMETER_BOOLEAN_VALUE + "=" + PEValuesMapping.PARAMETER_TRUE
			},
			order
		);
	}

	/// <summary>
	/// Opening sets the same "close" bool to false.
	/// </summary>
	public static PERenderAction GetAnimationHoleOpen (int order)
	{
		return new PERenderAction(
			PERenderAction.actionType.Animation, 
			"holeOpen", 
			new string[] {PEValuesMapping.PARAMETER_BOOLEAN_ID + "=close",
				PEValuesMapping.PARAMETER_BOOLEAN_VALUE + "=False"
			},
			order
		);
	}

	public static PERenderAction GetAnimationHoleEat (int order)
	{
		return new PERenderAction(
			PERenderAction.actionType.Animation, 
			"holeClost", 
			new string[] {PEValuesMapping.PARAMETER_TRIGGER + "=eat"
			},
			order
		);
	}

}
