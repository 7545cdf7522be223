/*
 * One direction of the wind, flagged by one of four booleans that PECharonManager reads. RunAction
 * sets the animator trigger for each recognised name and plays a supervisor sound for stat1, stat2
 * and in; unrecognised triggers are still marked done.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PECharonWind : PEGameElement {
	public Boolean nord;

	public Boolean est;

	public Boolean sud;

	public Boolean west;

	public PESupervisorAudio supervisorAudio;

	public Animator animator;
	public override void Initialize() {

	}

	/// <summary>
	/// Only Animation actions are handled; any other type returns without marking the action done.
	/// </summary>
	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null) {
				if (trigger == "stat1") {
					animator.SetTrigger(trigger);
					supervisorAudio.PlayClip("WheelOut");
				} else if (trigger == "stat2") {
                    animator.SetTrigger(trigger);
					supervisorAudio.PlayClip("ArmsUp");
				} else if (trigger == "in") {
					animator.SetTrigger(trigger);
					supervisorAudio.PlayClip("Teleport");
				} else if (trigger == "out") {
					animator.SetTrigger(trigger);
				} else if (trigger == "attack") {
					animator.SetTrigger(trigger);
				}
				action.Done();
				return;
			} else {
				action.Done();
				PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
				return;
			}
		}
	}
}
