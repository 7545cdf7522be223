using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hades trash puzzle (on the TrashManager object) : every trash of the current platform must be eaten by a hole.
/// A trash lost another way (crushed by a door...) makes the count wrong : the platform must be reset.
/// Trash and pylons are kept with the platform scene they belong to.
/// </summary>
public class PETrashManager : MonoBehaviour
{
	private Dictionary<PETrashElement, string> trashes = new Dictionary<PETrashElement, string>();
	private List<PEHadesPylon> pylons = new List<PEHadesPylon>();
	private int removedTrash;
	private string removedScene;

	public void RegisterTrash(PETrashElement trash)
	{
		trashes[trash] = trash.gameObject.scene.name;
	}

	public void RegisterPylon(PEHadesPylon pylon)
	{
		if (!pylons.Contains(pylon))
		{
			pylons.Add(pylon);
		}
	}

	/// <summary>
	/// The current platform is reset : its trash register again when it is reloaded.
	/// </summary>
	public void ResetTrash()
	{
		foreach (PETrashElement trash in GetPlatformTrash())
		{
			trashes.Remove(trash);
		}
		removedTrash = 0;
	}

	/// <summary>
	/// A trash is eaten. Returns true when it was the last one of the platform.
	/// </summary>
	public bool RemoveATrash()
	{
		List<PETrashElement> platformTrash = GetPlatformTrash();
		removedTrash++;
		return removedTrash >= platformTrash.Count;
	}

	/// <summary>
	/// True when every trash of the platform that left the game was eaten by a hole.
	/// </summary>
	public bool IsTrashCountRight()
	{
		int lost = 0;
		foreach (PETrashElement trash in GetPlatformTrash())
		{
			if (trash == null || trash.GetComponent<PEElementInfo>().IsMarkedForDestruction())
			{
				lost++;
			}
		}
		return lost == removedTrash;
	}

	public PEHadesPylon GetFirstPylon()
	{
		string scene = GetPlatformScene();
		pylons.RemoveAll(p => p == null);
		return pylons.Find(p => p.gameObject.scene.name == scene);
	}

	private List<PETrashElement> GetPlatformTrash()
	{
		string scene = GetPlatformScene();
		if (removedScene != scene)
		{
			removedScene = scene;
			removedTrash = 0;
			List<PETrashElement> gone = new List<PETrashElement>();
			foreach (KeyValuePair<PETrashElement, string> kp in trashes)
			{
				if (kp.Value != scene && kp.Key == null)
				{
					gone.Add(kp.Key);
				}
			}
			foreach (PETrashElement trash in gone)
			{
				trashes.Remove(trash);
			}
		}
		List<PETrashElement> platformTrash = new List<PETrashElement>();
		foreach (KeyValuePair<PETrashElement, string> kp in trashes)
		{
			if (kp.Value == scene)
			{
				platformTrash.Add(kp.Key);
			}
		}
		return platformTrash;
	}

	private string GetPlatformScene()
	{
		return PEGameController.GetInstance().GetCurrentLevelController().GetCurrentPlatform();
	}
}
