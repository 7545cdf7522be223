/*
 * Supplies a level's lists of platform names, camera offsets, camera sizes and integer offsets.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IPELevelData
{
	List<string> GetPlatformList();
	List<Vector3> GetCameraOffsets();
	List<float> GetCameraSize();
	List<int> GetOffsets();
}
