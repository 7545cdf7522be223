/*
 * Switches an artefact tile's animation on and off through render actions. The two static builders
 * create Animation actions whose trigger is enable or disable. RunAction sets that trigger on the
 * Animator of this same object, hands wait-for actions to the base helper, and marks any other
 * type done and logs it as dismissed.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEArtefactTile : PEGameElement {

	public override void Initialize() {

	}

	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null) {
				// Needs an Animator on this object itself; an Animator on a child is not used.
				gameObject.GetComponent<Animator>().SetTrigger(trigger);
				action.Done();
				return;
			} else {
				action.Done();
				PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
				return;
			}
		} else if (action.GetActionType() == PERenderAction.actionType.WaitFor) {
			RunWaitingAction(action);
			return;
		} else {
			action.Done();
			PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public static PERenderAction GetActivateAnimationAction(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "artefactActivateAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=enable" }, order);
	}

	public static PERenderAction GetDeactivateAnimationAction(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "artefactDeactivateAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=disable" }, order);
	}
}
