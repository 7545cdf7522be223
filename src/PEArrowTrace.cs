/*
 * Plays the arrow-line shot animation on one of two child animators, chosen by the firing
 * direction carried in a render action. Initialize must run before RunAction, because it finds the
 * north-south and east-west animators among the children by object name. RunAction sends Animation
 * actions to one of those animators and hands wait actions to the base class helpers; the static
 * builder creates the matching action.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEArrowTrace : PEGameElement {

	private Animator fireNS;

	private Animator fireEW;

	public override void Initialize() {
		// Scans every Animator on this object and its children. Objects with other names are
		// ignored, and if no name matches, the field stays null and RunAction skips it.
		if (this.gameObject.GetComponentsInChildren<Animator>() is var animators && animators != null)
			foreach(var anim in animators) {
				if (anim.gameObject.name == "arrowLinesNS") {
					this.fireNS = anim;
				}
				else if (anim.gameObject.name == "arrowLinesEW") {
					this.fireEW = anim;
				}
			}
	}
	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			String direction = PERenderAction.GetParameterValue("direction", action.GetActionParameters());
			if (trigger != null && direction != null) {
				// The direction string is the Vector3.ToString form written by
				// GetArrowLinesAnimation, parsed back into a vector here.
				Vector3 fireDirection = PERenderAction.GetVectorFromString(direction);
				if (fireDirection == PEDirections.Nord || fireDirection == PEDirections.Sud) {
					if (fireNS != null) {
						fireNS.SetTrigger(trigger);
					}
				} else if (fireDirection == PEDirections.West || fireDirection == PEDirections.Est) {
					if (fireEW != null) {
						fireEW.SetTrigger(trigger);
					}
				}
				// The action is marked done even when the direction matches neither axis or the
				// animator is missing, so it never stays pending.
				action.Done();
				return;
			} else {
				action.Done();
				PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.ParameterNull);
				return;
			}
		} else if (action.GetActionType() == PERenderAction.actionType.WaitFor) {
			RunWaitingAction(action);
			return;
		} else if (action.GetActionType() == PERenderAction.actionType.WaitTime) {
			RunWaitTimeAction(action);
			return;
		} else {
			action.Done();
			PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public static PERenderAction GetArrowLinesAnimation(Vector3 fireDirection, int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "arrowLineAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=shot", "direction=" + fireDirection.ToString() }, order);
	}

}
