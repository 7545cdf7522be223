/*
 * Shows one of several trace variants and plays the flame start and end triggers on it. Initialize
 * activates the child GameObject whose index matches currentType. It then takes the first Animator
 * found below this object as the one RunAction drives, and the static builders create the start
 * and end actions.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PECerberTrace : PEGameElement {

	/// <summary>
	/// The enum values double as indices into children, so children must list the fire, stone and
	/// puppet objects in that order.
	/// </summary>
	public enum AnimatorType { fire, stone, puppet };

	public AnimatorType currentType = AnimatorType.fire;

	public GameObject[] children;

	private Animator currentAnimator;

	public override void Initialize() {
		children[(int)currentType].SetActive(true);
		// The chosen child is activated first because GetComponentInChildren skips inactive
		// objects by default.
		currentAnimator = GetComponentInChildren<Animator>();
	}

	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null) {
				currentAnimator.SetTrigger(trigger);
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
		} else if (action.GetActionType() == PERenderAction.actionType.WaitTime) {
			RunWaitTimeAction(action);
			return;
		} else {
			action.Done();
			PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
		}
	}
	public static PERenderAction GetCerberLineAnimation(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "cerberMouthAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=startFlames" }, order);
	}

	public static PERenderAction GetCerberLineAnimationEnd(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "cerberMouthAnimationEnd",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=endFlames" }, order);
	}


}
