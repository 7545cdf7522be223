using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_3_gluttony_data : MonoBehaviour, IPELevelData 
{
	public List<string> GetPlatformList()
	{
		List<string> tmp = new List<string>();
		
		tmp.Add ("ch3_platform_learnIce");
		tmp.Add ("ch3_platform_chesboardIce");
		tmp.Add ("ch3_platform_learnRiver");
		
		tmp.Add ("ch3_platform_pushCorps");
		
		tmp.Add ("ch3_platform_learnStone");
		tmp.Add ("ch3_platform_riverAndStone");
		tmp.Add ("ch3_platform_iceAndStone");
		
		tmp.Add ("ch3_platform_stackElements");
		
		tmp.Add ("ch3_platform_chesboardIce2");
		tmp.Add ("ch3_platform_zigag");
		tmp.Add ("ch3_platform_threeDoors");
		tmp.Add ("ch3_platform_riverAndIce");
		
		
		return tmp;
	}
	
	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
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
