/*
 * An element whose Initialize and RunAction are empty, so actions sent to it are ignored.
 */
using UnityEngine;

public class PESmokeBolderTile : PEGameElement
{
	public override void Initialize()
	{
		
	}

	public override void RunAction(PERenderAction action)
	{
		
	}

}
