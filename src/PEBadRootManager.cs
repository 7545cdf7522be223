using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puzzle of the secret platforms (chapters 1 to 5) : every bad root of the platform must die.
/// When the last one is hit, the secret is resolved and the background changes.
/// </summary>
public class PEBadRootManager : MonoBehaviour
{
	private List<PEBadRoot> liveRoots = new List<PEBadRoot>();
	private List<PEBadRoot> deadRoots = new List<PEBadRoot>();
	private bool resolved;

	public void RegisterLiveRoot(PEBadRoot root)
	{
		liveRoots.RemoveAll(r => r == null);
		deadRoots.RemoveAll(r => r == null);
		if (!liveRoots.Contains(root) && !deadRoots.Contains(root))
		{
			liveRoots.Add(root);
			resolved = false;
		}
	}

	/// <summary>
	/// Called when the root's death is calculated.
	/// </summary>
	public void RegisterDead(PEBadRoot root)
	{
		liveRoots.Remove(root);
		if (!deadRoots.Contains(root))
		{
			deadRoots.Add(root);
		}
	}

	/// <summary>
	/// Called when a root's death is shown : after the last one, the secret is resolved.
	/// </summary>
	public void LaunchHitEvents()
	{
		if (resolved || liveRoots.Count > 0 || deadRoots.Count == 0)
		{
			return;
		}
		resolved = true;
		PEGameController gameController = PEGameController.GetInstance();
		if (gameController.IsSecretModeOn())
		{
			gameController.CurrentSecretResolved();
		}
		GameObject bg = GameObject.Find(PEValuesMapping.GO_BG_SECRET_MANAGER);
		if (bg != null && bg.GetComponent<PESecretBackgroundManager>() != null)
		{
			bg.GetComponent<PESecretBackgroundManager>().InitBGTransition();
		}
	}
}
