/*
 * Marks a level as holding Cerberus and decides, from a turn counter, whether this turn is an
 * attack and which head fires. Initialize turns attacks on and registers it with the current level
 * controller, and Deactivate turns them off and plays "sleep". RunAction plays animation triggers
 * on its animator and hands waits to the base element.
 */
using System;
using UnityEngine;

/// <summary>
/// Cerberus : every attackEvery turns one of its heads (in the order of the sequence : F fire, S stone, P puppet)
/// fires the lines of its PECerberTrace. The Level Controller calculates the attack (CalculateCerber).
/// </summary>
public class PECerberManager : PEGameElement
{

	public String sequence = "FSP";

	public int attackEvery = 2;

	public Animator cerberAnimator;

	private bool active;

	public override void Initialize()
	{
		active = true;
		PEGameController.GetInstance().GetCurrentLevelController().SetCerberPresent(this);
	}

	public override void RunAction(PERenderAction action)
	{
		if (action.GetActionType() == PERenderAction.actionType.Animation)
		{
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null && cerberAnimator != null)
			{
				cerberAnimator.SetTrigger(trigger);
			}
			action.Done();
		}
		else if (action.GetActionType() == PERenderAction.actionType.WaitFor)
		{
			RunWaitingAction(action);
		}
		else if (action.GetActionType() == PERenderAction.actionType.WaitTime)
		{
			RunWaitTimeAction(action);
		}
		else
		{
			action.Done();
			PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public Boolean IsAttackTurn(int cycle)
	{
		// With attackEvery 2, cycles 2, 4, 6 and 8 are attack turns, and cycle 0 also passes this
		// test.
		return active && attackEvery > 0 && sequence.Length > 0 && cycle % attackEvery == 0;
	}

	public PECerberTrace.AnimatorType GetAttackingHead(int cycle)
	{
		// With "FSP" and attackEvery 2, cycle 2 gives index 0 (fire), 4 gives stone, 6 gives
		// puppet and 8 wraps to fire. Any letter other than S or P counts as fire.
		char head = sequence[(cycle / attackEvery - 1) % sequence.Length];
		if (head == 'S')
		{
			return PECerberTrace.AnimatorType.stone;
		}
		else if (head == 'P')
		{
			return PECerberTrace.AnimatorType.puppet;
		}
		return PECerberTrace.AnimatorType.fire;
	}

	public void Deactivate()
	{
		active = false;
		if (cerberAnimator != null)
		{
			cerberAnimator.SetTrigger("sleep");
		}
	}

	public static PERenderAction GetAnimationAttack(PECerberTrace.AnimatorType head, int order)
	{
		// The trigger parameter is "attack_" followed by the head's enum name.
		return new PERenderAction(PERenderAction.actionType.Animation, "cerberAttackAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=attack_" + head.ToString() }, order);
	}
}
