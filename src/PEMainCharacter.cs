/*
 * Plays the render actions the level controller sends to the character. Animation actions set
 * Animator triggers or bools. Activation actions change the PEElementInfo rules of a dead body, an
 * engine action can clear the move stack, and the other types go to the PEGameElement base.
 * LateUpdate stores directions typed while the level renders in moveStack, then hands them one per
 * frame to levelController.Calculate once rendering stops, and doubles Time.timeScale while many
 * are queued. It also keeps state the level queries: the carried artefact, first tries towards a
 * void and a poison countdown. The static factories build the actions RunAction parses.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The playable character. The same component stays on the body when it dies: it is then a corps of the platform.
/// </summary>
public class PEMainCharacter : PEGameElement
{
	public Animator characterAnimator;
	public PEMouseIndicatorManager mouseIndicator;

	// Tint of the body by age: 0 alive, 1 the last corps ... 3 the oldest one
	public Color[] corpsColors = new Color[] {
		new Color (1f, 1f, 1f, 1f),
		new Color (0.75f, 0.75f, 0.8f, 1f),
		new Color (0.55f, 0.55f, 0.6f, 0.85f),
		new Color (0.4f, 0.4f, 0.45f, 0.65f)
	};

	/// <summary>
	/// The time scale used while enough moves are queued; ResetAcceleration sets it back to 1.
	/// </summary>
	private const float ACCELERATED_TIME_SCALE = 2f;

	private int currentArtefact = PEValuesMapping.ARTEFACT_NONE;
	private List<Vector3> firstTries = new List<Vector3> ();
	/// <summary>
	/// -1 means not poisoned; 0 means the next ShouldDieThisTurn returns true.
	/// </summary>
	private int lastingPoisonTurn = -1;
	/// <summary>
	/// Holds raw axis values; they become directions only when played, using the control mode of
	/// that frame.
	/// </summary>
	private Queue<Vector2> moveStack = new Queue<Vector2> ();
	private Vector2 lastInput = Vector2.zero;
	private bool accelerated = false;
	private bool wasWaitingForRender = false;
	/// <summary>
	/// Set by the teleportOut trigger; from then on LateUpdate takes no input.
	/// </summary>
	private bool departing = false;
	private PEElementAudioProxy audioProxy;

	public override void Initialize ()
	{
		// Tries, stacked moves, poison and departure are reset here, while the carried artefact is
		// kept.
		firstTries = new List<Vector3> ();
		moveStack = new Queue<Vector2> ();
		lastingPoisonTurn = -1;
		departing = false;
		if (characterAnimator == null)
		{
			// Searches inactive children too, so an Animator on a disabled child is still found.
			characterAnimator = gameObject.GetComponentInChildren<Animator> (true);
		}
		audioProxy = gameObject.GetComponentInChildren<PEElementAudioProxy> (true);
	}

	public override void RunAction (PERenderAction action)
	{
		if (action.GetActionType () == PERenderAction.actionType.Animation)
		{
			string trigger = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters ());
			string booleanName = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_BOOLEAN_ID, action.GetActionParameters ());
			string booleanValue = PERenderAction.GetParameterValue (PEValuesMapping.PARAMETER_BOOLEAN_VALUE, action.GetActionParameters ());

			if (trigger != null)
			{
				// setDirection reads its vector back from the direction parameter. Only the four
				// cardinal directions set a trigger, and any other value sets nothing, though the
				// action is still done.
				if (trigger == "setDirection")
				{
					string directionStr = PERenderAction.GetParameterValue ("direction", action.GetActionParameters ());
					Vector3 direction = directionStr != null ? PERenderAction.GetVectorFromString (directionStr) : PEDirections.None;
					if (direction == PEDirections.Nord)
					{
						SetAnimatorTrigger ("goNord");
					}
					else if (direction == PEDirections.Est)
					{
						SetAnimatorTrigger ("goEst");
					}
					else if (direction == PEDirections.Sud)
					{
						SetAnimatorTrigger ("goSud");
					}
					else if (direction == PEDirections.West)
					{
						SetAnimatorTrigger ("goWest");
					}
				}
				else
				{
					if (trigger == "impact")
					{
						string sound = PERenderAction.GetParameterValue ("sound", action.GetActionParameters ());
						// The proxy is looked up again in case Initialize has not run.
						if (audioProxy == null)
						{
							audioProxy = gameObject.GetComponentInChildren<PEElementAudioProxy> (true);
						}
						if (audioProxy != null && sound != null)
						{
							audioProxy.PlayClip (sound);
						}
					}
					else if (trigger == "teleportOut")
					{
						// Departure drops the queued moves, and LateUpdate stops reading input.
						departing = true;
						moveStack.Clear ();
					}
					else if (trigger == "poisonedBurst" || trigger == "poisonedStep1" || trigger == "poisonedStep2")
					{
						// The poisoned bool is set in addition to the trigger; StopPoisonEffects
						// clears it.
						SetAnimatorBool ("poisoned", true);
					}
					// Every trigger except setDirection is also set on the Animator under its own
					// name, impact and teleportOut included.
					SetAnimatorTrigger (trigger);
				}
				action.Done ();
			}
			else if (booleanName != null && booleanValue != null)
			{
				// The value is compared with PEValuesMapping.PARAMETER_TRUE, while
				// GetBooleanAction writes bool.ToString(), which gives "True" or "False"; the two
				// have to agree for true to be read.
				SetAnimatorBool (booleanName, booleanValue == PEValuesMapping.PARAMETER_TRUE);
				action.Done ();
			}
			else
			{
				// An action with neither a trigger nor a boolean is still marked done, so it does
				// not stay pending.
				action.Done ();
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
		}
		else if (action.GetActionType () == PERenderAction.actionType.Activation)
		{
			PEElementInfo info = gameObject.GetComponent<PEElementInfo> ();
			string id = action.GetActionId ();
			if (info == null)
			{
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.ParameterNull);
			}
			else if (id == "killArrowActivation" || id == "killBolderActivation")
			{
				// the body stays on its tile and can be pushed
				info.isAnObstacle = true;
				info.canWalkOn = false;
			}
			else if (id == "killTrapHoleActivation")
			{
				// the body fills the hole
				info.isAnObstacle = false;
				info.canWalkOn = true;
			}
			else if (id == "killStillWaterActivation")
			{
				// only a stone body stays as a platform in the water
				info.isAnObstacle = false;
				// In still water the body can be walked on only when the character carried the
				// stone artefact.
				info.canWalkOn = currentArtefact == PEValuesMapping.ARTEFACT_STONE;
			}
			else if (id == "killFallActivation" || id == "demeterKillSecretRootActivation")
			{
				info.isAnObstacle = false;
				info.canWalkOn = false;
			}
			else
			{
				PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
			}
			// Every activation is marked done, including dismissed and unknown ids.
			action.Done ();
		}
		else if (action.GetActionType () == PERenderAction.actionType.Engine)
		{
			// Only the resetMoveStack command is handled here; any other engine command goes to
			// the base class.
			if (PERenderAction.GetParameterValue ("command", action.GetActionParameters ()) == "resetMoveStack")
			{
				moveStack.Clear ();
				action.Done ();
			}
			else
			{
				RunEngineAction (action);
			}
		}
		else if (action.GetActionType () == PERenderAction.actionType.Move)
		{
			RunMoveAction (action);
		}
		else if (action.GetActionType () == PERenderAction.actionType.WaitFor)
		{
			RunWaitingAction (action);
		}
		else if (action.GetActionType () == PERenderAction.actionType.WaitTime)
		{
			RunWaitTimeAction (action);
		}
		else
		{
			action.Done ();
			PEDebugUtils.ActionDismissed (action, GetType (), PEDebugUtils.causes.TypeNotUsed);
		}
	}

	// Moves typed while the platform renders: played one by one when the render is over
	void LateUpdate ()
	{
		PEGameController gameController = PEGameController.GetInstance ();
		// A body or a departing character takes no input, and a speed-up it started is removed.
		if (gameController == null || IsACorps () || departing)
		{
			ResetAcceleration ();
			return;
		}
		PELevelController levelController = gameController.GetCurrentLevelController ();
		// Outside play (another character, solution or cinematic mode), the input memory is
		// cleared, so nothing typed then is queued or compared later.
		if (levelController == null || levelController.GetCharacter () != gameObject || gameController.IsSolutionModeOn () || gameController.IsCinematicModeOn ())
		{
			lastInput = Vector2.zero;
			wasWaitingForRender = false;
			ResetAcceleration ();
			return;
		}

		float horizontal = Input.GetAxis ("Horizontal");
		float vertical = Input.GetAxis ("Vertical");
		Vector2 input = Vector2.zero;
		// Each axis has a 0.3 dead zone; for example, horizontal 0.2 with vertical -0.1 gives no
		// input.
		if (vertical >= 0.3f || vertical <= -0.3f || horizontal >= 0.3f || horizontal <= -0.3f)
		{
			input = new Vector2 (horizontal, vertical);
		}

		// a key pressed while the platform renders waits in the stack (the game controller plays the others)
		PEGameController.ControlMode controlMode = gameController.GetCurrentControlMode ();
		// A direction is queued only if the level was rendering in the previous frame, the input
		// maps to a different direction than last frame's, and the stack is below maxMoveStack. So
		// holding right for ten frames queues it once.
		if (wasWaitingForRender && input != Vector2.zero && gameController.GetDirectionVector (input.x, input.y, controlMode) != gameController.GetDirectionVector (lastInput.x, lastInput.y, controlMode) && moveStack.Count < gameController.maxMoveStack)
		{
			moveStack.Enqueue (input);
		}
		// At most one queued move is played per frame, and only when the level is not rendering.
		if (!levelController.IsWaitingForRender () && moveStack.Count > 0)
		{
			Vector2 stacked = moveStack.Dequeue ();
			Vector3 direction = gameController.GetDirectionVector (stacked.x, stacked.y, controlMode);
			// Input that maps to no direction is dropped without calling Calculate.
			if (direction != PEDirections.None)
			{
				levelController.Calculate (direction);
			}
		}
		lastInput = input;
		// Read after a possible Calculate, so a render started this frame counts as waiting for
		// the next frame.
		wasWaitingForRender = levelController.IsWaitingForRender ();

		// For example, with a threshold of 3, three queued moves double the speed. It stays
		// doubled while one or two remain and returns to 1 only when the stack is empty.
		if (moveStack.Count >= gameController.moveAccelerationThreshold)
		{
			Time.timeScale = ACCELERATED_TIME_SCALE;
			accelerated = true;
		}
		else if (moveStack.Count == 0)
		{
			ResetAcceleration ();
		}
	}

	void ResetAcceleration ()
	{
		if (accelerated)
		{
			// Resets only a speed-up this component set, so it does not override a time scale set
			// elsewhere.
			Time.timeScale = 1;
			accelerated = false;
		}
	}

	public Queue<Vector2> GetMoveStack ()
	{
		return moveStack;
	}

	// Animation event at the end of the departure animation
	public void DepartureEnd ()
	{
		PEGameController.GetInstance ().CallTransitionToMenu ();
	}

	public int GetCurrentArtefact ()
	{
		return currentArtefact;
	}

	public void SetCurrentArtefact (int artefact)
	{
		currentArtefact = artefact;
	}

	public bool IsACorps ()
	{
		return gameObject.tag == PEValuesMapping.TAG_CORPS;
	}

	public void SetCorpsColor (int colorIndex)
	{
		// The index is clamped to the array; for example, 7 with four colours gives the oldest
		// tint, and -1 gives the living tint.
		Color color = corpsColors [Mathf.Clamp (colorIndex, 0, corpsColors.Length - 1)];
		// The mouse indicator's sprites are left untinted.
		SpriteRenderer[] indicatorRenderers = mouseIndicator != null ? mouseIndicator.GetComponentsInChildren<SpriteRenderer> (true) : new SpriteRenderer[0];
		foreach (SpriteRenderer sr in gameObject.GetComponentsInChildren<SpriteRenderer> (true))
		{
			if (System.Array.IndexOf (indicatorRenderers, sr) < 0)
			{
				sr.color = color;
			}
		}
	}

	// The first try towards a void only unbalances the character, the second one in the same direction passes
	public void SetFirstTry (Vector3 direction)
	{
		// Each direction is stored once; ResetAllTry forgets them all.
		if (!firstTries.Contains (direction))
		{
			firstTries.Add (direction);
		}
	}

	public bool FirstTryPassed (Vector3 direction)
	{
		return firstTries.Contains (direction);
	}

	public void ResetAllTry ()
	{
		firstTries.Clear ();
	}

	// Poison: the count goes down once a move is resolved (ShouldDieThisTurn is asked once per move)
	public void SetPoisoned (int turns)
	{
		lastingPoisonTurn = turns;
	}

	public bool IsPoisoned ()
	{
		return lastingPoisonTurn >= 0;
	}

	public int GetLastingPoisonTurn ()
	{
		return lastingPoisonTurn;
	}

	public bool IsLastTurnBeforDeath ()
	{
		return lastingPoisonTurn == 1;
	}

	public bool ShouldDieThisTurn ()
	{
		// Only a poisoned character can die of poison.
		if (!IsPoisoned ())
		{
			return false;
		}
		if (lastingPoisonTurn == 0)
		{
			return true;
		}
		// For example, after SetPoisoned(2), the first call goes from 2 to 1, the second from 1 to
		// 0, and the third returns true. It keeps returning true until RemovePoison, since 0 is
		// never decremented.
		lastingPoisonTurn--;
		return false;
	}

	public void RemovePoison ()
	{
		lastingPoisonTurn = -1;
	}

	public void StopPoisonEffects ()
	{
		SetAnimatorBool ("poisoned", false);
	}

	private void SetAnimatorTrigger (string trigger)
	{
		if (characterAnimator != null)
		{
			characterAnimator.SetTrigger (trigger);
		}
	}

	private void SetAnimatorBool (string booleanName, bool value)
	{
		if (characterAnimator != null)
		{
			characterAnimator.SetBool (booleanName, value);
		}
	}

	public static PERenderAction GetSetCharacterDirection (Vector3 direction, int order)
	{
		// The direction's ToString text is read back by PERenderAction.GetVectorFromString in
		// RunAction.
		return new PERenderAction (PERenderAction.actionType.Animation, "characterDirection",
			new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=setDirection", "direction=" + direction.ToString () }, order);
	}

	private static PERenderAction GetTriggerAction (string id, string trigger, int order)
	{
		// Parameters are "name=value" strings, read by PERenderAction.GetParameterValue.
		return new PERenderAction (PERenderAction.actionType.Animation, id,
			new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=" + trigger }, order);
	}

	private static PERenderAction GetBooleanAction (string id, string booleanName, bool value, int order)
	{
		return new PERenderAction (PERenderAction.actionType.Animation, id,
			new string[] { PEValuesMapping.PARAMETER_BOOLEAN_ID + "=" + booleanName, PEValuesMapping.PARAMETER_BOOLEAN_VALUE + "=" + value.ToString () }, order);
	}

	public static PERenderAction GetAnimationWalkStart (int order)
	{
		return GetTriggerAction ("characterWalkStart", "walkStart", order);
	}

	public static PERenderAction GetAnimationReturnIdle (int order)
	{
		return GetTriggerAction ("characterReturnIdle", "idle", order);
	}

	public static PERenderAction GetAnimationActionStartIdle (int order)
	{
		return GetTriggerAction ("characterStartIdle", "startIdle", order);
	}

	public static PERenderAction GetAnimationActionArrival (int order)
	{
		return GetTriggerAction ("characterArrival", "arrival", order);
	}

	public static PERenderAction GetAnimationActionUnbalanced (int order)
	{
		return GetTriggerAction ("characterUnbalanced", "unbalanced", order);
	}

	public static PERenderAction GetAnimationActionImpact (int order, string sound)
	{
		// The sound name goes with the impact trigger and is played through the audio proxy when
		// the action runs.
		return new PERenderAction (PERenderAction.actionType.Animation, "characterImpact",
			new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=impact", "sound=" + sound }, order);
	}

	public static PERenderAction GetAnimationActionKillArrow (int order)
	{
		return GetTriggerAction ("characterKillArrow", "killArrow", order);
	}

	public static PERenderAction GetAnimationActionKillBolder (int order)
	{
		return GetTriggerAction ("characterKillBolder", "killBolder", order);
	}

	public static PERenderAction GetAnimationActionKillDrowning (int order)
	{
		return GetTriggerAction ("characterKillDrowning", "killDrowning", order);
	}

	public static PERenderAction GetAnimationActionKillFall (int order)
	{
		return GetTriggerAction ("characterKillFall", "killFall", order);
	}

	public static PERenderAction GetAnimationActionKillTrapHole (int order)
	{
		return GetTriggerAction ("characterKillTrapHole", "killTrapHole", order);
	}

	public static PERenderAction GetAnimationActionDemeterKillSecretRoot (int order)
	{
		// The id and trigger name a seed planting, while the matching activation is
		// demeterKillSecretRootActivation.
		return GetTriggerAction ("characterPlantSeed", "plantSeed", order);
	}

	public static PERenderAction GetAnimationActionStartFire (int order)
	{
		return GetTriggerAction ("characterStartFire", "startFire", order);
	}

	public static PERenderAction GetAnimationActionEndFire (int order)
	{
		return GetTriggerAction ("characterEndFire", "endFire", order);
	}

	public static PERenderAction GetAnimationCorpseBurn (int order)
	{
		return GetTriggerAction ("corpsBurn", "burn", order);
	}

	public static PERenderAction GetAnimationCorpsVanish (int order)
	{
		return GetTriggerAction ("corpsVanish", "vanish", order);
	}

	public static PERenderAction GetAnimationSlide (int order)
	{
		return GetTriggerAction ("characterSlide", "slide", order);
	}

	public static PERenderAction GetAnimationTeleportOut (int order)
	{
		return GetTriggerAction ("characterTeleportOut", "teleportOut", order);
	}

	public static PERenderAction GetAnimationPoisonedStep1 (int order)
	{
		return GetTriggerAction ("characterPoisonedStep1", "poisonedStep1", order);
	}

	public static PERenderAction GetAnimationPoisonedStep2 (int order)
	{
		return GetTriggerAction ("characterPoisonedStep2", "poisonedStep2", order);
	}

	public static PERenderAction GetAnimationPoisonedBurst (int order)
	{
		return GetTriggerAction ("characterPoisonedBurst", "poisonedBurst", order);
	}

	public static PERenderAction GetAnimationActionStoneGetTrigger (int order)
	{
		return GetTriggerAction ("characterGetStone", "getStone", order);
	}

	public static PERenderAction GetAnimationActionFireGetTrigger (int order)
	{
		return GetTriggerAction ("characterGetFire", "getFire", order);
	}

	public static PERenderAction GetAnimationActionPuppetGetTrigger (int order)
	{
		return GetTriggerAction ("characterGetPuppet", "getPuppet", order);
	}

	public static PERenderAction GetAnimationActionStoneGetBoolean (int order, bool value)
	{
		return GetBooleanAction ("characterStone", "stone", value, order);
	}

	public static PERenderAction GetAnimationActionFireGetBoolean (int order, bool value)
	{
		return GetBooleanAction ("characterFire", "fire", value, order);
	}

	public static PERenderAction GetAnimationActionPuppetGetBoolean (int order, bool value)
	{
		return GetBooleanAction ("characterPuppet", "puppet", value, order);
	}

	public static PERenderAction GetEngineActionResetMoveStack (int order)
	{
		// RunAction recognises this action by its command parameter, not by its id.
		return new PERenderAction (PERenderAction.actionType.Engine, "resetMoveStack", new string[] { "command=resetMoveStack" }, order);
	}

	public static PERenderAction GetActivationActionKillArrow ()
	{
		// Activation actions carry no parameters and order 0; RunAction matches them by id alone.
		return new PERenderAction (PERenderAction.actionType.Activation, "killArrowActivation", new string[] { }, 0);
	}

	public static PERenderAction GetActivationActionKillBolder ()
	{
		return new PERenderAction (PERenderAction.actionType.Activation, "killBolderActivation", new string[] { }, 0);
	}

	public static PERenderAction GetActivationActionKillFall ()
	{
		return new PERenderAction (PERenderAction.actionType.Activation, "killFallActivation", new string[] { }, 0);
	}

	public static PERenderAction GetActivationActionKillStillWater ()
	{
		return new PERenderAction (PERenderAction.actionType.Activation, "killStillWaterActivation", new string[] { }, 0);
	}

	public static PERenderAction GetActivationActionKillTrapHole ()
	{
		return new PERenderAction (PERenderAction.actionType.Activation, "killTrapHoleActivation", new string[] { }, 0);
	}

	public static PERenderAction GetActivationActionDemeterKillSecretRoot ()
	{
		return new PERenderAction (PERenderAction.actionType.Activation, "demeterKillSecretRootActivation", new string[] { }, 0);
	}
}
