using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_2_lust_data : MonoBehaviour, IPELevelData 
{
	public List<string> GetPlatformList()
	{
		List<string> tmp = new List<string>();
		tmp.Add("ch2_platform_learnBolder");
		tmp.Add("ch2_platform_learnBridge");
		tmp.Add("ch2_platform_learnBreakingG");
		tmp.Add("ch2_platform_breakingGround");

		tmp.Add("ch2_platform_sauteBolder");
		
		tmp.Add("ch2_platform_breakingGPike");
		tmp.Add("ch2_platform_bridgeBolder");
		
		tmp.Add("ch2_platform_longLine");
		tmp.Add("ch2_platform_maze");
		tmp.Add("ch2_platform_complex");
		return tmp;
	}
	
	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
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
