using UnityEngine;

/// <summary>
/// Breakable ground that, once broken, becomes water, lava or spike ground and passes later actions
/// to secondActionElement.
/// </summary>
public class PEDoubleGroundBreakTile : PEGroundBreakTile
{
    // Bool to set when tile has Water under it.
    public bool water;

    // Bool to set when tile has Lava under it.
    public bool lava;

    // Bool to set when tile has Spike under it.
    public bool spike;

    // Second action element when tile has been made to break
    public PEGameElement secondActionElement;

    // Say if we really wanna modify the walk on element even for under circumstances (ex : water element that is still usable to walk on like corrupted water)
    private bool forceWalkOn;

    // Fix the walkon attribut of the under element.
    // Usefull for water tile or other tile when we don't want to lock where the object can be played.
    public void DoNotChangeWalkOn()
    {
        // Must be set before the break trigger arrives, since ChangeAffectation reads it only
        // then.
        forceWalkOn = true;
    }

    // Switch all affectation.
    // For example, if you run the break animation, security are not already check.
    // This function is here to switch all affectation after running the first action element.
    private void ChangeAffectation()
    {
        // The flags are checked in this order, so if several are set only the first one takes
        // effect.
        if(water)                       
        {
            gameObject.tag = PEValuesMapping.TAG_STILL_WATER_TILE;
            if(!forceWalkOn){gameObject.GetComponent<PEElementInfo>().isDeadlyToWalkOn = true;}
        }
        else if(lava)                   
        {
            gameObject.tag = PEValuesMapping.TAG_LAVA;
            if (!forceWalkOn) { gameObject.GetComponent<PEElementInfo> ().isDeadlyToWalkOn = true; }
        }
        else if(spike)                  
        {
            gameObject.tag = PEValuesMapping.TAG_SPIKE_HOLE_TILE;
            if(!forceWalkOn){gameObject.GetComponent<PEElementInfo>().isDeadlyToWalkOn = true;}
        }

        // secondActionElement is required here; once enabled, it becomes the element script that
        // PEElementInfo points to.
        secondActionElement.enabled = true;
        gameObject.GetComponent<PEElementInfo> ().elementScript = secondActionElement;
    }

    public override void RunAction (PERenderAction action) {
        // Lava and spike actions are forwarded to those components when present; when a component
        // is absent, this tile does nothing with the action.
        if (action.GetActionId() == "smokeFireLavaAnimation")
        {
            if (gameObject.GetComponent<PELavaTile>() != null)
            {
                gameObject.GetComponent<PELavaTile>().RunAction(action);
            }
        }
        else if ((action.GetActionId() == "trapTriggerAnimation") || (action.GetActionId () == "trapTriggerActivation"))
        {
            if (gameObject.GetComponent<PESpikeHoleTile>() != null)
            {
                gameObject.GetComponent<PESpikeHoleTile>().RunAction(action);
            }
        }
        else
        {
            // When the break animation is running.
            if (action.GetActionType () == PERenderAction.actionType.Animation)
            {
                string triggerParameter = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());
                if (triggerParameter != null)
                {
                    // The tag and deadliness change before the base class fires the break trigger,
                    // so they already hold when the animation starts.
                    if (triggerParameter == "break")
                    {
                        ChangeAffectation ();
                    }
                }
                base.RunAction (action);
            }
            else
            {
                base.RunAction (action);
            }
        }
    }
}
