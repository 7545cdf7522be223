/*
 * A river tile that reports one flow direction from four inspector flags, and switches whether
 * walking on it is deadly through Activation actions built by GetDeadlyOnOffAction.
 */
using UnityEngine;

public class PERiverTile : PEGameElement
{
	public bool goNord = false;
	public bool goEst = false;
	public bool goSud = false;
	public bool goWest = false;

	public override void Initialize()
	{
		
	}

	/// <summary>
	/// Get the direction of the flow if there is one. There is always supposed to be only one
	/// </summary>
	/// <returns>The flow direction.</returns>
	public Vector3 GetFlowDirection() {
		// The flags are checked in the order north, east, south, west and the first true one wins:
		// goEst and goSud both set gives Est. With no flag set the result is None.
		if (goNord)
		{
			return PEDirections.Nord;
		} else if (goEst)
		{
			return PEDirections.Est;
		}
		else if (goSud)
		{
			return PEDirections.Sud;
		}
		else if (goWest)
		{
			return PEDirections.West;
		}

		return PEDirections.None;
	}

	public override void RunAction (PERenderAction action)
	{
		if (action.GetActionType () == PERenderAction.actionType.Activation) {
			string param = PERenderAction.GetParameterValue ("deadly", action.GetActionParameters ());

			// Any value other than PARAMETER_TRUE, including a missing parameter, makes the tile
			// safe.
			if (param == PEValuesMapping.PARAMETER_TRUE) {
				gameObject.GetComponent<PEElementInfo> ().isDeadlyToWalkOn = true;
			} else {
				gameObject.GetComponent<PEElementInfo> ().isDeadlyToWalkOn = false;
			}
		} else if(action.GetActionType()== PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		} else {
			action.Done ();
			PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	public static PERenderAction GetDeadlyOnOffAction(bool deadly, int order) {
		// The literal "false" is never equal to PARAMETER_TRUE, so RunAction treats it as safe.
		string param = "false";
		if (deadly) {
			param = PEValuesMapping.PARAMETER_TRUE;
		}
		return new PERenderAction(PERenderAction.actionType.Activation, "riverDeadlyOnOff", new string[]{"deadly=" + param}, order);
	}

}
