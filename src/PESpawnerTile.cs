using UnityEngine;

/// <summary>
/// A tile that creates elements (character, boxes, boulders) from a prefab of the Resources.
/// The caller moves the instance to the platform scene and positions it.
/// </summary>
public abstract class PESpawnerTile : PEGameElement
{
	private string spawnResource;
	private Vector3 spawnDirection = Vector3.zero;
	private int spawnFrequency = -1;

	public void SetSpawn(string resourcePath)
	{
		spawnResource = resourcePath;
	}

	public void SetSpawnDirection(Vector3 direction)
	{
		spawnDirection = direction;
	}

	public void SetSpawningFrequency(int frequency)
	{
		spawnFrequency = frequency;
	}

	public int GetSpawnFrequency()
	{
		return spawnFrequency;
	}

	public Vector3 GetSpawnDirection()
	{
		return spawnDirection;
	}

	public GameObject GetSpawnInstance()
	{
		Object prefab = Resources.Load(spawnResource);
		if (prefab == null)
		{
			throw new PEException("Cannot find the spawn resource : " + spawnResource + " for " + gameObject.name);
		}
		return Instantiate(prefab) as GameObject;
	}
}
