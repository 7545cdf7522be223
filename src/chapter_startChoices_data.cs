/*
 * Provides a single platform, with one camera offset, one size and one zero integer offset, as
 * IPELevelData literals. Each call returns a new one-item list.
 */
using System.Collections.Generic;
using UnityEngine;

public class chapter_startChoices_data : MonoBehaviour, IPELevelData
{

    public List<string> GetPlatformList()
    {
        List<string> platformList = new List<string>();
            platformList.Add("chchoice_platform_all");
            
		return platformList;
    }

    /// <summary>
    /// The only offset is the zero vector, so no shift is applied.
    /// </summary>
    public List<UnityEngine.Vector3> GetCameraOffsets()
    {
        List<UnityEngine.Vector3> cameraOffsets = new List<Vector3>();
            cameraOffsets.Add(new Vector3(0, 0, 0));

        return cameraOffsets;
    }

    public List<float> GetCameraSize()
    {
        List<float> cameraSizes = new List<float>();
            cameraSizes.Add(5);

        return cameraSizes;
    }

    /// <summary>
    /// There is one entry, so this list has the same count as the platform list.
    /// </summary>
    public List<int> GetOffsets()
    {
        List<int> offsets = new List<int>();
            offsets.Add(0);
            
        return offsets;
    }
}
