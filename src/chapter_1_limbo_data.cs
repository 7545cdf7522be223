/*
 * Level data for the first chapter, served through IPELevelData as four lists rebuilt on each
 * call: platform names, camera offsets, camera sizes and integer offsets. Every list has 11
 * entries, matched by position to the platform names. Changing one platform must touch the same
 * index in all four lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_1_limbo_data : MonoBehaviour, IPELevelData 
{
	public List<string> GetPlatformList()
	{
		List<string> platformList = new List<string>();
		platformList.Add("ch1_platform_learnMove");
		platformList.Add("ch1_platform_learnCorps");
		platformList.Add("ch1_platform_chessboard");
		platformList.Add("ch1_platform_learnBox");
		platformList.Add("ch1_platform_boxies");

		platformList.Add("ch1_platform_dieactivator");
		
		platformList.Add("ch1_platform_pushdie");
		platformList.Add("ch1_platform_boxkill");
		platformList.Add("ch1_platform_corpsline");
		platformList.Add("ch1_platform_boxactivator");
		
		platformList.Add("ch1_platform_allmec");
		return platformList;
	}
	
	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
		// Offsets move only x and y; z stays 0 throughout.
		result.Add(new Vector3(0, 1f, 0));
		result.Add(new Vector3(1.2f, 1f, 0));
		result.Add(new Vector3(0, 1f, 0));
		
		result.Add(new Vector3(-.6f, 1.3f, 0));
		result.Add(new Vector3(0, 1.2f, 0));
		
		result.Add(new Vector3(.5f, 1f, 0));
		
		
		result.Add(new Vector3(0, 0, 0));
		result.Add(new Vector3(0, 1.4f, 0));
		result.Add(new Vector3(0, 0, 0));
		result.Add(new Vector3(0, 1.2f, 0));
		result.Add(new Vector3(0, 2.7f, 0));
		
		return result;
	}

	public List<float> GetCameraSize()
	{
		List<float> result = new List<float>();
		
		// Sizes run from 4 for ch1_platform_learnMove up to 5.8 for ch1_platform_allmec, the last
		// platform.
		result.Add(4);
		result.Add(4.5f);
		result.Add(5);
		result.Add(5f);
		result.Add(5f);
		
		result.Add(5f);
		
		result.Add(5f);
		result.Add(5f);
		result.Add(5f);
		result.Add(5.2f);
		result.Add(5.8f);
		
		return result;
	}
	
	public List<int> GetOffsets()
	{
		List<int> result = new List<int>();
		
		result.Add(0);
		result.Add(0);
		result.Add(0);
		result.Add(0);
		
		// Index 4, the only nonzero entry, belongs to ch1_platform_boxies.
		result.Add(-2);

		result.Add(0); 
		result.Add(0); 
		result.Add(0);
		
		result.Add(0); 
		result.Add(0);
		
		result.Add(0); 
		
		return result;
	}
}
