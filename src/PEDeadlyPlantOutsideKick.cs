/*
 * Game element with empty Initialize and RunAction, so it reacts to no render action.
 */
using UnityEngine;

public class PEDeadlyPlantOutsideKick : PEGameElement
{
    public override void Initialize ()
    {
    }

    public override void RunAction (PERenderAction action)
    {
    }
}
