/*
 * Returns fixed level data for four platforms, named for ch1 to ch4, through the IPELevelData
 * methods. Each call builds a new four-entry list from literals, keeping all four lists the same
 * length. Changing the number of platforms means changing every method.
 */
using System.Collections.Generic;
using UnityEngine;

public class chapter_secret_demeter_data : MonoBehaviour, IPELevelData
{

    /// <summary>
    /// The names run from ch1 to ch4 in order.
    /// </summary>
    public List<string> GetPlatformList()
    {
        List<string> platformList = new List<string>();
            platformList.Add("ch1_platform_secret_demeter");
            platformList.Add("ch2_platform_secret_demeter");
            platformList.Add("ch3_platform_secret_demeter");
            platformList.Add("ch4_platform_secret_demeter");
        return platformList;
    }

    /// <summary>
    /// The first two offsets are identical at (-0.5, 0.5, 0). z is 0 in every entry.
    /// </summary>
    public List<UnityEngine.Vector3> GetCameraOffsets()
    {
        List<UnityEngine.Vector3> cameraOffsets = new List<Vector3>();
            cameraOffsets.Add(new Vector3(-0.5f, 0.5f, 0));
            cameraOffsets.Add(new Vector3(-0.5f, 0.5f, 0));
            cameraOffsets.Add(new Vector3(0,-0.5f, 0));
            cameraOffsets.Add(new Vector3(0, 0.5f, 0));
        return cameraOffsets;
    }

    /// <summary>
    /// The first two sizes are both 5.2, matching the identical offsets at the same positions.
    /// </summary>
    public List<float> GetCameraSize()
    {
        List<float> cameraSizes = new List<float>();
            cameraSizes.Add(5.2f);
            cameraSizes.Add(5.2f);
            cameraSizes.Add(6);
            cameraSizes.Add(6.3f);
        return cameraSizes;
    }

    /// <summary>
    /// Four zero entries keep the count equal to the other lists.
    /// </summary>
    public List<int> GetOffsets()
    {
        List<int> offsets = new List<int>();
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
        return offsets;
    }
}
