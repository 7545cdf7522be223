using UnityEngine;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class chapter_1_limbo_data : MonoBehaviour, IPELevelData 
{
	public List<string> GetPlatformList()
	{
		List<string> tmp = new List<string>();
		tmp.Add("ch1_platform_learnMove");
		tmp.Add("ch1_platform_learnCorps");
		tmp.Add("ch1_platform_chessboard");
		tmp.Add("ch1_platform_learnBox");
		tmp.Add("ch1_platform_boxies");

		tmp.Add("ch1_platform_dieactivator");
		
		tmp.Add("ch1_platform_pushdie");
		tmp.Add("ch1_platform_boxkill");
		tmp.Add("ch1_platform_corpsline");
		tmp.Add("ch1_platform_boxactivator");
		
		tmp.Add("ch1_platform_allmec");
		return tmp;
	}
	
	public List<Vector3> GetCameraOffsets()
	{
		List<Vector3> result = new List<Vector3>();
		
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
