using UnityEngine;


public class PEFireSmokeLavaTile : PEGameElement
{
    // Which animator for the Smoke animation
    public Animator smokeAnimator;

    // Which animator for the Fire animation
    public Animator fireAnimator;


    public override void Initialize ()
    {
    }

    public override void RunAction (PERenderAction action) {
    }


    // Trigger animation of smoke followed by animation of fire.
    public void TriggerSmokeAndFireAnimations()
    {
        // All three triggers are set in one call, so the fire Animator's transitions decide how
        // the start and end flames follow each other.
        smokeAnimator.SetTrigger("smoke");
        fireAnimator.SetTrigger("startFlames");
        fireAnimator.SetTrigger ("endFlames");
    }
}
