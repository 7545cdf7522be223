/*
 * Eases an IsoTransform from startPos by moveVector minus shavedDistance over duration seconds
 * from startTime; once time is up, or duration is not positive, it snaps there and returns true.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public static class PETilesToolbox
{
	public static bool MoveTo(GameObject go, Vector3 moveVector, float duration, float startTime, Vector3 startPos, Vector3 shavedDistance)
	{
		IsoTransform iso = go.GetComponent<IsoTransform>();
		float t = duration > 0f ? (Time.time - startTime) / duration : 1f;
		if (t >= 1f)
		{
			iso.Position = startPos + (moveVector - shavedDistance);
			return true;
		}
		iso.Position = startPos + (moveVector - shavedDistance) * Mathf.SmoothStep(0f, 1f, t);
		return false;
	}
}
