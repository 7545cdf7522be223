using UnityEngine;

/// <summary>
/// Wall tile.
/// Use this as the base class for wall tiles. 
/// For now, most of the tiles in PEGameElement are fitting that description but it may be expanded 
/// in the future with more specific wall type or specific wall actions.
/// </summary>
public class PEWallTile : PEGameElement
{
	/// <summary>
	/// No setup. RunAction ignores every action without calling Done.
	/// </summary>
	public override void Initialize()
	{
		
	}
	public override void RunAction(PERenderAction action)
	{
		
	}

}
