/*
 * Provides one chapter's fixed level data through the IPELevelData methods: eleven platform names,
 * eleven camera offsets, eleven camera sizes and eleven integer offsets. All values are literals,
 * and each call allocates a new list, so edits to a returned list stay with that caller. Since the
 * four lists share one length, any platform inserted or removed needs a matching change at the
 * same position in the other three.
 */
using System.Collections.Generic;
using UnityEngine;

public class chapter_9_demeter_data : MonoBehaviour, IPELevelData
{

    /// <summary>
    /// The names are returned exactly in the order added. The eleven positions here match the
    /// eleven entries in each of the other lists.
    /// </summary>
    public List<string> GetPlatformList()
    {
        List<string> platformList = new List<string>();
            platformList.Add("demeter_ch9_platform_learnCharon");
            platformList.Add("demeter_ch9_platform_chessboard");
            platformList.Add("demeter_ch9_platform_dance");
            platformList.Add("demeter_ch9_platform_simple");
            platformList.Add("demeter_ch9_platform_maze");
            platformList.Add("demeter_ch9_platform_bridges");
            platformList.Add("demeter_ch9_platform_activators");
            platformList.Add("demeter_ch9_platform_spiky");
            platformList.Add("demeter_ch9_platform_relief");
            platformList.Add("demeter_ch9_platform_crossBox");
            platformList.Add("demeter_ch9_platform_activators2");
            
            
		return platformList;
        
    }

    /// <summary>
    /// x ranges from -3 to 2.5 and y from -1 to 2.5, while z is 0 in every entry. For example, the
    /// second entry shifts by -3 on x and 2.5 on y.
    /// </summary>
    public List<UnityEngine.Vector3> GetCameraOffsets()
    {
        List<UnityEngine.Vector3> cameraOffsets = new List<Vector3>();
            cameraOffsets.Add(new Vector3(-2.5f, 1, 0));
            cameraOffsets.Add(new Vector3(-3, 2.5f, 0));
            cameraOffsets.Add(new Vector3(-1.5f, 2.5f, 0));
            cameraOffsets.Add(new Vector3(-1, 1.5f, 0));
            cameraOffsets.Add(new Vector3(1, 0.2f, 0));
            cameraOffsets.Add(new Vector3(1, -1, 0));
            cameraOffsets.Add(new Vector3(0, -0.4f, 0));
            cameraOffsets.Add(new Vector3(-0.5f, -1, 0));
            cameraOffsets.Add(new Vector3(-1, 1, 0));
            cameraOffsets.Add(new Vector3(-1.2f, 0.5f, 0));
            cameraOffsets.Add(new Vector3(2.5f, -1, 0));

        return cameraOffsets;
    }

    /// <summary>
    /// Sizes are 5, 5.5 or 6. The integer literals 5 and 6 widen to float.
    /// </summary>
    public List<float> GetCameraSize()
    {
        List<float> cameraSizes = new List<float>();
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(5);
            cameraSizes.Add(6);
            cameraSizes.Add(5);
            cameraSizes.Add(6);
            cameraSizes.Add(5.5f);
            cameraSizes.Add(5.5f);
            cameraSizes.Add(6);

        return cameraSizes;
    }

    /// <summary>
    /// All entries are 0. Eleven are added so the count matches the other lists.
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
