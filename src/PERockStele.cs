/*
 * An element whose Initialize and RunAction are empty, so actions sent to it are ignored.
 */
using UnityEngine;

public class PERockStele : PEGameElement
{
	public override void Initialize()
	{
		
	}
	public override void RunAction(PERenderAction action)
	{
		
	}

}
