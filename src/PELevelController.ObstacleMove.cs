/*
 * Resolves a push along a grid direction. It finds the element that receives the push and checks
 * the cell beyond it for fixed obstacles. It records where that element will end up as a simulated
 * location and floor, and queues render actions that animate the move. It calls itself with the
 * pushed element as the new pusher, so a row of obstacles moves as a chain, each link starting
 * moveTime later. A branch chosen by the element's tag then reads the tile underneath and decides
 * whether the element falls, sinks, fills a hole or water, breaks ground, slides on ice or dies,
 * and a last step handles pushes into boulder enemies.
 */
using UnityEngine;
using InControl;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using UnityEngine.UI;

/*
 * Class: PELevelController
 * 
 * This class represent the core controller of levels.
 * 
 */
public partial class PELevelController : MonoBehaviour {

	/// <summary>
	/// pusher is the element doing the push, or null when the caller names the element directly
	/// through toMove. multiplicator is how many cells ahead of the pusher the pushed element is
	/// looked up: recursive calls pass 1 for a plain step and slideDistance + 1 after an ice slide.
	/// waitBeforeMove is the delay queued before the move while a character walk is in progress.
	/// With cascade false only the first element is handled and no recursive call pushes the
	/// elements ahead of it.
	/// </summary>
	protected virtual void CascadeObstacleMove(PEElementInfo pusher, Vector3 moveDirection, int multiplicator, float waitBeforeMove, bool cascade = true, PEElementInfo toMove = null) {
		// Extra delay added per link of the chain. If the first pushed element waits 0.1, the next
		// one waits 0.12 and the one after that 0.14, so a row of obstacles starts moving as a
		// ripple rather than all in the same frame.
		float moveTime = 0.02f;
		// Set only inside the corps branch, in the cases where the pushed corps falls, drowns or
		// burns. It is read once after all tag branches, where it triggers RemoveCorpsFromLine for
		// that corps.
		bool mainCharacterKilled = false;
		// The lookup runs from the pusher and multiplicator before pusher is tested for null. The
		// last argument is false here, while the box ice slide passes true when it reuses the same
		// lookup to shorten a slide.
		PEElementInfo nextCoordinate = CheckObstacleDoorFX (pusher, moveDirection, multiplicator, false);

        // A null pusher means the caller already knows which element to move, so the looked-up
        // value is replaced by toMove. The puppet checks and the boulder step both require a
        // pusher, so they are skipped in that case.
        if (pusher == null)
        {
            nextCoordinate = toMove;
        }

		// With no element to push, the method ends without touching any state or queueing any
		// action.
		if (nextCoordinate != null) {
			if (pusher != null) {
				// A corps holding the puppet artefact cannot push a character. The method returns
				// before any simulated location is written, so the character and everything beyond
				// it stay where they are.
				if (pusher.tag == PEValuesMapping.TAG_CORPS && (pusher.GetElementActions() as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_PUPPET && nextCoordinate.tag == PEValuesMapping.TAG_CHARACTER) {
					return;
				}

				// In the same way, one puppet-holding corps cannot push another puppet-holding
				// corps. Both sides must hold the puppet for this early return to apply; a puppet
				// corps can still push a corps with no artefact or with the stone.
				if (pusher.tag == PEValuesMapping.TAG_CORPS && (pusher.GetElementActions() as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_PUPPET && nextCoordinate.tag == PEValuesMapping.TAG_CORPS && (nextCoordinate.GetElementActions() as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_PUPPET) {
					return;
				}
			}
			// Becomes false when the cell beyond the pushed element holds something that stops it.
			// A blocked element is neither moved nor used as the pusher of a further recursive
			// call, which ends the chain at this link.
			bool cascadeKeepGoing = true;
			// Looks at each element one step past the pushed element, with the arrow FX tag passed
			// as the filter argument. Only static obstacles can block here; a movable obstacle
			// ahead does not block, because it becomes the next link of the chain when the
			// recursion pushes it.
			foreach (PEElementInfo elementAhead in GetInfosForCoordinate(NormalizeCoordinate(nextCoordinate) + moveDirection, false, PEValuesMapping.TAG_FX_ARROW)) {
				if (elementAhead.isStatic && elementAhead.isAnObstacle) {
					// A door tile blocks only while it is closed. An open door is skipped and lets
					// the push through.
					if (elementAhead.tag == PEValuesMapping.TAG_DOOR_TILE) {
						if (!(elementAhead.GetElementActions() as PEDoorTile).IsOpen()) {
							cascadeKeepGoing = false;
							// Resetting the simulated location and floor to the element's own cell
							// records that it stays put this turn. Another static obstacle in the
							// same cell would write the same values again, so the order of
							// elements in the scan does not matter.
							nextCoordinate.SetSimulatedLocation (NormalizeCoordinate (nextCoordinate));
							nextCoordinate.SetSimulatedFloor (nextCoordinate.Floor);
						}
					} else {
						// Any static obstacle that is not a door always blocks, with the same
						// reset of simulated location and floor as a closed door.
						nextCoordinate.SetSimulatedLocation (NormalizeCoordinate (nextCoordinate));
						nextCoordinate.SetSimulatedFloor (nextCoordinate.Floor);
						cascadeKeepGoing = false;
					}
				}
			}
			// Only a non-static obstacle that is not blocked is moved, and only if its simulated
			// location is not already the one-cell target. That last test stops an element that
			// was given this target earlier in the same push from being moved and animated a
			// second time.
			if (!nextCoordinate.IsStatic () && nextCoordinate.IsAnObstacle () && nextCoordinate.GetSimulatedLocation () != NormalizeCoordinate (nextCoordinate) + moveDirection && cascadeKeepGoing) {
				// The current move stored here is what the boulder step at the end compares with
				// the boulder's own move, to tell a head-on collision from a push in the same
				// direction.
				nextCoordinate.SetCurrentMove (moveDirection);
				// The default outcome is one cell forward on the same floor. The ice branches
				// later overwrite this with a longer target, and every falling or sinking case
				// overwrites the floor with 0.
				nextCoordinate.SetSimulatedLocation (NormalizeCoordinate (nextCoordinate) + moveDirection);
				nextCoordinate.SetSimulatedFloor (nextCoordinate.Floor);
				// Order number of the move render action. The follow-up actions queued on the same
				// element use obstacleOrder + 1 and higher, so a maintainer changing this value
				// shifts every later step with it.
				int obstacleOrder = 2;
				// A full one-cell move at the controller's unified speed. Branches below replace
				// it with a partial move when the element drops off at the edge of a cell, or with
				// a multi-cell move after an ice slide.
				PERenderAction moveAction = PEGameElement.GetStandardMoveAction (moveDirection, gameController.GetUnifiedSpeed (), obstacleOrder);

				// Recursing before the tile effects lets the element one cell ahead claim its own
				// target first, with the delay grown by moveTime. The ice branches make their own
				// recursive call with a longer multiplicator, so on ice the chain is pushed twice,
				// once from each distance.
				if (cascade) {									
					CascadeObstacleMove (nextCoordinate, moveDirection, 1, waitBeforeMove + moveTime);
				}
				// Box branch. The outcome depends on the tile GetBelowElement returns for the box,
				// with the Hades ground tag passed as its filter argument; a null result means
				// there is no tile and the box falls.
				if (nextCoordinate.gameObject.tag == PEValuesMapping.TAG_BOX_TILE) {

					PEElementInfo tile = GetBelowElement (nextCoordinate, true, PEValuesMapping.TAG_GROUND_HADES);
					// Set on the controller as soon as the box branch is entered, before the tile
					// is examined, so it is true even when the box ends up destroyed or sunk.
					characterPushedBox = true;
					if (tile != null) {
						// In boss fight mode a random-kill tile that is deadly this turn destroys
						// the box: a destroy animation follows the move and the box is marked with
						// true. This test is not exclusive, so the deadly, breaking and ice checks
						// below still run for the same tile.
						if (gameController.IsBossFightModeOn () && tile.tag == PEValuesMapping.TAG_BF_RANDOM_KILL && tile.GetComponent<PERandomKillTile> ().IsDeadlyThisTurn ()) {
							moveAction = PEGameElement.GetStandardMoveAction (moveDirection, gameController.GetUnifiedSpeed (), obstacleOrder);	
							(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionDestroy (obstacleOrder + 1));
							nextCoordinate.MarkForDestruction (true);
						}
						// Deadly tiles are split by tag. Each variant decides whether the box is
						// lost, whether it becomes walkable, and whether the tile itself stops
						// being deadly.
						if (tile.IsDeadlyToWalkOn ()) {
							if (tile.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE) {
								// Spike hole: the box moves only 0.6 of a cell in 0.6 of the
								// unified time, then an instant move covers PEDirections.Down plus
								// the remaining 0.4. For a step of (1,0,0) at unified speed 0.5
								// that is (0.6,0,0) over 0.3, then Down + (0.4,0,0), one full cell
								// sideways in total.
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionDestroyHole (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								// Floor 0 records that the box has dropped out of its level. On
								// the element the hole animation uses order 3, and on the tile the
								// two trap trigger animations use orders 3 and 4.
								nextCoordinate.SetSimulatedFloor (0);
								(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 1, true));
								(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 2, false));
								// The box is marked for destruction with true and is still made
								// walkable, so the cell it dropped into can be crossed afterwards.
								// The spike tile's deadly flag is not changed here.
								nextCoordinate.MarkForDestruction (true);
								nextCoordinate.canWalkOn = true;
								// A box tied to a generator makes the generator wait for the end
								// of the box's fall clip, so the generator's later render actions
								// start only after that clip has played.
								if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
									PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
									// The clip is looked up by name on the box's own animator; the
									// spike cases use one clip name, the drops use another and the
									// sinking cases a third.
									AnimationClip fall = PEGameElement.GetAnimationClipNamed ("boxFallSpike", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
									(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
								}
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || tile.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE) {
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionInWater (obstacleOrder + 1));
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
								// Water or river: the box keeps the full one-cell move, sinks to
								// floor 0, stops being an obstacle and becomes walkable. It also
								// clears the tile's deadly flag, so the cell turns into solid
								// ground, and the box is not marked for destruction.
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.isAnObstacle = false;
								nextCoordinate.canWalkOn = true;
								tile.isDeadlyToWalkOn = false;
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_LAVA) {
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionInWater (obstacleOrder + 1));
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
								// Lava: the box sinks as in water but is marked for destruction
								// with false and canWalkOn is left as it was. The tile stays
								// deadly, so lava is not filled by a box.
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.isAnObstacle = false;
								nextCoordinate.MarkForDestruction (false);
								// When a character move is in progress, the lava tile first waits
								// for that action, keyed by the tile's instance id, and only then
								// plays its smoke at order 1.
								if (characterMove != null) {
									(tile.GetElementActions () as PELavaTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
								}
								(tile.GetElementActions () as PELavaTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
								// Same generator wait as the spike case, using the clip for a box
								// falling into liquid.
								if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
									PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
									AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fallinwater", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
									(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
								}
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_PLANT_BRIDGE_TILE) {
								// Plant bridge: the same partial move and drop as the spike hole,
								// with the plain fall animation. The box is marked with true and
								// the bridge's own state is left unchanged.
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.MarkForDestruction (true);
								if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
									PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
									AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fall", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
									(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
								}
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_BRIDGE_TILE) {
								// A bridge acts like whatever lies under it, by its underVoid,
								// underWater and underLava flags in that order. With none of the
								// three set, the box keeps the plain one-cell move and nothing
								// else happens.
								if ((tile.GetElementActions () as PEBridgeTile).underVoid) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
									int stepSmallScale = 6;
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionFall (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									// Over a void the box is lost exactly as on a plant bridge,
									// marked with true, with the generator waiting on the plain
									// fall clip.
									nextCoordinate.MarkForDestruction (true);
									if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
										PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
										AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fall", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
										(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
									}
								} else if ((tile.GetElementActions () as PEBridgeTile).underWater) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									// Over water the box fills the cell as on a water tile, and it
									// is the bridge's own deadly flag that is cleared.
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = true;
									tile.isDeadlyToWalkOn = false;
								} else if ((tile.GetElementActions () as PEBridgeTile).underLava) {									
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									// Over lava the box is consumed as on a lava tile; the bridge,
									// not a lava tile, queues the character wait and the smoke.
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.MarkForDestruction (false);
									if (characterMove != null) {
										(tile.GetElementActions () as PEBridgeTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(tile.GetElementActions () as PEBridgeTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
									if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
										PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
										AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fallinwater", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
										(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
									}
								}
							}
						} else if (tile.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING && (tile.GetElementActions () as PEGroundBreakTile).IsBreaked ()) {
							// Ground that is already broken. If the tile also carries a
							// PEDoubleGroundBreakTile, its water, lava or spike flag picks a fill,
							// burn or hole outcome; otherwise the box drops through the gap. The
							// small-scale values are worked out once here for all of these cases.
							Vector3 dirSmallScale = moveDirection / 10.0f;
							float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
							int stepSmallScale = 6;
							// Each flag test fetches the component again from the tile's game
							// object; if none of the three flags is set, the box keeps the plain
							// one-cell move.
							if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> () != null) {
								if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().water) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = true;
									tile.isDeadlyToWalkOn = false;
									// Besides clearing the deadly flag, the double tile is told
									// DoNotChangeWalkOn after the box has filled it.
									tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().DoNotChangeWalkOn ();
								} else if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().lava) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.MarkForDestruction (false);
									// The smoke here is ordered at characterMoveOrder + 1, read
									// from the controller, while the other lava cases on boxes use
									// a fixed order of 1.
									if (characterMove != null) {
										(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (characterMoveOrder + 1));
									if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
										PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
										AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fallinwater", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
										(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
									}
								} else if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().spike) {							
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionDestroyHole (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									// moveAction is not replaced in this spike case, so the full
									// one-cell move is kept. The box is marked with true and made
									// walkable, and the tile plays its trap animations at orders 3
									// and 4.
									nextCoordinate.SetSimulatedFloor (0);
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 1, true));
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 2, false));
									nextCoordinate.MarkForDestruction (true);
									nextCoordinate.canWalkOn = true;
									if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
										PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
										AnimationClip fall = PEGameElement.GetAnimationClipNamed ("boxFallSpike", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
										(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
									}
								}
							} else {
								// A single breaking tile that is already broken: partial move,
								// fall animation, floor 0, and the box is marked with false rather
								// than true.
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.MarkForDestruction (false);
								if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
									PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
									AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fall", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
									(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
								}
							}
						} else if (tile.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING) {
							(tile.GetElementActions () as PEGroundBreakTile).SetBreaked ();
						} else if (tile.tag == PEValuesMapping.TAG_ICE_GROUND) {
							// Ice: slideDistance starts at 1 and ReturnIceEndSlide returns the
							// tile where the slide ends, or null, updating slideDistance through
							// the ref argument.
							int slideDistance = 1;
							PEElementInfo iceSlideEnd = ReturnIceEndSlide (moveDirection, tile, ref slideDistance);
							if (iceSlideEnd != null) {
								// The end tile counts as blocked when a static obstacle stands on
								// it, unless that obstacle is an open door.
								PEElementInfo aboveElement = GetAboveElement (iceSlideEnd);
								bool aboveElementIsObstacle = false;
								if (aboveElement != null && aboveElement.IsAnObstacle () && aboveElement.IsStatic ()) {
									if (aboveElement.tag == PEValuesMapping.TAG_DOOR_TILE && (aboveElement.GetElementActions () as PEDoorTile).IsOpen ()) {
										aboveElementIsObstacle = false;
									} else {
										aboveElementIsObstacle = true;
									}
								}
								// A non-walkable end tile other than Hades ground, or a blocked
								// one, shortens the slide by one, so the box stops on the last ice
								// cell before it.
								if ((!iceSlideEnd.CanWalkOn () && iceSlideEnd.tag != PEValuesMapping.TAG_GROUND_HADES) || aboveElementIsObstacle) {
									slideDistance--;
								}
							}
							// The chain continues from slideDistance + 1 cells ahead of the box,
							// the first cell past its landing place; the elements there are each
							// pushed one cell by the calls that follow.
							if (cascade) {								
								CascadeObstacleMove (nextCoordinate, moveDirection, slideDistance + 1, waitBeforeMove + moveTime);
							}
							// If CheckObstacleDoorFX, called with true at the landing distance,
							// returns an element, the slide is shortened once more. This second
							// shortening appears only in the box branch.
							if (CheckObstacleDoorFX (nextCoordinate, moveDirection, slideDistance + 1, true) != null) {
								slideDistance--;
							}
							// Landing on a real tile: spike holes, deadly water and lava still act
							// on the box at the slide end, then the box is moved slideDistance + 1
							// cells. With slideDistance 2 after the checks, the box travels three
							// cells and its simulated location becomes its cell plus three steps.
							if (iceSlideEnd != null && iceSlideEnd.tag != PEValuesMapping.TAG_GROUND_HADES) {
								// At a spike hole after a slide the box is destroyed in the hole;
								// the tile plays its trigger animation at order 1 and then a trap
								// activation of false with 0.
								if (iceSlideEnd.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									int stepSmallScale = 6;
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionDestroyHole (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									(iceSlideEnd.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (1, true));
									(iceSlideEnd.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (false, 0));
									nextCoordinate.MarkForDestruction (true);
									nextCoordinate.canWalkOn = true;
								} else if (iceSlideEnd.tag == PEValuesMapping.TAG_STILL_WATER_TILE || iceSlideEnd.tag == PEValuesMapping.TAG_RIVER_TILE) {
									// Water at the slide end only matters while it is deadly; once
									// a box has filled it, a later box simply slides onto it.
									if (iceSlideEnd.IsDeadlyToWalkOn ()) {
										(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionInWater (obstacleOrder + 1));
										(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
										nextCoordinate.SetSimulatedFloor (0);
										nextCoordinate.isAnObstacle = false;
										nextCoordinate.canWalkOn = true;
										// Clearing the end tile's deadly flag is what lets the
										// next box or character cross this water.
										iceSlideEnd.isDeadlyToWalkOn = false;
									}
								} else if (iceSlideEnd.tag == PEValuesMapping.TAG_LAVA) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									// Lava at the slide end consumes the box as on a lava tile,
									// but here the tile does not wait for a character move before
									// its smoke.
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.MarkForDestruction (false);
									(iceSlideEnd.GetElementActions () as PELavaTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
									if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
										PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
										AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fallinwater", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
										(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
									}
								}
								// This move replaces whatever moveAction held for every landing
								// case above, including the ones that sink or destroy the box, so
								// the box always animates the whole slide.
								moveAction = PEGameElement.GetStandardMoveAction (moveDirection * (slideDistance + 1), gameController.GetUnifiedSpeed (), obstacleOrder);
								// The simulated location is pushed to the landing cell; the floor
								// written earlier, 0 for the sinking cases, is kept.
								nextCoordinate.SetSimulatedLocation (NormalizeCoordinate (nextCoordinate) + moveDirection * (slideDistance + 1));
							} else {
								// No end tile, or Hades ground: the box slides slideDistance cells
								// plus 0.6 and drops. With slideDistance 2 and step (1,0,0) the
								// move is (2.6,0,0) over one unified-speed duration, followed by
								// Down plus (0.4,0,0).
								Vector3 dirSmallScale = moveDirection / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (moveDirection * slideDistance + dirSmallScale * stepSmallScale, gameController.GetUnifiedSpeed (), obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								// The simulated location keeps the one-cell target set before the
								// branch; only the floor is changed to 0 here.
								nextCoordinate.MarkForDestruction (true);
								if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
									PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
									AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fall", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
									(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
								}
							}
						}
					} else {
						// No tile under the box at all: the same partial move and fall as over a
						// hole, ending in destruction with true and a generator wait on the plain
						// fall clip.
						Vector3 dirSmallScale = moveDirection / 10.0f;
						float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
						int stepSmallScale = 6;
						moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
						(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionFall (obstacleOrder + 1));
						(nextCoordinate.GetElementActions () as PEBoxElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
						nextCoordinate.SetSimulatedFloor (0);
						// Destruction with true here, whereas a drop through a single broken tile
						// marks the box with false.
						nextCoordinate.MarkForDestruction (true);
						if ((nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator () != null) {
							PEElementInfo boxGenerator = (nextCoordinate.GetElementActions () as PEBoxElement).GetAttachedGenerator ();
							AnimationClip fall = PEGameElement.GetAnimationClipNamed ("Box_fall", (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator);
							(boxGenerator.GetElementActions () as PEBoxGenerator).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (fall, (nextCoordinate.GetElementActions () as PEBoxElement).boxAnimator));
						}
					}
					// SpawnElements(true) runs after every box outcome, including the case where
					// the box only moved one cell onto ordinary ground.
					SpawnElements (true);
				} else if (nextCoordinate.gameObject.tag == PEValuesMapping.TAG_POWDER_BOX) {

					// Powder box branch: mirrors the box logic using PEOilBarrelElement actions,
					// with no generator waits and no boss fight check.
					PEElementInfo tile = GetBelowElement (nextCoordinate, true, PEValuesMapping.TAG_GROUND_HADES);
					if (tile != null) {
						if (tile.IsDeadlyToWalkOn ()) {
							if (tile.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE) {
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								// Spike hole: the same partial move as the box, but the tile first
								// waits for this moveAction, keyed by its instance id, and then
								// plays its trap animations at fixed orders 1 and 2.
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionDestroyHole (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), moveAction));
								(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (1, true));
								(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (2, false));
								nextCoordinate.MarkForDestruction (true);
								// As with the box, the barrel is destroyed with true but the hole
								// is made walkable; the tile's deadly flag is left unchanged.
								nextCoordinate.canWalkOn = true;
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || tile.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE) {
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionInWater (obstacleOrder + 1));
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
								// Water: the barrel fills the cell and becomes walkable, but
								// unlike the box it is also marked for destruction with false, and
								// the tile's deadly flag is not cleared.
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.isAnObstacle = false;
								nextCoordinate.canWalkOn = true;
								nextCoordinate.MarkForDestruction (false);
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_LAVA) {
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionInWater (obstacleOrder + 1));
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
								// Lava: the barrel sinks, stops being an obstacle and is
								// explicitly made non-walkable before being marked with false.
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.isAnObstacle = false;
								nextCoordinate.canWalkOn = false;
								nextCoordinate.MarkForDestruction (false);
								if (characterMove != null) {
									(tile.GetElementActions () as PELavaTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
								}
								(tile.GetElementActions () as PELavaTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_PLANT_BRIDGE_TILE) {
								// Plant bridge: partial move, fall animation, floor 0 and
								// destruction with true.
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.MarkForDestruction (true);
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_BRIDGE_TILE) {
								// Bridge outcomes follow the under-flags as for the box, but over
								// water the barrel is made non-walkable and the bridge stays
								// deadly.
								if ((tile.GetElementActions () as PEBridgeTile).underVoid) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
									int stepSmallScale = 6;
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionFall (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.MarkForDestruction (true);
								} else if ((tile.GetElementActions () as PEBridgeTile).underWater) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = false;
									nextCoordinate.MarkForDestruction (false);
								} else if ((tile.GetElementActions () as PEBridgeTile).underLava) {									
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = false;
									nextCoordinate.MarkForDestruction (false);
									if (characterMove != null) {
										(tile.GetElementActions () as PEBridgeTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(tile.GetElementActions () as PEBridgeTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
								}
							}
						} else if (tile.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING && (tile.GetElementActions () as PEGroundBreakTile).IsBreaked ()) {
							// Broken double tile: water fills the cell and clears the deadly flag,
							// without the DoNotChangeWalkOn call the box gets; lava burns the
							// barrel and spike destroys it in the hole.
							Vector3 dirSmallScale = moveDirection / 10.0f;
							float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
							int stepSmallScale = 6;
							if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> () != null) {
								if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().water) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = true;
									tile.isDeadlyToWalkOn = false;
								} else if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().lava) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.MarkForDestruction (false);
									if (characterMove != null) {
										(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
								} else if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().spike) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionDestroyHole (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 1, true));
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 2, false));
									// On the spike variant the barrel keeps the full one-cell
									// move, is marked with true and is left walkable.
									nextCoordinate.MarkForDestruction (true);
									nextCoordinate.canWalkOn = true;
								}
							} else {
								// Single broken tile: the barrel drops through and is marked with
								// false.
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.MarkForDestruction (false);
							}
						} else if (tile.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING) {
							(tile.GetElementActions () as PEGroundBreakTile).SetBreaked ();
						} else if (tile.tag == PEValuesMapping.TAG_ICE_GROUND) {
							// Ice slide for the barrel: the same end-tile checks and recursion as
							// the box, without the second CheckObstacleDoorFX shortening.
							int slideDistance = 1;
							PEElementInfo iceSlideEnd = ReturnIceEndSlide (moveDirection, tile, ref slideDistance);
							if (iceSlideEnd != null) {
								PEElementInfo aboveElement = GetAboveElement (iceSlideEnd);
								bool aboveElementIsObstacle = false;
								if (aboveElement != null && aboveElement.IsAnObstacle () && aboveElement.IsStatic ()) {
									if (aboveElement.tag == PEValuesMapping.TAG_DOOR_TILE && (aboveElement.GetElementActions () as PEDoorTile).IsOpen ()) {
										aboveElementIsObstacle = false;
									} else {
										aboveElementIsObstacle = true;
									}
								}
								if ((!iceSlideEnd.CanWalkOn () && iceSlideEnd.tag != PEValuesMapping.TAG_GROUND_HADES) || aboveElementIsObstacle) {
									slideDistance--;
								}
							}
							if (cascade) {								
								CascadeObstacleMove (nextCoordinate, moveDirection, slideDistance + 1, waitBeforeMove + moveTime);
							}
							// At the slide end only spike holes and deadly water change the
							// barrel; lava has no separate case in this branch.
							if (iceSlideEnd != null && iceSlideEnd.tag != PEValuesMapping.TAG_GROUND_HADES) {
								if (iceSlideEnd.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									int stepSmallScale = 6;
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionDestroyHole (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									(iceSlideEnd.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (1, true));
									(iceSlideEnd.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (false, 0));
									nextCoordinate.MarkForDestruction (true);
									nextCoordinate.canWalkOn = true;
								} else if (iceSlideEnd.tag == PEValuesMapping.TAG_STILL_WATER_TILE || iceSlideEnd.tag == PEValuesMapping.TAG_RIVER_TILE) {
									if (iceSlideEnd.IsDeadlyToWalkOn ()) {
										(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionInWater (obstacleOrder + 1));
										(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
										nextCoordinate.SetSimulatedFloor (0);
										nextCoordinate.isAnObstacle = false;
										nextCoordinate.canWalkOn = true;
										// Deadly water at the slide end is cleared by the barrel,
										// which is then marked with false.
										iceSlideEnd.isDeadlyToWalkOn = false;
										nextCoordinate.MarkForDestruction (false);
									}
								}
								// As for the box, the full slide move replaces moveAction and the
								// simulated location moves slideDistance + 1 cells.
								moveAction = PEGameElement.GetStandardMoveAction (moveDirection * (slideDistance + 1), gameController.GetUnifiedSpeed (), obstacleOrder);
								nextCoordinate.SetSimulatedLocation (NormalizeCoordinate (nextCoordinate) + moveDirection * (slideDistance + 1));
								if (nextCoordinate.tag == PEValuesMapping.TAG_CORPS) {
									PEDebugUtils.LogWarning (GetType (), nextCoordinate.name + " " + nextCoordinate.GetSimulatedLocation ());
								}
							} else {
								// No usable end tile: slide slideDistance + 0.6 cells, drop, and
								// be destroyed with true.
								Vector3 dirSmallScale = moveDirection / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (moveDirection * slideDistance + dirSmallScale * stepSmallScale, gameController.GetUnifiedSpeed (), obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.MarkForDestruction (true);
							}
						}
					} else {
						// No tile below: partial move and fall, then destruction with true.
						Vector3 dirSmallScale = moveDirection / 10.0f;
						float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
						int stepSmallScale = 6;
						moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
						(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEOilBarrelElement).AddRenderAction (PEOilBarrelElement.GetAnimationActionFall (obstacleOrder + 1));
						(nextCoordinate.GetElementActions () as PEOilBarrelElement).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
						nextCoordinate.SetSimulatedFloor (0);
						nextCoordinate.MarkForDestruction (true);
					}
				} else if (nextCoordinate.gameObject.tag == PEValuesMapping.TAG_POWDER_CIRC_MOVABLE) {
				
					// Movable fire-circuit piece: the same tile dispatch using
					// PEFireCircuitGroundTile actions. It differs most on holes, where the piece
					// becomes part of the floor instead of being destroyed.
					PEElementInfo tile = GetBelowElement (nextCoordinate, true, PEValuesMapping.TAG_GROUND_HADES);
					if (tile != null) {
						if (tile.IsDeadlyToWalkOn ()) {
							if (tile.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE) {
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFallHole (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								// Spike hole: the piece drops in, becomes a walkable non-obstacle
								// at floor 0 and clears the tile's deadly flag. It is not marked
								// for destruction, so it stays as the floor of that cell.
								nextCoordinate.canWalkOn = true;
								nextCoordinate.isAnObstacle = false;
								nextCoordinate.SetSimulatedFloor (0);
								tile.isDeadlyToWalkOn = false;
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || tile.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE) {
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionInWater (obstacleOrder + 1));
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 1));
								// In water the piece is not kept: it sinks, is made non-walkable
								// and is marked with true, and the water stays deadly.
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.isAnObstacle = false;
								nextCoordinate.canWalkOn = false;
								nextCoordinate.MarkForDestruction (true);
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_LAVA) {
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionInWater (obstacleOrder + 1));
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
								// Lava: the same as water, plus the smoke on the tile after any
								// character move.
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.isAnObstacle = false;
								nextCoordinate.canWalkOn = false;
								nextCoordinate.MarkForDestruction (true);
								if (characterMove != null) {
									(tile.GetElementActions () as PELavaTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
								}
								(tile.GetElementActions () as PELavaTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_PLANT_BRIDGE_TILE) {
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								// After falling from a plant bridge the piece also queues its
								// circuit removal animation at order 5, then is marked with true.
								nextCoordinate.SetSimulatedFloor (0);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetRemoveCircuitAnimation (obstacleOrder + 3));
								nextCoordinate.MarkForDestruction (true);
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_BRIDGE_TILE) {
								// Bridge over void, water or lava: the same outcomes as the plant
								// bridge, water and lava tiles for this piece.
								if ((tile.GetElementActions () as PEBridgeTile).underVoid) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
									int stepSmallScale = 6;
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFall (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetRemoveCircuitAnimation (obstacleOrder + 3));
									nextCoordinate.MarkForDestruction (true);
								} else if ((tile.GetElementActions () as PEBridgeTile).underWater) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = false;
									nextCoordinate.MarkForDestruction (true);
								} else if ((tile.GetElementActions () as PEBridgeTile).underLava) {										
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = false;
									nextCoordinate.MarkForDestruction (true);
									if (characterMove != null) {											
										(tile.GetElementActions () as PEBridgeTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(tile.GetElementActions () as PEBridgeTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
								}
							}
						} else if (tile.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING && (tile.GetElementActions () as PEGroundBreakTile).IsBreaked ()) {
							Vector3 dirSmallScale = moveDirection / 10.0f;
							float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
							int stepSmallScale = 6;
							if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> () != null) {
								// Broken double tile with water or lava: the piece is lost as in
								// water or lava, non-walkable and marked with true.
								if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().water) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = false;
									nextCoordinate.MarkForDestruction (true);
								} else if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().lava) {
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionInWater (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 2));
									nextCoordinate.SetSimulatedFloor (0);
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.canWalkOn = false;
									nextCoordinate.MarkForDestruction (true);
									if (characterMove != null) {
										(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
								} else if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().spike) {
									// Broken double spike: as on a spike hole, the piece fills the
									// gap and clears the deadly flag, and DoNotChangeWalkOn is
									// called on the tile.
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFallHole (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.canWalkOn = true;
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.SetSimulatedFloor (0);
									tile.isDeadlyToWalkOn = false;
									tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().DoNotChangeWalkOn ();
								}
							} else {
								// Single broken tile: the piece drops through and is marked with
								// false, with no circuit removal animation queued.
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								nextCoordinate.MarkForDestruction (false);
							}
						} else if (tile.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING) {
							(tile.GetElementActions () as PEGroundBreakTile).SetBreaked ();
						} else if (tile.tag == PEValuesMapping.TAG_ICE_GROUND) {
							// Ice slide: the same end-tile checks and recursion distance as the
							// box and barrel.
							int slideDistance = 1;
							PEElementInfo iceSlideEnd = ReturnIceEndSlide (moveDirection, tile, ref slideDistance);
							if (iceSlideEnd != null) {
								PEElementInfo aboveElement = GetAboveElement (iceSlideEnd);
								bool aboveElementIsObstacle = false;
								if (aboveElement != null && aboveElement.IsAnObstacle () && aboveElement.IsStatic ()) {
									if (aboveElement.tag == PEValuesMapping.TAG_DOOR_TILE && (aboveElement.GetElementActions () as PEDoorTile).IsOpen ()) {
										aboveElementIsObstacle = false;
									} else {
										aboveElementIsObstacle = true;
									}
								}
								if ((!iceSlideEnd.CanWalkOn () && iceSlideEnd.tag != PEValuesMapping.TAG_GROUND_HADES) || aboveElementIsObstacle) {
									slideDistance--;
								}
							}
							if (cascade) {
								CascadeObstacleMove (nextCoordinate, moveDirection, slideDistance + 1, waitBeforeMove + moveTime);
							}
							if (iceSlideEnd != null && iceSlideEnd.tag != PEValuesMapping.TAG_GROUND_HADES) {
								// At a spike hole after a slide the piece fills it and clears the
								// end tile's deadly flag, as with a direct push.
								if (iceSlideEnd.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									int stepSmallScale = 6;
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFallHole (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.canWalkOn = true;
									nextCoordinate.isAnObstacle = false;
									nextCoordinate.SetSimulatedFloor (0);
									iceSlideEnd.isDeadlyToWalkOn = false;
								} else if (iceSlideEnd.tag == PEValuesMapping.TAG_STILL_WATER_TILE || iceSlideEnd.tag == PEValuesMapping.TAG_RIVER_TILE) {
									// Deadly water at the slide end sinks the piece and marks it
									// with true.
									if (iceSlideEnd.IsDeadlyToWalkOn ()) {
										(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionInWater (obstacleOrder + 1));
										(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down, obstacleOrder + 1));
										nextCoordinate.SetSimulatedFloor (0);
										nextCoordinate.isAnObstacle = false;
										nextCoordinate.canWalkOn = true;
										nextCoordinate.MarkForDestruction (true);
									}
								}
								// The full slide move and the landing location replace the
								// one-cell defaults.
								moveAction = PEGameElement.GetStandardMoveAction (moveDirection * (slideDistance + 1), gameController.GetUnifiedSpeed (), obstacleOrder);
								nextCoordinate.SetSimulatedLocation (NormalizeCoordinate (nextCoordinate) + moveDirection * (slideDistance + 1));
							} else {
								// No usable end tile: slide, drop, circuit removal at order 4, and
								// destruction with true.
								Vector3 dirSmallScale = moveDirection / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (moveDirection * slideDistance + dirSmallScale * stepSmallScale, gameController.GetUnifiedSpeed (), obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetRemoveCircuitAnimation (obstacleOrder + 2));
								nextCoordinate.MarkForDestruction (true);
							}
						}
					} else {
						// No tile below: partial move and fall, circuit removal at order 4, then
						// destruction with true.
						Vector3 dirSmallScale = moveDirection / 10.0f;
						float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
						int stepSmallScale = 6;
						moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
						(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetAnimationActionFall (obstacleOrder + 1));
						(nextCoordinate.GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
						nextCoordinate.SetSimulatedFloor (0);
						(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEFireCircuitGroundTile).AddRenderAction (PEFireCircuitGroundTile.GetRemoveCircuitAnimation (obstacleOrder + 2));
						nextCoordinate.MarkForDestruction (true);
					}
				} else if (nextCoordinate.gameObject.tag == PEValuesMapping.TAG_CORPS) {
				
					// Corps branch, driven by PEMainCharacter actions. The outcome depends on the
					// tile below and on the held artefact; only the none and stone artefacts are
					// tested, so a corps holding another artefact gets the animations but is never
					// flagged as killed here.
					PEElementInfo tile = GetBelowElement (nextCoordinate, true, PEValuesMapping.TAG_GROUND_HADES);
					if (tile != null) {
						if (tile.IsDeadlyToWalkOn ()) {
							if (tile.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE) {
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								// Spike hole: the corps gets the trap-kill animation and
								// activation and drops to floor 0, but mainCharacterKilled is not
								// set in this case.
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillTrapHole (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillTrapHole ());
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 1, true));
								(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (false, 0));
								if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
									// With no artefact the simulated location is rebuilt from the
									// IsoTransform position plus one step, replacing the
									// normalized target written before the branch.
									nextCoordinate.SetSimulatedLocation (nextCoordinate.GetComponent<IsoTransform> ().Position + moveDirection);
								} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
									// With the stone the corps is removed from the line right
									// here, the trap closes again and is reactivated at order 5,
									// and an achievement check runs.
									RemoveCorpsFromLine (nextCoordinate, true);
									(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 2, false));
									(tile.GetElementActions () as PESpikeHoleTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (true, obstacleOrder + 3));
									PEAchievementManager.Instance.CheckAndUnlockAchievement (PEValuesMapping.ACH_FALSE_HELLENISTIC);
								}
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || tile.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE) {
								// Water or river: the corps moves 0.6 of a cell and plays the
								// drowning animation before dropping to floor 0.
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								// No artefact: the corps is flagged as killed and removed after
								// the branches. Stone: the tile stops being deadly, so the cell
								// can be crossed afterwards.
								if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
									mainCharacterKilled = true;
								} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
									tile.isDeadlyToWalkOn = false;
								}
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_LAVA) {
								// Lava reuses the drowning animation and still-water activation,
								// with the same artefact outcomes as water.
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
									mainCharacterKilled = true;	
								} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
									tile.isDeadlyToWalkOn = false;
								}
								// The lava tile waits for any character move before its smoke, as
								// in the other lava cases.
								if (characterMove != null) {
									(tile.GetElementActions () as PELavaTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
								}
								(tile.GetElementActions () as PELavaTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_PLANT_BRIDGE_TILE) {
								Vector3 dirSmallScale = moveDirection / 10.0f;
								float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillFall ());
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								// A plant bridge gives way under a corps with no artefact and
								// under one with the stone alike; both are flagged as killed.
								if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
									mainCharacterKilled = true;
								} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
									mainCharacterKilled = true;
								}
							} else if (tile.gameObject.tag == PEValuesMapping.TAG_BRIDGE_TILE) {
								// A bridge over void kills the corps as a plant bridge does, for
								// both tested artefacts.
								if ((tile.GetElementActions () as PEBridgeTile).underVoid) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
									int stepSmallScale = 6;
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillFall (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillFall ());
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
										mainCharacterKilled = true;
									} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
										mainCharacterKilled = true;
									}
								} else if ((tile.GetElementActions () as PEBridgeTile).underWater) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
									int stepSmallScale = 6;
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									// Over water or lava under a bridge only a corps with no
									// artefact is killed; with the stone nothing further changes
									// and the bridge stays deadly.
									if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
										mainCharacterKilled = true;
									}
								} else if ((tile.GetElementActions () as PEBridgeTile).underLava) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
									int stepSmallScale = 6;
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
										mainCharacterKilled = true;											
									}
									if (characterMove != null) {											
										(tile.GetElementActions () as PEBridgeTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(tile.GetElementActions () as PEBridgeTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
								}
							}
						} else if (tile.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING && (tile.GetElementActions () as PEGroundBreakTile).IsBreaked ()) {
							// Broken double tile: water and lava drown a corps with no artefact,
							// while the stone clears the deadly flag and calls DoNotChangeWalkOn.
							Vector3 dirSmallScale = moveDirection / 10.0f;
							float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
							int stepSmallScale = 6;
							if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> () != null) {
								if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().water) {
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
										mainCharacterKilled = true;
									} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
										tile.isDeadlyToWalkOn = false;
										tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().DoNotChangeWalkOn ();
									}
								} else if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().lava) {
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
										mainCharacterKilled = true;
									} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
										tile.isDeadlyToWalkOn = false;
										tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().DoNotChangeWalkOn ();
									}
									if (characterMove != null) {
										(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (tile.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
								} else if (tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().spike) {
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillTrapHole (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillTrapHole ());
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 1, true));
									(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (false, 0));
									// On the broken spike variant a corps with no artefact is not
									// flagged as killed; DoNotChangeWalkOn is called on the tile
									// instead. With the stone the corps is removed from the line
									// and the trap resets as on a plain spike hole.
									if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
										tile.gameObject.GetComponent<PEDoubleGroundBreakTile> ().DoNotChangeWalkOn ();
									} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
										RemoveCorpsFromLine (nextCoordinate, true);
										(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerAnimation (obstacleOrder + 2, false));
										(tile.GetElementActions () as PEDoubleGroundBreakTile).AddRenderAction (PESpikeHoleTile.GetTrapTriggerActivation (true, obstacleOrder + 3));
									}
								}
							} else {
								// Single broken tile: the corps falls through and is killed with
								// no artefact or with the stone.
								moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillFall ());
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
									mainCharacterKilled = true;
								} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
									mainCharacterKilled = true;
								}
							}
						} else if (tile.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING) {
							(tile.GetElementActions () as PEGroundBreakTile).SetBreaked ();
						} else if (tile.tag == PEValuesMapping.TAG_ICE_GROUND) {
							// Ice slide for the corps: the same end-tile checks as the other
							// branches.
							int slideDistance = 1;
							PEElementInfo iceSlideEnd = ReturnIceEndSlide (moveDirection, tile, ref slideDistance);
							if (iceSlideEnd != null) {
								PEElementInfo aboveElement = GetAboveElement (iceSlideEnd);
								bool aboveElementIsObstacle = false;
								if (aboveElement != null && aboveElement.IsAnObstacle () && aboveElement.IsStatic ()) {
									if (aboveElement.tag == PEValuesMapping.TAG_DOOR_TILE && (aboveElement.GetElementActions () as PEDoorTile).IsOpen ()) {
										aboveElementIsObstacle = false;
									} else {
										aboveElementIsObstacle = true;
									}
								}
								if ((!iceSlideEnd.CanWalkOn () && iceSlideEnd.tag != PEValuesMapping.TAG_GROUND_HADES) || aboveElementIsObstacle) {
									slideDistance--;
								}
							}
							// Only lava is tested at the slide end for a corps. Its partial
							// moveAction is overwritten right after by the full slide move, while
							// the drowning actions and the tile changes stay queued.
							if (iceSlideEnd != null && iceSlideEnd.tag != PEValuesMapping.TAG_GROUND_HADES) {
								if (iceSlideEnd.tag == PEValuesMapping.TAG_LAVA) {
									Vector3 dirSmallScale = moveDirection / 10.0f;
									float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
									int stepSmallScale = 6;
									moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
									(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillDrowning (obstacleOrder + 1));
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillStillWater ());
									(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
									nextCoordinate.SetSimulatedFloor (0);
									if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
										mainCharacterKilled = true;
									} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
										iceSlideEnd.isDeadlyToWalkOn = false;
									}
									if (characterMove != null) {
										(iceSlideEnd.GetElementActions () as PELavaTile).AddRenderAction (PEGameElement.GetStandardWaitForAction (iceSlideEnd.gameObject.GetInstanceID ().ToString (), characterMove));
									}
									(iceSlideEnd.GetElementActions () as PELavaTile).AddRenderAction (PELavaTile.GetAnimationSmokeFire (1));
								}
								moveAction = PEGameElement.GetStandardMoveAction (moveDirection * (slideDistance + 1), gameController.GetUnifiedSpeed (), obstacleOrder);
								// Here the recursive call runs after the end-tile effects and only
								// when the corps lands on a real tile, unlike the other three
								// branches where it runs before them.
								if (cascade) {
									CascadeObstacleMove (nextCoordinate, moveDirection, slideDistance + 1, waitBeforeMove + moveTime);
								}
								// The landing cell becomes the simulated location; for a lava
								// landing the floor stays at 0.
								nextCoordinate.SetSimulatedLocation (NormalizeCoordinate (nextCoordinate) + moveDirection * (slideDistance + 1));
							} else {
								// No usable end tile: the corps slides off and is flagged as
								// killed whatever it holds, and no chain is pushed from here.
								Vector3 dirSmallScale = moveDirection / 10.0f;
								int stepSmallScale = 6;
								moveAction = PEGameElement.GetStandardMoveAction (moveDirection * slideDistance + dirSmallScale * stepSmallScale, gameController.GetUnifiedSpeed (), obstacleOrder);
								(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillFall (obstacleOrder + 1));
								(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
								nextCoordinate.SetSimulatedFloor (0);
								mainCharacterKilled = true;
							}
						}
					} else {
						// No tile below: the corps falls and is killed with no artefact or with
						// the stone.
						Vector3 dirSmallScale = moveDirection / 10.0f;
						float timeSmallScale = gameController.GetUnifiedSpeed () / 10.0f;
						int stepSmallScale = 6;
						moveAction = PEGameElement.GetStandardMoveAction (dirSmallScale * stepSmallScale, timeSmallScale * stepSmallScale, obstacleOrder);
						(nextCoordinate.GetComponent<PEElementInfo> ().GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionKillFall (obstacleOrder + 1));
						(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetActivationActionKillFall ());
						(nextCoordinate.GetElementActions () as PEMainCharacter).AddRenderAction (PEGameElement.GetInstantMoveAction (PEDirections.Down + dirSmallScale * (10 - stepSmallScale), obstacleOrder + 1));
						nextCoordinate.SetSimulatedFloor (0);
						if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_NONE) {
							mainCharacterKilled = true;
						} else if ((nextCoordinate.GetElementActions () as PEMainCharacter).GetCurrentArtefact () == PEValuesMapping.ARTEFACT_STONE) {
							mainCharacterKilled = true;
						}
					}
				}
				// Each corps flagged as killed leaves the line here, after its animations are
				// queued; the stone cases on spikes removed it themselves above.
				if (mainCharacterKilled) {
					RemoveCorpsFromLine (nextCoordinate, true);
				}
				// While the character's walk is in progress, the element first waits for the
				// character's walk-start action, keyed by its own instance id, then waits
				// waitBeforeMove. Each link therefore starts after the character and moveTime
				// after the link behind it.
				if (characterMove != null && characterWalkStart != null) {
					nextCoordinate.GetElementActions ().AddRenderAction (PEGameElement.GetStandardWaitForAction (nextCoordinate.gameObject.GetInstanceID ().ToString (), characterWalkStart));
					nextCoordinate.GetElementActions ().AddRenderAction (PEGameElement.GetTimeWaitAction (waitBeforeMove, 1));
				}
				// The move is queued after all the branch actions but with order 2, lower than the
				// orders 3 and up that those actions use on the element.
				nextCoordinate.GetElementActions ().AddRenderAction (moveAction);
			}
			/* Push all bolder enemies*/
			if (pusher != null && nextCoordinate.tag == PEValuesMapping.TAG_BOLDER_ENEMIES && !nextCoordinate.IsMarkedForDestruction () && pusher.tag != PEValuesMapping.TAG_CHARACTER) {
				// Boulder handling runs even when the move above was skipped. It needs a pusher
				// that is not the character and a boulder enemy not already marked. Unless the
				// pusher's and the boulder's current moves are opposed, the boulder is looked up
				// again at the pusher's cell plus multiplicator steps, with true as the second
				// argument.
				if (!PEDirections.AreDirectionsOpposed (pusher.GetCurrentMove (), nextCoordinate.GetCurrentMove ())) {
					nextCoordinate = GetInfoForCoordinate (NormalizeCoordinate (pusher) + moveDirection * multiplicator, true, PEValuesMapping.TAG_FX_ARROW);
				}
				// The new lookup can return nothing or another element, so the boulder conditions
				// are tested again before anything is destroyed.
				if (nextCoordinate != null && nextCoordinate.tag == PEValuesMapping.TAG_BOLDER_ENEMIES && !nextCoordinate.IsMarkedForDestruction ()) {
					// A pushing corps plays a flesh impact at order 0. Unless it holds the stone,
					// it is removed from the line and the boulder plays its destroy animation;
					// with the stone the corps stays and the boulder is marked without that
					// animation being queued here.
					if (pusher.gameObject.tag == PEValuesMapping.TAG_CORPS) {
						(pusher.GetElementActions () as PEMainCharacter).AddRenderAction (PEMainCharacter.GetAnimationActionImpact (0, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
						if ((pusher.GetElementActions () as PEMainCharacter).GetCurrentArtefact () != PEValuesMapping.ARTEFACT_STONE) {
							RemoveCorpsFromLine (pusher, false);
							(nextCoordinate.GetElementActions () as PEBoulderElement).AddRenderAction (PEBoulderElement.GetAnimationActionDestroy (1));
						}
						nextCoordinate.MarkForDestruction (false);
					} else if (pusher.gameObject.tag == PEValuesMapping.TAG_BOX_TILE) {
						(pusher.GetElementActions () as PEBoxElement).AddRenderAction (PEBoxElement.GetAnimationActionDestroy (0));
						// A pushing box is destroyed along with the boulder, the box animation at
						// order 0 and the boulder's at order 1.
						pusher.MarkForDestruction (false);
						(nextCoordinate.GetElementActions () as PEBoulderElement).AddRenderAction (PEBoulderElement.GetAnimationActionDestroy (1));
					}
					// In both pusher cases the boulder ends marked for destruction with false,
					// which also makes later pushes skip it through the marked test.
					nextCoordinate.MarkForDestruction (false);
				}
			}
		}
	}
}
