/*
 * Level data for the second chapter, served through IPELevelData: platform names, camera offsets,
 * camera sizes and integer offsets. Each list is rebuilt per call with 10 entries that correspond
 * by position. Platform edits must be mirrored at the same index in all four lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_2_lust_data : MonoBehaviour, IPELevelData 
{
	public List<string> GetPlatformList()
	{
		List<string> platformList = new List<string>();
		platformList.Add("ch2_platform_learnBolder");
		platformList.Add("ch2_platform_learnBridge");
		platformList.Add("ch2_platform_learnBreakingG");
		platformList.Add("ch2_platform_breakingGround");

		platformList.Add("ch2_platform_sauteBolder");
		
		platformList.Add("ch2_platform_breakingGPike");
		platformList.Add("ch2_platform_bridgeBolder");
		
		platformList.Add("ch2_platform_longLine");
		platformList.Add("ch2_platform_maze");
		platformList.Add("ch2_platform_complex");
		return platformList;
	}
	
	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
		// Entry 0 goes with ch2_platform_learnBolder. z is 0 in every offset.
		result.Add(new Vector3(1, .6f, 0));
		result.Add(new Vector3(0, 0, 0));
		result.Add(new Vector3(0, 0, 0));
		result.Add(new Vector3(-2, 1.8f, 0));
		
		result.Add(new Vector3(1, -.7f, 0));
		
		result.Add(new Vector3(.5f, .3f, 0));
		result.Add(new Vector3(0, .5f, 0));
		
		result.Add(new Vector3(-.5f, 1, 0));
		result.Add(new Vector3(1, 0, 0));
		result.Add(new Vector3(0, 1, 0));
		
		return result;
	}

	public List<float> GetCameraSize()
	{
		List<float> result = new List<float>();
		
		// The first five platforms share size 5; later ones rise to 5.5 for ch2_platform_longLine.
		result.Add(5);
		result.Add(5);
		result.Add(5);
		result.Add(5);
		
		result.Add(5);
		
		result.Add(5.3f);
		result.Add(5.4f);
		
		result.Add(5.5f);
		result.Add(5.4f);
		result.Add(5.3f);
		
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
