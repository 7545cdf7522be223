/*
 * Level data for the third chapter, served through IPELevelData: four lists built anew on each
 * call holding platform names, camera offsets, camera sizes and integer offsets. Each list has 12
 * entries that line up by position. Inserting or removing a platform means changing the same index
 * in all four lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_3_gluttony_data : MonoBehaviour, IPELevelData 
{
	public List<string> GetPlatformList()
	{
		List<string> platformList = new List<string>();
		
		// The order here fixes each platform's index in the other three lists.
		platformList.Add ("ch3_platform_learnIce");
		platformList.Add ("ch3_platform_chesboardIce");
		platformList.Add ("ch3_platform_learnRiver");
		
		platformList.Add ("ch3_platform_pushCorps");
		
		platformList.Add ("ch3_platform_learnStone");
		platformList.Add ("ch3_platform_riverAndStone");
		platformList.Add ("ch3_platform_iceAndStone");
		
		platformList.Add ("ch3_platform_stackElements");
		
		platformList.Add ("ch3_platform_chesboardIce2");
		platformList.Add ("ch3_platform_zigag");
		platformList.Add ("ch3_platform_threeDoors");
		platformList.Add ("ch3_platform_riverAndIce");
		
		
		return platformList;
	}
	
	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
		// The first entry, for ch3_platform_learnIce, leaves the camera unshifted. z is 0
		// throughout.
		result.Add(new Vector3(0, 0, 0));
		result.Add(new Vector3(0, -1, 0));
		result.Add(new Vector3(1, 0, 0));
		
		result.Add(new Vector3(1, .5f, 0));
		
		result.Add(new Vector3(.3f, 0, 0));
		result.Add(new Vector3(0, -.5f, 0));
		result.Add(new Vector3(.5f, -.5f, 0));
		
		result.Add(new Vector3(-.2f, 0, 0));
		
		result.Add(new Vector3(-1, -.3f, 0));
		result.Add(new Vector3(.5f, .6f, 0));
		result.Add(new Vector3(.5f, 0, 0));
		result.Add(new Vector3(-1, .5f, 0));
		
		return result;
	}

	public List<float> GetCameraSize()
	{
		List<float> result = new List<float>();
		
		// Sizes run from 3.5 to 5, the lowest minimum among these chapters.
		result.Add(3.8f);
		result.Add(4f);
		result.Add(4f);
		
		result.Add(4f);
		
		result.Add(3.8f);
		result.Add(3.5f);
		result.Add(3.8f);
		
		result.Add(3.5f);
		
		result.Add(4.6f);
		result.Add(5);
		result.Add(4);
		result.Add(4.5f);
		
		return result;
	}
	
	public List<int> GetOffsets()
	{
		List<int> result = new List<int>();
		
		// All twelve entries are 0.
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
