/*
 * Level data for the fourth chapter, served through IPELevelData as four lists rebuilt on every
 * call: platform names, camera offsets, camera sizes and integer offsets. Each list holds 10
 * entries that match by position. A platform change must be made at the same index in all four
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_4_greed_data : MonoBehaviour, IPELevelData 
{
	public List<string> GetPlatformList()
	{
		List<string> platformList = new List<string>();
		
		platformList.Add ("ch4_platform_learnFire");
		platformList.Add ("ch4_platform_lavaRiver");
		platformList.Add ("ch4_platform_slide2");
		
		platformList.Add ("ch4_platform_learnCircuit");
		
		platformList.Add ("ch4_platform_stoneAndFire");
		platformList.Add ("ch4_platform_learnPowderbox");
		
		platformList.Add ("ch4_platform_maze");
		platformList.Add ("ch4_platform_circuit");
		platformList.Add ("ch4_platform_box");
		platformList.Add ("ch4_platform_slide");
		
		return platformList;
	}
	
	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
		// The first platform, ch4_platform_learnFire, is shifted by x 2 and y -2; z stays 0 in
		// every entry.
		result.Add(new Vector3(2, -2, 0));
		result.Add(new Vector3(.5f, 0, 0));
		result.Add(new Vector3(1, 0, 0));
		result.Add(new Vector3(-1, .5f, 0));
		
		result.Add(new Vector3(0, .5f, 0));
		
		result.Add(new Vector3(2, -.3f, 0));
		result.Add(new Vector3(.6f, .5f, 0));
		
		result.Add(new Vector3(-.5f, .5f, 0));
		result.Add(new Vector3(.5f, 1, 0));
		result.Add(new Vector3(1, .5f, 0));
		
		return result;
	}

	public List<float> GetCameraSize()
	{
		List<float> result = new List<float>();
		
		// Sizes range from 4 to 5.2, with the peak at index 6, ch4_platform_maze.
		result.Add(4f);
		result.Add(4.3f);
		result.Add(4f);
		result.Add(4.5f);
		
		result.Add(4.8f);
		
		result.Add(4.5f);
		result.Add(5.2f);
		
		result.Add(5f);
		result.Add(5);
		result.Add(4);
		
		return result;
	}
	
	public List<int> GetOffsets()
	{
		List<int> result = new List<int>();
		
		// All ten entries are 0.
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
