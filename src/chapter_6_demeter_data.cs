/*
 * Supplies one chapter's level data through the IPELevelData methods as fixed literals: ten
 * platform names, ten camera offsets, ten camera sizes and ten integer offsets. Each call builds
 * and returns a new list, so a caller that edits a returned list does not change what the next
 * call returns. The four lists are kept at equal length, so a change to one list needs a matching
 * entry at the same position in the other three.
 */
using System.Collections.Generic;
using UnityEngine;

public class chapter_6_demeter_data : MonoBehaviour, IPELevelData
{

    /// <summary>
    /// The names are returned in the order they are added. Inserting a name here means inserting at
    /// the same position in the three other methods, or their counts of ten no longer match this
    /// one.
    /// </summary>
    public List<string> GetPlatformList()
    {
        List<string> platformList = new List<string>();
            platformList.Add("demeter_ch6_platform_lac");
            platformList.Add("demeter_ch6_platform_boxiesReturn");
            platformList.Add("demeter_ch6_platform_chestboardReturn");
            platformList.Add("demeter_ch6_platform_megadeath1");
            platformList.Add("demeter_ch6_platform_megadeath2");
            platformList.Add("demeter_ch6_platform_patinoireG");
            platformList.Add("demeter_ch6_platform_iceBox");
            platformList.Add("demeter_ch6_platform_teleportRiver");
            platformList.Add("demeter_ch6_platform_walls");
            platformList.Add("demeter_ch6_platform_remote");

			return platformList;
    }

    /// <summary>
    /// Every offset keeps z at 0, so only x and y vary. For example, the first entry shifts by -2
    /// on x and 2.5 on y.
    /// </summary>
    public List<UnityEngine.Vector3> GetCameraOffsets()
    {
        List<UnityEngine.Vector3> cameraOffsets = new List<Vector3>();
            cameraOffsets.Add(new Vector3(-2, 2.5f, 0));
            cameraOffsets.Add(new Vector3(0, 1, 0));
            cameraOffsets.Add(new Vector3(-0.5f, 1.5f, 0));
            cameraOffsets.Add(new Vector3(0.5f, 0.5f, 0));
            cameraOffsets.Add(new Vector3(1, 0.5f, 0));
            cameraOffsets.Add(new Vector3(1, 2.5f, 0));
            cameraOffsets.Add(new Vector3(0, 1, 0));
            cameraOffsets.Add(new Vector3(2, 1, 0));
            cameraOffsets.Add(new Vector3(-1, 1.5f, 0));
            cameraOffsets.Add(new Vector3(0.5f, 1.5f, 0));

        return cameraOffsets;
    }

    /// <summary>
    /// Sizes range from 4.5 to 6. Whole numbers such as 5 are converted implicitly from int to
    /// float.
    /// </summary>
    public List<float> GetCameraSize()
    {
        List<float> cameraSizes = new List<float>();
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(4.5f);
            cameraSizes.Add(5);
            cameraSizes.Add(4.5f);
            cameraSizes.Add(5.5f);
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(5.5f);
            cameraSizes.Add (6);

		return cameraSizes;
    }

    /// <summary>
    /// Every entry is 0. The list still holds ten items so that its length matches the other lists.
    /// </summary>
    public List<int> GetOffsets()
    {
        List<int> offsets = new List<int>();
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);
            offsets.Add(0);

        return offsets;
    }
}
