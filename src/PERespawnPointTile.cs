using UnityEngine;

/// <summary>
/// This tile is used when the player fall in a hole and has to respawn elsewhere in the level. It is a child of 'spawner tile', 
/// and used to have a clean "respawn" point where the player goes. <para/>
/// In the game itself, this is a tile with a ladder, a halo, and no matter how much in the game the player respawn, <para/>
/// he always spawn in one of those tile. This class is in fact responsible of the halo, and the character position spawn according to the level.
/// </summary>
public class PERespawnPointTile : PESpawnerTile
{
	public Animator upperElement;
	protected bool isEnabled;

	private Animator checkPoint;


	public override void Initialize()
	{
		// The character resource depends on the level's usingDemeter flag.
		SetSpawningFrequency (-1);
		if(PEGameController.GetInstance().GetCurrentLevelController().usingDemeter){
			SetSpawn(PEValuesMapping.RES_PLAYABLE_CHARACTER_DEMETER);
		}else{
			SetSpawn(PEValuesMapping.RES_PLAYABLE_CHARACTER);
		}
		SetSpawnDirection (PEDirections.None);
		// Each Initialize registers this tile with the level controller as a respawn point.
		PEGameController.GetInstance ().GetCurrentLevelController ().AddRespawnPoint (gameObject.GetComponent<PEElementInfo>());
		// Only the start tile begins enabled. Others need SetEnable.
		if (gameObject.tag == PEValuesMapping.TAG_START_TILE)
		{
			isEnabled = true;
		}

		// checkPoint comes from a descendant named "StartPoint" and stays null if there is none.
		foreach(Animator anim in gameObject.GetComponentsInChildren<Animator>()) {
			if (anim.gameObject.name == "StartPoint")
			{
				checkPoint = anim;
			}
		}
		if (upperElement == null) {
			PEDebugUtils.LogError (GetType (), "No upper element connected on this respawn tile");
		}
	}

	public override void RunAction(PERenderAction action)
	{
		if (action.GetActionType () == PERenderAction.actionType.Animation) {
			
			string trigger = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());

			if (trigger != null) {
				// "enable_spawn" only sends "enable" to the upper element and leaves checkPoint
				// untouched. Every other trigger goes to both.
				if (trigger == "enable_spawn") {
					if (upperElement != null) {
						upperElement.SetTrigger ("enable");
					}
				} else {
					checkPoint.SetTrigger (trigger);
					if (upperElement != null) {
						upperElement.SetTrigger (trigger);
					}
				}

				action.Done ();
			} else {
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
		} else if(action.GetActionType()== PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		} else if(action.GetActionType()== PERenderAction.actionType.WaitTime) {
			RunWaitTimeAction (action);
		} else {
			action.Done ();
			PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public bool IsEnabled()
	{
		return isEnabled;
	}

	public void SetEnable(bool enabled)
	{
		this.isEnabled = enabled;
	}

	public static PERenderAction GetEnableAnimationAction (int order = 0)
	{
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"enableAnimation", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=enable",
			},
			order
		);
	}

	public static PERenderAction GetDisableAnimationAction (int order = 0)
	{
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"disableAnimation", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=disable",
			},
			order
		);
	}

	/// <summary>
	/// Shares its action id with GetEnableAnimationAction but sends "enable_spawn".
	/// </summary>
	public static PERenderAction GetSpawnAnimationAction (int order)
	{
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"enableAnimation", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=enable_spawn",
			},
			order
		);
	}
}
