/*
 * Simulates one turn of level movement: spawning boulders and boxes, drifting boxes down rivers,
 * mirroring the character's step with puppet corpses, rolling boulders and moving the playable
 * character. Each element's simulated location and floor, stored on its PEElementInfo apart from
 * its IsoTransform position, records where it will end up this turn, while render actions with
 * order numbers queue the animations played afterwards. CalculateMoves first copies real positions
 * into the simulated fields and then processes rivers, corpses, boulders and the character in that
 * order. SpawnElements(true) runs inside the river loop to refill box generators.
 * PreCheckForUnbalancedMove separately inspects the cell below the character's destination.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public partial class PELevelController : MonoBehaviour
{
    /// <summary>
    /// Runs every launcher and generator in the current platform map once. When boxOnly is true,
    /// boulder launchers are skipped and only box generators run. Returns true only when a freshly
    /// spawned boulder lands on the playable character, who is then killed.
    /// </summary>
    bool SpawnElements(bool boxOnly)
	{
		bool characterDeath = false;
		// Iterates over a copy because spawned boulders and boxes are added to currentPlatformMap
		// inside the loop, which would otherwise invalidate the enumeration.
		foreach (PEElementInfo levelElement in currentPlatformMap.ToArray())
		{
			if (levelElement.gameObject.tag == PEValuesMapping.TAG_LAUNCH_BOLDER && !boxOnly)
			{
				PEElementInfo spawnInfo = null;
				PELaunchBolderTile bolderLauncher = (PELaunchBolderTile)levelElement.GetElementActions();
				// Fires on turns where the next resolve count is a multiple of the frequency. For
				// example, with frequency 3 it fires when resolveCount is 2, 5, 8 and so on.
				if ((resolveCount + 1) % bolderLauncher.GetSpawnFrequency() == 0)
				{
					GameObject firstBolder = bolderLauncher.GetSpawnInstance();
					firstBolder.name = "Bolder-" + firstBolder.GetInstanceID();
					// The boulder stays inactive while its scene, position, direction and initial
					// move are configured, and is activated only once set up.
					firstBolder.SetActive(false);
					firstBolder.GetComponent<PEBoulderElement>().SetMovingMultiplicator(bolderLauncher.GetBolderDistanceMultiplicator());
					firstBolder.GetComponent<PEBoulderElement>().SetBolderMovingDirection(bolderLauncher.GetBolderMovingDirection());
					SceneManager.MoveGameObjectToScene(firstBolder, GetCurrentPlatformScene());
					currentPlatformMap.Add(firstBolder.GetComponent<PEElementInfo>());
					Vector3 bolderSpawnPosition = NormalizeCoordinate(levelElement, false) + bolderLauncher.GetSpawnDirection();
					firstBolder.GetComponent<IsoTransform>().Position = bolderSpawnPosition;
					firstBolder.GetComponent<PEBoulderElement>().Initialize();
					PEBoulderElement firstBolderAction = (PEBoulderElement)firstBolder.GetComponent<PEElementInfo>().GetElementActions();
					firstBolder.GetComponent<PEElementInfo>().SetCurrentMove(firstBolderAction.GetFinalMoveVector());
					if (bolderLauncher.GetBolderMovingDirection() == PEDirections.Est)
					{
						SpriteRenderer rend = firstBolder.GetComponent<SpriteRenderer>();
						if (rend != null)
						{
							rend.flipX = true;
						}
					}
					firstBolder.SetActive(true);
					spawnInfo = firstBolder.GetComponent<PEElementInfo>();
					// Seeds the simulated floor so that floor-based lookups later this turn see
					// the new boulder.
					spawnInfo.SetSimulatedFloor(spawnInfo.Floor);
					bolderLauncher.AddRenderAction(PELaunchBolderTile.GetAnimationSmokeFire(1));
				}
				if(spawnInfo != null)
				{
					// Looks up what already occupies the spawn cell. A hit on the new boulder
					// itself is filtered out below by the identity check.
					PEElementInfo collision = GetInfoForCoordinate(spawnInfo.GetComponent<IsoTransform>().Position, true, PEValuesMapping.TAG_DOOR_TILE, false);
					if (collision != null)
					{
						// Two boulders meeting at the spawn cell destroy each other. The continue
						// keeps the obstacle branch from also handling this collision.
						if (collision.gameObject.tag == PEValuesMapping.TAG_BOLDER_ENEMIES && collision != spawnInfo)
						{
							((PEBoulderElement)collision.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(0));
							collision.MarkForDestruction(false);
							((PEBoulderElement)spawnInfo.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(0));
							spawnInfo.MarkForDestruction(false);
							continue;
						}
						// Only obstacles interact with the new boulder. Any other occupant leaves
						// it alive and moving.
						if (collision.IsAnObstacle())
						{
							if (collision.gameObject.tag == PEValuesMapping.TAG_BOX_TILE)
							{
								((PEBoxElement)collision.GetElementActions()).AddRenderAction(PEBoxElement.GetAnimationActionDestroy(0));
								collision.MarkForDestruction(false);
								((PEBoulderElement)spawnInfo.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
								spawnInfo.MarkForDestruction(false);
							}
							else if (collision.gameObject.tag == PEValuesMapping.TAG_CHARACTER)
							{
								((PEMainCharacter)collision.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(0, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
								// The character is pushed one step along the boulder's move, but
								// only if that step is possible. The kill animation and activation
								// are queued whether or not the push happens.
								if (CanMove(collision, spawnInfo.GetCurrentMove(), false, false))
								{
									((PEMainCharacter)collision.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationWalkStart(characterMoveOrder));
									((PEMainCharacter)collision.GetElementActions()).AddRenderAction(PEGameElement.GetStandardMoveAction(spawnInfo.GetCurrentMove(), gameController.GetUnifiedSpeed(), characterMoveOrder + 1));
									collision.SetSimulatedLocation(collision.GetSimulatedLocation() + spawnInfo.GetCurrentMove());
									collision.SetSimulatedFloor(collision.Floor);
								}
								((PEMainCharacter)collision.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder));
								((PEMainCharacter)collision.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
								((PEBoulderElement)spawnInfo.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
								spawnInfo.MarkForDestruction(false);
								characterDeath = true;
                                KillCurrentCharacter();
							}
							else if (collision.gameObject.tag == PEValuesMapping.TAG_CORPS)
							{
								((PEMainCharacter)collision.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(0, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
								// A corpse hit at spawn is removed from the corpse line instead of
								// being pushed.
								RemoveCorpsFromLine(collision, true);
								((PEBoulderElement)spawnInfo.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
								spawnInfo.MarkForDestruction(false);
							}
						}
					}
				}
			}
			else if (levelElement.gameObject.tag == PEValuesMapping.TAG_BOX_GENERATOR)
			{
				PEBoxGenerator boxGenerator = (PEBoxGenerator)levelElement.GetElementActions();
				Vector3 boxSpawnPosition = NormalizeCoordinate(levelElement, false) + boxGenerator.GetSpawnDirection();
				PEElementInfo fx_arrow = GetInfoForCoordinate(boxSpawnPosition, true, PEValuesMapping.TAG_FX_ARROW, false);
				// A generator produces a new box only after its previous box is gone and while no
				// FX arrow sits on the spawn cell, so each generator has at most one box alive.
				if (!boxGenerator.IsCurrentBoxAlive() && fx_arrow == null)
				{
					GameObject generatedBox = boxGenerator.GetSpawnInstance();
					generatedBox.name = "GeneratedBox-" + generatedBox.GetInstanceID();
					generatedBox.SetActive(false);
					SceneManager.MoveGameObjectToScene(generatedBox, GetCurrentPlatformScene());
					currentPlatformMap.Add(generatedBox.GetComponent<PEElementInfo>());
					generatedBox.GetComponent<IsoTransform>().Position = boxSpawnPosition;
					// Links the box back to its generator, which is presumably how
					// IsCurrentBoxAlive tracks it.
					generatedBox.GetComponent<PEBoxElement>().SetAttachedGenerator(boxGenerator.GetComponent<PEElementInfo>());
					generatedBox.GetComponent<PEBoxElement>().Initialize();
					generatedBox.GetComponent<PEElementInfo>().SetSimulatedFloor(generatedBox.GetComponent<PEElementInfo>().Floor);
					// Sets the simulated position at once so that river and collision checks later
					// in this turn treat the new box as present.
					generatedBox.GetComponent<PEElementInfo>().SetSimulatedLocation(boxSpawnPosition);
					boxGenerator.SetCurrentBox(generatedBox);
					((PEBoxGenerator)boxGenerator.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEBoxGenerator.GetSetCurrentSpawnActive(1));
				}
			}
		}
		return characterDeath;
	}

	/// <summary>
	/// Recursively decides whether a box can be carried one step along the flow. It inspects the
	/// cell one flow step ahead of the box: a corpse holding the stone artefact blocks it, and each
	/// box found there is checked the same way further downstream. The recursion stops at the first
	/// cell with one or no occupants, which returns false.
	/// </summary>
	bool CascadeCheckRiverBox(PEElementInfo box, Vector3 flowDirection)
	{
		bool failure = false;
		List<PEElementInfo> destinationInfos = GetInfosForCoordinate(NormalizeCoordinate(box, false) + flowDirection, false, "", false);
		// Only cells shared by two or more elements are examined. A single occupant never blocks
		// the box.
		if(destinationInfos.Count > 1)
		{
			foreach(PEElementInfo info in destinationInfos)
			{
				if(info.tag == PEValuesMapping.TAG_CORPS && info.GetComponent<PEMainCharacter>().GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
				{
					failure = true;
				}
				else if(info.tag == PEValuesMapping.TAG_BOX_TILE)
				{
					// Uses OR-assignment so a block found anywhere along the chain of boxes is
					// kept.
					failure |= CascadeCheckRiverBox(info, flowDirection);
				}
			}
		}

		return failure;
	}

	/// <summary>
	/// Resolves every non-player movement for the turn and then the player's step. When
	/// characterDeathOnSpawn is true, simulated positions are not refreshed, puppet corpses do not
	/// move and the character is not moved or animated. Rivers and boulders are still processed.
	/// The order matters: river boxes queue wait actions on characterWalkStart, which this method
	/// reassigns further down, so they read the value the field held when the method was entered.
	/// </summary>
	void CalculateMoves(Vector3 characterMoveDirection, bool characterDeathOnSpawn)
	{
		PEMainCharacter mainCharacter;
		if (!characterDeathOnSpawn)
		{
			// Resets each non-static element's simulated state to its real position and floor
			// before any move is computed for this turn.
			foreach (PEElementInfo element in GetElementInfoIsStatic(false))
			{
				IsoTransform isoTransform = element.GetComponent<IsoTransform>();
				if (isoTransform != null)
				{
					element.SetSimulatedLocation(isoTransform.Position);
					element.SetSimulatedFloor(element.Floor);
				}
			}
		}
		foreach (PEElementInfo river in GetElementInfoForTag(PEValuesMapping.TAG_RIVER_TILE))
		{
			// Finds an element other than the river tile standing in the river cell. Only boxes
			// are carried.
			PEElementInfo elementInRiver = GetInfoForCoordinate(NormalizeCoordinate(river, false), false, PEValuesMapping.TAG_RIVER_TILE, false);
			if(elementInRiver != null)
			{
				if(elementInRiver.gameObject.tag == PEValuesMapping.TAG_BOX_TILE)
				{
					((PEBoxElement)elementInRiver.GetComponent<PEElementInfo>().GetElementActions()).SetInRiver();
					Vector3 flowDirection = ((PERiverTile)river.GetElementActions()).GetFlowDirection();
					//is there any place to go in the downstream
					List<PEElementInfo> destinationInfos = GetInfosForCoordinate(NormalizeCoordinate(river, false) + flowDirection, false, "", false);
			
					// An empty cell downstream means the box drops off a cascade, handled in the
					// else branch. Otherwise each river or still-water tile downstream is checked
					// for room.
					if (destinationInfos.Count > 0)
					{
						foreach(PEElementInfo info in destinationInfos)
						{
							if(info.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE || info.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE)
							{
								bool failure = false;
								// Collects everything sharing the downstream water tile's
								// position. A stone-carrying corpse there, or a blocked chain of
								// boxes, stops the drift.
								List<PEElementInfo> checkCollisions = GetInfosForCoordinate(info.GetComponent<IsoTransform>().Position, false, "", false);
								if (checkCollisions.Count > 1)
								{
									foreach (PEElementInfo cinfo in checkCollisions)
									{
										if (cinfo.tag == PEValuesMapping.TAG_CORPS && cinfo.GetComponent<PEMainCharacter>().GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
										{
											failure = true;
										}
										else if (cinfo.tag == PEValuesMapping.TAG_BOX_TILE)
										{
											failure |= CascadeCheckRiverBox(cinfo, flowDirection);
										}
									}
								}
								if (!failure)
								{
									//now check if there is an element above the box
									PEElementInfo aboveElement = GetAboveElement(elementInRiver, true, false, PEValuesMapping.TAG_FX_ARROW, false);
									// Whatever rides on the box, apart from a boulder or the
									// character, drifts with it. Its move waits on the character's
									// walk-start action, so it animates in step with the player.
									if(aboveElement != null && aboveElement.gameObject.tag != PEValuesMapping.TAG_BOLDER_ENEMIES && 
										aboveElement.gameObject.tag != PEValuesMapping.TAG_CHARACTER)
									{
										aboveElement.GetElementActions().AddRenderAction(PEGameElement.GetStandardWaitForAction(aboveElement.gameObject.GetInstanceID().ToString(), characterWalkStart, 0));
										aboveElement.GetElementActions().AddRenderAction(PEGameElement.GetStandardMoveAction(flowDirection, gameController.GetUnifiedSpeed(), 1));
										aboveElement.SetSimulatedLocation(aboveElement.GetComponent<IsoTransform>().Position + flowDirection);
									}
									// After the drift, the box covers the downstream tile so that
									// tile is safe, and the tile the box left becomes deadly
									// again.
									info.isDeadlyToWalkOn = false;
									((PEBoxElement)elementInRiver.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(elementInRiver.gameObject.GetInstanceID().ToString(), characterWalkStart, 0));
									((PEBoxElement)elementInRiver.GetElementActions()).AddRenderAction(PEGameElement.GetStandardMoveAction(flowDirection, gameController.GetUnifiedSpeed(), 1));
									elementInRiver.SetCurrentMove(flowDirection);
									elementInRiver.SetSimulatedLocation(elementInRiver.gameObject.GetComponent<IsoTransform>().Position + flowDirection);
									river.isDeadlyToWalkOn = true;
								}
							}
						}
					}
					else//falling from the cascade
					{
						// Splits the fall into tenths of one flow step. With flow (1,0,0) and
						// speed s, the box glides 0.6 units at speed 0.6s, then plays the fall
						// animation, then jumps the remaining 0.4 units instantly.
						Vector3 nanoFlowDirection = flowDirection / 10;
						float shiftFPS = gameController.GetUnifiedSpeed() / 10;
						int tenthsBeforeFall = 6;
						PERenderAction beginFall = PEGameElement.GetStandardMoveAction(nanoFlowDirection * tenthsBeforeFall, shiftFPS * tenthsBeforeFall, 0);
						((PEBoxElement)elementInRiver.GetElementActions()).AddRenderAction(beginFall);
						((PEBoxElement)elementInRiver.GetElementActions()).AddRenderAction(PEBoxElement.GetAnimationActionFall(1));
						((PEBoxElement)elementInRiver.GetElementActions()).AddRenderAction(PEGameElement.GetInstantMoveAction(nanoFlowDirection * (10 - tenthsBeforeFall), 1));
						river.isDeadlyToWalkOn = true;
						// The falling box is destroyed. The river tile it left becomes deadly
						// because it is no longer covered.
						elementInRiver.MarkForDestruction(false);
						PEElementInfo aboveElement = GetAboveElement(elementInRiver, true, false, PEValuesMapping.TAG_FX_ARROW, false);
						// The character is left alone here. A corpse on the box falls and gets the
						// fall kill, a box falls and is destroyed, and any other element on top is
						// simply destroyed. The first two share the same beginFall action as the
						// box beneath them.
						if(aboveElement != null && aboveElement.gameObject.tag != PEValuesMapping.TAG_CHARACTER)
						{
							if(aboveElement.gameObject.tag == PEValuesMapping.TAG_CORPS)
							{
								((PEMainCharacter)aboveElement.GetElementActions()).AddRenderAction(beginFall);
								((PEMainCharacter)aboveElement.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(1));
								((PEMainCharacter)aboveElement.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillFall());
								// Floor 0 is the simulated floor given to any element that falls
								// off the cascade.
								aboveElement.SetSimulatedFloor(0);
							}
							else if(aboveElement.gameObject.tag == PEValuesMapping.TAG_BOX_TILE)
							{
								((PEBoxElement)aboveElement.GetElementActions()).AddRenderAction(beginFall);
								((PEBoxElement)aboveElement.GetElementActions()).AddRenderAction(PEBoxElement.GetAnimationActionFall(1));
								aboveElement.SetSimulatedFloor(0);
								aboveElement.MarkForDestruction(false);
							}
							else
							{
								aboveElement.MarkForDestruction(false);
							}
						}
					}
				}
			}
			// Runs box generators only, once per river tile, so a generator whose box has just
			// been destroyed can spawn a replacement within the same turn.
			SpawnElements(true);
		}
		if (corpsLine != null && corpsLine.Count > 0)
		{
			foreach(PEElementInfo info in corpsLine.ToArray())
			{
				// Only corpses holding the puppet artefact copy the character's step, and only
				// when the move is possible for them.
				if(((PEMainCharacter)info.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)
				{
					if (!characterDeathOnSpawn)
					{
						if (characterMoveDirection != PEDirections.None && CanMove(info, characterMoveDirection, false, true))
						{
							// A non-static puppet gets the full move: simulated position, pushes
							// through CascadeObstacleMove and a ground arrival check. A static one
							// only plays a walk start and return to idle without moving, and the
							// ALIVE achievement is checked.
							if (!info.IsStatic())
							{
								info.SetCurrentMove(characterMoveDirection);
								info.SetSimulatedLocation(NormalizeCoordinate(info.GetComponent<PEElementInfo>(), false) + characterMoveDirection);
								info.SetSimulatedFloor(info.GetComponent<PEElementInfo>().floor);
								CascadeObstacleMove(info, characterMoveDirection, 1, 0.02f, true, null);
								PERenderAction animation = null;
								// animation is passed by reference, but its result is discarded
								// here. Only the returned flag, which decides whether idle is
								// queued, is used.
								bool returnIdle = CheckAndApplyCharacterArrivalGround(info.gameObject, characterMoveDirection, true, ref animation, false);
								((PEMainCharacter)info.GetElementActions()).AddRenderAction(PEMainCharacter.GetSetCharacterDirection(characterMoveDirection, 0));
								((PEMainCharacter)info.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationWalkStart(characterMoveOrder));
								if (returnIdle)
								{
									((PEMainCharacter)info.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationReturnIdle(3));
								}
							}
							else
							{
								((PEMainCharacter)info.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationWalkStart(characterMoveOrder));
								((PEMainCharacter)info.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationReturnIdle(3));
								PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_ALIVE);
							}
						}
					}
				}					
			}
		}
		// Each boulder not already marked for destruction advances by its final move vector. One
		// with nothing found below it gets a falling animation and is marked for destruction.
		List<PEElementInfo> boulders = GetElementInfoForTag(PEValuesMapping.TAG_BOLDER_ENEMIES);
		foreach (PEElementInfo boulderInfo in boulders)
		{
			if (!boulderInfo.IsMarkedForDestruction())
			{
				PEBoulderElement boulder = (PEBoulderElement)boulderInfo.GetElementActions();
				boulderInfo.SetCurrentMove(boulder.GetFinalMoveVector());
				boulderInfo.SetSimulatedLocation(NormalizeCoordinate(boulderInfo, false) + boulder.GetFinalMoveVector());
				boulderInfo.SetSimulatedFloor(boulderInfo.Floor);
				boulder.AddRenderAction(PEGameElement.GetStandardMoveAction(boulder.GetFinalMoveVector(), gameController.GetUnifiedSpeed(), 1));
				if (GetBelowElement(boulderInfo, true, "", false) == null)
				{
					((PEBoulderElement)boulderInfo.GetElementActions()).AddRenderAction(PEBoulderElement.GetFallingAnimationAction(((PEBoulderElement)boulderInfo.GetElementActions()).GetSimpleMoveDirection()));
					boulderInfo.MarkForDestruction(false);
				}
			}
		}
		// Records the character's intended step in its simulated state before pushes and
		// activations are evaluated.
		if (characterMoveDirection != PEDirections.None && !characterDeathOnSpawn)
		{
			currentPlayableCharacter.GetComponent<PEElementInfo>().SetCurrentMove(characterMoveDirection);
			currentPlayableCharacter.GetComponent<PEElementInfo>().SetSimulatedLocation(NormalizeCoordinate(currentPlayableCharacter.GetComponent<PEElementInfo>(), false) + characterMoveDirection);
			currentPlayableCharacter.GetComponent<PEElementInfo>().SetSimulatedFloor(currentPlayableCharacter.GetComponent<PEElementInfo>().floor);
		}
		mainCharacter = (PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions();
		characterMove = null;
		if (characterMoveDirection != PEDirections.None)
		{
			if (!characterDeathOnSpawn)
			{
				// Both flags are cleared before the move so that the achievement check below only
				// sees what happened during this turn.
				characterMovedOnActivator = false;
				characterPushedBox = false;
				CascadeObstacleMove(currentPlayableCharacter.GetComponent<PEElementInfo>(), characterMoveDirection, 1, 0.02f, true, null);
				// The arrival check also fills characterMove by reference, which was set to null
				// just above. Its return value decides whether idle is queued at the end.
				mustReturnOnIdle = CheckAndApplyCharacterArrivalGround(currentPlayableCharacter, characterMoveDirection, true, ref characterMove, false);
				mainCharacter.AddRenderAction(PEMainCharacter.GetSetCharacterDirection(characterMoveDirection, 0));
				characterWalkStart = PEMainCharacter.GetAnimationWalkStart(characterStartWalkOrder);
				mainCharacter.AddRenderAction(characterWalkStart);
				// Activations are evaluated around the impact check: first with false, then with
				// true after impacts and attacks are resolved. skip becomes true when
				// CheckImpactAndAttack reports that the turn's normal ending should be suppressed.
				CheckActivation(false, characterMoveDirection);
				bool skip = CheckImpactAndAttack();
				CheckActivation(true, characterMoveDirection);
				if(skip && characterMovedOnActivator)
				{
					PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_DEADLY_SOLUTION);
				}
				if (!skip && mainCharacter.IsPoisoned())
				{
					// Poison animations are tied to the remaining turns: step 1 plays when two
					// turns remain and step 2 plays on the last turn before death.
					if (mainCharacter.GetLastingPoisonTurn() == 2)
					{
						mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationPoisonedStep1(characterMoveOrder));
					}
					if (mainCharacter.IsLastTurnBeforDeath())
					{
						mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationPoisonedStep2(characterMoveOrder));
					}
					if (mainCharacter.ShouldDieThisTurn())
					{
						// The no-artefact, stone and non-corpse puppet cases share the arrow kill.
						// Fire also burns the character out of the corpse line, destroys it and
						// ignites a spike hole below it. No kill animation is queued for other
						// artefacts, but the character is still killed.
						if (mainCharacter.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)
						{
							mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
							mainCharacter.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
						}
						else if(mainCharacter.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
						{
							mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
							mainCharacter.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
						}
						else if(mainCharacter.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)
						{
							mainCharacter.GetComponent<PEElementInfo>().MarkForDestruction(true);
							RemoveCorpsFromLine(mainCharacter.GetComponent<PEElementInfo>(), true);
							mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(characterMoveOrder + 3));
							mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
							mainCharacter.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
							mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(characterMoveOrder + 4));
							//fire trail over spikes
							PEElementInfo spikeSpawn = GetBelowElement(currentPlayableCharacter.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_SPIKE_HOLE_TILE, false);
							if(spikeSpawn != null)
							{
								ApplyFireOn(spikeSpawn, fireStartTime);
							}
						}
						else if(mainCharacter.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET && !mainCharacter.IsACorps())
						{
							mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
							mainCharacter.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
						}
						KillCurrentCharacter();
						// Marks the turn as ended by death, so the first-steps achievement and
						// return to idle are skipped.
						skip = true;
					}
				}
				if (!skip)//first steps achievment
				{
					// The achievement unlocks when exactly two elements below the character are
					// spike holes or corpses.
					List<PEElementInfo> list = GetBelowElements(currentPlayableCharacter.GetComponent<PEElementInfo>(), true);
					int emptySecondElements = 0;
					foreach (PEElementInfo info in  list)
					{
						if (info.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE || info.tag == PEValuesMapping.TAG_CORPS)
						{
							emptySecondElements++;
						}
					}
					if (emptySecondElements == 2)
					{
						PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_FIRST_STEPS);
					}
				}
				if (cerberPresent)
				{
					// CalculateCerber always runs when a cerber is present, but its death result
					// only sets skip when skip is still false, so it can never clear an earlier
					// death.
					bool deathAgain = CalculateCerber();
					if (!skip)
					{
						skip = deathAgain;
					}
				}
				if (mustReturnOnIdle && !skip)
				{
					mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationReturnIdle(characterStopWalkOrder));
				}
			}
		}
	}

	/// <summary>
	/// Inspects the cell one floor below the character's destination. It returns false when that
	/// cell holds an ordinary supporting element, or when it is a broken ground tile with something
	/// above it. For an empty cell, a closed bridge over void, a closed plant bridge, or a broken
	/// ground tile with nothing above, it returns true unless FirstTryPassed for this direction
	/// returns true.
	/// </summary>
	bool PreCheckForUnbalancedMove(Vector3 characterMoveDirection)
	{
		// Builds the world y of the floor below, including the platform's vertical offsets. With
		// floor 2, snap y 1, platform 1, yOffsetTiles 10 and offset 0: (2-1)*1 + 1*10 + 0 = 11. x
		// and z come from the character's position plus the move.
		Vector3 nextCoordinates = new Vector3(currentPlayableCharacter.gameObject.GetComponent<IsoTransform>().Position.x + characterMoveDirection.x, (currentPlayableCharacter.GetComponent<PEElementInfo>().Floor - 1) * gameController.GetSnapDistances().y + currentPlatform * (yOffsetTiles * gameController.GetSnapDistances().y) + platformPositionOffsets[currentPlatform] * gameController.GetSnapDistances().y, currentPlayableCharacter.gameObject.GetComponent<IsoTransform>().Position.z + characterMoveDirection.z);
		PEElementInfo checkCollision = GetInfoForCoordinate(nextCoordinates, false, "", false);
		if (checkCollision != null && checkCollision.tag == PEValuesMapping.TAG_BRIDGE_TILE && ((PEBridgeTile)checkCollision.GetElementActions()).underVoid && !((PEBridgeTile)checkCollision.GetElementActions()).open)
		{
			if (((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).FirstTryPassed(characterMoveDirection))
			{
				return false;
			}
			return true;
		}
		if (checkCollision != null && checkCollision.tag == PEValuesMapping.TAG_PLANT_BRIDGE_TILE && !((PEPlantBridge)checkCollision.GetElementActions()).IsOpen())
		{
			if (((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).FirstTryPassed(characterMoveDirection))
			{
				return false;
			}
			return true;
		}
		if (checkCollision != null && checkCollision.tag == PEValuesMapping.TAG_GROUND_BREAKING && ((PEGroundBreakTile)checkCollision.GetElementActions()).IsBreaked())
		{
			// Something standing on the broken tile (an FX arrow not counting) lets the move
			// through without consulting FirstTryPassed.
			if (GetAboveElement(checkCollision, false, false, PEValuesMapping.TAG_FX_ARROW, false) != null)
			{
				return false;
			}
			if (((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).FirstTryPassed(characterMoveDirection))
			{
				return false;
			}
			return true;
		}
		// Any other occupant of the cell below is treated as solid support.
		if (checkCollision != null)//no move
		{
			return false;
		}
		//let the cherecter try first
		if (((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).FirstTryPassed(characterMoveDirection))
		{
			return false;
		}
		return true;
	}
}
