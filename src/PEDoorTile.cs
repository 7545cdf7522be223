/*
 * Door tile whose starting open state is set in the inspector. When it starts closed, Awake fires
 * the animator's close trigger and flags its PEElementInfo as an obstacle, and CloseNow does the
 * same at any later point. RunAction fires the trigger named in an Animation action on a child
 * animator, passes WaitFor actions to the base handler, and marks any other type done and
 * dismissed. The static builders create the open and close Animation actions for a given order.
 */
using UnityEngine;


public class PEDoorTile : PEGameElement
{
    // Say if the door is open of not at start.
    public bool open = true;

    // When door is awake on start.
    public void  Awake()
    {
        if (!open)
        {
            // Both the close animation and the obstacle flag are set, so the tile both looks
            // closed and is marked as an obstacle in its element info.
            gameObject.GetComponent<Animator>().SetTrigger("close");
            gameObject.GetComponent<PEElementInfo>().isAnObstacle = true;
        }
    }

    public override void Initialize ()
    {
    }

    // Check if the door is open or not.
    public bool IsOpen()
    {
        return open;
    }

    // Close the door instantly.
    public void CloseNow()
    {
        gameObject.GetComponent<Animator>().SetTrigger("close");
        gameObject.GetComponent<PEElementInfo>().isAnObstacle = true;
    }


    public static PERenderAction GetOpenAnimationAction(int order)
    {
        // The id and the trigger differ between the two builders ("doorOpenAnimation"/"open",
        // "doorCloseAnimation"/"close"); RunAction uses only the trigger.
        return new PERenderAction(PERenderAction.actionType.Animation, "doorOpenAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=open" }, order);
    }

    public static PERenderAction GetCloseAnimationAction(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "doorCloseAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=close" }, order);
    }


    public override void RunAction (PERenderAction action) {
        if (action.GetActionType() == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
            if (triggerParameter != null)
            {
                gameObject.GetComponentInChildren<Animator>().SetTrigger(triggerParameter);       
                action.Done();
            }
            else
            {
                // An Animation action without a trigger parameter is still marked done, then
                // logged as dismissed for a null parameter.
                action.Done();
                PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.ParameterNull);
            }
        }
        else if (action.GetActionType() == PERenderAction.actionType.WaitFor)
        {
            RunWaitingAction(action);
        }       
        else
        {
            action.Done();
            PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.TypeNotUsed);
        }  
    }

}
