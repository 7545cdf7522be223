/*
 * Returns the level data for a four-platform set as fixed literals through the IPELevelData
 * methods. Each of the four methods builds a new list of four entries, so the lists stay equal in
 * length.
 */
using System.Collections.Generic;
using UnityEngine;

public class chapter_finalBossFight_data : MonoBehaviour, IPELevelData
{

    /// <summary>
    /// The names are not in numeric stage order: the stage3 entry sits at position 0, followed by
    /// stages 1, 2 and 4.
    /// </summary>
    public List<string> GetPlatformList()
    {
        List<string> platformList = new List<string>();
            platformList.Add("fbf_platform_stage3");
            platformList.Add("fbf_platform_stage1");
            platformList.Add("fbf_platform_stage2");
            platformList.Add("fbf_platform_stage4");

        return platformList;
    }

    /// <summary>
    /// These offsets are larger than the others, for example -10 on x at the third position.
    /// </summary>
    public List<UnityEngine.Vector3> GetCameraOffsets()
    {
        List<UnityEngine.Vector3> cameraOffsets = new List<Vector3>();
            cameraOffsets.Add(new Vector3(8, -4, 0));
            cameraOffsets.Add(new Vector3(2, -4, 0));
            cameraOffsets.Add(new Vector3(-10, -1, 0));
            cameraOffsets.Add(new Vector3(2.5f, -2.7f, 0));

        return cameraOffsets;
    }

    /// <summary>
    /// The last size is 8, and the first three are 6.
    /// </summary>
    public List<float> GetCameraSize()
    {
        List<float> cameraSizes = new List<float>();
            cameraSizes.Add(6);
            cameraSizes.Add(6);
            cameraSizes.Add(6);
            cameraSizes.Add (8);
        return cameraSizes;
    }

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
