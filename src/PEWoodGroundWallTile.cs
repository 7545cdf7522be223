/*
 * Renders a wooden ground tile that can burn. Initialize finds the child Animator on an object
 * named Element_Flams, and RunAction routes render actions either to it or to the main animator.
 * The static factories build Animation actions whose trigger parameter RunAction reads back.
 */
using UnityEngine;

public class PEWoodGroundWallTile : PEGameElement {
	public Animator mainAnimator;
	private Animator flames;


	public override void Initialize () {
		// If several children carry that name, the last one found is kept. If none does, flames
		// stays null.
		foreach (Animator anim in this.gameObject.GetComponentsInChildren<Animator>()) {
			if (anim.gameObject.name == "Element_Flams") {
				flames = anim;
			}
		}

	}


	public override void RunAction (PERenderAction action) {
		
		if (action.GetActionType() == PERenderAction.actionType.Animation) {
			
			string param = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());

			// startFlames and endFlames go to the flames animator, and startFlames also plays its
			// audio clip. Any other trigger, such as burn, goes to mainAnimator. Each path marks
			// the action done.
			if (param != null) {
				
				if (param == "startFlames") {
					
					flames.SetTrigger (param);
					flames.GetComponent<PEElementAudio> ().PlayClip ();
					action.Done ();

				} else if (param == "endFlames") {
					
					flames.SetTrigger (param);
					action.Done ();

				} else {
					
					mainAnimator.SetTrigger (param);
					action.Done ();
				
				}

			} else {
				// A missing trigger still marks the action done, then logs it as dismissed.
				action.Done ();
				PEDebugUtils.ActionDismissed (action, this.GetType (), PEDebugUtils.causes.ParameterNull);
			
			}
		
		} else if (action.GetActionType () == PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		
		} else if (action.GetActionType () == PERenderAction.actionType.WaitTime) {
			RunWaitTimeAction (action);
		
		} else {
			action.Done ();
			PEDebugUtils.ActionDismissed (action, this.GetType (), PEDebugUtils.causes.TypeNotUsed);
		
		}
	}



	public static PERenderAction GetStartFireAnimation(int order){
		string[] param = new string[] {PEValuesMapping.PARAMETER_TRIGGER + "=startFlames"};
		return new PERenderAction (PERenderAction.actionType.Animation, "groundStartFireAnimation", param ,order);
	}
	
	public static PERenderAction GetEndFireAnimation(int order){
		string[] param = new string[] {PEValuesMapping.PARAMETER_TRIGGER + "=endFlames"};
		return new PERenderAction (PERenderAction.actionType.Animation, "groundEndFireAnimation",param,order);
	}

	public static PERenderAction GetBurnBoxAnimation(int order){
		string[] param = new string[] {PEValuesMapping.PARAMETER_TRIGGER + "=burn"};
		return new PERenderAction (PERenderAction.actionType.Animation, "burnBoxAnimation", param ,order);
	}
}
