/*
 * A bridge element that handles no render actions; callers query IsOpen, call End to show the
 * bridge end, or call Close to make the tile deadly to walk on and hide its sprite and plant.
 */
using UnityEngine;

public class PEPlantBridge : PEGameElement
{
	public GameObject plantOn;
	public GameObject bridgeEnd;

	public bool open = true;

	public override void Initialize()
	{
	}

	public override void RunAction (PERenderAction action)
	{
		
	}

	public bool IsOpen() {
		return open;
	}

	public void End() {
		bridgeEnd.SetActive (true);
	}

	public void Close() {
		open = false;
		GetComponent <PEElementInfo>().isDeadlyToWalkOn = true;
		GetComponentInChildren <SpriteRenderer>().enabled = false;
		plantOn.SetActive (false);
	}

}
