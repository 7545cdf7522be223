/*
 * Ground tile carrying a fire circuit. At initialization it collects the flame animators among its
 * children, then drives them, a separate block animator and the circuit object from render
 * actions. Flame triggers go to every collected flame along with its sound, "removeCircuit" hides
 * the circuit, and any other trigger animates the block. Move actions play a sound on horizontal
 * moves before the base move handler runs, and WaitFor and WaitTime actions go to their base
 * handlers. A burned flag is kept through IsBurned and SetBurned.
 */
using UnityEngine;
using System.Collections.Generic;


public class PEFireCircuitGroundTile : PEGameElement
{
    public GameObject circuit;
    public Animator blockAnimator;

    public bool connectNord;
    public bool connectEst;
    public bool connectSud;
    public bool connectWest;

    /// <summary>
    /// Only SetBurned changes this flag, and nothing in this class resets it to false.
    /// </summary>
    private bool isBurned;

    /// <summary>
    /// Filled by Initialize. If Initialize has not run, the startFlames and endFlames triggers
    /// reach no animator.
    /// </summary>
    List<Animator> flames = new List<Animator>();

    public override void Initialize ()
    {
        Animator[] animatorList = gameObject.GetComponentsInChildren<Animator>();
        foreach (Animator animator in animatorList)
        {
            // Only animators whose object name starts with "Element_Flams" count as flames, so
            // renaming one removes it from the fire animations. GetComponentsInChildren also
            // returns an animator on this object itself.
            if (animator.gameObject.name.StartsWith("Element_Flams"))
            {
                flames.Add(animator);
            }
        }        
    }

    public override void RunAction (PERenderAction action) {
        if (action.GetActionType() == PERenderAction.actionType.Animation)
        {
            string triggerParameter = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
            if (triggerParameter != null)
            {
                // startFlames and endFlames go to every flame animator and play each flame's
                // PEElementAudio clip when it has one. The early return keeps these triggers from
                // also reaching the block animator below.
                if (triggerParameter == "startFlames" || triggerParameter == "endFlames")
                {
                    PEElementAudio audioScript = null;

                    foreach (Animator animator in flames)
                    {
                        animator.SetTrigger (triggerParameter);
                        audioScript = animator.GetComponent<PEElementAudio> ();

                        if (audioScript != null)
                        {
                            audioScript.PlayClip ();
                        } 
                    }

                    action.Done();

                    return;
                }
            }

            // This is reached for every other trigger, and also for a null one, since the flame
            // check above is skipped in that case. "removeCircuit" deactivates the circuit object
            // instead of animating, and any other non-null trigger goes to the block animator.
            if (triggerParameter == "removeCircuit")
            {
                circuit.SetActive(false);   
                action.Done();
            }       
            else if (triggerParameter != null)
            {
                blockAnimator.SetTrigger(triggerParameter);       
                action.Done();
            }
            else
            {
                action.Done();
                PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.ParameterNull);
            }
        }
        else if (action.GetActionType() == PERenderAction.actionType.Move)
        {
            string vectorParameter = PERenderAction.GetParameterValue("moveVector", action.GetActionParameters());
            string durationParam = PERenderAction.GetParameterValue("duration", action.GetActionParameters());

            if (vectorParameter != null && durationParam != null)
            {
                Vector3 moveValue = PERenderAction.GetVectorFromString(vectorParameter);

                // The sound is considered only when both moveVector and duration are present. A
                // vector parsed as (1, 0, 0) plays this object's clip, while (0, -1, 0) does not.
                // RunMoveAction runs in every case.
                if (moveValue.y == 0)
                {
                    GetComponent<PEElementAudio>().PlayClip();
                }
            }

            RunMoveAction(action);
        }
        else if (action.GetActionType() == PERenderAction.actionType.WaitFor)
        {
            RunWaitingAction(action);
        }
        else if(action.GetActionType() == PERenderAction.actionType.WaitTime)
        {
            // WaitTime actions are handled here as well as WaitFor; any other type falls through
            // to dismissal.
            RunWaitTimeAction(action);
        }
        else
        {
            action.Done();
            PEDebugUtils.ActionDismissed(action, GetType(), PEDebugUtils.causes.TypeNotUsed);
        }  
    }

    public bool IsBurned()
    {
        return isBurned;
    }

    public void SetBurned()
    {
        isBurned = true;
    }

    public static PERenderAction GetStartFireAnimation(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "groundStartFireAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=startFlames" }, order);
    }

    public static PERenderAction GetEndFireAnimation(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "groundEndFireAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=endFlames" }, order);
    }

    public static PERenderAction GetRemoveCircuitAnimation(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "removeCircuitAnimation", new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=removeCircuit" }, order);
    }

    /// <summary>
    /// The inWater, fall and fallSpike triggers built here and below have no special branch, so
    /// RunAction sends them to the block animator. The fall-hole builder uses the id "fallHole"
    /// with the trigger "fallSpike".
    /// </summary>
    public static PERenderAction GetAnimationActionInWater(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "circuitInWater", new string[] {PEValuesMapping.PARAMETER_TRIGGER+"=inWater" }, order);
    }

    public static PERenderAction GetAnimationActionFall(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "circuitFall", new string[] {PEValuesMapping.PARAMETER_TRIGGER+"=fall" }, order);
    }

    public static PERenderAction GetAnimationActionFallHole(int order)
    {
        return new PERenderAction(PERenderAction.actionType.Animation, "fallHole", new string[] {PEValuesMapping.PARAMETER_TRIGGER+"=fallSpike" }, order);
    }

}
