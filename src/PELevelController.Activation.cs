/*
 * Works out the side effects of a move after the level's positions have been simulated and before
 * the queued render actions play. The side effects are ground breaking under moved elements,
 * activator tiles firing on entry and exit, artefacts switching on and off beside the playable
 * character, and linked doors and bridges toggling, killing or dropping whatever stands on them.
 * Nearly every effect is queued with AddRenderAction at an order number. Waits keyed on
 * characterWalkStart or characterMove make tiles play after the character's animation.
 * CleanCurrentMap runs between steps: it destroys marked elements, flushes pending corpses, nulls
 * characterMove and copies each real floor back into the simulated floor, so the next simulation
 * starts from actual state.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;

public partial class PELevelController : MonoBehaviour
{

    /// <summary>
    /// Checks the activation triggers.
    /// </summary>
    /// <param name="bolderCheck">If set to <c>true</c> return without checking triggers for main character.</param>
    private void CheckActivation(bool bolderCheck, Vector3 characterMoveDirection)
    {

        // Check bottom of everything that is not bolder
        foreach (PEElementInfo elem in this.GetElementInfoIsStatic(false))
        {
            // An element whose IsoTransform position differs from its simulated location is one
            // that moved this step, so only moving elements can break ground. Bolder enemies and
            // out-of-game elements are skipped even when they move.
            if (elem.gameObject.GetComponent<IsoTransform>().Position != elem.GetSimulatedLocation() && elem.gameObject.tag != PEValuesMapping.TAG_BOLDER_ENEMIES && elem.gameObject.tag != PEValuesMapping.TAG_OUT_OF_GAME)
            {
                // Looks up the single element directly under the moving one; only a
                // breaking-ground tile there has any effect.
                PEElementInfo belowElem = GetBelowElement(elem, false, "", false);
                if (belowElem != null && belowElem.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING)
                {

                    // In HadesMode the playable character crosses breaking ground without breaking
                    // it. Every other moving element, and the character outside HadesMode, breaks
                    // it and queues the break and smoke animations at order 0.
                    if (!this.gameController.HadesMode || elem.gameObject.tag != PEValuesMapping.TAG_CHARACTER)
                    {
                        ((PEGroundBreakTile)belowElem.GetElementActions()).SetBreaked();
                        ((PEGroundBreakTile)belowElem.GetElementActions()).AddRenderAction(PEGroundBreakTile.GetBreakAnimationAction(0));
                        ((PEGroundBreakTile)belowElem.GetElementActions()).AddRenderAction(PEGroundBreakTile.GetSmokeAnimationAction(0));
                    }

                    // On a double-breaking tile, a moving element that is not the character, a
                    // corpse or trash calls DoNotChangeWalkOn. This runs whether or not the tile
                    // was just broken above.
                    if (belowElem.gameObject.GetComponent<PEDoubleGroundBreakTile>() != null && elem.gameObject.tag != PEValuesMapping.TAG_CHARACTER && elem.gameObject.tag != PEValuesMapping.TAG_CORPS && elem.gameObject.tag != PEValuesMapping.TAG_TRASH)
                    {
                        // Applies even in HadesMode, because this test is independent of the
                        // HadesMode check above.
                        belowElem.gameObject.GetComponent<PEDoubleGroundBreakTile>().DoNotChangeWalkOn();
                    }

                }
            }

        }




        // Check for walk in + walk out activator
        foreach (PEElementInfo activator in GetElementInfoForTag(PEValuesMapping.TAG_ACTIVATOR_TILE))
        {
            // Takes whatever sits on the activator and passes the FX arrow tag, so an arrow effect
            // passing over a tile is not meant to count as an occupant.
            PEElementInfo above = GetAboveElement(activator, false, true, PEValuesMapping.TAG_FX_ARROW, false);
            // In HadesMode the character standing on an activator counts as leaving it. A tile
            // that was held fires walk-out, and a tile that was empty stays untouched.
            if (above != null && above.tag == PEValuesMapping.TAG_CHARACTER && this.gameController.HadesMode)
            {
                // The IsSomethingInIt flag makes triggers fire only on transitions. A box pushed
                // onto an empty activator sets the flag and fires walk-in once. Later calls with
                // the box still there do nothing, and when the box leaves, the final branch fires
                // walk-out and clears the flag.
                if (((PEActivatorTile)activator.GetElementActions()).IsSomethingInIt())
                {
                    ((PEActivatorTile)activator.GetElementActions()).SetSomethingInIt(false);
                    // Passing false queues the walk-out animation and toggles every linked door or
                    // bridge, the same as a real exit.
                    this.TriggerActivator(activator, false);
                }
            }
            else if (above != null && above.tag != PEValuesMapping.TAG_BOLDER_ENEMIES)
            {
                // Any occupant except a bolder enemy presses the tile; a bolder enemy on the tile
                // falls through to the release branch instead.
                if (!((PEActivatorTile)activator.GetElementActions()).IsSomethingInIt())
                {
                    ((PEActivatorTile)activator.GetElementActions()).SetSomethingInIt(true);
                    // The flag is set before TriggerActivator runs, so a later call in the same
                    // step sees the tile as already pressed.
                    this.TriggerActivator(activator, true);
                    if (above.tag == PEValuesMapping.TAG_CHARACTER)
                    {
                        // Set only when the character itself is the occupant that pressed the
                        // tile. A box pressing it leaves characterMovedOnActivator unchanged.
                        characterMovedOnActivator = true;
                    }
                }
            }
            else if (((PEActivatorTile)activator.GetElementActions()).IsSomethingInIt())
            {
                ((PEActivatorTile)activator.GetElementActions()).SetSomethingInIt(false);
                // Reached when nothing counts as standing on the tile but the flag says something
                // was, so the previous occupant has left.
                this.TriggerActivator(activator, false);
            }
        }

        // Check for proximity, but only for character

        if (currentPlayableCharacter.tag != PEValuesMapping.TAG_CORPS && !bolderCheck)
        {
            // This pass uses real positions, so it switches off artefacts beside the square the
            // character is leaving. The next pass uses simulated positions and runs afterwards.
            // Its RemoveAllRenderAction clears a deactivation queued here for an artefact that is
            // also next to the destination, so that artefact ends up activated.
            foreach (PEElementInfo neighbour in GetTheFourNeighbours(currentPlayableCharacter.GetComponent<PEElementInfo>(), false))
            {
                // Neighbours without proximityActivation are ignored, whatever their tag.
                if (neighbour.proximityActivation)
                {
                    // All three artefact kinds are handled the same way here: their queue is
                    // cleared and the deactivate animation is set at order 0.
                    if (neighbour.gameObject.tag == PEValuesMapping.TAG_ARTEFACT_STONE)
                    {
                        ((PEArtefactTile)neighbour.GetElementActions()).RemoveAllRenderAction();
                        ((PEArtefactTile)neighbour.GetElementActions()).AddRenderAction(PEArtefactTile.GetDeactivateAnimationAction(0));
                    }
                    else if (neighbour.gameObject.tag == PEValuesMapping.TAG_ARTEFACT_FIRE)
                    {
                        ((PEArtefactTile)neighbour.GetElementActions()).RemoveAllRenderAction();
                        ((PEArtefactTile)neighbour.GetElementActions()).AddRenderAction(PEArtefactTile.GetDeactivateAnimationAction(0));
                    }
                    else if (neighbour.gameObject.tag == PEValuesMapping.TAG_ARTEFACT_PUPPET)
                    {
                        ((PEArtefactTile)neighbour.GetElementActions()).RemoveAllRenderAction();
                        ((PEArtefactTile)neighbour.GetElementActions()).AddRenderAction(PEArtefactTile.GetDeactivateAnimationAction(0));
                    }

                }
            }
        }


        // Skipped when the playable character is a corpse or when the call is a bolder check. The
        // guard matches the one on the deactivation pass.
        if (currentPlayableCharacter.tag != PEValuesMapping.TAG_CORPS && !bolderCheck)
        {
            // Simulated neighbours are the tiles around the square the character is about to
            // reach, not the one it stands on now.
            List<PEElementInfo> simulatedNeighbours = GetTheFourNeighbours(currentPlayableCharacter.GetComponent<PEElementInfo>(), true);
            // Cast with no check: the playable character's actions are assumed to be a
            // PEMainCharacter.
            PEMainCharacter mainCharacter = (PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions();

            // Check for character and artefact, and
            foreach (PEElementInfo neighbour in simulatedNeighbours)
            {
                // Touching an artefact always replays its activate animation. The character's own
                // animations change only when it switches to a different artefact.
                if (neighbour.proximityActivation)
                {
                    if (neighbour.gameObject.tag == PEValuesMapping.TAG_ARTEFACT_STONE)
                    {
                        ((PEArtefactTile)neighbour.GetElementActions()).RemoveAllRenderAction();
                        ((PEArtefactTile)neighbour.GetElementActions()).AddRenderAction(PEArtefactTile.GetActivateAnimationAction(0));

                        // The trigger is queued at order 5 and the three booleans at order 4:
                        // stone is set true and the other two false, so exactly one artefact flag
                        // is on. Standing beside a stone while already holding stone queues
                        // nothing on the character.
                        if (mainCharacter.GetCurrentArtefact() != PEValuesMapping.ARTEFACT_STONE)
                        {
                            // The trigger runs at order 5, after the booleans set at order 4.
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionStoneGetTrigger(5));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionStoneGetBoolean(4, true));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionFireGetBoolean(4, false));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionPuppetGetBoolean(4, false));
                            // Recorded right away, so a second stone neighbour in the same loop
                            // does not queue the character animations again.
                            mainCharacter.SetCurrentArtefact(PEValuesMapping.ARTEFACT_STONE);
                        }
                    }
                    else if (neighbour.gameObject.tag == PEValuesMapping.TAG_ARTEFACT_FIRE)
                    {
                        ((PEArtefactTile)neighbour.GetElementActions()).RemoveAllRenderAction();
                        ((PEArtefactTile)neighbour.GetElementActions()).AddRenderAction(PEArtefactTile.GetActivateAnimationAction(0));

                        // Same pattern as stone: the fire trigger at order 5, fire true and the
                        // other two false at order 4.
                        if (mainCharacter.GetCurrentArtefact() != PEValuesMapping.ARTEFACT_FIRE)
                        {
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionFireGetTrigger(5));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionStoneGetBoolean(4, false));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionFireGetBoolean(4, true));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionPuppetGetBoolean(4, false));
                            // Recorded at once, so a second fire neighbour in the same loop does
                            // not replay the character animations.
                            mainCharacter.SetCurrentArtefact(PEValuesMapping.ARTEFACT_FIRE);
                        }

                    }
                    else if (neighbour.gameObject.tag == PEValuesMapping.TAG_ARTEFACT_PUPPET)
                    {
                        ((PEArtefactTile)neighbour.GetElementActions()).RemoveAllRenderAction();
                        ((PEArtefactTile)neighbour.GetElementActions()).AddRenderAction(PEArtefactTile.GetActivateAnimationAction(0));

                        // Same pattern again for the puppet: its trigger at order 5, puppet true
                        // and stone and fire false at order 4.
                        if (mainCharacter.GetCurrentArtefact() != PEValuesMapping.ARTEFACT_PUPPET)
                        {
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionPuppetGetTrigger(5));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionStoneGetBoolean(4, false));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionFireGetBoolean(4, false));
                            mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionPuppetGetBoolean(4, true));
                            // If several different artefacts are adjacent, each switch queues its
                            // animations, and the last one handled in list order decides the
                            // artefact the character ends up with.
                            mainCharacter.SetCurrentArtefact(PEValuesMapping.ARTEFACT_PUPPET);
                        }

                    }
                }
            }
        }

    }

    /// <summary>
    /// Plays the activator's walk-in or walk-out animation, then toggles every linked door and
    /// bridge. Both directions toggle: an open door closes and a closed one opens, whichever way
    /// walkIn points, so the pair of a walk-in and a walk-out restores the state.
    /// </summary>
    protected virtual void TriggerActivator(PEElementInfo activator, bool walkIn)
    {

        // walkIn chooses only which activator animation is queued. The door and bridge handling
        // below is the same for both directions.
        if (walkIn)
        {
            // The wait on characterWalkStart is added at order 0 only if the tile has none yet.
            // Several triggers in one step then share one wait, and the walk animation at order 1
            // plays after it.
            if (this.characterWalkStart != null && !((PEActivatorTile)activator.GetElementActions()).IsAWaitingActionExistForOrder(0))
            {
                ((PEActivatorTile)activator.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(activator.gameObject.GetInstanceID().ToString(), characterWalkStart, 0));
            }
            ((PEActivatorTile)activator.GetElementActions()).AddRenderAction(PEActivatorTile.GetWalkInAnimationAction(1));
        }
        else
        {
            // Same guard as the walk-in branch, so an activator pressed and released in one step
            // still keeps a single order-0 wait.
            if (this.characterWalkStart != null && !((PEActivatorTile)activator.GetElementActions()).IsAWaitingActionExistForOrder(0))
            {
                ((PEActivatorTile)activator.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(activator.gameObject.GetInstanceID().ToString(), characterWalkStart, 0));
            }
            ((PEActivatorTile)activator.GetElementActions()).AddRenderAction(PEActivatorTile.GetWalkOutAnimationAction(1));
        }

        // Avoir throwing two boxes, yet do not check invisible walls

        PEElementInfo wasABurningWoodBox = null;

        // The burning box is read from the activator's field, which is cleared after the first
        // linked object uses it. The local copy carries it to every later door or bridge in this
        // loop, so all of them wait for the box_burn clip to end.
        foreach (GameObject go in ((PEActivatorTile)activator.GetElementActions()).GetLinkedGameObject())
        {
            // Linked objects that are neither doors nor bridges are ignored by this loop.
            if (go.tag == PEValuesMapping.TAG_DOOR_TILE)
            {
                // RemoveAllRenderAction drops anything the door had queued before its new state is
                // decided.
                PEElementInfo doorTile = go.GetComponent<PEElementInfo>();
                ((PEDoorTile)doorTile.GetElementActions()).RemoveAllRenderAction();

                // True when either the activator still holds a burning box or an earlier linked
                // object in this loop already copied it into the local.
                if (((PEActivatorTile)activator.GetElementActions()).wasABurningWoodBox != null || wasABurningWoodBox != null)
                {
                    if (((PEActivatorTile)activator.GetElementActions()).wasABurningWoodBox != null)
                    {
                        // Copies the box so that later linked objects still see it after the field
                        // is set to null below.
                        wasABurningWoodBox = ((PEActivatorTile)activator.GetElementActions()).wasABurningWoodBox;
                    }

                    // The wait is built on the box's animator and the clip named box_burn, at
                    // order 0, so the door moves only once the burn animation ends.
                    Animator anim = ((PEBoxElement)wasABurningWoodBox.GetElementActions()).boxAnimator;
                    AnimationClip myClip = PEGameElement.GetAnimationClipNamed("box_burn", anim);

                    ((PEDoorTile)doorTile.GetElementActions()).AddRenderAction(PEGameElement.GetWaitForAnimationEnd(myClip, anim, 0));

                    ((PEActivatorTile)activator.GetElementActions()).wasABurningWoodBox = null; // only once !
                }

                // Closing turns the door into an obstacle and queues the close animation at order
                // 2. The first element on the door square that is not a door or an effect is then
                // destroyed or killed.
                if (((PEDoorTile)doorTile.GetElementActions()).IsOpen())
                {
                    ((PEDoorTile)doorTile.GetElementActions()).open = false;
                    // Set right away so that later simulation in the same step already treats the
                    // square as blocked.
                    doorTile.isAnObstacle = true;

                    ((PEDoorTile)doorTile.GetElementActions()).AddRenderAction(PEDoorTile.GetCloseAnimationAction(2));

                    // Kill everything that as still on the door
                    List<PEElementInfo> elementsOnDoor = GetInfosForCoordinate(doorTile.GetComponent<IsoTransform>().Position, true, "", false);

                    // The door itself and the arrow, Cerber and generic effects share the square,
                    // so they are skipped when picking the victim.
                    string[] ignoredTags =  {PEValuesMapping.TAG_DOOR_TILE, PEValuesMapping.TAG_FX_ARROW,  PEValuesMapping.TAG_CERBER_FX, PEValuesMapping.TAG_FX};
                    // Only the first remaining element is affected; any others on the square are
                    // left alone.
                    PEElementInfo closeElement = GetFirstElementWithoutTag(elementsOnDoor, ignoredTags);

                    // An empty square, or one holding only ignored tags, gives null, and the door
                    // simply closes.
                    if (closeElement != null)
                    {
                        // A corpse plays the flesh impact at order 0 and is taken off the line.
                        if (closeElement.gameObject.tag == PEValuesMapping.TAG_CORPS)
                        {
                            ((PEMainCharacter)closeElement.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(0, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
                            // Passing false here, where the fire case below passes true for the
                            // playable character.
                            this.RemoveCorpsFromLine(closeElement, false);
                        }
                        else if (closeElement.gameObject.tag == PEValuesMapping.TAG_BOX_TILE)
                        {
                            ((PEBoxElement)closeElement.GetElementActions()).AddRenderAction(PEBoxElement.GetAnimationActionDestroy(0));
                            // A box plays its destroy animation at order 0 and is then marked for
                            // removal at the next CleanCurrentMap.
                            closeElement.MarkForDestruction(false);
                        }
                        else if (closeElement.gameObject.tag == PEValuesMapping.TAG_CHARACTER)
                        {

                            // Just to be sure, if both are hit at the same time
                            // Do this after
                            if (this.characterMove != null)
                            {
                                ((PEMainCharacter)closeElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(closeElement.gameObject.GetInstanceID().ToString(), this.characterMove, characterMoveOrder + 2));
                            }

                            ((PEMainCharacter)closeElement.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationWalkStart(characterMoveOrder + 3));
                            ((PEMainCharacter)closeElement.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
                            ((PEMainCharacter)closeElement.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());

                            // The compound test passes only for the fire artefact. In that case
                            // the playable character is marked and removed with true, waits 0.1 s
                            // at characterMoveOrder+3, plays fire start at +4 and fire end at +5,
                            // and sets fire to a spike hole below its simulated position.
                            if (((PEMainCharacter)closeElement.GetElementActions()).GetCurrentArtefact() != PEValuesMapping.ARTEFACT_NONE && ((PEMainCharacter)closeElement.GetElementActions()).GetCurrentArtefact() != PEValuesMapping.ARTEFACT_STONE && ((PEMainCharacter)closeElement.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)
                            {

                                // Marked with true; CleanCurrentMap defers elements marked this
                                // way for one more cleanup instead of destroying them at once.
                                currentPlayableCharacter.GetComponent<PEElementInfo>().MarkForDestruction(true);
                                // Removed from the line with true, where the corpse cases in this
                                // method pass false.
                                this.RemoveCorpsFromLine(currentPlayableCharacter.GetComponent<PEElementInfo>(), true);


                                // This allows to wait a little before it catches up - like for example with fire artefact

                                ((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(0.1f, characterMoveOrder + 3));
                                ((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(characterMoveOrder + 4));
                                ((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(characterMoveOrder + 5));

                                // Looks below the simulated position for a spike-hole tile only;
                                // no hole means no fire is spread.
                                PEElementInfo myHole = GetBelowElement(currentPlayableCharacter.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_SPIKE_HOLE_TILE, false);

                                // Without a hole under the character the fire animations still
                                // play, but ApplyFireOn is not called.
                                if (myHole != null)
                                {
                                    // Uses fireStartTime as the start of the fire on the hole.
                                    this.ApplyFireOn(myHole, fireStartTime);
                                }
                            }

                            // Runs for every character caught by the door, after the fire handling
                            // when it applies.
                            KillCurrentCharacter();
                            // Called with false for the crushed character, even if the fire case
                            // above already removed the playable character with true.
                            this.RemoveCorpsFromLine(closeElement, false);
                        }
                        else if (closeElement.gameObject.tag == PEValuesMapping.TAG_POWDER_CIRC_MOVABLE)
                        {
                            ((PEFireCircuitGroundTile)closeElement.GetElementActions()).AddRenderAction(PEFireCircuitGroundTile.GetAnimationActionFall(0));
                            // A movable powder circuit falls at order 0 and is marked for removal.
                            closeElement.MarkForDestruction(false);
                        }
                        else
                        {
                            // Any other tag is marked for removal with no animation of its own.
                            closeElement.MarkForDestruction(false);
                        }
                    }
                }
                else
                {
                    ((PEDoorTile)doorTile.GetElementActions()).open = true;
                    // Opening clears the obstacle flag at once, so the same step's simulation
                    // already lets elements through.
                    doorTile.isAnObstacle = false;
                    ((PEDoorTile)doorTile.GetElementActions()).AddRenderAction(PEDoorTile.GetOpenAnimationAction(2));

                    // Remove something that is over, like boxes and so on
                    PEElementInfo above = GetAboveElement(doorTile, false, true, "", false);
                    if (above != null)
                    {
                        // Whatever stands on the opened door is pushed down with the 0.3 value.
                        PushUpDown(above, PEDirections.Down, 0.3f);
                    }
                }

            }
            else if (go.tag == PEValuesMapping.TAG_BRIDGE_TILE)
            {
                // Unlike doors, a bridge's queue is not cleared first, so the wait and animations
                // below are appended to what it already holds.
                PEElementInfo bridgeTile = go.GetComponent<PEElementInfo>();

                // Same burning-box hand-off as for doors, shared through the same local, so a door
                // and a bridge linked to one activator both wait for the box_burn clip.
                if (((PEActivatorTile)activator.GetElementActions()).wasABurningWoodBox != null || wasABurningWoodBox != null)
                {

                    if (((PEActivatorTile)activator.GetElementActions()).wasABurningWoodBox != null)
                    {
                        wasABurningWoodBox = ((PEActivatorTile)activator.GetElementActions()).wasABurningWoodBox;
                    }
                    // The burn wait is queued on the bridge at order 0.
                    Animator anim = ((PEBoxElement)wasABurningWoodBox.GetElementActions()).boxAnimator;
                    AnimationClip myClip = PEGameElement.GetAnimationClipNamed("box_burn", anim);

                    ((PEBridgeTile)bridgeTile.GetElementActions()).AddRenderAction(PEGameElement.GetWaitForAnimationEnd(myClip, anim, 0));

                    ((PEActivatorTile)activator.GetElementActions()).wasABurningWoodBox = null; // only once !
                }
                

                // OMG, we have a liiiitle bit of the same algorithm in wayyyy too many places.

                if (((PEBridgeTile)bridgeTile.GetElementActions()).IsOpen())
                {
                    ((PEBridgeTile)bridgeTile.GetElementActions()).open = false;
                  

                    // A bridge that closes stays walkable but becomes deadly. The opening branch
                    // below keeps it walkable and not deadly.
                    bridgeTile.canWalkOn = true;
                    bridgeTile.isDeadlyToWalkOn = true;

                    // One order-0 wait on characterMove per bridge, so the close animation at
                    // order 2 plays after the character's move.
                    if (this.characterMove != null && !((PEBridgeTile)bridgeTile.GetElementActions()).IsAWaitingActionExistForOrder(0))
                    {
                        ((PEBridgeTile)bridgeTile.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(bridgeTile.gameObject.GetInstanceID().ToString(), characterMove, 0));
                    }

                    ((PEBridgeTile)bridgeTile.GetElementActions()).AddRenderAction(PEBridgeTile.GetCloseAnimationAction(2));

                    // Remove something that is over, like boxes, corpses and so on
                    PEElementInfo above = GetAboveElement(bridgeTile, false, true, "", false);

                    // Decides whether a corpse on the bridge is taken off the line at the end of
                    // the corpse branch.
                    bool mustRemoveFromLine = true;
                    if (above != null)
                    {
                        // Gives a 0.3 second delay before an object on the bridge falls.
                        float castingTimeAmount = 0.3f;
                        // A box waits for the move at order 0, pauses at 2, falls at 3 and drops
                        // one step at 4. Its simulated floor becomes 0 and it is marked for
                        // removal.
                        if (above.gameObject.tag == PEValuesMapping.TAG_BOX_TILE)
                        {
                            // The order-0 wait on characterMove is added only once per element per
                            // step.
                            if (this.characterMove != null && !((PEBoxElement)above.GetElementActions()).IsAWaitingActionExistForOrder(0))
                            {
                                ((PEBoxElement)above.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(above.gameObject.GetInstanceID().ToString(), this.characterMove, 0));
                            }
                            ((PEBoxElement)above.GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(castingTimeAmount, 2));
                            ((PEBoxElement)above.GetElementActions()).GetComponent<PEElementInfo>().GetElementActions().AddRenderAction(PEBoxElement.GetAnimationActionFall(3));
                            ((PEBoxElement)above.GetElementActions()).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, 4));
                            // Floor 0 is the simulated floor given to everything that drops off a
                            // bridge.
                            above.SetSimulatedFloor(0);

                            // Marked with false, so it is destroyed at the next CleanCurrentMap.
                            above.MarkForDestruction(false);
                        }
                        else if (above.gameObject.tag == PEValuesMapping.TAG_CHARACTER)
                        {
                            // The character's timeline is the pause at 1, the fall kill at 2, then
                            // one step down at 3. No wait on characterMove is queued for it.
                            currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions().AddRenderAction(PEGameElement.GetTimeWaitAction(castingTimeAmount, 1));
                            ((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(2));
                            // Moves the character one step down after its fall-kill animation.
                            currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions().AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, 3));
                            // Sets the simulated floor so any later checks in this step see the
                            // character below the bridge.
                            currentPlayableCharacter.GetComponent<PEElementInfo>().SetSimulatedFloor(0);
                            ((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillFall());
                            currentPlayableCharacter.GetComponent<PEElementInfo>().SetSimulatedFloor(0);
                            // Cleared before the kill, presumably keeping the character from
                            // returning to idle after dying.
                            this.mustReturnOnIdle = false;
                            // KillCurrentCharacter is followed by removal of the playable
                            // character from the line with true.
                            KillCurrentCharacter();
                            // Removed with true, like the fire case in the door branch.
                            this.RemoveCorpsFromLine(currentPlayableCharacter.GetComponent<PEElementInfo>(), true);
                        }
                        else if (above.gameObject.tag == PEValuesMapping.TAG_CORPS)
                        {
                            // A corpse waits for the move only when it is not the playable
                            // character itself, so the character does not wait on its own move.
                            if (this.characterMove != null && !((PEMainCharacter)above.GetElementActions()).IsAWaitingActionExistForOrder(0) && currentPlayableCharacter.GetComponent<PEElementInfo>() != above)
                            {
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(above.gameObject.GetInstanceID().ToString(), this.characterMove, 0));
                            }
                            // The effect depends on the bridge's flags. Over a void the corpse
                            // falls and drops one step, over water it drowns and drops, and over
                            // lava it drowns and the bridge shows fire smoke without an instant
                            // drop. In each case the simulated floor becomes 0.
                            if (((PEBridgeTile)bridgeTile.GetElementActions()).underVoid)
                            {
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(1));
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillFall());
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, 1));
                                // Simulated floor 0 marks the corpse as fallen for the rest of the
                                // step.
                                above.SetSimulatedFloor(0);
                                // A corpse with no artefact or with stone is taken off the line.
                                if (((PEMainCharacter)above.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)
                                {
                                    mustRemoveFromLine = true;
                                }
                                else  if (((PEMainCharacter)above.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
                                {
                                    mustRemoveFromLine = true;
                                }
                            }
                            else if (((PEBridgeTile)bridgeTile.GetElementActions()).underWater)
                            {
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(1));
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, 1));
                                // The water case also moves the corpse down at order 1 before
                                // setting floor 0.
                                above.SetSimulatedFloor(0);
                                // A corpse holding no artefact is flagged for removal from the
                                // line.
                                if (((PEMainCharacter)above.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)
                                {
                                    mustRemoveFromLine = true;
                                }
                                else if (((PEMainCharacter)above.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
                                {
                                }
                            }
                            else if (((PEBridgeTile)bridgeTile.GetElementActions()).underLava)
                            {
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(1));
                                ((PEMainCharacter)above.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());
                                // Lava uses the same drowning animations as water but no instant
                                // move down.
                                above.SetSimulatedFloor(0);
                                // A corpse holding no artefact is flagged for removal from the
                                // line.
                                if (((PEMainCharacter)above.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)
                                {
                                    mustRemoveFromLine = true;
                                }
                                else  if (((PEMainCharacter)above.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
                                {
                                }
                                ((PEBridgeTile)bridgeTile.GetElementActions()).AddRenderAction(PELavaTile.GetAnimationSmokeFire(1));
                            }
                            // Removal uses true, the same as the playable character in the branch
                            // above.
                            if (mustRemoveFromLine)
                            {
                                // Removes the corpse through its own PEElementInfo component.
                                this.RemoveCorpsFromLine(above.GetComponent<PEElementInfo>(), true);
                            }
                        }
                        else if (above.gameObject.tag == PEValuesMapping.TAG_POWDER_BOX)
                        {
                            // A powder box follows the box sequence shifted one order earlier:
                            // wait at 0, pause at 1, fall at 2 and drop at 3.
                            if (this.characterMove != null && !((PEOilBarrelElement)above.GetElementActions()).IsAWaitingActionExistForOrder(0))
                            {
                                ((PEOilBarrelElement)above.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(above.gameObject.GetInstanceID().ToString(), this.characterMove, 0));
                            }
                            ((PEOilBarrelElement)above.GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(castingTimeAmount, 1));
                            ((PEOilBarrelElement)above.GetElementActions()).GetComponent<PEElementInfo>().GetElementActions().AddRenderAction(PEOilBarrelElement.GetAnimationActionFall(2));
                            ((PEOilBarrelElement)above.GetElementActions()).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, 3));
                            // The powder box's simulated floor becomes 0 like the other fallen
                            // objects.
                            above.SetSimulatedFloor(0);

                            // Marked with false, so it is destroyed at the next cleanup.
                            above.MarkForDestruction(false);
                            // Isnt't removed from the line
                        }
                        else if (above.gameObject.tag == PEValuesMapping.TAG_POWDER_CIRC_MOVABLE)
                        {
                            // A movable powder circuit falls like the powder box and also queues
                            // its circuit-removal animation at order 4.
                            if (this.characterMove != null && !((PEFireCircuitGroundTile)above.GetElementActions()).IsAWaitingActionExistForOrder(0))
                            {
                                ((PEFireCircuitGroundTile)above.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(above.gameObject.GetInstanceID().ToString(), this.characterMove, 0));
                            }
                            ((PEFireCircuitGroundTile)above.GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(castingTimeAmount, 1));
                            ((PEFireCircuitGroundTile)above.GetElementActions()).GetComponent<PEElementInfo>().GetElementActions().AddRenderAction(PEFireCircuitGroundTile.GetAnimationActionFall(2));
                            ((PEFireCircuitGroundTile)above.GetElementActions()).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, 3));
                            // Floor 0, as for every fallen object.
                            above.SetSimulatedFloor(0);
                            ((PEFireCircuitGroundTile)above.GetElementActions()).GetComponent<PEElementInfo>().GetElementActions().AddRenderAction(PEFireCircuitGroundTile.GetRemoveCircuitAnimation(4));

                            // Marked with false for destruction at the next cleanup.
                            above.MarkForDestruction(false);
                            // Isnt't removed from the line
                        }
                    }
                }
                else
                {
                    ((PEBridgeTile)bridgeTile.GetElementActions()).open = true;
                    // Opening a bridge never checks for anything standing on it.
                    bridgeTile.canWalkOn = true;
                    // A bridge that opens stays walkable and stops being deadly.
                    bridgeTile.isDeadlyToWalkOn = false;

                    // The wait id here adds the object name to the instance id, so it differs from
                    // the id used when the bridge closes. The open animation is queued at order 3.
                    if (this.characterMove != null && !((PEBridgeTile)bridgeTile.GetElementActions()).IsAWaitingActionExistForOrder(0))
                    {
                        ((PEBridgeTile)bridgeTile.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(bridgeTile.gameObject.GetInstanceID().ToString() + bridgeTile.gameObject.name, this.characterMove, 0));
                    }
                    ((PEBridgeTile)bridgeTile.GetElementActions()).AddRenderAction(PEBridgeTile.GetOpenAnimationAction(3));
                    
            }
            }
        }

    }




    /// <summary>
    /// Returns the neigbours (Nord, Sud, Est, West) If exists inside the level
    /// </summary>
    /// <returns>The non null neighbours.</returns>
    /// <param name="target">Target.</param>
    /// <param name="simulated">If set to <c>true</c> simulated.</param>
    private List<PEElementInfo> GetTheFourNeighbours(PEElementInfo target, bool simulated)
    {
        // Returns every element on the target's floor found one offset away along the Nord, Sud,
        // Est or West step. The list can be empty or hold several elements for one square; it is
        // never null.
        List<PEElementInfo> retour = new List<PEElementInfo>();
        // Holds every element on the chosen floor; they are filtered below.
        List<PEElementInfo> allFloors;
        // The centre position the four offsets are added to.
        Vector3 basicCoord;

        // In simulated mode both the floor and the centre come from the simulation. Candidates are
        // still compared by their real IsoTransform positions, so only the target is treated as
        // having moved.
        if (simulated)
        {
            // Uses the floor the target has in the simulation.
            allFloors = GetElementInfoFloor(target.GetSimulatedFloor());
            // The centre is where the target will be after the simulated move.
            basicCoord = target.GetSimulatedLocation();
        }
        else
        {
            // Uses the real floor when not simulating.
            allFloors = GetElementInfoFloor(target.Floor);
            // The centre is where the target stands now.
            basicCoord = target.GetComponent<IsoTransform>().Position;
        }



        // A linear scan of the floor list, so the cost grows with the number of elements on the
        // floor.
        foreach (PEElementInfo info in allFloors)
        {
            // Unity's Vector3 == compares within a small tolerance, so positions that are nearly
            // equal still match.
            if (info.GetComponent<IsoTransform>().Position == basicCoord + PEDirections.Nord || info.GetComponent<IsoTransform>().Position == basicCoord + PEDirections.Sud || info.GetComponent<IsoTransform>().Position == basicCoord + PEDirections.Est || info.GetComponent<IsoTransform>().Position == basicCoord + PEDirections.West)
            {
                // Excludes the target itself, which could match if an offset is zero or its real
                // position sits beside its simulated one.
                if (info != target)
                {
                    // Elements of any tag are added, including effects; callers filter them by
                    // proximityActivation and tag.
                    retour.Add(info);
                }
            }
        }


        // Elements appear in the same order as in the floor list.
        return retour;

    }




    /// <summary>
    /// Cleans the map of unused elements
    /// </summary>
    private void CleanCurrentMap()
    {

        // Iterates over a ToArray copy, so elements can be removed from currentPlatformMap inside
        // the loop.
        foreach (PEElementInfo elem in currentPlatformMap.ToArray())
        {
            // Unmarked elements are left untouched.
            if (elem.IsMarkedForDestruction())
            {
                // An element marked for the next cleanup is marked again with false instead of
                // destroyed, so it survives this pass and goes in a later one.
                if (elem.IsToBeDestroyedOnNextCleanup())
                {
                    // Re-marked with false; the element stays in the map for this pass.
                    elem.MarkForDestruction(false);
                }
                else
                {
                    // The element leaves the map before its GameObject is destroyed, so later
                    // lookups in this pass no longer find it.
                    currentPlatformMap.Remove(elem);
                    // Unity's Destroy removes the object at the end of the frame, not right away.
                    Destroy(elem.gameObject);
                }
            }
        }

        // Sort out corpses
        characterMove = null;
        // Each pending corpse is taken out of the list before RemoveCorpsFromLine runs with false;
        // the copy keeps this loop valid while the list shrinks.
        foreach (PEElementInfo corps in corpsToBeRemovedFromLine.ToArray())
        {
            // Taken out of the pending list first, so each corpse is handled only once.
            corpsToBeRemovedFromLine.Remove(corps);
            // Removed from the line with false.
            this.RemoveCorpsFromLine(corps, false);
        }

        // Static and non-static elements together cover everything GetElementInfoIsStatic returns.
        List<PEElementInfo> sortList = GetElementInfoIsStatic(true);
        sortList.AddRange(GetElementInfoIsStatic(false));

        // Every element gets its real floor copied into the simulated floor, undoing values such
        // as the 0 set for elements that fell this step.
        foreach (PEElementInfo elem in sortList)
        {
            // After this, the simulated floor matches the real floor for every element in the
            // list.
            elem.SetSimulatedFloor(elem.Floor);
        }


    }








    
}
