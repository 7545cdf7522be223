/*
 * Defines the grid's move vectors: four cardinal unit steps on the x–z plane, vertical steps of
 * 0.81, and a zero vector for no move.
 */
using UnityEngine;

public static class PEDirections
{
	public static readonly Vector3 Nord = new Vector3(1f, 0f, 0f);
	public static readonly Vector3 Est = new Vector3(0f, 0f, -1f);
	public static readonly Vector3 Sud = new Vector3(-1f, 0f, 0f);
	public static readonly Vector3 West = new Vector3(0f, 0f, 1f);
	public static readonly Vector3 Up = new Vector3(0f, 0.81f, 0f);
	public static readonly Vector3 Down = new Vector3(0f, -0.81f, 0f);
	public static readonly Vector3 None = Vector3.zero;

	public static Vector3 GetOpposedDirection(Vector3 direction)
	{
		return -direction;
	}

	public static bool AreDirectionsOpposed(Vector3 a, Vector3 b)
	{
		// None is never opposed to anything, even to itself, although -None equals None.
		return a != None && a == -b;
	}
}
