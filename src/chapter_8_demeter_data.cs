/*
 * Defines one chapter's level data as literal values behind the IPELevelData methods. It returns
 * eleven platform names, eleven camera offsets, eleven camera sizes and eleven integer offsets.
 * Each method returns a freshly built list, so changes a caller makes to one result are not seen
 * by the next call. To keep the four counts equal, adding a platform means adding an entry at the
 * same position in every list.
 */
using System.Collections.Generic;
using UnityEngine;

public class chapter_8_demeter_data : MonoBehaviour, IPELevelData
{

    /// <summary>
    /// The eleven platform names are returned in insertion order. Their positions line up by count
    /// with the eleven items returned by each of the other three methods.
    /// </summary>
    public List<string> GetPlatformList()
    {
        List<string> platformList = new List<string>();
            platformList.Add("demeter_ch8_platform_learnDPoison");
            platformList.Add("demeter_ch8_platform_doors1");
            platformList.Add("demeter_ch8_platform_ice");
            platformList.Add("demeter_ch8_platform_fire");
            platformList.Add("demeter_ch8_platform_pushOrder");
            platformList.Add("demeter_ch8_platform_teledeath");
            platformList.Add("demeter_ch8_platform_doors2");
            platformList.Add("demeter_ch8_platform_swing");
            platformList.Add("demeter_ch8_platform_chessboard");
            platformList.Add("demeter_ch8_platform_fire2");
            platformList.Add("demeter_ch8_platform_TP");
            
		return platformList;
    }

    /// <summary>
    /// Two entries, the second and the eighth, are the zero vector and leave no shift. Others go
    /// negative on y, such as (1, -1, 0), and z is always 0.
    /// </summary>
    public List<UnityEngine.Vector3> GetCameraOffsets()
    {
        List<UnityEngine.Vector3> cameraOffsets = new List<Vector3>();
            cameraOffsets.Add(new Vector3(1.5f, 0.5f, 0));
            cameraOffsets.Add(new Vector3(0, 0, 0));
            cameraOffsets.Add(new Vector3(-1, -0.5f, 0));
            cameraOffsets.Add(new Vector3(-0.5f, 0.5f, 0));
            cameraOffsets.Add(new Vector3(1, -1, 0));
            cameraOffsets.Add(new Vector3(-1, -0.5f, 0));
            cameraOffsets.Add(new Vector3(1,1.5f,0));
            cameraOffsets.Add(new Vector3(0,0,0));
            cameraOffsets.Add(new Vector3(0, 1.5f, 0));
            cameraOffsets.Add(new Vector3(-1.5f, 0, 0));
            cameraOffsets.Add(new Vector3(0.8f, 0, 0));
            

        return cameraOffsets;
    }

    /// <summary>
    /// Sizes stay between 4.2 and 5.3, and most entries are 5. Integer literals convert implicitly
    /// to float.
    /// </summary>
    public List<float> GetCameraSize()
    {
        List<float> cameraSizes = new List<float>();
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(4.5f);
            cameraSizes.Add(5);
            cameraSizes.Add(4.2f);
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(5.3f);
            cameraSizes.Add(4.5f);

		return cameraSizes;
    }

    /// <summary>
    /// Every one of the eleven entries is 0. The count matches the other lists.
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
