/*
 * Drives a bad root's visuals and reports its life cycle to a shared PEBadRootManager. Initialize
 * finds the impact, flame and effect animators among the children by name and then registers the
 * root as live, so rootsManager must be set before it runs. RegisterDead and LaunchHitEvents
 * forward to that same manager. RunAction maps each trigger to the animator that plays it: impact
 * and the two flame triggers go to their child animators, and any other trigger goes to
 * rootAnimator.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEBadRoot : PEGameElement {

	public PEBadRootManager rootsManager;

	public Animator rootAnimator;

	private Animator flames;

	private Animator badRootFX;

	private Animator impact;

	public override void Initialize() {
		if (this.gameObject.GetComponentsInChildren<Animator>() is var animators && animators != null)
			foreach(var anim in animators) {
				if (anim.gameObject.name == "impact") {
					impact = anim;
				}
				else if (anim.gameObject.name == "Element_Flams") {
					flames = anim;
				}
				else if (anim.gameObject.name == "BadRoot_FX_4") {
					badRootFX = anim;
				}
			}
		// Registration comes after the animator scan, so the manager receives a root whose
		// animator references are already filled in.
		rootsManager.RegisterLiveRoot(this);
	}

	public void RegisterDead() {
		rootsManager.RegisterDead(this);
	}

	public void LaunchHitEvents() {
		// Needs badRootFX to have been found in Initialize; the die trigger is set before the
		// manager is told about the hit.
		badRootFX.SetTrigger(PEValuesMapping.ANIMATOR_PROP_DIE);
		rootsManager.LaunchHitEvents();
	}

	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null) {
				// A trigger that is neither impact nor a flame trigger falls through to
				// rootAnimator, for example die from GetDieAnimationAction.
				if (trigger == "impact") {
					if (impact != null) {
						impact.SetTrigger(trigger);
					}
				}
				else if (trigger == "startFlames") {
					flames.SetTrigger(trigger);
					// Needs a PEElementAudio on the flames object to play the fire sound.
					flames.GetComponent<PEElementAudio>().PlayClip();
					action.Done();
				}
				else if (trigger == "endFlames") {
					flames.SetTrigger(trigger);
					action.Done();
				}
				else if (rootAnimator != null) {
					rootAnimator.SetTrigger(trigger);
				}
				// Reached for every non-null trigger, so the action always ends marked done.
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

	public static PERenderAction GetDieAnimationAction(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "rootDieAnimateIn",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=die" }, order);
	}

	public static PERenderAction GetAnimationActionImpact(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "hitDamage",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=impact" }, order);
	}

	public static PERenderAction GetStartFireAnimation(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "groundStartFireAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=startFlames" }, order);
	}
	//#fire
	public static PERenderAction GetEndFireAnimation(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "groundEndFireAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=endFlames" }, order);
	}
}
