/*
 * Cycles a wind through the directions named in the sequence string and pushes objects every few
 * turns. Initialize finds the camera particle manager, picks the first wind, registers itself with
 * the level controller and queues the in animation. MustMoveObjects is called once per turn: it
 * advances currentTurn, and when that reaches turnMove it resets it, steps sequenceCounter and
 * returns true. RunAction forwards actions to the current or upcoming PECharonWind and adds camera
 * effects and sound for attacks.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PECharonManager : PEGameElement {
	/// <summary>
	/// Each character picks a wind: N, E, S or W; any other character means no wind for that step.
	/// </summary>
	public String sequence = "NESW";

	private readonly int turnMove = 3;

	private int currentTurn = 0;

	private int sequenceCounter = 0;

	private PECharonWind currentWind;

	private PECharonWind nextWind;

	private PECharonCameraParticuleManager cameraEffect;

	public PECharonWind nord;

	public PECharonWind est;

	public PECharonWind sud;

	public PECharonWind west;
	private PEElementAudio elementAudio;
	public override void Initialize() {
		// Expects a scene object named HellWind_all; if it is absent, Find returns null and this
		// line throws.
		cameraEffect = GameObject.Find("HellWind_all").GetComponent<PECharonCameraParticuleManager>();
		currentWind = getCurrentWind();
		nextWind = currentWind;
		PEGameController.GetInstance().GetCurrentLevelController().SetCharonPresent(this);
		AddRenderAction(GetAnimationIn(0));
		elementAudio = gameObject.GetComponent<PEElementAudio>();
	}

	public override void RunAction(PERenderAction action) {
		String trigger = PERenderAction.GetParameterValue(PEValuesMapping.PARAMETER_TRIGGER, action.GetActionParameters());
		// The in animation plays on nextWind, the wind about to take over, not on the current one.
		if (trigger == "in") {
			if (nextWind != null) {
				nextWind.RunAction(action);
			} else {
				action.Done();
				return;
			}
		} else if (trigger == "attack" && currentWind != null) {
			if (cameraEffect != null) {
				if (currentWind.nord) {
					cameraEffect.PlayNord();
				} else if (currentWind.est) {
					cameraEffect.PlayEst();
				} else if (currentWind.sud) {
					cameraEffect.PlaySud();
				} else if (currentWind.west) {
					cameraEffect.PlayWest();
				}
			}
			currentWind.RunAction(action);
			elementAudio.PlayClip();
			return;
		} else if (currentWind != null) {
			currentWind.RunAction(action);
			return;
		} else {
			action.Done();
		}
	}

	public Boolean MustMoveObjects() {
		// Example with NESW and counter 0: currentWind is nord, and nextWind is refreshed to est.
		if (nextWind == currentWind) {
			nextWind = getCurrentWind(true);
		}
		// Wraps the counter once it has passed the end; for example, 4 with NESW goes back to 0.
		if (sequenceCounter > sequence.Length - 1) {
			sequenceCounter = 0;
		}
		if (currentWind != getCurrentWind()) {
			currentWind = getCurrentWind();
			nextWind = getCurrentWind(true);
		}
		// With turnMove 3, the method returns false on the calls that find currentTurn at 0, 1 and
		// 2. It returns true on the fourth call, which also queues the next wind's in animation.
		if (currentTurn >= turnMove) {
			currentTurn = 0;
			sequenceCounter++;
			AddRenderAction(GetAnimationIn(0));
			return true;
		}
		currentTurn++;
		return false;
	}

	public int GetCurrentState() {
		return currentTurn;
	}

	public Vector3 GetMoveDirection() {
		if (currentWind == null) {
			return PEDirections.None;
		}
		if (currentWind.nord) {
			return PEDirections.Nord;
		}
		if (currentWind.est) {
			return PEDirections.Est;
		}
		if (currentWind.sud) {
			return PEDirections.Sud;
		}
		if (currentWind.west) {
			return PEDirections.West;
		}
		return PEDirections.None;
	}

	private PECharonWind getCurrentWind(bool next = false) {
		Char[] chars = this.sequence.ToCharArray();

		char flagChar;
		if (next) {
			// Looks one step ahead and wraps to the first character at the end of the sequence.
			if (sequenceCounter + 1 > sequence.Length - 1) {
				flagChar = chars[0];
			} else {
				flagChar = chars[sequenceCounter + 1];
			}

		} else {
			flagChar = chars[sequenceCounter];
		}

		switch (flagChar) {
			case 'N':
				return nord;

			case 'E':
				return est;

			case 'S':
				return sud;

			case 'W':
				return west;

			case '0':
				return null;
			default:
				return null;
		}
	}
	public static PERenderAction GetAnimationState1(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "charon_wind_stat_1",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=stat1" }, order);
	}

	public static PERenderAction GetAnimationState2(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "charon_wind_stat_2",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=stat2" }, order);
	}

	public static PERenderAction GetAnimationAttack(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "charon_wind_stat_attack",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=attack" }, order);
	}

	public static PERenderAction GetAnimationIn(int order) {
		return new PERenderAction(PERenderAction.actionType.Animation, "charon_wind_in",
		new string[] { PEValuesMapping.PARAMETER_TRIGGER + "=in" }, order);
	}
}
