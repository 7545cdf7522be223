/*
 * Holds a boulder's move direction and step multiplier and plays its move, destroy and fall
 * visuals from render actions. Other code sets the direction and the multiplier, and
 * GetFinalMoveVector combines them into the displacement. RunAction runs move actions through the
 * base helper with a sound, and Animation actions set a trigger on this object's Animator.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEBoulderElement : PEGameElement {

	private int movingMultiplicator;
	private Vector3 movingDirection;

	public override void Initialize() {

	}

	public void SetMovingMultiplicator(int multiplicator) {
		movingMultiplicator = multiplicator;
	}
	public void SetBolderMovingDirection(Vector3 direction) {
		movingDirection = direction;
	}
	public Vector3 GetSimpleMoveDirection() {
		return movingDirection;
	}
	public int GetMovingMultiplicator() {
		return movingMultiplicator;
	}

	public Vector3 GetFinalMoveVector() {
		// Example: direction (1,0,0) with multiplier 3 gives (3,0,0); the default multiplier of 0
		// gives a zero vector.
		return movingDirection * movingMultiplicator;
	}

	public static PERenderAction GetAnimationActionDestroy(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "destroyBolder",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=destroy" }, order);
	}

	/// <summary>
	/// Uses the same destroy trigger as GetAnimationActionDestroy and adds the fall direction as a
	/// parameter that RunAction does not read; the order is always 0.
	/// </summary>
	public static PERenderAction GetFallingAnimationAction(Vector3 fallDirection) {
		return new PERenderAction(PERenderAction.actionType.Animation, "fallBolder",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=destroy", "direction=" + fallDirection.ToString() }, 0);
	}

	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Move) {
			RunMoveAction(action);
			// The clip starts right after the move is handed to the base helper and needs a
			// PEElementAudio on this object.
			GetComponent<PEElementAudio>().PlayClip();
			return;
		} else if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null) {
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
		} else if (action.GetActionType() == PERenderAction.actionType.WaitTime) {
			RunWaitTimeAction(action);
			return;
		} else {
			action.Done();
			PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
		}
	}
}
