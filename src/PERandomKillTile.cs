/*
 * A boss-fight tile that registers itself on Awake, outside cinematic mode, with the boss fight
 * manager: as a random kill tile, or as one of two pattern kinds with a position. TelegraphAndWait
 * starts a countdown and queues the first telegraph. NotifyCalculate is then called once per turn:
 * it queues "telegraph2" one turn before the end, then the kill animation, and marks the tile
 * deadly for that turn. RunAction sends each trigger to the spike, maze or mushroom animator,
 * chosen by the pattern flags.
 */
using UnityEngine;

/// <summary>
/// This tile telegraphs an attack for a number of turns, then plays its "kill" animation and is deadly for that turn.
/// </summary>
public class PERandomKillTile : PEGameElement
{
	/// <summary>
	/// -1 means no countdown is running; otherwise it holds how many NotifyCalculate calls lead to
	/// the kill.
	/// </summary>
	private int waitingTurn = -1;
	private int waitedTurn;
	private bool deadly;
	/// <summary>
	/// Used only for the maze animator. It stays black unless the color overload of
	/// TelegraphAndWait sets it.
	/// </summary>
	private Color spriteColor = Color.black;

	public bool isPartOfAPattern;
	public bool isPattern2;
	public int patternPosition;
	public Animator FX_spike_Element;
	public Animator FX_mushrom_Element; // For the boss
	public Animator FX_maze_Element;


	/// <summary>
	/// Registration happens in Awake, so an object named by BOSS_FIGHT_MANAGER must already exist
	/// in the scene.
	/// </summary>
	private void Awake() {
		if (!PEGameController.GetInstance().IsCinematicModeOn()) {
			if (isPartOfAPattern) {
				if(isPattern2) {
					GameObject.Find(PEValuesMapping.BOSS_FIGHT_MANAGER).GetComponent<PEBossFightManager>().RegisterAsPatternKill2(this.gameObject, patternPosition);
				} else {
					// The mushroom effect is hidden on every tile except pattern 2 tiles, which
					// animate it in RunAction.
					if( FX_mushrom_Element != null) {
						FX_mushrom_Element.gameObject.SetActive (false);
					}
					GameObject.Find(PEValuesMapping.BOSS_FIGHT_MANAGER).GetComponent<PEBossFightManager>().RegisterAsPatternKill(this.gameObject, patternPosition);
				}
			} else {
				if (FX_mushrom_Element != null) {
					FX_mushrom_Element.gameObject.SetActive (false);
				}
				GameObject.Find(PEValuesMapping.BOSS_FIGHT_MANAGER).GetComponent<PEBossFightManager>().RegisterAsRandomKill(this.gameObject);
			}
		}		
	}

	public override void Initialize()
	{
		
	}

	/// <summary>
	/// Resets both counters, so calling it again restarts the countdown.
	/// </summary>
	public void TelegraphAndWait(int waitFor) {
		waitedTurn = 0;
		waitingTurn = waitFor;
		AddRenderAction (GetTelegraphAnimation (0));
	}

	/// <summary>
	/// Use this method for custom color.
	/// The color is applied to the maze element when a pattern tile runs its animations.
	/// </summary>
	public void TelegraphAndWait(int waitFor, Color color) {
		// The color persists for later telegraphs until another call changes it.
		spriteColor = color;
		waitedTurn = 0;
		waitingTurn = waitFor;
		AddRenderAction (GetTelegraphAnimation (0));
	}

	public bool IsWaiting() {
		if (waitingTurn != -1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Return true only on the turn it is deadly, not the turn it is telegraphing/waiting
	/// </summary>
	public bool IsDeadlyThisTurn() {
		return deadly;
	}

	/// <summary>
	/// Manually called when calculation is done. Use to update the turn and animations
	/// </summary>
	public void NotifyCalculate() {
		// Trace with waitFor = 2: the first call makes waitedTurn 1 >= 1 and queues telegraph2;
		// the second makes it 2 >= 2, queues the kill, resets waitingTurn to -1 and sets deadly.
		// The next call finds -1 and clears deadly. With waitFor = 1 the first call kills at once
		// and telegraph2 is never shown.
		if (waitingTurn != -1) {
			waitedTurn++;
			if (waitedTurn >= waitingTurn) {
				//Do the attack, telegraph end
				PERenderAction charAction = PEGameController.GetInstance().GetCurrentLevelController().GetCharacterMove();
				// If the character has a move pending, a wait action keyed by this object's
				// instance id comes first (order 0), so the kill plays after the move (order 1).
				if (charAction != null) {
					AddRenderAction (PEGameElement.GetStandardWaitForAction (gameObject.GetInstanceID ().ToString (), charAction, 0));
				}
				AddRenderAction (GetKillAnimation (1));

				waitedTurn = 0;
				waitingTurn = -1;
				deadly = true;
			} else if(waitedTurn >= waitingTurn - 1)
			{
				//Telegraph start
				PERenderAction charAction = PEGameController.GetInstance().GetCurrentLevelController().GetCharacterMove();
				if (charAction != null) {
					AddRenderAction (PEGameElement.GetStandardWaitForAction (this.gameObject.GetInstanceID().ToString(), charAction, 0));
				}
				AddRenderAction (GetTelegraph2Animation (1));
			}
		} else {
			deadly = false;
		}
	}

	public void Pattern2RemoveMush() {
		AddRenderAction(GetRemoveAnimation(4));
	}
		
	/*
	 * Available parameter 
	 * - trigger = "telegraph" / "telegraph2" / "kill" / "remove"
	 */
	public override void RunAction (PERenderAction action)
	{
		if (action.GetActionType () == PERenderAction.actionType.Animation) {
			
			string trigger = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());

			if (trigger != null) {
				// Pattern 2 tiles drive the mushroom animator and walkability: "kill" blocks
				// walking and "remove" restores it.
				if (isPartOfAPattern && isPattern2) {
					FX_mushrom_Element.SetTrigger (trigger);
					if (trigger == "kill") {
						gameObject.GetComponent<PEElementInfo> ().canWalkOn = false;
					} else if (trigger == "remove"){
						gameObject.GetComponent<PEElementInfo> ().canWalkOn = true;
					}
				} else if(isPartOfAPattern) {
					// The material color is reapplied before every maze trigger.
					FX_maze_Element.gameObject.GetComponent<SpriteRenderer>().material.SetColor ("_Color", spriteColor);
					FX_maze_Element.SetTrigger (trigger);
				}else {
					FX_spike_Element.SetTrigger (trigger);
				}
				action.Done ();
			} else {
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
		} else if(action.GetActionType()== PERenderAction.actionType.WaitFor) {
			RunWaitingAction (action);
		} else {
			action.Done ();
			PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	/// <summary>
	/// Builds a "shot" trigger whose direction is the Vector3 written as text.
	/// </summary>
	public static PERenderAction GetArrowLinesAnimation (Vector3 fireDirection, int order) {
		return new PERenderAction (PERenderAction.actionType.Animation, "arrowLineAnimation", 
			new string[]{ PEValuesMapping.PARAMETER_TRIGGER + "=shot", 
				"direction=" + fireDirection.ToString()},
			order);
	}

	public static PERenderAction GetTelegraphAnimation(int order) {
		return new PERenderAction (PERenderAction.actionType.Animation, "randomKillTelegraphAnimation", 
			new string[]{ PEValuesMapping.PARAMETER_TRIGGER + "=telegraph"},
			order);
	}

	public static PERenderAction GetKillAnimation(int order) {
		return new PERenderAction (PERenderAction.actionType.Animation, "randomKill_killAnimation", 
			new string[]{ PEValuesMapping.PARAMETER_TRIGGER + "=kill"},
			order);
	}

	public static PERenderAction GetTelegraph2Animation(int order) {
		return new PERenderAction (PERenderAction.actionType.Animation, "randomKillTelegraph2Animation", 
			new string[]{ PEValuesMapping.PARAMETER_TRIGGER + "=telegraph2"},
			order);
	}

	public static PERenderAction GetRemoveAnimation(int order) {
		return new PERenderAction (PERenderAction.actionType.Animation, "randomKill_RemoveAnimation", 
			new string[]{ PEValuesMapping.PARAMETER_TRIGGER + "=remove"},
			order);
	}



}
