/*
 * Renders a wooden box's state: pushes, three levels of break damage, fire, water and falling.
 * Initialize collects the impact and flame animators and the three BoxBreak children, hides those
 * damage overlays and moves every direct child to the Current layer. RunAction reads each render
 * action: a move may play a push sound, an impact shows the overlay chosen by its damage index,
 * and flame triggers drive the fire and mark the box burned. All other triggers go to boxAnimator.
 * The water, river and burned flags and an attached generator reference are kept for other code to
 * query.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEBoxElement : PEGameElement {

	/// <summary>
	/// -1 means no damage is shown yet; an impact sets it to the index of the overlay it revealed.
	/// </summary>
	private int currentDamage = -1;

	/// <summary>
	/// Size of the damages array; valid damage indices run from 0 to maxDamage - 1.
	/// </summary>
	private int maxDamage = 3;

	private GameObject[] damages;

	private Animator impact;

	private Animator flames;

	public Animator boxAnimator;

	public SpriteRenderer boxSprite;

	private Boolean inWater;

	private Boolean inRiver;

	private Boolean burned;

	private PEElementInfo attachedGenerator;

	public override void Initialize() {
		damages = new GameObject[maxDamage];
		if (this.gameObject.GetComponentsInChildren<Animator>() is var animators && animators != null)
			foreach(var anim in animators) {
				if (anim.gameObject.name == "impact") {
					impact = anim;
				}
			}
		// Only direct children are visited; a BoxBreak object deeper in the hierarchy would not be
		// found.
		if (gameObject.transform is var boxTransform && boxTransform != null)
			foreach(Transform child in boxTransform) {
				if (child.gameObject.name == "BoxBreak_1") {
					damages[0] = child.gameObject;
					damages[0].SetActive(false);
				}
				else if (child.gameObject.name == "BoxBreak_2") {
					damages[1] = child.gameObject;
					damages[1].SetActive(false);
				}
				else if (child.gameObject.name == "BoxBreak_3") {
					damages[2] = child.gameObject;
					damages[2].SetActive(false);
				}
				// Every direct child, overlay or not, is moved to the Current layer.
				child.gameObject.layer = LayerMask.NameToLayer("Current");
			}

		if (this.gameObject.GetComponentsInChildren<Animator>() is var childAnimators && childAnimators != null)
			foreach(var anim in childAnimators) {
				if (anim.gameObject.name == "Element_Flams") {
					flames = anim;
				}
			}

	}

	public int GetCurrentDamage() {
		return currentDamage;
	}

	public int GetMaxDamage() {
		// Returns the highest valid damage index, 2 with the default maxDamage of 3, not the array
		// size.
		return maxDamage - 1;
	}

	public Boolean IsInWater() {
		return inWater;
	}
	public Boolean IsInRiver() {
		return inRiver;
	}

	public void SetInRiver() {
		inRiver = true;
		// Sorting order 1 draws the box above sprites at order 0; the fall trigger later sets it
		// back to 0.
		boxSprite.sortingOrder = 1;
	}

	public PEElementInfo GetAttachedGenerator() {
		return attachedGenerator;
	}

	public void SetAttachedGenerator(PEElementInfo generator) {
		attachedGenerator = generator;
	}
	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Move) {
			String moveVectorS = PERenderAction.GetParameterValue("moveVector", action.GetActionParameters());
			String durationS = PERenderAction.GetParameterValue("duration", action.GetActionParameters());
			if (moveVectorS != null && durationS != null) {
				Vector3 moveVector = PERenderAction.GetVectorFromString(moveVectorS);
				// The push sound plays only for a move with zero y while the box is in neither
				// water nor a river. The move itself runs in every case, even when the parameters
				// are missing.
				if (moveVector.y == 0 && !inRiver && !inWater) {
					GetComponentInChildren<PESupervisorAudio>().PlayClip(PEValuesMapping.PUSHWOOD_AUDIO);
				}
			}
			RunMoveAction(action);
			return;
		} else if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null) {
				if (trigger == "impact") {
					// Once the box is burning, impacts change nothing, but the action is still
					// marked done.
					if (!burned) {
						String damage = PERenderAction.GetParameterValue("damage", action.GetActionParameters());
						if (damage != null) {
							currentDamage = int.Parse(damage);
							// The damage value must parse to 0, 1 or 2 to index the overlay array,
							// and a non-number throws on parse. Example: damage=1 sets
							// currentDamage to 1 and shows BoxBreak_2.
							damages[int.Parse(damage)].SetActive(true);
							impact.SetTrigger(trigger);
							impact.GetComponent<PEElementAudioProxy>().PlayClip("BoxImpact");
						} else {
							PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.ParameterNull);
						}
					}
				}
				else if (trigger == "startFlames") {
					flames.SetTrigger(trigger);
					flames.GetComponent<PEElementAudio>().PlayClip();
					burned = true;
					action.Done();
				}
				else if (trigger == "endFlames") {
					flames.SetTrigger(trigger);
					action.Done();
				} else {
					// Breaking or sinking hides all three damage overlays before the box animator
					// plays the trigger.
					if (trigger == "break" || trigger == "inWater") {
						damages[0].SetActive(false);
						damages[1].SetActive(false);
						damages[2].SetActive(false);
					}
					if (trigger == "inWater") {
						inWater = true;
					}
					if (trigger == "fall") {
						boxSprite.sortingOrder = 0;
					}
					// Receives break, inWater, fall, fallSpike and burn from the builders below;
					// any other string is passed to the animator as well.
					boxAnimator.SetTrigger(trigger);
				}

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
			PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public static PERenderAction GetAnimationActionDestroy(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "boxDestroy",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=break" }, order);
	}

	public static PERenderAction GetAnimationActionInWater(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "boxInWater",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=inWater" }, order);
	}

	public static PERenderAction GetAnimationActionDestroyHole(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "destroyHole",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=fallSpike" }, order);
	}

	public static PERenderAction GetAnimationActionFall(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "boxFall",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=fall" }, order);
	}

	public static PERenderAction GetAnimationActionDamage(int damageType, int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "hitDamage",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=impact", "damage=" + damageType }, order);
	}
	//#fire
	public static PERenderAction GetStartFireAnimation(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "boxStartFireAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=startFlames" }, order);
	}
	//#fire
	public static PERenderAction GetEndFireAnimation(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "boxEndFireAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=endFlames" }, order);
	}
	//#fire
	public static PERenderAction GetBurnBoxAnimation(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "burnBoxAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=burn" }, order);
	}
}
