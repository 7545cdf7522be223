using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

/// <summary>
/// Grid data of every tile or object of a platform : its floor, its rules, its simulated place for the turn being calculated
/// and its marking for destruction. The render actions are done by its PEGameElement.
/// </summary>
public class PEElementInfo : MonoBehaviour
{
	public PEGameElement elementScript;
	public int floor;

	public bool isAnObstacle;
	public bool isStatic;
	public bool canWalkOn;
	public bool isDeadlyToWalkOn;
	public bool proximityActivation;
	public bool cosmeticOnly;

	private int simulatedFloor;
	private Vector3 simulatedLocation;
	/// <summary>
	/// This flag lets (0,0,0) be a real simulated location. Nothing shown clears it once set.
	/// </summary>
	private bool simulatedLocationSet;
	private Vector3 currentMove = Vector3.zero;

	private bool markedForDestruction;
	private bool destructionDelayed;

	public int Floor
	{
		get { return floor; }
		set { floor = value; }
	}

	void Awake()
	{
		// The simulated floor starts at the inspector floor. CleanCurrentMap sets it back to Floor
		// after every cleanup.
		simulatedFloor = floor;
	}

	public PEGameElement GetElementActions()
	{
		if (elementScript != null)
		{
			return elementScript;
		}
		// The fallback is a PEGameElement on the same object. It is null when there is none.
		return GetComponent<PEGameElement>();
	}

	public int GetSimulatedFloor()
	{
		return simulatedFloor;
	}

	public void SetSimulatedFloor(int simulatedFloor)
	{
		this.simulatedFloor = simulatedFloor;
	}

	// Until a simulated location is set, the element is simulated where it is
	public Vector3 GetSimulatedLocation()
	{
		if (!simulatedLocationSet)
		{
			IsoTransform iso = GetComponent<IsoTransform>();
			if (iso != null)
			{
				// With no simulated location set and no IsoTransform, Vector3.zero is returned.
				return iso.Position;
			}
		}
		return simulatedLocation;
	}

	public void SetSimulatedLocation(Vector3 location)
	{
		simulatedLocation = location;
		simulatedLocationSet = true;
	}

	public Vector3 GetCurrentMove()
	{
		return currentMove;
	}

	public void SetCurrentMove(Vector3 move)
	{
		currentMove = move;
	}

	public bool IsAnObstacle()
	{
		return isAnObstacle;
	}

	public bool IsStatic()
	{
		return isStatic;
	}

	public bool CanWalkOn()
	{
		return canWalkOn;
	}

	public bool IsDeadlyToWalkOn()
	{
		return isDeadlyToWalkOn;
	}

	public bool isCosmeticOnly()
	{
		return cosmeticOnly;
	}

	/// <summary>
	/// Marks the element : it is destroyed at the next map cleanup, or one cleanup later when delayOneCleanup is set.
	/// </summary>
	public void MarkForDestruction(bool delayOneCleanup)
	{
		markedForDestruction = true;
		// CleanCurrentMap turns a delayed mark into a plain one. So a delayed element survives one
		// cleanup and is destroyed at the cleanup after.
		destructionDelayed = delayOneCleanup;
	}

	public bool IsMarkedForDestruction()
	{
		return markedForDestruction;
	}

	public bool IsToBeDestroyedOnNextCleanup()
	{
		// True means the element survives the next cleanup.
		return destructionDelayed;
	}
}
