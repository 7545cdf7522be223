/*
 * Level data for the Hades chapter, served through IPELevelData as four lists rebuilt on every
 * call: platform names, camera offsets, camera sizes and integer offsets. Each list has 12
 * entries, matched by position to the platform names. Adding, removing or reordering a platform
 * therefore means editing all four lists at the same index.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_10_hades_data : MonoBehaviour, IPELevelData 
{
  
	/// <summary>
	/// A fresh list is built each call, so a caller that changes it doesn't affect later calls.
	/// </summary>
	public List<string> GetPlatformList()
	{
		List<string> platformList = new List<string>();
		
		platformList.Add("hades_platform_tuto1");
		platformList.Add("hades_platform_tuto2");
		platformList.Add("hades_platform_tuto3B");
		platformList.Add("hades_platform_tuto4");

		platformList.Add("hades_platform_learnTeleporter2");
		platformList.Add("hades_platform_maze");
		platformList.Add("hades_platform_ice");
		platformList.Add("hades_platform_burna");
		platformList.Add("hades_platform_threeDoors");
		platformList.Add("hades_platform_complex");
		platformList.Add("hades_platform_walls");
		platformList.Add("hades_platform_boxies");

		return platformList;
	}

	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
		// Entry 0 pairs with hades_platform_tuto1. Every offset in this list leaves z at 0 and
		// shifts only x and y.
		result.Add(new Vector3(2, 0, 0));
		result.Add(new Vector3(-1.5f, 2f, 0));
		result.Add(new Vector3(-1, 1.5f, 0));
		
		result.Add(new Vector3(-1.5f, 1f, 0));;

		result.Add(new Vector3(0, 0f, 0));
		result.Add(new Vector3(0, 0f, 0));
		result.Add(new Vector3(0, 0f, 0));
		
		result.Add(new Vector3(0, 1f, 0)); 
		result.Add(new Vector3(1.1f, -.5f, 0)); 
		result.Add(new Vector3(1, 0f, 0)); 
		result.Add(new Vector3(0, .5f, 0)); 
		result.Add(new Vector3(0, -1.5f, 0)); 

		return result;
	}

	public List<float> GetCameraSize()
	{
		List<float> result = new List<float>();
		
		// Sizes in this chapter range from 4 to 5.6.
		result.Add(5);
		result.Add(4);
		result.Add(4.5f);
		
		result.Add(4f);

		result.Add(5.4f);
		result.Add(5.5f);
		result.Add(5f);
		
		result.Add(5.5f);
		result.Add(5f);
		result.Add(5f);
		result.Add(5.6f);
		result.Add(4.5f);

		return result;
	}

	public List<int> GetOffsets()
	{
		List<int> result = new List<int>();
		
		// All twelve entries are 0 in this chapter.
		result.Add(0);
		result.Add(0);
		result.Add(0);
		
		result.Add(0);

		result.Add(0); 
		result.Add(0); 
		result.Add(0);
		
		result.Add(0); 
		result.Add(0); 
		result.Add(0); 
		result.Add(0); 
		result.Add(0);

		return result;
	}
	
}
