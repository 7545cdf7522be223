/*
 * Sets up a spawner tile that emits boulders at the configured frequency and forwards animation
 * triggers to an attached smoke object. Initialize must run first: it requires the smoke object
 * and gives it the tile's floor as its sorting order. It also picks the boulder direction from the
 * hole sprite, east when flipped on X and south otherwise.
 */
using UnityEngine;

public class PELaunchBolderTile : PESpawnerTile
{
	public int frequency = 1;
	public int bolderDistanceMultiplicator = 1;
	public SpriteRenderer hole;
	public GameObject attachedSmoke;

	private Vector3 bolderMovingDirection;

	public override void Initialize()
	{
		// RunAction uses attachedSmoke without a null check, so a missing reference is reported
		// here instead.
		if (attachedSmoke == null)
		{
			throw new PEException("Attached smoke for : " + gameObject.name + " is not set !");
		}

		attachedSmoke.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<PEElementInfo>().Floor;

		SetSpawningFrequency(frequency);

		// Set the element
		SetSpawn(PEValuesMapping.RES_BOULDER);

		// Set the spawning direction
		if (hole.flipX)
		{
			// The direction is stored as well as passed to the spawner, so
			// GetBolderMovingDirection returns the same direction the spawn uses.
			this.bolderMovingDirection = PEDirections.Est;
			SetSpawnDirection(PEDirections.Est);
		}
		else
		{
			this.bolderMovingDirection = PEDirections.Sud;
			SetSpawnDirection(PEDirections.Sud);
		}
	}

	public int GetBolderDistanceMultiplicator()
	{
		return this.bolderDistanceMultiplicator;
	}

	public Vector3 GetBolderMovingDirection()
	{
		return this.bolderMovingDirection;
	}

	public override void RunAction(PERenderAction action)
	{
		// Animation
		if (action.GetActionType() == PERenderAction.actionType.Animation)
		{
			string anim_name = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (anim_name != null)
			{
				// Run the animation
				attachedSmoke.GetComponentInChildren<Animator>().SetTrigger(anim_name);

				// The action is completed in both branches; only a missing trigger is also logged
				// as dismissed.
				action.Done();
			}
			else
			{
				action.Done();
				PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
			}
			return;
		}

		// Other
		action.Done();
		PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
	}


	/// <summary>
	/// The trigger parameter is "fire", which RunAction hands to the smoke Animator.
	/// </summary>
	public static PERenderAction GetAnimationSmokeFire(int order)
	{
		return new PERenderAction(
			PERenderAction.actionType.Animation,
			"smokeFireAnimation",
			new string[] {PEValuesMapping.PARAMETER_TRIGGER + "=fire"},
			order);
	}
}
