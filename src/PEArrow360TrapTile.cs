/*
 * A rotating arrow trap tile. Its pattern string gives one facing per turn, which a central
 * Animator shows, and each of four directional Animators is the front part for one facing.
 * Initialize applies the direction for turn 0, and SetFireDirection later records the fire
 * direction and picks the front element that fires. currentTurn changes only through
 * IncrementTurn, which the tile never calls itself. RunAction maps trigger names to animator calls
 * and object activation. The static factories build the matching actions, with the direction sent
 * as text from Vector3.ToString and read back by GetVectorFromString.
 */
using UnityEngine;

public class PEArrow360TrapTile : PEGameElement
{
    public string pattern;
    public Animator central;
    public Animator nordElement;
    public Animator estElement;
    public Animator sudElement;
    public Animator westElement;

    /// <summary>
    /// Set by Initialize and SetFireDirection, and only for one of the four known directions. It
    /// stays null until then, and the "shot" trigger fires through it.
    /// </summary>
    private Animator currentFrontElement;
    private Vector3 fireDirection;
    private int currentTurn = 0;

    public override void Initialize(){
        // Only turn 0 is used here. If the first pattern character is '0' or unknown, the result
        // is None, no branch matches, no front element is activated, and fireDirection keeps its
        // default value.
        Vector3 direction = this.GetPatternDirection(0);
        if (direction == PEDirections.Nord)
        {
            this.fireDirection = PEDirections.Nord;
            nordElement.gameObject.SetActive(true);
            central.SetTrigger("goNord");
            currentFrontElement = nordElement;
            return;
        }
        if (direction == PEDirections.Est)
        {
            this.fireDirection = PEDirections.Est;
            estElement.gameObject.SetActive(true);
            central.SetTrigger("goEst");
            currentFrontElement = estElement;
            return;
        }
        if (direction == PEDirections.West)
        {
            this.fireDirection = PEDirections.West;
            westElement.gameObject.SetActive(true);
            central.SetTrigger("goWest");
            currentFrontElement = westElement;
            return;
        }
        if (direction == PEDirections.Sud)
        {
            this.fireDirection = PEDirections.Sud;
            sudElement.gameObject.SetActive(true);
            central.SetTrigger("goSud");  
            currentFrontElement = sudElement;
        }
        
    }

    public Vector3 GetFireDirection()
    {
        return this.fireDirection;
    }

    public Vector3 GetPatternDirection(int turn)
    {
        // The turn wraps around the pattern. For example, with pattern "NES", turn 4 gives 4 % 3 =
        // 1, so 'E' and Est. An empty pattern makes the modulo divide by zero and throw.
        char[] chars = this.pattern.ToCharArray();
        int miniIndex = turn % chars.Length;
        switch(chars[miniIndex])
        {
            case 'N': return PEDirections.Nord;
            case 'E': return PEDirections.Est;
            case 'S': return PEDirections.Sud;
            case 'W': return PEDirections.West;
            // '0' and any other character both give None.
            case '0': return PEDirections.None;
            default: return PEDirections.None;
        }
    }

    /// <summary>
    /// fireDirection is always stored, but the front element changes only for the four known
    /// directions. For anything else the previous element stays. No animator is triggered and no
    /// object is activated here.
    /// </summary>
    public void SetFireDirection(Vector3 direction)
    {
        this.fireDirection = direction;

        if(direction == PEDirections.Nord)
        {
            currentFrontElement = nordElement;
            return;
        }
        if (direction == PEDirections.Est)
        {
            currentFrontElement = estElement;
            return;
        }
        if (direction == PEDirections.Sud)
        {
            currentFrontElement = sudElement;
            return;
        }
        if (direction == PEDirections.West)
        {
            currentFrontElement = westElement;
        }
    }

    public int GetCurrentTurn()
    {
        return this.currentTurn;
    }

    public void IncrementTurn()
    {
        this.currentTurn++;
    }

    public override void RunAction(PERenderAction action)
    {
        if (action.GetActionType() == PERenderAction.actionType.Animation)
        {
            string trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
            // The direction parameter is optional and stays None when absent. Only the
            // setDirection and front triggers below use it.
            string directionStr = PERenderAction.GetParameterValue("direction", action.GetActionParameters());
            Vector3 direction = PEDirections.None;
            if(directionStr != null){
                direction = PERenderAction.GetVectorFromString(directionStr);
            }
            if (trigger != null)
            {
                if(trigger == "shot")
                {
                    // The shot plays on the front element chosen by Initialize or
                    // SetFireDirection. It does not use the direction parameter.
                    currentFrontElement.SetTrigger(trigger);
                    action.Done();
                    return;
                }
                if (trigger == "turn")
                {
                    // A pattern of one character never changes facing, so the turn animation is
                    // skipped, but the action is still marked done.
                    if (pattern.Length != 1)
                    {
                        central.SetTrigger(trigger);                    
                    }
                    action.Done();
                    return;
                }
                // The central animator turns to the given direction, and SetFireDirection is
                // called even when the direction is None. In that case fireDirection becomes None
                // and the front element is unchanged.
                if (trigger == "setDirection")
                {
                    if (direction == PEDirections.Nord){
                        this.central.SetTrigger("goNord");
                    }else if(direction == PEDirections.Est){
                        this.central.SetTrigger("goEst");
                    }else if (direction == PEDirections.Sud){
                        this.central.SetTrigger("goSud");
                    }else if(direction == PEDirections.West){
                        this.central.SetTrigger("goWest");
                    }
                    this.SetFireDirection(direction);
                    action.Done();
                    return;
                }
                // This only shows the element for that direction and does not change which element
                // fires. Several front elements can be active at once until removeFrontDirection
                // hides them.
                if (trigger == "setFrontDirection")
                {
                    if (direction == PEDirections.Nord)
                    {
                        this.nordElement.gameObject.SetActive(true);
                    }
                    else if (direction == PEDirections.Est)
                    {
                        this.estElement.gameObject.SetActive(true);
                    }
                    else if (direction == PEDirections.Sud)
                    {
                        this.sudElement.gameObject.SetActive(true);
                    }
                    else if (direction == PEDirections.West)
                    {
                        this.westElement.gameObject.SetActive(true);
                    }
                    action.Done();
                    return;
                }

                if (trigger == "removeFrontDirection")
                {
                    if (direction == PEDirections.Nord)
                    {
                        this.nordElement.gameObject.SetActive(false);
                    }
                    else if (direction == PEDirections.Est)
                    {
                        this.estElement.gameObject.SetActive(false);
                    }
                    else if (direction == PEDirections.Sud)
                    {
                        this.sudElement.gameObject.SetActive(false);
                    }
                    else if (direction == PEDirections.West)
                    {
                        this.westElement.gameObject.SetActive(false);
                    }
                    action.Done();
                    return;
                }

            }else{
                // A null trigger is marked done and logged with the ParameterNull cause.
                action.Done();
                PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.ParameterNull);
                return;
            }
            
        }
        else
        {
            // WaitFor actions are passed to RunWaitingAction; any other type is marked done and
            // logged as unused.
            if (action.GetActionType() == PERenderAction.actionType.WaitFor)
            {
                this.RunWaitingAction(action);
                return;
            }
            action.Done();
            PEDebugUtils.ActionDismissed(action, this.GetType(), PEDebugUtils.causes.TypeNotUsed);
        }
    }

    public static PERenderAction GetAnimationActionFire(int order)
    {
        PERenderAction.actionType actionType = PERenderAction.actionType.Animation;
        string actor = "arrow360Fire";
        string[] parameters = new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=shot"};
        return new PERenderAction(actionType, actor, parameters, order);
    }

    public static PERenderAction GetAnimationTurning(int order)
    {
        PERenderAction.actionType actionType = PERenderAction.actionType.Animation;
        string actor = "arrow360Turn";
        string[] parameters = new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=turn" };
        return new PERenderAction(actionType, actor, parameters, order);
    }

    public static PERenderAction GetAnimationDirection(int order, Vector3 direction)
    {
        PERenderAction.actionType actionType = PERenderAction.actionType.Animation;
        string actor = "arrow360SetDirection";
        // The direction travels as the text of Vector3.ToString. RunAction turns it back with
        // GetVectorFromString and compares it with ==, so the parsed vector must match one of the
        // PEDirections values to pick a branch.
        string[] parameters = new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=setDirection", "direction="+ direction.ToString() };
        return new PERenderAction(actionType, actor, parameters, order);
    }

    public static PERenderAction GetAnimationDirectionFront(int order, Vector3 direction)
    {
        PERenderAction.actionType actionType = PERenderAction.actionType.Animation;
        string actor = "arrow360SetDirectionFront";
        // Builds the action that makes RunAction show the front element for the given direction.
        string[] parameters = new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=setFrontDirection", "direction=" + direction.ToString() };
        return new PERenderAction(actionType, actor, parameters, order);
    }

    public static PERenderAction GetAnimationRemoveDirectionFront(int order, Vector3 direction)
    {
        PERenderAction.actionType actionType = PERenderAction.actionType.Animation;
        string actor = "arrow360RemoveDirectionFront";
        // Builds the action that makes RunAction hide the front element for the given direction.
        string[] parameters = new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=removeFrontDirection", "direction=" + direction.ToString() };
        return new PERenderAction(actionType, actor, parameters, order);
    }

}
