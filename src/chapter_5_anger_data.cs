/*
 * Level data for the fifth chapter, served through IPELevelData as four lists rebuilt on each
 * call: platform names, camera offsets, camera sizes and integer offsets. All four lists hold 10
 * entries matched by position. Editing one platform means editing the same index in every list.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_5_anger_data : MonoBehaviour, IPELevelData 
{
	public List<string> GetPlatformList()
	{
		List<string> platformList = new List<string>();
		
		platformList.Add("ch5_platform_learnPoisonAndPuppet");
		platformList.Add("ch5_platform_bolderJump");
		platformList.Add("ch5_platform_learnTeleporter");
		
		platformList.Add("ch5_platform_learnTeleporter2");
		
		platformList.Add("ch5_platform_shild");
		platformList.Add("ch5_platform_remote");
		platformList.Add("ch5_platform_telecross");
		platformList.Add("ch5_platform_getBoxBack");
		platformList.Add("ch5_platform_stack");
		platformList.Add("ch5_platform_big");
		
		return platformList;
	}
	
	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
		// z is 0 in every entry; only x and y vary.
		result.Add(new Vector3(-1, 1.5f, 0));
		result.Add(new Vector3(.5f, .5f, 0));
		result.Add(new Vector3(-2, .5f, 0));
		result.Add(new Vector3(0, 1, 0));

		result.Add(new Vector3(-1, 1, 0));
		result.Add(new Vector3(1.5f, 0, 0));
		result.Add(new Vector3(0, -.5f, 0));

		result.Add(new Vector3(-1, 1, 0));
		result.Add(new Vector3(0, .5f, 0));
		result.Add(new Vector3(0, 0, 0));
		
		return result;
	}
	
	public List<float> GetCameraSize()
	{
		List<float> result = new List<float>();
		
		// Sizes range from 3.8 to 5.
		result.Add(3.8f);
		result.Add(4.2f);
		result.Add(4.3f);
		result.Add(3.8f);
		
		result.Add(3.8f);
		
		result.Add(5f);
		result.Add(4.5f);
		result.Add(4.5f);
		result.Add(3.8f);
		result.Add(5f);
		
		return result;
	}
	
	public List<int> GetOffsets()
	{
		List<int> result = new List<int>();
		
		result.Add(0);
		result.Add(0);
		result.Add(0);
		result.Add(0);
		
		result.Add(0);
		
		result.Add(0); 
		result.Add(0); 
		// Index 7 holds the only nonzero value and belongs to ch5_platform_getBoxBack.
		result.Add(2); 
		result.Add(0); 
		result.Add(0); 
		
		return result;
	}
	
}
