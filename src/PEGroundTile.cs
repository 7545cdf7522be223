/*
 * Plain ground game element with empty initialization and action handling.
 */
using UnityEngine;

public class PEGroundTile : PEGameElement
{
    public override void Initialize ()
    {
    }

    public override void RunAction (PERenderAction action)
    {
    }
}
