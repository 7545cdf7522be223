using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puzzle of Demeter's secret platforms (and of Cerberus' platform) : Demeter must plant a seed on every root of the platform.
/// When the last root is born, the secret is resolved and the background changes.
/// </summary>
public class PEBadRootDemeterManager : MonoBehaviour
{
	private List<PEGroundRootDemeterSecretTile> roots = new List<PEGroundRootDemeterSecretTile>();
	private List<PEGroundRootDemeterSecretTile> bornRoots = new List<PEGroundRootDemeterSecretTile>();
	private bool resolved;

	public void RegisterRoot(PEGroundRootDemeterSecretTile root)
	{
		roots.RemoveAll(r => r == null);
		bornRoots.RemoveAll(r => r == null);
		if (!roots.Contains(root))
		{
			roots.Add(root);
			resolved = false;
		}
	}

	public void RegisterBorn(PEGroundRootDemeterSecretTile root)
	{
		if (!bornRoots.Contains(root))
		{
			bornRoots.Add(root);
		}
	}

	/// <summary>
	/// Called when a root is born : after the last one, the secret is resolved.
	/// </summary>
	public void LaunchCreateEvents()
	{
		if (resolved || roots.Count == 0 || roots.Exists(r => !bornRoots.Contains(r)))
		{
			return;
		}
		resolved = true;
		PEGameController.GetInstance().CurrentSecretResolved();
		GameObject bg = GameObject.Find(PEValuesMapping.GO_BG_SECRET_MANAGER);
		if (bg != null && bg.GetComponent<PESecretDemeterBackgroundManager>() != null)
		{
			bg.GetComponent<PESecretDemeterBackgroundManager>().InitBGTransition();
		}
	}
}
