/*
 * Wraps one caller-chosen platform as IPELevelData: SetPlatformData stores a level name, camera
 * size and camera offset, and each getter returns a new one-item list built from those fields.
 * SetPlatformData must run before the getters for the lists to carry those values.
 */
using System.Collections.Generic;
using UnityEngine;

public class solution_chapter_data : MonoBehaviour, IPELevelData
{
    /// <summary>
    /// Until SetPlatformData runs, these hold their defaults: a null name, a size of 0 and the zero
    /// vector. The getters then return those defaults.
    /// </summary>
    private string solutionLevel;
    private float cameraSize;
    private Vector3 cameraOffset;

    /// <summary>
    /// Each call overwrites all three fields, so the latest call decides what the getters return
    /// next.
    /// </summary>
    public void SetPlatformData(string level, float camSize, Vector3 camOffset)
    {
        solutionLevel = level;
        cameraSize = camSize;
        cameraOffset = camOffset;
    }
    public List<string> GetPlatformList()
    {
        List<string> platformList = new List<string>();
        platformList.Add(solutionLevel);

        return platformList;
    }

    public List<Vector3> GetCameraOffsets()
    {
        List<UnityEngine.Vector3> cameraOffsets = new List<Vector3>();
        cameraOffsets.Add(cameraOffset);

        return cameraOffsets;
    }

    public List<float> GetCameraSize()
    {
        List<float> cameraSizes = new List<float>();
        cameraSizes.Add(cameraSize);

        return cameraSizes;
    }

    /// <summary>
    /// This is not stored: a single 0 is returned, matching the one-item length of the other lists.
    /// </summary>
    public List<int> GetOffsets()
    {
        List<int> offsets = new List<int>();
        offsets.Add(0);

        return offsets;
    }

    /// <summary>
    /// This always returns false, whatever SetPlatformData stored.
    /// </summary>
    public bool GetQuadGuiOption()
    {
        return false;
    }
}
