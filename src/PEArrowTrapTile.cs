/*
 * Holds an arrow trap's firing direction and frequency and plays its fire animation when a render
 * action asks for it. The direction is fixed once in Initialize: east if the second SpriteRenderer
 * found is flipped on x, otherwise south.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEArrowTrapTile : PEGameElement {

	private Vector3 fireDirection;

	public int frequency = 1;

	public override void Initialize() {
		// Index 1 requires at least two SpriteRenderers on this object and its children; with
		// fewer, the indexing throws.
		if (GetComponentsInChildren<SpriteRenderer>()[1].flipX) {
			fireDirection = PEDirections.Est;
		} else {
			fireDirection = PEDirections.Sud;
		}

	}
	public Vector3 GetFireDirection() {
		return fireDirection;
	}

	public int GetFrequency() {
		return frequency;
	}

	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null) {
				// The trigger goes to the first Animator found on this object or its children.
				GetComponentInChildren<Animator>().SetTrigger(trigger);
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

	/// <summary>
	/// Builds the action that RunAction turns into the shot trigger.
	/// </summary>
	public static PERenderAction GetAnimationActionFire(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "arrowFire",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=shot" }, order);
	}

}
