/*
 * Spawner tile that produces wooden boxes in the up direction and keeps a reference to the box it
 * last spawned. Initialize configures the spawn through the PESpawnerTile setters. RunAction
 * handles wait-for actions and the setCurrentSpawnActive engine action, which reactivates the
 * stored box, and IsCurrentBoxAlive lets other code check that box.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEBoxGenerator : PESpawnerTile {

	private GameObject currentBox;

	public override void Initialize() {
		SetSpawn(PEValuesMapping.RES_WOOD_BOX);
		SetSpawnDirection(PEDirections.Up);
		SetSpawningFrequency(-1);

	}

	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.WaitFor) {
			RunWaitingAction(action);
			return;
		}
		if (action.GetActionType() == PERenderAction.actionType.Engine) {
			if (action.GetActionId() == "setCurrentSpawnActive") {
				// SetCurrentBox must have been called first; otherwise currentBox is null here.
				currentBox.SetActive(true);
				action.Done();
				return;
			}
		}
		action.Done();
		PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
	}

	public void SetCurrentBox(GameObject box) {
		currentBox = box;
	}

	public Boolean IsCurrentBoxAlive() {
		// A box already marked for destruction counts as gone, the same as a missing one.
		if (currentBox == null || currentBox.GetComponent<PEElementInfo>().IsMarkedForDestruction()) {
			return false;
		}
		return true;
	}

	public static PERenderAction GetArrowLinesAnimation(Vector3 fireDirection, int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "arrowLineAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=shot", "direction=" + fireDirection.ToString() }, order);
	}

	public static PERenderAction GetSetCurrentSpawnActive(int order) {
		return new PERenderAction(PERenderAction.actionType.Engine, "setCurrentSpawnActive", new string[] { }, order);
	}
}
