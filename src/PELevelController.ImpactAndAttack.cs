/*
 * Resolves one turn of hazards that act on their own: random-kill generators under boxes in boss
 * fights, fixed-frequency arrow traps, rotating 360 arrow traps and moving boulders. Each hazard
 * queues numbered render actions on the elements it touches and marks the ones to destroy, working
 * on simulated locations and floors instead of moving objects directly. Boulder hits are sorted by
 * the tag of the obstacle met, and a hit on the playable character also ends with
 * KillCurrentCharacter. After the scan, SpawnElements(true) runs and the caller learns whether
 * another resolve pass is needed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class PELevelController : MonoBehaviour
{
    #region BoltMovingKill
    /// <summary>
    /// Returns true when an arrow cascade reports it or a boulder reaches the playable character;
    /// false means this pass changed nothing that needs re-resolving. Elements are only marked and
    /// given render actions here, so the walk over currentPlatformMap is never changed while it
    /// runs.
    /// </summary>
    private bool CheckImpactAndAttack()
    {
        // Starts false and is only ever set to true, so one arrow line or one character hit is
        // enough for the whole call to return true.
        bool needsResolve = false;
        // Check random kill
        if (gameController.IsBossFightModeOn())
        {
            // Random-kill tiles act only in boss fight mode, and only through a box standing on
            // them.
            foreach (PEElementInfo box in GetElementInfoForTag(PEValuesMapping.TAG_BOX_TILE))
            {
                // The generator is the element under the box that matches the box-generator tag;
                // the tag check on the next line then keeps only the random-kill variant.
                PEElementInfo generator = GetBelowElement(box, true, PEValuesMapping.TAG_BOX_GENERATOR, false);
                // The null check comes first because a box may stand on plain ground, with no
                // generator under it.
                if (generator != null && generator.tag == PEValuesMapping.TAG_BF_RANDOM_KILL)
                {
                    // The tile itself decides whether this turn is deadly. When it is, the box is
                    // destroyed where it stands.
                    if (generator.GetComponent<PERandomKillTile>().IsDeadlyThisTurn())
                    {
                        ((PEBoxElement)box.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEBoxElement.GetAnimationActionDestroy(0)); //add animation before move anim (0)
                        // The box is only marked here, so foreach keeps working on an unchanged
                        // list.
                        box.MarkForDestruction(true);
                    }
                }
            }
        }
        // A single pass over the platform map handles arrow traps, 360 traps and boulders. An
        // element whose tag matches none of them is skipped.
        foreach (PEElementInfo info in currentPlatformMap)
        {
            // Fires when resolveCount is a multiple of the trap frequency. With a frequency of 3
            // it fires on counts 0, 3, 6 and so on, and stays quiet on the passes between.
            if (info.gameObject.tag == PEValuesMapping.TAG_LAUNCH_ARROW && resolveCount % ((PEArrowTrapTile)info.GetElementActions()).GetFrequency() == 0)
            {
                // When the character is moving this turn, the trap's actions wait for that move,
                // keyed by the trap's instance id, so the shot plays after the step.
                if(characterMove != null)
                {
                    ((PEArrowTrapTile)info.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(info.gameObject.GetInstanceID().ToString(), characterMove, 0));
                }
                // The direction is read once and used both to pick the target tile and to drive
                // CascadeArrowLine.
                Vector3 firedDirection = ((PEArrowTrapTile)info.GetElementActions()).GetFireDirection();
                if (info != null)
                {
                    // Looks only at the tile next to the trap in the fire direction, for example
                    // trap at (2,0,5) firing (1,0,0) checks (3,0,5). CascadeArrowLine carries the
                    // line on from there.
                    List<PEElementInfo> firedPathInfos = GetInfosForCoordinate(NormalizeCoordinate(info) + firedDirection, false);
                    foreach (PEElementInfo pathInfo in firedPathInfos)
                    {
                        // A door is looked up at each path element's own coordinate, so a closed
                        // door on the target tile stops the arrow.
                        PEElementInfo eventPathDoor = GetInfoForCoordinate(NormalizeCoordinate(pathInfo), false, PEValuesMapping.TAG_DOOR_TILE, true);
                        // Stops the whole loop rather than skipping one element, so nothing on a
                        // tile behind a closed door is hit.
                        if (eventPathDoor != null && eventPathDoor.tag == PEValuesMapping.TAG_DOOR_TILE && !eventPathDoor.gameObject.GetComponent<PEDoorTile>().IsOpen())
                            break;
                        // Only arrow-effect elements start the fire animation and the cascade.
                        // Other elements on the tile do nothing here.
                        if (pathInfo.tag == PEValuesMapping.TAG_FX_ARROW)
                        {
                            ((PEArrowTrapTile)info.GetElementActions()).AddRenderAction(PEArrowTrapTile.GetAnimationActionFire(1));
                            // The cascade's result is OR-ed into needsResolve and never clears it.
                            if (CascadeArrowLine(pathInfo, firedDirection))
                                needsResolve = true;
                        }
                    }
                }
            }
            // The 360 trap follows a pattern of directions indexed by its turn counter, firing and
            // then turning each pass.
            if (info.gameObject.tag == PEValuesMapping.TAG_DEMETER_ARROW_360)
            {
                // A None entry in the pattern means this turn is a pause: no shot, but the turning
                // logic below and IncrementTurn still run.
                if (((PEArrow360TrapTile)info.GetElementActions()).GetPatternDirection(((PEArrow360TrapTile)info.GetElementActions()).GetCurrentTurn()) != PEDirections.None)
                {
                    if (characterMove != null)
                    {
                        ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(info.gameObject.GetInstanceID().ToString(), characterMove, 0));
                    }
                    // Taken after the None check, so it is the direction for the current turn. The
                    // firing steps below match the fixed arrow trap, with the 360 trap's own fire
                    // animation.
                    Vector3 firedDirection = ((PEArrow360TrapTile)info.GetElementActions()).GetFireDirection();
                    if (info != null)
                    {
                        List<PEElementInfo> firedPathInfos = GetInfosForCoordinate(NormalizeCoordinate(info) + firedDirection, false);
                        foreach (PEElementInfo pathInfo in firedPathInfos)
                        {
                            PEElementInfo eventPathDoor = GetInfoForCoordinate(NormalizeCoordinate(pathInfo), false, PEValuesMapping.TAG_DOOR_TILE, true);
                            if (eventPathDoor != null && eventPathDoor.tag == PEValuesMapping.TAG_DOOR_TILE && !eventPathDoor.gameObject.GetComponent<PEDoorTile>().IsOpen())
                                break;
                            if (pathInfo.tag == PEValuesMapping.TAG_FX_ARROW)
                            {
                                ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationActionFire(1));
                                if (CascadeArrowLine(pathInfo, firedDirection))
                                    needsResolve = true;
                            }
                        }
                    }
                }
                // Looks one step ahead in the pattern so the turning animation can show the next
                // direction before the counter moves.
                Vector3 nextDir = ((PEArrow360TrapTile)info.GetElementActions()).GetPatternDirection(((PEArrow360TrapTile)info.GetElementActions()).GetCurrentTurn() + 1);
                // The turn animations fill slots 2 to 5, after the wait at 0 and the fire at 1:
                // first clear the old front, then turn, then set the new direction and its front.
                // No turn is shown when the next entry is None.
                if (nextDir != PEDirections.None)
                {
                    ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationRemoveDirectionFront(2, ((PEArrow360TrapTile)info.GetElementActions()).GetFireDirection()));
                    ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationTurning(3));
                    ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationDirection(4, nextDir));
                    ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationDirectionFront(5, nextDir));
                }
                ((PEArrow360TrapTile)info.GetElementActions()).IncrementTurn();
            }
            // A boulder moves in a straight line for up to movingMultiplicator steps. Each step
            // looks at one tile and may stop the boulder by destroying it.
            if (info.gameObject.tag == PEValuesMapping.TAG_BOLDER_ENEMIES)
            {
                // Set only in the corpse branch. That branch always ends the step loop, so the
                // wait at 186 depends on this value being set in an earlier step.
                PERenderAction onCharacterMove = null;
                // The offset of each step is worked out from the boulder's normalized coordinate,
                // which this loop does not change. Multiples of this vector stand in for the
                // boulder's progress.
                Vector3 directionMove = ((PEBoulderElement)info.GetElementActions()).GetSimpleMoveDirection();
                // This bounds how many tiles the boulder checks this turn. With a value of 0 the
                // loop body never runs and the boulder checks nothing.
                int movingMultiplicator = ((PEBoulderElement)info.GetElementActions()).GetMovingMultiplicator();
                for (int i = 0; i < movingMultiplicator; i++)
                {
                    // Once marked, by a door, an obstacle or another boulder, it checks no more
                    // tiles.
                    if (info.IsMarkedForDestruction()) break;
                    // For multiplicator 2, direction (0,0,1) and a start at (4,0,2), the steps
                    // check (4,0,3) and then (4,0,4).
                    Vector3 possibleCoordinate = NormalizeCoordinate(info) + directionMove * (i + 1);
                    // Door lookup for the stepped tile. The cast below assumes any non-null result
                    // carries a PEDoorTile.
                    PEElementInfo moveInfo = GetInfoForCoordinate(possibleCoordinate, true, PEValuesMapping.TAG_DOOR_TILE, true);
                    // A closed door stops and destroys the boulder. An open door lets the step go
                    // on to the obstacle checks.
                    if (moveInfo != null && !((PEDoorTile)moveInfo.GetElementActions()).IsOpen())
                    {
                        ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                        // Marked and then the loop ends; the boulder does not reach the door tile.
                        info.MarkForDestruction(false);
                        break;
                    }
                    // The query excludes the boulder tag, so a boulder in the way is handled by
                    // the later else-if branch, not by the obstacle branch.
                    PEElementInfo moveInfoEnemies = GetInfoForCoordinate(possibleCoordinate, true, PEValuesMapping.TAG_BOLDER_ENEMIES, false);
                    // Only obstacles start the tag dispatch. A non-obstacle that matches no branch
                    // lets the loop go on to the next step.
                    if (moveInfoEnemies != null && moveInfoEnemies.IsAnObstacle())
                    {
                        // Character hit: the character is knocked back one tile when possible,
                        // dies in a way set by what lies under it, and the boulder breaks.
                        if (moveInfoEnemies.gameObject.tag == PEValuesMapping.TAG_CHARACTER)
                        {
                            // A character hit always asks for another resolve pass, whatever the
                            // outcome below.
                            needsResolve = true;
                            // The stone artefact only changes the impact sound. The impact is
                            // placed one slot after the character's own move order.
                            if (moveInfoEnemies.GetComponent<PEMainCharacter>().GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
                                ((PEMainCharacter)moveInfoEnemies.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(characterMoveOrder + 1, PEValuesMapping.PC_AUDIO_IMPACT_STONE));
                            else
                                ((PEMainCharacter)moveInfoEnemies.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(characterMoveOrder + 1, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));

                            // The trailing true is passed through to CanMove. When the push is
                            // refused, the character is crushed in place by the else branch below.
                            if (CanMove(moveInfoEnemies, directionMove, true))
                            {
                                // Read before the simulated location is moved. Once moved, the
                                // same query would look one tile further on.
                                PEElementInfo nextMoveIsCharacter = GetInfoForCoordinate(moveInfoEnemies.GetSimulatedLocation() + directionMove, false, PEValuesMapping.TAG_CHARACTER, false);
                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEGameElement.GetStandardMoveAction(directionMove, gameController.GetUnifiedSpeed(), characterMoveOrder + 1));
                                // Only the simulated location and floor change. The queued move
                                // action carries the visible movement.
                                moveInfoEnemies.SetSimulatedLocation(moveInfoEnemies.GetSimulatedLocation() + directionMove);
                                moveInfoEnemies.SetSimulatedFloor(moveInfoEnemies.Floor);
                                // Another character on the landing tile is pushed on by
                                // CascadeObstacleMove in the same direction.
                                if (nextMoveIsCharacter != null)
                                {
                                    CascadeObstacleMove(moveInfoEnemies, directionMove, 1, 0.02f, true);
                                }

                                // The ground checked is under currentPlayableCharacter, not
                                // moveInfoEnemies. Each element found there can add its own death
                                // actions.
                                List<PEElementInfo> nextSimulatedInfos = GetBelowElements((currentPlayableCharacter.GetComponent<PEElementInfo>()), true);
                                if (nextSimulatedInfos.Count > 0)
                                {
                                    foreach (PEElementInfo nextMoveInfos in nextSimulatedInfos)
                                    {
                                        // Solid ground or an activator keeps the character on its
                                        // tile, so the death is the plain boulder kill.
                                        if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_GROUND_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE)
                                        {
                                            ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 1));
                                            ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                        }
                                        else if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE)
                                        {
                                            ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillTrapHole(characterMoveOrder + 2));
                                            ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillTrapHole());
                                            ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 3));
                                            // Floor 0 puts the body inside the hole to match the
                                            // instant drop, and the spike hole plays its trigger.
                                            moveInfoEnemies.SetSimulatedFloor(0);
                                            ((PESpikeHoleTile)(nextMoveInfos.GetElementActions())).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(1, true));
                                            ((PESpikeHoleTile)(nextMoveInfos.GetElementActions())).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(false, 0));
                                            // The body is removed from the line with true, as in
                                            // the other sinking and falling deaths.
                                            RemoveCorpsFromLine(moveInfoEnemies, true);
                                        }
                                        else if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE)
                                        {
                                            // A box or corpse under the character in water gives
                                            // it something to stand on, so it dies by the boulder
                                            // instead of drowning.
                                            if (GetBelowElement(currentPlayableCharacter.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_BOX_TILE, true) != null || GetBelowElement(currentPlayableCharacter.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_CORPS, true) != null)
                                            {
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 1));
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                            }
                                            else
                                            {
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 3));
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 3));
                                                moveInfoEnemies.SetSimulatedFloor(0);
                                                // With the stone artefact the drowned body stays and
                                                // turns the water tile into a floor: the body
                                                // becomes walkable and the tile stops being deadly.
                                                // Any other artefact removes the body from the line.
                                                if (moveInfoEnemies.GetComponent<PEMainCharacter>().GetCurrentArtefact() != PEValuesMapping.ARTEFACT_STONE)
                                                    RemoveCorpsFromLine(moveInfoEnemies, true);
                                                else
                                                {
                                                    // These flags let later moves cross this tile over
                                                    // the sunk body.
                                                    moveInfoEnemies.canWalkOn = true;
                                                    nextMoveInfos.isDeadlyToWalkOn = false;
                                                }

                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 3));
                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillFall());
                                    // No elements under the character means there is no floor, so
                                    // it falls and its body is removed from the line.
                                    RemoveCorpsFromLine(moveInfoEnemies, true);
                                }
                            }
                            else
                            {
                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 1));
                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                            }
                            // In this branch the value is still null from the start of the step
                            // loop. The boulder breaks in slot 2, after the character's actions.
                            if (onCharacterMove != null)
                            {
                                ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(info.gameObject.GetInstanceID().ToString(), onCharacterMove, 1));
                            }
                            ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(2));
                            // The boulder is gone, the current character is killed, and break ends
                            // this boulder's steps.
                            info.MarkForDestruction(false);
                            // Runs whichever death was queued above, including when the push was
                            // refused.
                            KillCurrentCharacter();
                            break;
                        }
                        else if (moveInfoEnemies.gameObject.tag == PEValuesMapping.TAG_CORPS)
                        {
                            ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(0, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
                            // A corpse with no artefact stops the boulder, which breaks. Removing
                            // the corpse from the line with false lets it stay, unlike the sinking
                            // cases that pass true.
                            if (((PEMainCharacter)moveInfoEnemies.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)
                            {
                                RemoveCorpsFromLine(moveInfoEnemies, false);
                                ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                                info.MarkForDestruction(false);
                                break;
                            }
                            // Stone and puppet corpses are pushed like the character, but the
                            // boulder always breaks first, in slot 1. A corpse with any other
                            // artefact queues nothing more and just ends the step loop at 291.
                            if (((PEMainCharacter)moveInfoEnemies.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE || ((PEMainCharacter)moveInfoEnemies.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)
                            {
                                ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                                info.MarkForDestruction(false);
                                // A fourth true argument is passed here, unlike the character push
                                // at 117.
                                if (CanMove(moveInfoEnemies, directionMove, true, true))
                                {
                                    PEElementInfo nextMoveIsCharacter = GetInfoForCoordinate(moveInfoEnemies.GetSimulatedLocation() + directionMove, false, PEValuesMapping.TAG_CHARACTER, false);
                                    // Stored in onCharacterMove so that a later wait can refer to
                                    // this walk-start action. The move itself is two slots after
                                    // it.
                                    onCharacterMove = PEMainCharacter.GetAnimationWalkStart(characterMoveOrder);
                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(onCharacterMove);
                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEGameElement.GetStandardMoveAction(directionMove, gameController.GetUnifiedSpeed(), characterMoveOrder + 2));
                                    moveInfoEnemies.SetSimulatedLocation(moveInfoEnemies.GetSimulatedLocation() + directionMove);
                                    moveInfoEnemies.SetSimulatedFloor(moveInfoEnemies.Floor);
                                    if (nextMoveIsCharacter != null)
                                    {
                                        CascadeObstacleMove(moveInfoEnemies, directionMove, 1, 0.02f, true);
                                    }
                                    // Unlike the character branch, the ground checked is under the
                                    // pushed corpse itself.
                                    List<PEElementInfo> nextSimulatedInfos = GetBelowElements(moveInfoEnemies, true);
                                    if (nextSimulatedInfos.Count > 0)
                                    {
                                        foreach (PEElementInfo nextMoveInfos in nextSimulatedInfos)
                                        {
                                            if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_GROUND_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE)
                                            {
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 2));
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                            }
                                            else if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE)
                                            {
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillTrapHole(characterMoveOrder + 3));
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillTrapHole());
                                                ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 4));
                                                moveInfoEnemies.SetSimulatedFloor(0);
                                                ((PESpikeHoleTile)(nextMoveInfos.GetElementActions())).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(1, true));
                                                ((PESpikeHoleTile)(nextMoveInfos.GetElementActions())).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(false, 0));
                                                RemoveCorpsFromLine(moveInfoEnemies, true);
                                            }
                                            else if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_LAVA)
                                            {
                                                // A water or lava tile that is no longer deadly, for
                                                // example one already filled by a stone body, just
                                                // stops the corpse, which takes the plain boulder
                                                // kill.
                                                if (nextMoveInfos.IsDeadlyToWalkOn())
                                                {
                                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 3));
                                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 4));
                                                    moveInfoEnemies.SetSimulatedFloor(0);
                                                    // No-artefact corpses never reach this point, so in
                                                    // practice this sorts stone (body stays as a
                                                    // walkable floor) from puppet (body removed).
                                                    if (((PEMainCharacter)moveInfoEnemies.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)
                                                    {
                                                        RemoveCorpsFromLine(moveInfoEnemies.GetComponent<PEElementInfo>(), true);
                                                    }
                                                    else if (((PEMainCharacter)moveInfoEnemies.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
                                                    {
                                                        moveInfoEnemies.GetComponent<PEElementInfo>().canWalkOn = true;
                                                        nextMoveInfos.isDeadlyToWalkOn = false;
                                                    }
                                                    else if (((PEMainCharacter)moveInfoEnemies.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)
                                                    {
                                                        RemoveCorpsFromLine(moveInfoEnemies.GetComponent<PEElementInfo>(), true);
                                                    }
                                                    // Lava also gets a smoke animation, waiting for the
                                                    // character move when there is one.
                                                    if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_LAVA)
                                                    {
                                                        if (characterMove != null)
                                                        {
                                                            ((PELavaTile)nextMoveInfos.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(nextMoveInfos.gameObject.GetInstanceID().ToString(), characterMove, 0));
                                                        }
                                                        ((PELavaTile)nextMoveInfos.GetElementActions()).AddRenderAction(PELavaTile.GetAnimationSmokeFire(1));
                                                    }
                                                }
                                                else
                                                {
                                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 2));
                                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 3));
                                        ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillFall());
                                        RemoveCorpsFromLine(moveInfoEnemies, true);
                                    }
                                }
                                else
                                {
                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 2));
                                    ((PEMainCharacter)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                }
                            }
                            // The corpse branch ends the boulder's steps in every case, whether or
                            // not the corpse moved.
                            break;
                        }
                        else if (moveInfoEnemies.gameObject.tag == PEValuesMapping.TAG_BOX_TILE)
                        {
                            ((PEBoxElement)(moveInfoEnemies.GetElementActions())).AddRenderAction(PEBoxElement.GetAnimationActionDestroy(0));
                            // The box and the boulder both break. The box animation at slot 0
                            // plays before the boulder's at slot 1.
                            moveInfoEnemies.MarkForDestruction(false);
                            ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                            info.MarkForDestruction(false);
                            break;
                        }
                        else if (moveInfoEnemies.gameObject.tag == PEValuesMapping.TAG_BAD_ROOT)
                        {
                            // Adds a wait only if none exists at order 0, so two boulders hitting
                            // the same root in one pass do not queue a second wait.
                            if (characterMove != null && !((PEBadRoot)moveInfoEnemies.GetElementActions()).IsAWaitingActionExistForOrder(0))
                            {
                                ((PEBadRoot)moveInfoEnemies.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(moveInfoEnemies.gameObject.GetInstanceID().ToString(), characterMove, 0));
                            }
                            ((PEBadRoot)moveInfoEnemies.GetElementActions()).AddRenderAction(PEBadRoot.GetAnimationActionImpact(1));
                            ((PEBadRoot)moveInfoEnemies.GetElementActions()).AddRenderAction(PEBadRoot.GetDieAnimationAction(2));
                            ((PEBadRoot)moveInfoEnemies.GetElementActions()).RegisterDead();
                            // The root is marked with true, like the random-killed box, while
                            // boulders are marked with false.
                            moveInfoEnemies.MarkForDestruction(true);
                            ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                            info.MarkForDestruction(false);
                            break;
                        }
                        else if (moveInfoEnemies.IsStatic())
                        {
                            ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                            info.MarkForDestruction(false);
                            break;
                        }
                    }
                    else if (moveInfoEnemies != null && moveInfoEnemies.gameObject.tag == PEValuesMapping.TAG_BOLDER_ENEMIES && moveInfoEnemies != info)
                    {
                        ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                        // Two boulders on the same tile: only the one being moved breaks, and the
                        // moveInfoEnemies != info check keeps a boulder from breaking on itself.
                        info.MarkForDestruction(false);
                        break;
                    }
                }
            }
        }
        // Runs once after the whole scan, so whatever it spawns is not processed by this pass.
        SpawnElements(true);
        // True if any arrow cascade or boulder-on-character hit above set it.
        return needsResolve;
    }
    #endregion BoltMovingKill
}
