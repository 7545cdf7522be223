/*
 * A water tile that handles only WaitFor actions; every other action is marked done and logged as
 * not used by this type.
 */
using UnityEngine;

public class PEStillWaterTile : PEGameElement
{
	public override void Initialize()
	{
		
	}

	public override void RunAction (PERenderAction action)
	{
		if(action.GetActionType()== PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		} else {
			action.Done ();
			PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
		}
	}

}
