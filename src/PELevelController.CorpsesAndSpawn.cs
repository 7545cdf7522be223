/*
 * Handles the player character's death and respawn on the current platform. KillCurrentCharacter
 * turns the live character into a corpse, appends it to corpsLine, evicts the oldest corpse when
 * the per-platform limit would be exceeded, and sets respawnNeeded. SpawnACharacter later clears
 * that flag after placing a fresh instance on the first enabled respawn point. Removing a corpse
 * goes through DestroyCorps, which queues the vanish animation and replays what the corpse leaving
 * does to the tile under it: traps, water, lava, breaking ground and activators. Corpse colours
 * come from each corpse's position in corpsLine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using InControl;

public partial class PELevelController : MonoBehaviour {

	private void KillCurrentCharacter(){
		// The instance ID makes each corpse's name distinct, even after several deaths.
		currentPlayableCharacter.name = "Corps-" + currentPlayableCharacter.GetInstanceID ();
		currentPlayableCharacter.GetComponent<PEMainCharacter> ().mouseIndicator.Hide (true);
		if (currentPlayableCharacter.GetComponent<PEMainCharacter> ().IsPoisoned ()) {
			currentPlayableCharacter.GetComponent<PEMainCharacter> ().StopPoisonEffects ();
		}
		currentPlayableCharacter.tag = PEValuesMapping.TAG_CORPS;
		// The corpse now belongs to the current platform's scene.
		SceneManager.MoveGameObjectToScene (currentPlayableCharacter, GetCurrentPlatformScene ());
		// At most one corpse is evicted per death, always the oldest at index 0. Example: limit 3
		// with 3 corpses gives 3 + 1 > 3, so the first is removed and the line is back to 3 after
		// the Add.
		if (corpsLine.Count + 1 > gameController.GetCorpsPerPlatform ()) {
			PEElementInfo corps = corpsLine [0];
			corpsLine.RemoveAt (0);
			// Non-immediate destruction, so the evicted corpse plays its vanish animation and its
			// effect on the tile below is applied.
			DestroyCorps(corps, false);
		}
		corpsLine.Add(currentPlayableCharacter.GetComponent<PEElementInfo>());
		// SpawnACharacter resets this flag once a new character is placed.
		respawnNeeded = true;
		if(gameController.IsBossFightModeOn()){
			bossFightManager.ResetPatterns ();
		}
		PEAchievementManager.Instance.CheckAndUnlockAchievement (PEValuesMapping.ACH_DEATH_KEY);
		// This runs after the Add, so the new corpse is counted in the colour indices.
		SetCorpsColors ();
	}

	/// <summary>
	/// With the default onCleanUp, the corpse is only recorded in corpsToBeRemovedFromLine and
	/// corpsLine is left as is. With false, it is removed and destroyed at once.
	/// </summary>
	private void RemoveCorpsFromLine(PEElementInfo corps, bool onCleanUp = true){
		if (onCleanUp)
		{
			corpsToBeRemovedFromLine.Add(corps);
		}
		else
		{
			int index = corpsLine.IndexOf(corps);
			// A corpse that is not in the line is neither removed nor destroyed.
			if (index > -1)
			{
				PEElementInfo toRemove = corpsLine[index];
				corpsLine.RemoveAt(index);
				DestroyCorps(toRemove, false);
			}
		}

	}

	/// <summary>
	/// The index starts at the smaller of the limit and the line length and drops by one per
	/// non-null corpse, so the oldest gets the highest index. Example: limit 3 with 2 corpses gives
	/// indices 2 and 1. Null entries are skipped without using an index.
	/// </summary>
	public void SetCorpsColors(){
		int colorIndex = gameController.GetCorpsPerPlatform ();
		if (corpsLine.Count < colorIndex) {
			colorIndex = corpsLine.Count;
		}
		foreach (PEElementInfo corps in corpsLine) {
			if (corps != null) {
				PEMainCharacter pC = corps.gameObject.GetComponent<PEMainCharacter> ();
				if (pC != null) {
					pC.SetCorpsColor (colorIndex);

				}
				// The decrement also happens for a corpse without a PEMainCharacter, so the
				// indices of later corpses stay tied to their position.
				colorIndex--;
			}
		}
	}

	/// <summary>
	/// When immediate is true, the GameObject is destroyed directly with no animation or tile
	/// effects. Both paths end by marking the corpse for destruction.
	/// </summary>
	private void DestroyCorps(PEElementInfo corps, bool immediate){
		if (immediate) {
			Destroy (corps.gameObject);
		} else{
			// While a character move is in progress, the corpse waits for it before vanishing. The
			// wait is keyed by the corpse's instance ID.
			if(characterMove != null && corps != null){
				((PEMainCharacter)corps.GetElementActions ()).AddRenderAction (PEGameElement.GetStandardWaitForAction (corps.gameObject.GetInstanceID ().ToString (), characterMove, 2));
			}
			PERenderAction disparition = PEMainCharacter.GetAnimationCorpsVanish (0);
			((PEMainCharacter)corps.GetElementActions ()).AddRenderAction (disparition);
			PEElementInfo belowMeElement = null;
			// A corpse at floor 0, real or simulated, probes the tile under it for ground-level
			// effects. A corpse standing higher uses GetBelowElement in the else branch.
			if (corps.Floor == 0 || corps.GetSimulatedFloor () == 0) {

				// A real floor of 0 uses the corpse's own iso position. Otherwise the query goes
				// one step below the simulated location, where the corpse is expected to be.
				if (corps.Floor == 0) {
					if(corps != null){
						belowMeElement = GetInfoForCoordinate (corps.transform.GetComponent<IsoTransform> ().Position, true, PEValuesMapping.TAG_CORPS, false);
					}
				} else {
					if(corps != null){
						belowMeElement = GetInfoForCoordinate (corps.GetSimulatedLocation() + PEDirections.Down, true, PEValuesMapping.TAG_CORPS, false); //ask underneath of where we are expected
					}
				}
				if (belowMeElement != null) {
					// The spike hole fires only if the vanishing corpse carried neither stone nor
					// fire. Its actions wait on the disparition action, so the trap animates after
					// the corpse has gone.
					if (belowMeElement.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE && ((PEMainCharacter)corps.GetElementActions()).GetCurrentArtefact() != PEValuesMapping.ARTEFACT_STONE && ((PEMainCharacter)corps.GetElementActions()).GetCurrentArtefact() != PEValuesMapping.ARTEFACT_FIRE) {
						((PESpikeHoleTile)belowMeElement.GetElementActions ()).AddRenderAction (PEGameElement.GetStandardWaitForAction (belowMeElement.gameObject.GetInstanceID ().ToString (), disparition, 0));
						((PESpikeHoleTile)belowMeElement.GetElementActions ()).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (1, false));
						((PESpikeHoleTile)belowMeElement.GetElementActions ()).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (true, 0));
						// Arrow FX are ignored when looking for what now sits on the hole. A
						// corpse there is killed and dropped, a box is destroyed, and a powder
						// circuit piece falls in.
						PEElementInfo elementForAction = GetAboveElement (belowMeElement, false, true, PEValuesMapping.TAG_FX_ARROW, false);
						if (elementForAction != null) {
							if (elementForAction.gameObject.tag == PEValuesMapping.TAG_CORPS) {
								((PEMainCharacter)elementForAction.GetElementActions ()).AddRenderAction (PEMainCharacter.GetAnimationActionKillTrapHole (1));
								((PEMainCharacter)elementForAction.GetElementActions ()).AddRenderAction (PEMainCharacter.GetActivationActionKillTrapHole ());
								((PEMainCharacter)elementForAction.GetElementActions ()).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, 5));
								((PESpikeHoleTile)belowMeElement.GetElementActions ()).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (1, true));
								((PESpikeHoleTile)belowMeElement.GetElementActions ()).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (false, 0));
								// A freshly killed corpse carrying stone or fire makes the trap
								// animate again and activate with (true, 1).
								if (((PEMainCharacter)elementForAction.GetElementActions ()).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE || ((PEMainCharacter)elementForAction.GetElementActions ()).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_FIRE) {
									((PESpikeHoleTile)belowMeElement.GetElementActions ()).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (2, false));
									((PESpikeHoleTile)belowMeElement.GetElementActions ()).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (true, 1));
								}
							} else if (elementForAction.gameObject.tag == PEValuesMapping.TAG_BOX_TILE) {
								((PEBoxElement)elementForAction.transform.GetComponent<PEElementInfo> ().GetElementActions ()).AddRenderAction (PEBoxElement.GetAnimationActionDestroyHole (1));
								elementForAction.MarkForDestruction (false);
								((PEBoxElement)elementForAction.GetElementActions ()).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, 2));
							} else if (elementForAction.gameObject.tag == PEValuesMapping.TAG_POWDER_CIRC_MOVABLE) {
								((PEFireCircuitGroundTile)elementForAction.transform.GetComponent<PEElementInfo> ().GetElementActions ()).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFallHole (2));
								((PEFireCircuitGroundTile)elementForAction.transform.GetComponent<PEElementInfo> ().GetElementActions ()).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, 2));
								// The powder piece's simulated floor is set to 0 to match its fall
								// into the hole.
								elementForAction.SetSimulatedFloor (0);
							}
						}
					} else if (belowMeElement.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE || belowMeElement.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE) {
						// Once the corpse is gone, the water is deadly again unless what lies
						// above it settles otherwise below.
						belowMeElement.isDeadlyToWalkOn = true;
						PEElementInfo elementForAction = GetAboveElement (belowMeElement, false, true, PEValuesMapping.TAG_FX_ARROW, false);
						if (elementForAction != null) {
							if (elementForAction.gameObject.tag == PEValuesMapping.TAG_CORPS) {
								((PEMainCharacter)elementForAction.GetElementActions ()).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (1));
								((PEMainCharacter)elementForAction.GetElementActions ()).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
								((PEMainCharacter)elementForAction.GetElementActions ()).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, 5));
								// The drowned corpse now counts as being at floor 0 in the
								// simulation.
								elementForAction.SetSimulatedFloor (0);
								// Only a corpse carrying stone makes the water safe to walk on.
								if (((PEMainCharacter)elementForAction.GetElementActions ()).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
									belowMeElement.isDeadlyToWalkOn = false;
								}
							} else if (elementForAction.gameObject.tag == PEValuesMapping.TAG_BOX_TILE) {
								((PEBoxElement)elementForAction.transform.GetComponent<PEElementInfo> ().GetElementActions ()).AddRenderAction (PEBoxElement.GetAnimationActionInWater (1));
								((PEBoxElement)elementForAction.GetElementActions ()).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, 2));
								// A sunken box becomes a walkable, non-obstacle surface and makes
								// the water safe.
								elementForAction.SetSimulatedFloor (0);
								elementForAction.isAnObstacle = false;
								elementForAction.canWalkOn = true;
								belowMeElement.isDeadlyToWalkOn = false;
							}
						}
					} else if (belowMeElement.gameObject.tag == PEValuesMapping.TAG_LAVA) {
						// Lava uses the full list of elements above and skips FX, arrow FX and
						// Cerber FX tags, instead of the single-tag ignore used for water and
						// holes.
						belowMeElement.isDeadlyToWalkOn = true;
						List<PEElementInfo> elementsForLava = GetAboveElements (belowMeElement, false, true);
						string[] tagsToIgnore = new string[]{ PEValuesMapping.TAG_FX, PEValuesMapping.TAG_FX_ARROW, PEValuesMapping.TAG_CERBER_FX };
						PEElementInfo elementForLava = GetFirstElementWithoutTag (elementsForLava, tagsToIgnore);
						if (elementForLava != null) {
							if (elementForLava.gameObject.tag == PEValuesMapping.TAG_CORPS) {
								((PEMainCharacter)elementForLava.GetElementActions ()).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (1));
								((PEMainCharacter)elementForLava.GetElementActions ()).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
								((PEMainCharacter)elementForLava.GetElementActions ()).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, 2));
								elementForLava.SetSimulatedFloor (0);
								if (((PEMainCharacter)elementForLava.GetElementActions ()).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
									// A stone-carrying corpse makes the lava safe. Unlike the
									// water branch, a box sinking into lava does not change
									// isDeadlyToWalkOn.
									belowMeElement.isDeadlyToWalkOn = false;
								}
							} else if (elementForLava.gameObject.tag == PEValuesMapping.TAG_BOX_TILE) {
								((PEBoxElement)elementForLava.transform.GetComponent<PEElementInfo> ().GetElementActions ()).AddRenderAction (PEBoxElement.GetAnimationActionInWater (1));
								((PEBoxElement)elementForLava.GetElementActions ()).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, 2));
								// The lava smoke then plays whenever any non-FX element was found
								// above.
								elementForLava.SetSimulatedFloor (0);
							}
							((PELavaTile)belowMeElement.GetElementActions ()).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
						}
					}
				}
			} else {
				// The corpse stands above floor 0, so only the element directly under it is
				// checked.
				belowMeElement = GetBelowElement (corps.transform.GetComponent<PEElementInfo> (), false, "", false);
				if (belowMeElement != null) {
					if (belowMeElement.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING) {
						// The break animation is queued only when the tile is already broken.
						if (((PEGroundBreakTile)belowMeElement.transform.GetComponent <PEElementInfo> ().GetElementActions ()).IsBreaked ()) {
							((PEGroundBreakTile)belowMeElement.transform.GetComponent <PEElementInfo> ().GetElementActions ()).AddRenderAction (PEGroundBreakTile.GetBreakAnimationAction (1));
						}
					} else if (belowMeElement.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE) {
						// An activator held down by this corpse is released and triggered with
						// false.
						if (((PEActivatorTile)belowMeElement.GetElementActions ()).IsSomethingInIt ()) {
							((PEActivatorTile)belowMeElement.GetElementActions ()).SetSomethingInIt (false);
							TriggerActivator (belowMeElement, false);
						}
					}
				}
			}
		}
		// This runs for both immediate and non-immediate removal.
		if (corps != null) {
			corps.MarkForDestruction (true);
		}
	}

	/// <summary>
	/// The stored action stays set after each spawn. Every later SpawnACharacter adds it to both
	/// queues until it is replaced.
	/// </summary>
	private void SetASpawnWaitAction(PERenderAction waitAction){
		spawnWaitAction = waitAction;
	}

	/// <summary>
	/// A box plays its destroy animation before it is marked. Powder items are only marked. A
	/// corpse is handled only on the simulated pass, where it plays a flesh impact and is removed
	/// and destroyed at once. Any other tag only logs a warning.
	/// </summary>
	private void ManageElementOnRespawnPoint(PEElementInfo onRespawn, bool simulated){
		if (onRespawn.gameObject.tag == PEValuesMapping.TAG_BOX_TILE) {
			((PEBoxElement)onRespawn.GetElementActions ()).AddRenderAction (PEBoxElement.GetAnimationActionDestroy (0));
			onRespawn.MarkForDestruction (false);
		} else if (onRespawn.gameObject.tag == PEValuesMapping.TAG_POWDER_CIRC_MOVABLE) {
			onRespawn.MarkForDestruction (false);
		} else if (onRespawn.gameObject.tag == PEValuesMapping.TAG_POWDER_BOX) {
			onRespawn.MarkForDestruction (false);
		} else if (onRespawn.gameObject.tag == PEValuesMapping.TAG_CORPS) {
			if (simulated) {
				((PEMainCharacter)onRespawn.GetElementActions ()).AddRenderAction (PEMainCharacter.GetAnimationActionImpact (0, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
				RemoveCorpsFromLine (onRespawn, false);
			}
		} else {
			PEDebugUtils.LogWarning (GetType(), "Unknown object on the respawn point : " + onRespawn.gameObject.name);
		}
	}

	/// <summary>
	/// The occupant of the respawn point is cleared first. Then the new instance is registered,
	/// initialized while inactive, positioned and reactivated, and its animations are queued in
	/// numbered stages on both the character and the respawn point. Without an enabled respawn
	/// point the method throws.
	/// </summary>
	protected virtual void SpawnACharacter(bool initSpawn){
		PEElementInfo respawnPoint = GetEnabledRespawn ();

		if (respawnPoint != null) {
			// On this real pass ManageElementOnRespawnPoint gets simulated false, so a corpse
			// found here is left in place.
			PEElementInfo elementAboveSpawnReal = GetAboveElement (respawnPoint, false, false, "", false);
			if (elementAboveSpawnReal != null) {
				ManageElementOnRespawnPoint (elementAboveSpawnReal, false);
			}
			PEElementInfo elementAboveSpawn = GetAboveElement (respawnPoint, false, true, "", false); //simulated
			if (elementAboveSpawn != null) {
				ManageElementOnRespawnPoint (elementAboveSpawn, true);
			}
			currentPlayableCharacter =((PERespawnPointTile)respawnPoint.GetElementActions ()).GetSpawnInstance();
			// The character is registered in currentPlatformMap before it is initialized.
			currentPlatformMap.Add(currentPlayableCharacter.GetComponent<PEElementInfo>());
			currentPlayableCharacter.SetActive (false);
			((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions ()).Initialize ();
			Vector3 respawnPosition = NormalizeCoordinate (respawnPoint, false);
			// Height is (respawn floor + 1) plus yOffsetTiles times the platform index, plus that
			// platform's offset, all scaled by snap y. Example: floor 0, snap 1, yOffsetTiles 10,
			// platform 2 and offset 0 give 1 + 20 + 0 = 21.
			currentPlayableCharacter.transform.GetComponent <IsoTransform> ().Position = new Vector3 (respawnPosition.x , (respawnPoint.Floor + 1) * gameController.GetSnapDistances ().y + (yOffsetTiles * gameController.GetSnapDistances ().y * currentPlatform ) + platformPositionOffsets[ currentPlatform ] * gameController.GetSnapDistances ().y, respawnPosition.z);
			// Dirty is set on the IsoSorting of the controller's own object, not on the character.
			gameObject.transform.GetComponent<IsoSorting> ().Dirty = true;
			// Simulated and real floors start out equal.
			currentPlayableCharacter.GetComponent <PEElementInfo>().SetSimulatedFloor (currentPlayableCharacter.GetComponent <PEElementInfo>().Floor);
			currentPlayableCharacter.SetActive(true);
			// The character and the respawn point both wait for any move in progress.
			if (characterMove != null) {
				((PEMainCharacter)currentPlayableCharacter.GetComponent <PEElementInfo> ().GetElementActions ()).AddRenderAction (PEGameElement.GetStandardWaitForAction (currentPlayableCharacter.gameObject.GetInstanceID().ToString() , characterMove, 0));
				((PERespawnPointTile)respawnPoint.GetElementActions ()).AddRenderAction (PEGameElement.GetStandardWaitForAction (respawnPoint.gameObject.GetInstanceID().ToString() , characterMove, 0));
			}
			// The respawn point plays its enable animation only on the first spawn.
			if (initSpawn) {
				((PERespawnPointTile)respawnPoint.GetElementActions ()).AddRenderAction (PERespawnPointTile.GetEnableAnimationAction (0));
			} 
			// The shared wait keeps the character and the point in step. After it both wait 0.3s
			// at stage 2, play arrival and spawn at stage 3, then the character waits 0.1s, resets
			// its move stack and refreshes corpse colours.
			if (spawnWaitAction != null) {
				((PEMainCharacter)currentPlayableCharacter.GetComponent <PEElementInfo> ().GetElementActions ()).AddRenderAction (spawnWaitAction);
				((PERespawnPointTile)respawnPoint.GetElementActions ()).AddRenderAction (spawnWaitAction);
			}
			((PEMainCharacter)currentPlayableCharacter.GetComponent <PEElementInfo> ().GetElementActions ()).AddRenderAction (PEGameElement.GetTimeWaitAction (0.3f, 2));
			((PERespawnPointTile)respawnPoint.GetElementActions ()).AddRenderAction (PEGameElement.GetTimeWaitAction (0.3f, 2));
			((PEMainCharacter)currentPlayableCharacter.GetComponent <PEElementInfo> ().GetElementActions ()).AddRenderAction (PEMainCharacter.GetAnimationActionArrival (3));
			((PERespawnPointTile)respawnPoint.GetElementActions ()).AddRenderAction (PERespawnPointTile.GetSpawnAnimationAction (3));
			((PEMainCharacter)currentPlayableCharacter.GetComponent <PEElementInfo> ().GetElementActions ()).AddRenderAction (PEGameElement.GetTimeWaitAction (0.1f, 4));
			((PEMainCharacter)currentPlayableCharacter.GetComponent <PEElementInfo> ().GetElementActions ()).AddRenderAction (PEMainCharacter.GetEngineActionResetMoveStack (4));
			((PEMainCharacter)currentPlayableCharacter.GetComponent <PEElementInfo> ().GetElementActions ()).AddRenderAction (PEGameElement.GetChangeCorpsColors (5));


		} else {
			// Code after this block only runs when a character was placed.
			throw new PEException ("No respawn point found !");
		}

		// The indicator is shown for a visible cursor. Solution mode or a cursor over a GUI button
		// hides it again, because those checks come later.
		if (Cursor.visible) {
			currentPlayableCharacter.GetComponent<PEMainCharacter> ().mouseIndicator.Show ();
		}
		if(gameController.IsSolutionModeOn() && currentPlayableCharacter != null){
			currentPlayableCharacter.GetComponent<PEMainCharacter> ().mouseIndicator.Hide (true);
		}
		if(gui.IsCursorOnButton() && currentPlayableCharacter != null){
			currentPlayableCharacter.GetComponent<PEMainCharacter> ().mouseIndicator.Hide (true);
		}
		// This is reached only after a successful spawn, since the missing-point case throws
		// first.
		respawnNeeded = false;
	}
	/// <summary>
	/// Returns the first enabled point in respawnPoints order, or null if none is enabled or the
	/// list is empty.
	/// </summary>
	private PEElementInfo GetEnabledRespawn()
	{
		foreach (PEElementInfo info in respawnPoints) {
			if (((PERespawnPointTile)info.GetElementActions ()).IsEnabled ()) {
				return info;
			}
		}
		return null;
	}
}
