/*
 * Animates a bridge that can be open or closed and, for a bridge over lava, spawns a
 * smoke-and-fire tile next to it. The editor-set open flag decides in Initialize whether the
 * bridge animator starts closed. Start creates the lava effect once. RunAction forwards the
 * smokeFireLavaAnimation trigger to that tile and every other trigger to bridgeElement.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEBridgeTile : PEGameElement {

	public Boolean open = true;

	public Boolean underWater;

	public Boolean underLava;

	public Boolean underVoid = true;

	public Animator bridgeElement;

	private PEElementInfo smokeAndFireTile;

	public GameObject smokeAndFirePrefab;

	public override void Initialize() {
		if (!open) {
			bridgeElement.SetTrigger("close");
		}
	}

	// Use this for initialization
	void Start() {
		// Runs only for lava bridges that are not cosmetic-only, and only once, because
		// smokeAndFireTile is set at the end.
		if (underLava && smokeAndFireTile == null && !GetComponent<PEElementInfo>().isCosmeticOnly()) {
			GameObject smokeAndFireGO = Instantiate(smokeAndFirePrefab);
			// Instantiate places the copy in the active scene, so it is moved into the bridge's
			// own scene.
			SceneManager.MoveGameObjectToScene(smokeAndFireGO, gameObject.scene);
			Transform[] transforms = smokeAndFireGO.GetComponentsInChildren<Transform>();
			foreach (Transform tr in transforms) {
				// Every transform in the spawned hierarchy takes the bridge's layer.
				tr.gameObject.layer = gameObject.layer;
			}
			// Places the effect one snap distance above the bridge on the y axis of the isometric
			// position.
			smokeAndFireGO.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>().Position = GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>().Position + new Vector3(0, PEGameController.GetInstance().GetSnapDistances().y, 0);
			smokeAndFireTile = smokeAndFireGO.GetComponent<PEElementInfo>();
		}
	}


	public Boolean IsOpen() {
		return open;
	}

	public void CloseNow() {
		// Unlike the trigger actions, this uses the Animator on this object itself, not
		// bridgeElement.
		gameObject.GetComponent<Animator>().SetTrigger("close");
	}

	public static PERenderAction GetOpenAnimationAction(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "bridgeOpenAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=open" }, order);
	}

	public static PERenderAction GetCloseAnimationAction(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "bridgeCloseAnimation",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=close" }, order);
	}

	public override void RunAction(PERenderAction action) {
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			if (trigger != null) {
				if (trigger == "smokeFireLavaAnimation") {
					// With no spawned effect, the trigger is only marked done; otherwise the
					// tile's action component is cast to PEFireSmokeLavaTile and its animations
					// are started.
					if (smokeAndFireTile != null) {
						((PEFireSmokeLavaTile)smokeAndFireTile.GetElementActions()).TriggerSmokeAndFireAnimations();
					}
					action.Done();
					return;
				}

				bridgeElement.SetTrigger(trigger);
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
}
