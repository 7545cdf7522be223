/*
 * A barrel game element that plays the render actions queued for it: moves with a push sound,
 * impact damage overlays, starting and ending flames, and break, in-water or fall triggers on its
 * own animator. Initialize finds named child objects (the impact and flame animators and three
 * damage overlays) and hides the overlays. RunAction then reveals overlays by damage index and
 * sets the flags that the getters read. The static builders create the Animation actions that
 * RunAction understands, each with a trigger parameter. Initialize must run before RunAction,
 * because RunAction dereferences the fields it fills.
 */
using UnityEngine;

public class PEOilBarrelElement : PEGameElement
{
	/// <summary>
	/// Damage overlay objects indexed by damage level 0 to 2, filled by child name in Initialize.
	/// </summary>
	private GameObject[] damages;
	private Animator impact;
	private bool destroyed;
	private Animator flames;

	public Animator barrelAnimator;

	public GameObject powderStack;

	/// <summary>
	/// -1 means no impact has been applied yet; it is overwritten by the "damage" parameter of each
	/// impact action.
	/// </summary>
	private int currentDamage = -1;
	/// <summary>
	/// Size of the damages array; GetMaxDamage reports one less than this.
	/// </summary>
	private int maxDamage = 3;

	private bool inWater;
	private bool inRiver;



	public override void Initialize()
	{
		// The array is sized before the child loop writes indexes 0 to 2 into it.
		damages = new GameObject[maxDamage];

		// If several child animators are named "impact", the last one found is kept.
		foreach (Animator anim in gameObject.GetComponentsInChildren<Animator>())
		{
			if (anim.gameObject.name == "impact")
			{
				impact = anim;
			}
		}
		// Only direct children are walked here, unlike GetComponentsInChildren above. Every direct
		// child moves to the "Current" layer, whether or not it is a damage overlay.
		foreach(Transform child in transform) 
		{
			if (child.gameObject.name == "BoxBreak_1")
			{
				damages[0] = child.gameObject;
				damages[0].SetActive(false);
			}else if (child.gameObject.name == "BoxBreak_2")
			{
				damages[1] = child.gameObject;
				damages[1].SetActive(false);
			}else if (child.gameObject.name == "BoxBreak_3") {
				damages[2] = child.gameObject;
				damages[2].SetActive(false);
			}
			child.gameObject.layer = LayerMask.NameToLayer ("Current");
		}
		foreach(Animator anim in gameObject.GetComponentsInChildren<Animator>()) {
			if (anim.gameObject.name == "Element_Flams")
			{
				flames = anim;
			}
		}
		// The powder stack starts hidden; a "break" trigger shows it and "startFlames" hides it
		// again.
		powderStack.SetActive(false);
	}

	public int GetCurrentDamage() 
	{
		return currentDamage;
	}

	public bool IsDestroyed() {
		return destroyed;
	}

	public void SetDestroyed() {
		destroyed = true;
	}
		

	public int GetMaxDamage()
	{
		// Returns the highest valid index into damages, not its length: 3 - 1 = 2.
		return maxDamage - 1;
	}

	public bool IsInWater() {
		return inWater;
	}

	public bool IsInRiver() {
		return inRiver;
	}

	public void SetInRiver() {
		inRiver = true;
	}

	public override void RunAction (PERenderAction action)
	{
		// Horizontal moves (y == 0) play the push sound when both parameters are present.
		// RunMoveAction runs either way.
		if (action.GetActionType () == PERenderAction.actionType.Move) {
			string moveVector = PERenderAction.GetParameterValue ("moveVector", action.GetActionParameters ());
			string duration = PERenderAction.GetParameterValue ("duration", action.GetActionParameters ());

			if (moveVector != null && duration != null) {
				Vector2 moveValue = PERenderAction.GetVectorFromString (moveVector);

				if (moveValue.y == 0) {
					GetComponentInChildren<PESupervisorAudio> ().PlayClip (PEValuesMapping.PUSHWOOD_AUDIO);
				}
			}

			RunMoveAction (action);

		} else if (action.GetActionType () == PERenderAction.actionType.Animation) {

			string trigger = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());

			if (trigger != null) {
				if (trigger == "impact") {
					string damage = PERenderAction.GetParameterValue ("damage", action.GetActionParameters ());
					if (damage != null) {
						// The parsed value picks the overlay: "damage=1" activates damages[1].
						// Overlays shown earlier stay active, so damage builds up visually.
						currentDamage = int.Parse (damage);
						damages [int.Parse (damage)].SetActive (true);
						impact.SetTrigger (trigger);
						impact.GetComponent <PEElementAudioProxy>().PlayClip("BoxImpact");
					} else {
						// action.Done is still reached after the trigger chain below.
						PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
					}
				} else if (trigger == "startFlames") {
					flames.SetTrigger (trigger);
					flames.GetComponent <PEElementAudio>().PlayClip ();
					// If the powder stack is hidden, the barrel itself plays "burn"; otherwise the
					// flames only remove the powder stack.
					if (!powderStack.activeSelf) {
						barrelAnimator.SetTrigger ("burn");
					} else {
						powderStack.SetActive(false);
					}
					action.Done ();
				} else if(trigger == "endFlames") {
					flames.SetTrigger (trigger);
					action.Done ();
				} else {
					// "break" and "inWater" both clear all three overlays. Only "break" shows the
					// powder stack, and only "inWater" sets the flag read by IsInWater. Other
					// triggers, such as "fall" or "fallSpike", go straight to the barrel animator.
					if (trigger == "break" || trigger == "inWater")
					{
						damages [0].SetActive (false);
						damages [1].SetActive (false);
						damages [2].SetActive (false);
						if (trigger == "break")
						{
							powderStack.SetActive (true);
						}
					}

					if (trigger == "inWater") {
						inWater = true;
					}
					barrelAnimator.SetTrigger (trigger);
				}
				// Every non-null trigger reaches this call.
				action.Done ();
			} else {
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
		} else if(action.GetActionType()== PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		} else if(action.GetActionType()== PERenderAction.actionType.WaitTime) {
			RunWaitTimeAction (action);
		} else {
			action.Done ();
			PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	/// <summary>
	/// The "break" trigger clears the damage overlays and shows the powder stack.
	/// </summary>
	public static PERenderAction GetAnimationActionDestroy (int order)
	{
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"boxDestroy",
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=break",
			},
			order
		);
	}

	public static PERenderAction GetAnimationActionInWater (int order)
	{
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"boxInWater",
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=inWater",
			},
			order
		);
	}

	/// <summary>
	/// Sends "fallSpike" under the id "destroyHole"; GetAnimationActionFall reuses that id with
	/// "fall".
	/// </summary>
	public static PERenderAction GetAnimationActionDestroyHole(int order) {
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"destroyHole",
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=fallSpike",
			},
			order
		);
	}

	public static PERenderAction GetAnimationActionFall(int order) {
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"destroyHole", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=fall",
			},
			order
		);
	}

	/// <summary>
	/// damageType becomes the index into damages when RunAction handles the impact.
	/// </summary>
	public static PERenderAction GetAnimationActionDamage(int damageType, int order) {
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"hitDamage",
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=impact",
				"damage=" + damageType
		},order);
	}

	public static PERenderAction GetStartFireAnimation(int order) {
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"groundStartFireAnimation", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=startFlames",
			},order);
	}

	public static PERenderAction GetEndFireAnimation(int order) {
		return new PERenderAction (
			PERenderAction.actionType.Animation, 
			"groundEndFireAnimation", 
			new string[] { 
				PEValuesMapping.PARAMETER_TRIGGER + "=endFlames",
			},order);
	}
}
