/*
 * Returns one chapter's level data as fixed literals through the IPELevelData methods. There are
 * eleven platform names with eleven camera offsets, camera sizes and integer offsets. Every method
 * creates a new list on each call and fills it in a fixed order, so a caller can change a returned
 * list without affecting later calls. The four lists have the same count, and an entry added or
 * removed in one needs the same change at the same position in the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class chapter_7_demeter_data : MonoBehaviour, IPELevelData
{

    /// <summary>
    /// The eleven names come back in the order written. This order sets which position each name
    /// holds relative to the other three lists.
    /// </summary>
    public List<string> GetPlatformList()
    {
        List<string> platformList = new List<string>();
            platformList.Add("demeter_ch7_platform_learn360arrow");
            platformList.Add("demeter_ch7_platform_maze");
            platformList.Add("demeter_ch7_platform_learnDBG");
            platformList.Add("demeter_ch7_platform_learnWBG");
            platformList.Add("demeter_ch7_platform_breakingchoice");
            platformList.Add("demeter_ch7_platform_alley");
            platformList.Add("demeter_ch7_platform_deathGrid");
            platformList.Add("demeter_ch7_platform_theroom");
            platformList.Add("demeter_ch7_platform_breakingArrow");
            platformList.Add("demeter_ch7_platform_trapped");
            platformList.Add("demeter_ch7_platform_burna");


		return platformList;
    }

    /// <summary>
    /// x stays between -2 and 1.5 and y between 1 and 2.5, while z is 0 throughout. For example,
    /// the fourth entry moves -1.5 on x and 2 on y.
    /// </summary>
    public List<UnityEngine.Vector3> GetCameraOffsets()
    {
        List<UnityEngine.Vector3> cameraOffsets = new List<Vector3>();
            cameraOffsets.Add(new Vector3(0, 1, 0));
            cameraOffsets.Add(new Vector3(-0.5f, 1.2f, 0));
            cameraOffsets.Add(new Vector3(0, 1, 0));
            cameraOffsets.Add(new Vector3(-1.5f, 2, 0));
            cameraOffsets.Add(new Vector3(-2, 2.2f, 0));
            cameraOffsets.Add(new Vector3(-0.7f, 2.5f, 0));
            cameraOffsets.Add(new Vector3(0, 2.5f, 0));
            cameraOffsets.Add(new Vector3(1, 1.5f, 0));
            cameraOffsets.Add(new Vector3(0, 1.4f, 0));
            cameraOffsets.Add(new Vector3(-1, 2, 0));
            cameraOffsets.Add(new Vector3(1.5f, 2, 0));
        return cameraOffsets;
    }

    /// <summary>
    /// Values run from 4 to 6.5, with the largest at the last position. Int literals like 5 and 4
    /// widen to float.
    /// </summary>
    public List<float> GetCameraSize()
    {
        List<float> cameraSizes = new List<float>();
            cameraSizes.Add(4.2f);
            cameraSizes.Add(5);
            cameraSizes.Add(4);
            cameraSizes.Add(4.5f);
            cameraSizes.Add(5);
            cameraSizes.Add(4.8f);
            cameraSizes.Add(4.5f);
            cameraSizes.Add(5.2f);
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(6.5f);

		return cameraSizes;
    }

    /// <summary>
    /// All eleven entries are 0. They exist only so this list keeps the same count as the three
    /// others.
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
            offsets.Add(0);


        return offsets;
    }
}
