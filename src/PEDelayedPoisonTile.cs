using UnityEngine;



public class PEDelayedPoisonTile : PEGameElement
{
    // Storing value of the poison delay in second.
    public int poisonDelay = 3;

    public override void Initialize ()
    {
    }

    public override void RunAction (PERenderAction action)
    {
    }


    // Fetch the poison delay in seconde.
    public int GetPoisonDelay()
    {
        return poisonDelay;
    }
}
