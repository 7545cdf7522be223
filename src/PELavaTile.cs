using UnityEngine;
using UnityEngine.SceneManagement;

public class PELavaTile : PEGameElement
{
	public PEElementInfo smokeAndFireTile;
    public GameObject smokeAndFirePrefab;

    // When we place a new instance via the level editor, a new smoke element is not being instantiated (its only instantiated
    // once we start playing the game, from the rule generator)... so here we take care of it

    private void Start()
    {
        if (this.smokeAndFireTile == null && !(GetComponent<PEElementInfo>().isCosmeticOnly()))
        {
            // Instantiate places the copy in the active scene, so it is moved into the lava's own
            // scene.
            GameObject smokeFireInstance = Instantiate(smokeAndFirePrefab);

            SceneManager.MoveGameObjectToScene(smokeFireInstance, this.gameObject.scene);


            // Set the layer to the parent one recursively
            foreach (Transform child in smokeFireInstance.GetComponentsInChildren<Transform>())
            {
                child.gameObject.layer = gameObject.layer;
            }

            // Set the smoke at the good place
            var lavaIsoTransform = GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>();
            var smokeIsoTransform = smokeFireInstance.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>();

            // One snap step above the lava on y, e.g. lava at (2, 0, 3) with a y snap of 0.5 gives
            // (2, 0.5, 3).
            smokeIsoTransform.Position = lavaIsoTransform.Position + new Vector3(0f, PEGameController.GetInstance().GetSnapDistances().y, 0f);
            this.smokeAndFireTile = smokeFireInstance.GetComponent<PEElementInfo>();
        }
    }


	public override void Initialize()
	{

	}

	public override void RunAction(PERenderAction action)
	{
		// Animation
		if (action.GetActionType() == PERenderAction.actionType.Animation)
		{
			string anim_name = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
			// Only the exact trigger built by GetAnimationSmokeFire is accepted; any other value
			// is dismissed.
			if (anim_name != null && anim_name == "smokeFireLavaAnimation")
			{
				// Without a smoke tile the action still completes, with nothing played.
				if (this.smokeAndFireTile != null)
				{
                    // Run the animations
                    ((PEFireSmokeLavaTile)smokeAndFireTile.GetElementActions()).TriggerSmokeAndFireAnimations();

                }


				action.Done();
			}
			else
			{
				action.Done();
				PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
			}
			return;
		}

		// Wait for
		if (action.GetActionType() == PERenderAction.actionType.WaitFor)
		{
			this.RunWaitingAction(action);
			return;
		}

		// Other
		action.Done();
		PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
	}




	public static PERenderAction GetAnimationSmokeFire(int order)
	{
		return new PERenderAction(
			PERenderAction.actionType.Animation,
			"smokeFireLavaAnimation",
			new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=smokeFireLavaAnimation" },
			order);
	}

}
