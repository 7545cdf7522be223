/*
 * Breakable ground tile that records whether it has broken and animates its break and smoke
 * effects from render actions. The broken flag is set only through SetBreaked, which subclasses
 * may override. RunAction routes the trigger "smoke" to a dedicated smoke animator and any other
 * trigger to this object's animator. WaitFor actions go to the base handler, and other types are
 * marked done and dismissed.
 */
using UnityEngine;

public class PEGroundBreakTile : PEGameElement
{
    public Animator smoke;

    /// <summary>
    /// Protected so subclasses can read it. Only SetBreaked sets it to true, and nothing here
    /// clears it.
    /// </summary>
    protected bool isBreaked;

    public override void Initialize ()
    {
    }

    // Fetch if the tile is broken or not.
    public bool IsBreaked()
    {
        return isBreaked;
    }

    public virtual void SetBreaked()
    {
        isBreaked = true;
    }

    public override void RunAction (PERenderAction action) {
        if (action.GetActionType () == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());
            if (triggerParameter != null)
            {
                // "smoke" goes to the separate smoke animator. Every other trigger, such as
                // "break", goes to the Animator on this object itself, not on a child.
                if (triggerParameter == "smoke")
                {
                    smoke.SetTrigger (triggerParameter);
                }
                else
                {
                    gameObject.GetComponent<Animator> ().SetTrigger (triggerParameter);
                }

                action.Done ();
            }
            else
            {
                action.Done ();
                PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
            }
        }
        else if (action.GetActionType () == PERenderAction.actionType.WaitFor)
        {
            RunWaitingAction (action);
        }       
        else
        {
            action.Done ();
            PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
        }  
    }

    public static PERenderAction GetBreakAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "BreakAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=break" }, order);
    }

    /// <summary>
    /// This builder shares the "BreakAnimation" id with the break builder, so only the trigger
    /// tells the two actions apart.
    /// </summary>
    public static PERenderAction GetSmokeAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "BreakAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=smoke" }, order);
    }
}
