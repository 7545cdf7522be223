/*
 * A trash element derived from PEBoxElement. It plays trigger animations, plays a push sound on
 * horizontal moves, and runs three level-wide effects chosen by Activation action id: start the
 * end particles, stop the ambient particles, and desaturate the background. Initialize caches the
 * first child Animator and audio proxy, then registers with the PETrashManager on the object named
 * "TrashManager". The static builders create these Activation actions with empty parameter lists,
 * plus the fall, spikes and destroy animations.
 */
using UnityEngine;

/// <summary>
/// Trash element Trash element.
/// </summary>
public class PETrashElement : PEBoxElement 
{
	/// <summary>
	/// Can be null; RunAction then skips the trigger but still marks the action done.
	/// </summary>
	Animator animator;

	PEElementAudioProxy audioProxy;


	public override void Initialize()
	{
		animator = GetComponentInChildren <Animator> ();
		audioProxy = GetComponentInChildren<PEElementAudioProxy>();
		// Needs an object named "TrashManager" carrying a PETrashManager in the scene when
		// Initialize runs.
		GameObject.Find("TrashManager").GetComponent<PETrashManager>().RegisterTrash(this);
	}

	public override void RunAction (PERenderAction action)
	{
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			string trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());

			if (trigger != null) {
				if (animator != null) {
					animator.SetTrigger (trigger);
				}
				action.Done();
			} else
			{
                action.Done();
                PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.ParameterNull);
			}

		} else if(action.GetActionType() == PERenderAction.actionType.Activation) {
			// Activation actions are told apart by id, not by parameters; the ids match the
			// builders below.
			if (action.GetActionId () == "endLevelParticule") {
				// Each effect casts the current level controller to PELevelControllerHades; any
				// other controller type makes the cast throw.
				PELevelControllerHades levelController = (PELevelControllerHades) PEGameController.GetInstance ().GetCurrentLevelController ();
				levelController.StartEndParticle ();
				action.Done ();
			} else if (action.GetActionId () == "ambiantLevelParticule") {
				PELevelControllerHades levelController = (PELevelControllerHades) PEGameController.GetInstance ().GetCurrentLevelController ();
				levelController.StopAmbiantParticle ();
				action.Done ();
			} else if (action.GetActionId () == "desaturateBackground") {
				PELevelControllerHades levelController = (PELevelControllerHades)PEGameController.GetInstance().GetCurrentLevelController();
				// The desaturate script is optional; without it the action simply completes.
				if (levelController.desaturateScript != null) {
					levelController.desaturateScript.Desaturate ();
				}
				action.Done ();
			} else {
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
			}

		} else if(action.GetActionType()== PERenderAction.actionType.Move) {

			string moveVector = PERenderAction.GetParameterValue ("moveVector", action.GetActionParameters ());
			string duration = PERenderAction.GetParameterValue ("duration", action.GetActionParameters ());

			if (moveVector != null && duration != null) {
				Vector2 moveValue = PERenderAction.GetVectorFromString (moveVector);

				// Only horizontal moves (y == 0) play the move clip; the move itself runs either
				// way.
				if (moveValue.y == 0) {
					audioProxy.PlayClip ("move");
				}
			}

			RunMoveAction (action);
				
		} else if(action.GetActionType()== PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		} else if(action.GetActionType()== PERenderAction.actionType.WaitTime) {
			RunWaitTimeAction(action);
		} else if(action.GetActionType()== PERenderAction.actionType.Engine) {
			// Engine actions are handed to the base class handler.
			RunEngineAction (action);
		} else {
			action.Done();
			PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public static PERenderAction GetDesaturateBackground(int order) {
		return new PERenderAction (
			PERenderAction.actionType.Activation,
			"desaturateBackground",
			new string[] {
			},
			order
		);
	}

	public static PERenderAction GetStartEndLevelParticule(int order) {
		return new PERenderAction (
			PERenderAction.actionType.Activation,
			"endLevelParticule",
			new string[] {
			},
			order
		);
	}

	public static PERenderAction GetOffAmbiantLevelParticule(int order) {
		return new PERenderAction (
			PERenderAction.actionType.Activation,
			"ambiantLevelParticule",
			new string[] {
			},
			order
		);
	}

	public static PERenderAction GetAnimationFall (int order)
	{
		return new PERenderAction(
			PERenderAction.actionType.Animation, 
			"trashFall", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=fall",
			},
			order
		);
	}

	public static PERenderAction GetAnimationSpikes (int order)
	{
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"trashSpikes", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=spikes",
			},
			order
		);
	}

	/// <summary>
	/// Destruction uses the "ate" trigger.
	/// </summary>
	public static PERenderAction GetAnimationDestroy (int order)
	{
		return new PERenderAction(
			PERenderAction.actionType.Animation, 
			"trashDestroy", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=ate",
			},
			order
		);
	}
}
