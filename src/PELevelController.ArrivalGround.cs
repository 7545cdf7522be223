/*
 * Resolves what happens when a character lands on the tile below its target position, as part of
 * the PELevelController partial class. The single method finds the element under the character and
 * picks one branch by that element's tag and flags: deadly hazards, checkpoints, exits, secret
 * portals, breaking ground, teleporters, ice, boulders, or falling into nothing. Each branch
 * queues render actions on the character and on the affected tiles, with ordering values built
 * from characterMoveOrder. It also changes shared state through gameController, the respawn tiles,
 * the corps line, and the simulated location and floor of elements. The caller's ref move action
 * is replaced by any move queued here, and the bool result is false in the branches that end the
 * character's move.
 */
using System;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using InControl;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class PELevelController : MonoBehaviour
{
    /// <summary>
    /// Decides the outcome of the character arriving after a step of characterMoveDirection.
    /// makeMove says whether the step itself still has to be queued; the ice branch calls back in
    /// with makeMove false after queuing the whole slide. nonPlayerMove loosens the void-fall test
    /// and shortens the delayed poison count. currentCharacterMove is overwritten whenever a move
    /// action is queued. Tile actions that wait on it target whatever it holds, which is the
    /// caller's earlier action when makeMove is false.
    /// </summary>
    protected virtual bool CheckAndApplyCharacterArrivalGround(GameObject character, Vector3 characterMoveDirection, bool makeMove, ref PERenderAction currentCharacterMove, bool nonPlayerMove = false)
    {
        // Stays false until the final default walk is queued; nothing else in the method sets it.
        bool characterMoved = false;
        // Starts true. Each branch that ends the move (most deaths, a boulder hit, a fall off the
        // ice) sets it to false before the single return at the end.
        bool returnValue = true;
        // Explicit cast: the character's element actions must be a PEMainCharacter, otherwise the
        // cast throws InvalidCastException.
        PEMainCharacter pemc = (PEMainCharacter)character.GetComponent<PEElementInfo>().GetElementActions();

        // First lookup of the element under the character, passing TAG_CORPS to GetBelowElement. A
        // null result here, or after the box retry, sends control to the void-fall branch at the
        // end.
        PEElementInfo belowElement = GetBelowElement(character.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_CORPS);

        // If the first lookup found a box tile whose simulated location differs from the
        // character's, the lookup is repeated with TAG_BOX_TILE. That second result replaces the
        // first one even when it is null.
        if (belowElement != null
             && belowElement.tag == PEValuesMapping.TAG_BOX_TILE
            && belowElement.GetSimulatedLocation() != character.GetComponent<PEElementInfo>().GetSimulatedLocation())
        {
            belowElement = GetBelowElement(character.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_BOX_TILE);
        }

        // Everything inside handles an element being present below; the outer else at the end
        // handles stepping onto nothing.
        if (belowElement != null)
        {
            // Any element under the character resets the try counters that FirstTryPassed reads in
            // the void-fall test.
            pemc.ResetAllTry();


             //###############################################        BOSS MODE ONLY ##################################################
            if (gameController.IsBossFightModeOn())
            {

                // When more than one element is stacked below, the lookup is redone with
                // TAG_BOX_GENERATOR, and that result is used for the rest of the method, not only
                // in boss mode.
                if (GetBelowElements(character.GetComponent<PEElementInfo>(), true).Count > 1)
                {
                    belowElement = GetBelowElement(character.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_BOX_GENERATOR);
                }

                // Random kill tiles get this special handling only in boss fight mode. Outside it,
                // this tag simply reaches the general branches below.
                if (belowElement.tag == PEValuesMapping.TAG_BF_RANDOM_KILL)
                {
                    // When the tile is deadly on this turn, the character walks on, is hit by the
                    // arrow kill and vanishes. The walk is queued with ordering value 0 and is not
                    // stored in currentCharacterMove, so later tile waits do not see it.
                    if (belowElement.GetComponent<PERandomKillTile>().IsDeadlyThisTurn())//ON BOSS MODE
                    {

                        //ui
                        pemc.AddRenderAction(PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), 0));
                        
                        // The walk start and arrow kill use characterMoveOrder + 3 and the vanish
                        // uses + 4, so the vanish is ordered after the kill.
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationWalkStart(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationCorpsVanish(characterMoveOrder + 4));


                        //conditional FX to change arette
                        if (pemc.GetCurrentArtefact() != PEValuesMapping.ARTEFACT_NONE && pemc.GetCurrentArtefact() != PEValuesMapping.ARTEFACT_STONE && pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)
                        {
                            // With the fire artefact, the character is also marked for destruction
                            // and removed from the corps line. It then plays a fire start at + 4
                            // and a fire end at + 5, after a 0.1 second wait at + 3.
                            character.GetComponent<PEElementInfo>().MarkForDestruction(true);
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                            pemc.AddRenderAction(PEGameElement.GetTimeWaitAction(0.1f, characterMoveOrder + 3));
                            pemc.AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(characterMoveOrder + 4));
                            pemc.AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(characterMoveOrder + 5));

                            // The spike hole used for the fire is looked up under
                            // currentPlayableCharacter. When one exists, ApplyFireOn receives it
                            // together with the fireStartTime field.
                            PEElementInfo trap = GetBelowElement(currentPlayableCharacter.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_SPIKE_HOLE_TILE);

                            if (trap != null)
                            {
                                ApplyFireOn(trap, fireStartTime);

                            }
                        }


                        // Only the playable character goes through KillCurrentCharacter, but every
                        // character hit here is removed from the corps line.
                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();
                        RemoveCorpsFromLine(pemc.GetComponent<PEElementInfo>());
                        
                        // Setting false does not return. Execution goes on to the Demeter check
                        // and the tag chain below, with the same belowElement.
                        returnValue = false;
                    }
                }
            }


            //###############################################  DEMETER RACINE BUNDLE ELETE CYTE ##################################################
            if (belowElement.tag == PEValuesMapping.TAG_DEMETER_SECRET_ROOT && usingDemeter && character.tag == PEValuesMapping.TAG_CHARACTER)
            {

                // The Demeter root case needs the root tag, the usingDemeter field set, and an
                // arriving object tagged as the character. It is a separate if, so the tag chain
                // below still runs afterwards for the same tile.
                if (makeMove)
                {
                    // A full standard step is used here, not the shaved move of the falling
                    // branches.
                    currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                    pemc.AddRenderAction(currentCharacterMove);
                }

                // The character plays the root kill animation at + 3. The root tile and its linked
                // FX element each wait for the end of the D_PlantSeed clip on the character's
                // animator, then play their own root animation.
                pemc.AddRenderAction(PEMainCharacter.GetAnimationActionDemeterKillSecretRoot(characterMoveOrder + 3));
                pemc.AddRenderAction(PEMainCharacter.GetActivationActionDemeterKillSecretRoot());

                Animator anim = pemc.characterAnimator;
                // The clip is fetched by name from the character's animator. The same clip is the
                // wait target for the root tile, its FX and, for the playable character, the spawn
                // wait.
                AnimationClip plantClip = PEGameElement.GetAnimationClipNamed("D_PlantSeed", anim);

                ((PEGroundRootDemeterSecretTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetWaitForAnimationEnd(plantClip, anim));
                ((PEGroundRootDemeterSecretTile)belowElement.GetElementActions()).AddRenderAction(PEGroundRootDemeterSecretTile.GetRootAnimation(1));

                // The FX element linked to the root tile is animated in step with the tile and
                // changed in the simulation.
                PEElementInfo linkedVisuals = ((PEGroundRootDemeterSecretTile)belowElement.GetElementActions()).GetLinkedFX();


                ((PEGroundRootDemeterSecretFXTile)linkedVisuals.GetElementActions()).AddRenderAction(PEGameElement.GetWaitForAnimationEnd(plantClip, anim));
                ((PEGroundRootDemeterSecretFXTile)linkedVisuals.GetElementActions()).AddRenderAction(PEGroundRootDemeterSecretFXTile.GetRootFXAnimation(1));
                // Once the root is destroyed, its linked FX element counts as an obstacle for
                // later movement checks.
                linkedVisuals.isAnObstacle = true;

                if (character == currentPlayableCharacter)
                {
                    // For the playable character, the spawn wait action is set to the end of the
                    // plant clip before the kill. The character then leaves the corps line and the
                    // move ends. Other characters keep returnValue true.
                    SetASpawnWaitAction(PEGameElement.GetWaitForAnimationEnd(plantClip, anim, 1));
                    KillCurrentCharacter();
                    RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                    returnValue = false;
                }


            }

            // Deadly tiles are split by tag: spike holes, water, river and lava, plant bridges,
            // bridges over void, water or lava, and the three poison kinds. This branch is tested
            // before checkpoints, exits, portals, breaking ground, teleporters and ice. A tile
            // flagged deadly therefore never reaches those branches.
            if (belowElement.IsDeadlyToWalkOn() == true)
            {


                // Spike hole: the character stops partway into the tile, plays the trap death,
                // drops to floor 0, and the trap triggers after the move.
                if (belowElement.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE)
                {
                    // halfMoveTimes is one tenth of the step and movesDone is 6, so 10 - movesDone
                    // gives four tenths. For a step of (1,0,0), halfMoveTimes is (0.1,0,0) and the
                    // shave argument is (0.4,0,0). The hazard branches below reuse this
                    // arithmetic.
                    Vector3 halfMoveTimes = characterMoveDirection / 10;

                    int movesDone = 6;

                    if (makeMove)  //On fait bien rage 6 attention ici.
                    {
                        // GetShavedMoveAction receives the full step and the four tenths. The
                        // action is also kept in currentCharacterMove so the trap can wait on it.
                        currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);
                    }

                    // The trap kill animation and the instant drop that follows share ordering
                    // value + 1.
                    pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillTrapHole(characterMoveOrder + 1));
                    pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillTrapHole());


                    // When the move was queued here, the instant drop adds back the same four
                    // tenths together with Down. Without makeMove, only Down is applied.
                    if (makeMove)
                    {
                        pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));
                    }
                    else
                    {
                        pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 1));
                    }

                    // The simulated floor is set to 0 at once, before any of the queued render
                    // actions play.
                    character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                    // The trap waits for the character's move, keyed by the trap's instance id
                    // with ordering value 2. The wait is skipped when no move was queued in this
                    // call.
                    if (currentCharacterMove != null && makeMove)
                    {
                        ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 2));
                    }


                    // The trigger animation is kept in a variable because the stone and fire cases
                    // make the trap wait for it before re-arming at ordering value 4.
                    PERenderAction triggerAnimation = PESpikeHoleTile.GetTrapTriggerAnimation(3, true);
                    ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(triggerAnimation);

                    ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(false));


                    // Artefact cases: none and puppet only kill the playable character. Stone and
                    // fire also mark the character for destruction, remove it from the corps line,
                    // and have the trap wait for its trigger before its second animation and
                    // activation. Fire adds the fire start and end animations on the character.
                    if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                    {

                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();
                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)     //Artifact
                    {

                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();

                        character.GetComponent<PEElementInfo>().MarkForDestruction(true);
                        RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());

                        ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), triggerAnimation, 3));
                        ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(4, false));
                        ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(true, 4));


                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)     //Artifact
                    {
                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();
                        character.GetComponent<PEElementInfo>().MarkForDestruction(true);
                        RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(characterMoveOrder + 4));
                        ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), triggerAnimation, 3));
                        ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(4, false));
                        ((PESpikeHoleTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(true, 4));

                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)     //Artifact
                    {

                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();
                    }


                    // A character that is not the playable one is left in the hole as a static
                    // element.
                    if (character != currentPlayableCharacter)
                    {
                        character.GetComponent<PEElementInfo>().isStatic = true;
                    }


                    // The spike hole ends the move for every artefact.
                    returnValue = false;
                }

                else if (belowElement.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE ||
                         belowElement.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE ||
                         belowElement.gameObject.tag == PEValuesMapping.TAG_LAVA)   //River or StillWater
                {

                    // Water, river and lava: the character moves four tenths short, then drops
                    // with the remaining four tenths plus Down, and plays the drowning death. Here
                    // the drop is queued inside the same makeMove block as the move; without
                    // makeMove it is Down alone.
                    Vector3 halfMoveTimes = characterMoveDirection / 10;

                    int movesDone = 6;

                    if (makeMove)
                    {
                        currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);

                        pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));
                    }                    
                    else
                    {
                        pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 1));
                    }

                    // The drowning animation and the still water activation are also used for
                    // lava.
                    pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 1));
                    pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());
                    

                    character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                    // Only the stone artefact keeps the character on the tile: its element is set
                    // walkable and the tile's deadly flag is cleared. Every other artefact removes
                    // the character from the corps line.
                    if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                    {
                        RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)     //Artifact
                    {
                        character.GetComponent<PEElementInfo>().canWalkOn = true;
                        belowElement.isDeadlyToWalkOn = false;

                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)     //Artifact
                    {
                        RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)     //Artifact
                    {
                        RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                    }


                    // Lava tiles add a wait on currentCharacterMove at ordering value 0, then a
                    // smoke and fire animation. When makeMove is false, the wait targets whatever
                    // move the caller passed in.
                    if (belowElement.gameObject.tag == PEValuesMapping.TAG_LAVA)
                    {
                        ((PELavaTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 0));
                        ((PELavaTile)belowElement.GetElementActions()).AddRenderAction(PELavaTile.GetAnimationSmokeFire(1));

                    }

                    // The playable character is killed after the artefact handling, for every
                    // artefact including stone.
                    if (character == currentPlayableCharacter)
                        KillCurrentCharacter();

                    returnValue = false;

                }   //END OF KILL DROWNING STILL WATER

                else if (belowElement.tag == PEValuesMapping.TAG_PLANT_BRIDGE_TILE)
                {
                    // Plant bridge: the shaved move, fall death and drop are queued whatever
                    // makeMove is. There is no artefact distinction, and the character always
                    // leaves the corps line.
                    Vector3 halfMoveTimes = characterMoveDirection / 10;

                    int movesDone = 6;

                    currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                    pemc.AddRenderAction(currentCharacterMove);

                    pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 1));
                    pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillFall());

                    pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));


                    character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                    if (character == currentPlayableCharacter)
                        KillCurrentCharacter();

                    RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());

                    returnValue = false;
                }  //END OF CameL BREAKING BRIDGE VOID

                else if (belowElement.tag == PEValuesMapping.TAG_BRIDGE_TILE)
                {
                    // A deadly bridge is handled by the first of its flags that is set, in the
                    // order underVoid, underWater, underLava. The void case queues the shaved move
                    // even when makeMove is false, like the plant bridge.
                    if (((PEBridgeTile)belowElement.GetElementActions()).underVoid)
                    {
                        Vector3 halfMoveTimes = characterMoveDirection / 10;

                        int movesDone = 6;

                        currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);


                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 1));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillFall());

                        pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));
                        character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();
                        
                        RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());

                        returnValue = false;
                    }
                    else if (((PEBridgeTile)belowElement.GetElementActions()).underWater)
                    {
                        // The under-water bridge repeats the still water handling, including the
                        // stone artefact making the character walkable and the bridge no longer
                        // deadly. Its drop always carries the four tenths, whatever makeMove is.
                        Vector3 halfMoveTimes = characterMoveDirection / 10;

                        int movesDone = 6;

                        if (makeMove)
                        {
                            currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                            pemc.AddRenderAction(currentCharacterMove);
                        }

                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 1));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());

                        pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));


                        character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                        if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)     //Artifact
                        {
                            character.GetComponent<PEElementInfo>().canWalkOn = true;
                            belowElement.isDeadlyToWalkOn = false;

                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }

                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();

                        returnValue = false;
                    }
                    else if (((PEBridgeTile)belowElement.GetElementActions()).underLava)
                    {
                        // The under-lava bridge matches the under-water bridge, then has the
                        // bridge itself wait for the move and play the lava smoke fire animation.
                        Vector3 halfMoveTimes = characterMoveDirection / 10;

                        int movesDone = 6;

                        if (makeMove)
                        {
                            currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                            pemc.AddRenderAction(currentCharacterMove);
                        }

                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 1));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());

                        pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));


                        character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                        if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)     //Artifact
                        {
                            character.GetComponent<PEElementInfo>().canWalkOn = true;
                            belowElement.isDeadlyToWalkOn = false;

                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }

                        ((PEBridgeTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 0));
                        ((PEBridgeTile)belowElement.GetElementActions()).AddRenderAction(PELavaTile.GetAnimationSmokeFire(1));

                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();

                        returnValue = false;
                    }
                }


                else if (belowElement.tag == PEValuesMapping.TAG_POISON)
                {
                    // Poison plays the arrow kill for no artefact and for stone. Fire also
                    // destroys the character, removes it from the corps line, and wraps the kill
                    // in fire animations. Puppet plays the kill only when IsACorps returns false.
                    if (makeMove)
                    {
                        currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);
                    }
                    if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                    {
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)     //Artifact
                    {
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)     //Artifact
                    {
                        character.GetComponent<PEElementInfo>().MarkForDestruction(true);
                        RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(characterMoveOrder + 4));
                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)     //Artifact
                    {
                        if (!pemc.IsACorps())
                        {
                            pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
                            pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());

                        }
                    }

                    // Only the playable character is killed and ends the move here. Other
                    // characters return true after their animations are queued.
                    if (character == currentPlayableCharacter)
                    {
                        KillCurrentCharacter();
                        returnValue = false;
                    }
                }
                else if (belowElement.tag == PEValuesMapping.TAG_POISON_DELAYED)
                {
                    // Delayed poison kills nothing now. It poisons the playable character once,
                    // when not already poisoned, with a burst animation at ordering value 5.
                    if (makeMove)
                    {
                        currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);
                    }
                    if (character == currentPlayableCharacter && !pemc.IsPoisoned())
                    {
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationPoisonedBurst(5));
                        // The delay comes from the tile's PEDelayedPoisonTile component. A
                        // nonPlayerMove arrival counts one turn less, so a tile delay of 3 becomes
                        // 2.
                        if (nonPlayerMove)
                        {
                            pemc.SetPoisoned(belowElement.GetComponent<PEDelayedPoisonTile>().GetPoisonDelay() - 1);
                        }
                        else
                        {
                            pemc.SetPoisoned(belowElement.GetComponent<PEDelayedPoisonTile>().GetPoisonDelay());
                        }
                    }
                }
                else if (belowElement.tag == PEValuesMapping.TAG_POISON_FINAL)
                {

                    // Final poison kills like ordinary poison when there is no artefact. With the
                    // fire artefact it completes the boss level instead. Stone and puppet queue no
                    // animation here, but the playable character is still killed below.
                    if (makeMove)
                    {
                        currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);
                    }
                    if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                    {
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
                    }
                    else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)     //Artifact
                    {
                        // With fire, the character is removed as in a death, yet the boss level is
                        // marked finished and beaten and chapter progress is written.
                        character.GetComponent<PEElementInfo>().MarkForDestruction(true);
                        RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(characterMoveOrder + 3));
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(characterMoveOrder + 4));

                        //On meurt pas par contre on valide  ! on appelle un call du GameController boss level finished

                        gameController.SetBossLevelFinished(true);
                        gameController.SetBossBeaten(true);

                        // The analytics event name joins the current chapter name and the current
                        // platform's entry in platformList with a dash.
                        AnalyticsEvent.LevelComplete(gameController.GetCurrentChapterName() + "-" + platformList[currentPlatform]);


                        //UNLOCK ACHIEVEMENT LOGIC COMPLETE CHAPTER 6
                        PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_POISONOUS_HELL); //Unlocking the specific chapter achievement.
                        PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_KILL_FIRE); //Unlocking the specific chapter achievement.


                        // Chapter number and platform are set directly on the game controller,
                        // without any check.
                        gameController.SetCurrentChapterNumber(5); //On part aux enfers mon petit bouloo :D
                        gameController.SetCurrentPlatform(0);
                        //Now discover others chapters, without checking because there is ending rainbow quote


                        if (gameController.GetCurrentDiscoveredChapter() == PEValuesMapping.MAX_CHAPTER_PERSEPHONE)
                        {
                            // The discovered chapter is advanced only when it equals
                            // MAX_CHAPTER_PERSEPHONE, moving it one past that value and resetting
                            // the most advanced platform to 0.
                            gameController.SetDiscoveredChapter(PEValuesMapping.MAX_CHAPTER_PERSEPHONE + 1);
                            gameController.SetMostAdvancedPlatform(0);
                        }

                        // GameObject.Find returns null when no active object has that name. Both
                        // the object and its Animator are checked before the trigger is set.
                        GameObject endFlames = GameObject.Find("Element_Flam_end2");
                        if (endFlames != null)
                        {
                            Animator flamesAnimator = endFlames.GetComponent<Animator>();
                            if (flamesAnimator != null)
                            {
                                flamesAnimator.SetTrigger("startFlames");
                            }
                        }


                    }

                    // Every artefact other than fire kills the playable character on this tile.
                    // Non-playable characters return true.
                    if (pemc.GetCurrentArtefact() != PEValuesMapping.ARTEFACT_FIRE && character == currentPlayableCharacter)
                    {
                        KillCurrentCharacter();
                        returnValue = false;
                    }
                }
            }
            else if (belowElement.tag == PEValuesMapping.TAG_CHECKPOINT_TILE || belowElement.tag == PEValuesMapping.TAG_START_TILE)
            {
                // Checkpoint and start tiles: a normal step, then the playable character switches
                // the enabled respawn to this tile. The previous respawn is read before anything
                // changes, then disabled with its animation, and this tile is enabled with its
                // own.
                if (makeMove)
                {
                    currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                    pemc.AddRenderAction(currentCharacterMove);
                }

                if (character == currentPlayableCharacter && belowElement != GetEnabledRespawn())
                {
                    PEElementInfo prevElement = GetEnabledRespawn();

                    ((PERespawnPointTile)prevElement.GetElementActions()).AddRenderAction(PERespawnPointTile.GetDisableAnimationAction());
                    ((PERespawnPointTile)prevElement.GetElementActions()).SetEnable(false);

                    ((PERespawnPointTile)belowElement.GetElementActions()).AddRenderAction(PERespawnPointTile.GetEnableAnimationAction());
                    ((PERespawnPointTile)belowElement.GetElementActions()).SetEnable(true);

                }

            }
            else if (belowElement.tag == PEValuesMapping.TAG_END_TILE)
            {

                // End tile: only the playable character exits. Input is turned off at once, and
                // the tile waits for the move and plays its enable animation. The character
                // teleports out at + 4, waits 0.5 seconds at + 5 and raises the platform change
                // event at + 6.
                if (makeMove)
                {
                    currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                    pemc.AddRenderAction(currentCharacterMove);
                }
                if (character == currentPlayableCharacter)
                {

                    gameController.SetPlayerMoveInputActive(false);

                    ((PEEndPointTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 1));
                    ((PEEndPointTile)belowElement.GetElementActions()).AddRenderAction(PEEndPointTile.GetEnableAnimationAction(2));


                    pemc.AddRenderAction(PEMainCharacter.GetAnimationTeleportOut(characterMoveOrder + 4));
                    pemc.AddRenderAction(PEGameElement.GetTimeWaitAction(0.5f, characterMoveOrder + 5));
                    pemc.AddRenderAction(PEGameElement.GetChangePlatformEvent(characterMoveOrder + 6));

                    // Any pending poison and its effects are removed when the playable character
                    // reaches the exit.
                    if (pemc.IsPoisoned())
                    {
                        pemc.RemovePoison();
                        pemc.StopPoisonEffects();
                    }
                }
                else
                {
                    returnValue = true;
                }
            }
            else if (belowElement.tag == PEValuesMapping.TAG_GO_SECRET)
            {
                // Secret entry runs like the end tile. The tile's wait and enable animation are
                // queued only when its FXEffect flag is set, and the game controller is switched
                // to the secret level before the event is queued.
                if (makeMove)
                {
                    currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                    pemc.AddRenderAction(currentCharacterMove);
                }
                if (character == currentPlayableCharacter)
                {

                    gameController.SetPlayerMoveInputActive(false);

                    if (((PEGoToSecretPointTile)belowElement.GetElementActions()).FXEffect == true)
                    {
                        ((PEGoToSecretPointTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 2));
                        ((PEGoToSecretPointTile)belowElement.GetElementActions()).AddRenderAction(PEGoToSecretPointTile.GetEnableAnimationAction(1));
                    }

                    pemc.AddRenderAction(PEMainCharacter.GetAnimationTeleportOut(characterMoveOrder + 4));
                    pemc.AddRenderAction(PEGameElement.GetTimeWaitAction(0.5f, characterMoveOrder + 5));

                    // secretLevelNumber serves both as the platform index and as the secret mode
                    // id.
                    int secretNumber = ((PEGoToSecretPointTile)belowElement.GetElementActions()).secretLevelNumber;

                    gameController.SetCurrentPlatform(secretNumber);
                    gameController.SetSecretModeOn(secretNumber);
                    // On the first visit (state below 1), state 1 is recorded for the current
                    // chapter and one of two achievements is unlocked. ACH_WHAT_THIS is used when
                    // the number is below MAX_CHAPTER_PERSEPHONE, ACH_FERTILE_LAND otherwise.
                    if (gameController.GetSecretLevelState(secretNumber) < 1)
                    {
                        gameController.SetChapterSecretState(gameController.GetCurrentChapterNumber(), secretNumber, 1);

                        if (secretNumber < PEValuesMapping.MAX_CHAPTER_PERSEPHONE)
                        {
                            PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_WHAT_THIS);
                        }
                        else
                        {
                            PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_FERTILE_LAND);
                        }

                    }

                    pemc.AddRenderAction(PEGameElement.GetGoSecretPlatformEvent(characterMoveOrder + 6));
                }
                else
                {
                    returnValue = true;
                }
            }

            else if (belowElement.tag == PEValuesMapping.TAG_BACK_SECRET)
            {
                // Returning from a secret level teleports out in the same way. It then restores
                // the chapter and platform stored on the tile before turning secret mode off.
                if (makeMove)
                {
                    currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                    pemc.AddRenderAction(currentCharacterMove);
                }
                if (character == currentPlayableCharacter)
                {

                    gameController.SetPlayerMoveInputActive(false);

                    ((PEComeBackFromSecretPointTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 2));
                    ((PEComeBackFromSecretPointTile)belowElement.GetElementActions()).AddRenderAction(PEComeBackFromSecretPointTile.GetEnableAnimationAction(1));

                    pemc.AddRenderAction(PEMainCharacter.GetAnimationTeleportOut(characterMoveOrder + 4));
                    pemc.AddRenderAction(PEGameElement.GetTimeWaitAction(0.5f, characterMoveOrder + 5));

                    int comeBack = ((PEComeBackFromSecretPointTile)belowElement.GetElementActions()).comeBackChapterNumber;
                    int comeBackPlatform = ((PEComeBackFromSecretPointTile)belowElement.GetElementActions()).comeBackPlatformNumber;

                    gameController.SetCurrentChapterNumber(comeBack);
                    // The chapter name is built from the zero-based number plus one, so a
                    // comeBackChapterNumber of 2 gives chapter_3.
                    gameController.SetCurrentChapterName("chapter_" + (comeBack + 1));
                    gameController.SetCurrentPlatform(comeBackPlatform);
                    gameController.SetSecretModeOff();

                    pemc.AddRenderAction(PEGameElement.GetBackFromSecretPlatformEvent(characterMoveOrder + 6));
                }
                else
                {
                    returnValue = true;
                }
            }
            else if (belowElement.tag == PEValuesMapping.TAG_GROUND_BREAKING && ((PEGroundBreakTile)belowElement.GetElementActions()).IsBreaked()) //Broken ground
            {

                // Already broken ground: the character falls through. A PEDoubleGroundBreakTile
                // decides between water or lava, a spike trap, or neither; a plain breaking tile
                // gives a void fall. This test comes before the plain TAG_GROUND_BREAKING branch,
                // which only breaks the tile.
                Vector3 halfMoveTimes = characterMoveDirection / 10;

                int movesDone = 6;

                if (belowElement.gameObject.GetComponent<PEDoubleGroundBreakTile>() != null)
                {
                    // Water or lava under the break follows the still water handling. The stone
                    // artefact also calls DoNotChangeWalkOn on the double tile.
                    if (belowElement.gameObject.GetComponent<PEDoubleGroundBreakTile>().water || belowElement.gameObject.GetComponent<PEDoubleGroundBreakTile>().lava)     //River or StillWater
                    {




                        if (makeMove)
                        {
                            currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                            pemc.AddRenderAction(currentCharacterMove);
                            pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));
                        }
                        else
                        {
                            pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 1));
                        }

                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 1));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());


                        character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                        if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)     //Artifact
                        {
                            character.GetComponent<PEElementInfo>().canWalkOn = true;
                            belowElement.isDeadlyToWalkOn = false;
                            belowElement.gameObject.GetComponent<PEDoubleGroundBreakTile>().DoNotChangeWalkOn();
                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)     //Artifact
                        {
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                        }


                        if (belowElement.gameObject.GetComponent<PEDoubleGroundBreakTile>().lava)
                        {
                            ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 0));
                            ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(PELavaTile.GetAnimationSmokeFire(1));

                            // On lava, ACH_FLOOR_LAVA is unlocked when the characterPushedBox
                            // field is set.
                            if (characterPushedBox)
                            {
                                PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_FLOOR_LAVA); //Unlocking the specific result achievement.
                            }

                        }

                        if (character == currentPlayableCharacter)
                            KillCurrentCharacter();

                        returnValue = false;

                    }   //END OF KILL DROWNING STILL WATER
                    else if (belowElement.gameObject.GetComponent<PEDoubleGroundBreakTile>().spike)
                    {

                        // The spike case repeats the spike hole handling on the double tile. The
                        // stone and fire artefacts queue the trap's second animation without
                        // waiting for the trigger, and none and puppet call DoNotChangeWalkOn.
                        if (makeMove)
                        {
                            currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                            pemc.AddRenderAction(currentCharacterMove);
                        }

                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillTrapHole(characterMoveOrder + 1));
                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillTrapHole());


                        if (makeMove)
                        {
                            pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));
                        }
                        else
                        {
                            pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 1));
                        }
                        character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                        if (currentCharacterMove != null && makeMove)
                        {
                            ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 2));
                        }


                        PERenderAction triggerAnimation = PESpikeHoleTile.GetTrapTriggerAnimation(3, true);
                        ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(triggerAnimation);

                        ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(false));


                        if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                        {

                            if (character == currentPlayableCharacter)
                                KillCurrentCharacter();
                            belowElement.gameObject.GetComponent<PEDoubleGroundBreakTile>().DoNotChangeWalkOn();

                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)     //Artifact
                        {

                            if (character == currentPlayableCharacter)
                                KillCurrentCharacter();

                            character.GetComponent<PEElementInfo>().MarkForDestruction(true);
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());

                            ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(4, false));
                            ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(true, 4));


                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE)     //Artifact
                        {
                            if (character == currentPlayableCharacter)
                                KillCurrentCharacter();
                            character.GetComponent<PEElementInfo>().MarkForDestruction(true);
                            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());
                            pemc.AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(characterMoveOrder + 3));
                            pemc.AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(characterMoveOrder + 4));
                            ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(4, false));
                            ((PEDoubleGroundBreakTile)belowElement.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(true, 4));
                        }
                        else if (pemc.GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)     //Artifact
                        {

                            if (character == currentPlayableCharacter)
                                KillCurrentCharacter();
                            belowElement.gameObject.GetComponent<PEDoubleGroundBreakTile>().DoNotChangeWalkOn();
                        }


                        // Non-playable characters stay in the trap as static elements, as on an
                        // ordinary spike hole.
                        if (character != currentPlayableCharacter)
                        {
                            character.GetComponent<PEElementInfo>().isStatic = true;
                        }

                        returnValue = false;
                    }   //END OF TRAP DOUBLE GROUND




                }
                else
                {
                    // A broken tile without the double component is a void fall: the shaved move
                    // when makeMove is set, then the fall death and the drop with four tenths plus
                    // Down. The drop is queued even without makeMove. The floor is set to 0 and
                    // the character is removed from the corps line.
                    if (makeMove)
                    {
                        currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);
                    }
                    pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 1));
                    pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillFall());

                    pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));


                    character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

                    if (character == currentPlayableCharacter)
                        KillCurrentCharacter();

                    RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());

                    returnValue = false;
                }

            }
            else if (belowElement.tag == PEValuesMapping.TAG_GROUND_BREAKING) //OUVERTURE CRACK ICI
            {
                // Intact breaking ground: the character steps on normally and the tile is set
                // broken. By the chain order, the next arrival on it takes the broken branch
                // above.
                if (makeMove)
                {
                    currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                    pemc.AddRenderAction(currentCharacterMove);
                }
                ((PEGroundBreakTile)belowElement.GetElementActions()).SetBreaked();
            }
            else if (belowElement.tag == PEValuesMapping.TAG_TELEPORTER)
            {
                // Only the playable character is teleported; other characters just step onto the
                // pad.
                if (character == currentPlayableCharacter)
                {

                    // The element above the linked teleporter is fetched before anything moves, so
                    // it can be moved the other way or removed.
                    PEElementInfo linkedTP = ((PETeleporterTile)belowElement.GetElementActions()).GetLinkedTeleporter();
                    PEElementInfo teleportedElement = GetAboveElement(linkedTP, false);

                    // The offset is relative. x and z come from the linked pad, and y is snapY *
                    // (1 + currentPlatform * yOffsetTiles +
                    // platformPositionOffsets[currentPlatform]); the character's simulated
                    // location is then subtracted. With snapY 1, currentPlatform 2, yOffsetTiles
                    // 10 and an offset of 0.5, y is 1 + 20 + 0.5 = 21.5 before subtracting.
                    Vector3 teleportToSimulatedCoordinates = new Vector3(linkedTP.GetSimulatedLocation().x, ((1) * gameController.GetSnapDistances().y) + (currentPlatform * (yOffsetTiles * gameController.GetSnapDistances().y)) + (platformPositionOffsets[currentPlatform] * gameController.GetSnapDistances().y), linkedTP.GetSimulatedLocation().z)
                     - character.GetComponent<PEElementInfo>().GetSimulatedLocation();

                    if (makeMove)
                    {
                        currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);


                        // The teleport is an instant move by that offset, one ordering step after
                        // the walk. The pad waits for the walk before its own step.
                        pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(teleportToSimulatedCoordinates, characterMoveOrder + 1));

                        ((PETeleporterTile)belowElement.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(belowElement.gameObject.GetInstanceID().ToString(), currentCharacterMove, 1));

                        // tpUsed is set only on this path, when the playable character's move is
                        // queued here.
                        tpUsed = true;

                        if(teleportedElement != null)
                        {
                            // A corps with the puppet artefact on the target pad is not moved. Its
                            // queued actions are kept only where LEThanCharacterMoveRA matches, a
                            // fall kill and a vanish are appended, and it is destroyed and taken
                            // off the corps line.
                            if(teleportedElement.tag == PEValuesMapping.TAG_CORPS && ((PEMainCharacter)teleportedElement.GetComponent<PEElementInfo>().GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET)
                            {
                                PEMainCharacter other = (PEMainCharacter)teleportedElement.GetComponent<PEElementInfo>().GetElementActions();

                                // FindAll builds a new list of the matching actions, which is
                                // extended and then handed to AddRenderActions.
                                List<PERenderAction> reducedActions = other.GetCurrentActions().FindAll(LEThanCharacterMoveRA);

                                reducedActions.Add(PEMainCharacter.GetActivationActionKillFall());

                                reducedActions.Add(PEMainCharacter.GetAnimationCorpsVanish(characterMoveOrder + 1));

                                other.AddRenderActions(reducedActions);

                                teleportedElement.GetComponent<PEElementInfo>().MarkForDestruction(true);
                                RemoveCorpsFromLine(other.GetComponent<PEElementInfo>());


                            }
                            else
                            {
                                // Any other element there waits for the character's walk and is
                                // moved instantly by the opposite offset, while the linked pad
                                // plays its animation.
                                teleportedElement.GetElementActions().AddRenderAction(PEGameElement.GetStandardWaitForAction(teleportedElement.gameObject.GetInstanceID().ToString(), currentCharacterMove,0));


                                teleportedElement.GetElementActions().AddRenderAction(PEGameElement.GetInstantMoveAction(teleportToSimulatedCoordinates * -1f, 1));

                                ((PETeleporterTile)linkedTP.GetElementActions()).AddRenderAction(PETeleporterTile.GetTeleporterAnimationAction(1));

                            }
                        }

                    }
                    ((PETeleporterTile)belowElement.GetElementActions()).AddRenderAction(PETeleporterTile.GetTeleporterAnimationAction(1));

                }
                else
                {
                    // Non-playable characters on a teleporter only get the standard step.
                    if (makeMove)
                    {
                        currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);
                    }
                }

            }
            else if (belowElement.tag == PEValuesMapping.TAG_ICE_GROUND && makeMove == true)
            {
                // Ice slides only when makeMove is true. The recursive call below passes false, so
                // a landing on ice never slides again and goes to the general branch instead.
                // slideFactor starts at 1 and ReturnIceEndSlide may change it through ref.
                int slideFactor = 1;

                // A null end tile sends control to the ice fall branch.
                PEElementInfo iceEndSlide = ReturnIceEndSlide(characterMoveDirection, belowElement, ref slideFactor);

                if (iceEndSlide != null)    //END OK ICE
                {
                    // The element above the slide's end is first searched with TAG_FX_ARROW and
                    // the third argument false. If none is found, the search is repeated with
                    // true. A match there has its render actions cleared and is cascaded by twice
                    // the step with slideFactor + 1.
                    PEElementInfo endAboveElement = GetAboveElement(iceEndSlide, false, false, PEValuesMapping.TAG_FX_ARROW);

                    if (endAboveElement == null)
                    {
                        endAboveElement = GetAboveElement(iceEndSlide, false, true, PEValuesMapping.TAG_FX_ARROW);
                        if (endAboveElement != null)
                        {
                            endAboveElement.GetComponent<PEGameElement>().RemoveAllRenderAction();
                            CascadeObstacleMove(null, characterMoveDirection * 2, slideFactor + 1, 0F, true,endAboveElement);
                        }
                    }

                    // A static obstacle blocks unless it is an open door. A non-static obstacle
                    // blocks when CanMove returns false for it in the move direction.
                    bool blocked = false;

                    if (endAboveElement != null && endAboveElement.IsAnObstacle() && endAboveElement.IsStatic() )
                    {
                        if(endAboveElement.tag == PEValuesMapping.TAG_DOOR_TILE && ((PEDoorTile) endAboveElement.GetElementActions()).IsOpen() == true)
                        {
                            blocked = false;
                        }
                        else
                        {
                            blocked = true;
                        }
                    }

                    if (endAboveElement != null && endAboveElement.IsAnObstacle() && blocked == false)
                    {
                        blocked = !CanMove(endAboveElement, characterMoveDirection, false,true);
                    }

                     
                    // The single | evaluates both sides, and either a non-walkable end tile or a
                    // block shortens the slide by one. With slideFactor 3 and a blocked end, the
                    // factor becomes 2 and the move covers 3 steps.
                    if (!iceEndSlide.CanWalkOn() | blocked == true)
                    {
                        slideFactor--;
                    }


                    if (makeMove)
                    {


                        // The whole slide is one move of slideFactor + 1 steps, with the slide
                        // animation at the same ordering value.
                        currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection * (slideFactor+1), gameController.GetUnifiedSpeed(), characterMoveOrder);
                        pemc.AddRenderAction(currentCharacterMove);

                        pemc.AddRenderAction(PEMainCharacter.GetAnimationSlide(characterMoveOrder));

                        character.GetComponent<PEElementInfo>().SetCurrentMove(characterMoveDirection * (slideFactor + 1));
                        // The new simulated location starts from NormalizeCoordinate of the
                        // character, not its raw simulated location. It is set before the cascade
                        // and the recursive check.
                        character.GetComponent<PEElementInfo>().SetSimulatedLocation(NormalizeCoordinate(character.GetComponent<PEElementInfo>()) + characterMoveDirection * (slideFactor + 1));


                    }

                    // Obstacles on the path are cascaded with the same step count, using the
                    // character as the first mover.
                    CascadeObstacleMove(character.GetComponent<PEElementInfo>(), characterMoveDirection, slideFactor + 1, 0.02f);

                    // The landing tile is checked again by recursion, with makeMove false and the
                    // whole slide as the direction. Hazards at the end thus apply without a second
                    // move, and the recursion's result becomes this call's result.
                    returnValue = CheckAndApplyCharacterArrivalGround(character, characterMoveDirection * (slideFactor + 1), false, ref currentCharacterMove);

                }
                else     //FALL ICE
                {
                    // Ice fall: the slide animation comes first, then one move of slideFactor
                    // steps plus six tenths of a step at + 1. With slideFactor 1 and a step of
                    // (1,0,0), that is (1.6,0,0). The drop adds the other four tenths with Down at
                    // + 2.
                    Vector3 halfMoveTimes = characterMoveDirection / 10;

                    int movesDone = 6;

                    if (makeMove)
                    {
                        pemc.AddRenderAction(PEMainCharacter.GetAnimationSlide(characterMoveOrder));

                        currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection * slideFactor + halfMoveTimes * (movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder + 1);
                        pemc.AddRenderAction(currentCharacterMove);
                    }
                    

                    pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 2));
                    pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillFall());



                    pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 2));


                    character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);


                    // ACH_ICE_FLOOR is unlocked for any character that falls off the ice here.
                    PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_ICE_FLOOR);

                    if (character == currentPlayableCharacter)
                        KillCurrentCharacter();

                    RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());

                    returnValue = false;
                }

            }
            else
            {

                //##################################################### BOULDER ######################################################

                List<PEElementInfo> bolders = GetElementInfoForTag(PEValuesMapping.TAG_BOLDER_ENEMIES);

                // General ground: each boulder element is checked. A hit needs the first element
                // below the boulder to be the character's tile, and the boulder's simple move
                // direction to be opposed to the character's step.
                if (bolders.Count > 0)
                {
                    foreach (PEElementInfo bolder in bolders)
                    {

                        List<PEElementInfo> belowOfBolder = GetBelowElements(bolder, false);

                        if (belowOfBolder.Count > 0 && belowOfBolder[0] == belowElement)
                        {

                            if (PEDirections.AreDirectionsOpposed(((PEBoulderElement)bolder.GetElementActions()).GetSimpleMoveDirection(), characterMoveDirection))
                            {

                                // boulderAttackee is the character's own element info, so its
                                // element actions are the same PEMainCharacter as pemc.
                                PEElementInfo boulderAttackee = character.GetComponent<PEElementInfo>();

                                 ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(0, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));


                                if (character == currentPlayableCharacter)
                                    KillCurrentCharacter();



                                // A second impact plays one step later, with the stone sound for
                                // the stone artefact and the flesh sound otherwise. The artefact
                                // is read through GetComponent<PEMainCharacter> here.
                                if (character.GetComponent<PEMainCharacter>().GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE)
                                {
                                    ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(characterMoveOrder + 1, PEValuesMapping.PC_AUDIO_IMPACT_STONE));
                                }
                                else
                                {
                                    ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(characterMoveOrder + 1, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
                                }

                                // If the character can move by the boulder's current move, it is
                                // pushed one step. Its simulated location becomes its IsoTransform
                                // position plus that move, and its simulated floor is set from
                                // Floor.
                                if (CanMove(boulderAttackee, bolder.GetCurrentMove())) //S'il le peut alors on le produit en avance, sinon, il aura un effet en mode non-stone?                         
                                {

                                    ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEGameElement.GetStandardMoveAction(bolder.GetCurrentMove(), gameController.GetUnifiedSpeed(), characterMoveOrder + 1));

                                    boulderAttackee.SetSimulatedLocation(character.GetComponent<IsoTransform>().Position + bolder.GetCurrentMove());

                                    boulderAttackee.SetSimulatedFloor(boulderAttackee.Floor);


                                    // The element below is looked up after the simulated location
                                    // changes and decides how the pushed character dies. Ground or
                                    // activator gives the boulder kill, and a spike hole gives the
                                    // trap kill, floor 0 and the trap firing. Still water or river
                                    // drowns it unless a box or corps is found below with the
                                    // fourth argument true, which gives the boulder kill.
                                    PEElementInfo toBelow = GetBelowElement(character.GetComponent<PEElementInfo>(), true);

                                    if (toBelow != null)
                                    {
                                        if (toBelow.gameObject.tag == PEValuesMapping.TAG_GROUND_TILE || toBelow.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE)
                                        {

                                            ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 1));
                                            ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                        }
                                        else if (toBelow.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE)
                                        {
                                            ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillTrapHole(characterMoveOrder + 2));
                                            ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillTrapHole());
                                            ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 3));

                                            boulderAttackee.SetSimulatedFloor(0);

                                            ((PESpikeHoleTile)toBelow.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(1, true));
                                            ((PESpikeHoleTile)toBelow.GetElementActions()).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(false));

                                            RemoveCorpsFromLine(boulderAttackee);
                                        }
                                        else if (toBelow.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || toBelow.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE)
                                        {
                                            if (GetBelowElement(character.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_BOX_TILE, true) != null ||
                                                GetBelowElement(character.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_CORPS, true) != null)
                                            {
                                                ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 1));
                                                ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                            }
                                            else
                                            {
                                                ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 3));
                                                ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());
                                                ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 3));

                                                boulderAttackee.SetSimulatedFloor(0);

                                                // In the drowning case only a stone artefact keeps
                                                // the character, made walkable with the water no
                                                // longer deadly. Otherwise it leaves the corps line.
                                                if (boulderAttackee.GetComponent<PEMainCharacter>().GetCurrentArtefact() != PEValuesMapping.ARTEFACT_STONE)     //Artifact
                                                {
                                                    RemoveCorpsFromLine(boulderAttackee);
                                                }
                                                else
                                                {
                                                    boulderAttackee.canWalkOn = true;
                                                    toBelow.isDeadlyToWalkOn = false;
                                                }
                                            }



                                        }
                                    }
                                    else
                                    {
                                        // When nothing is below after the push, a fall kill is
                                        // queued at the fixed ordering value 2 and the character
                                        // is removed from the corps line.
                                        pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(2));
                                        pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillFall());

                                        RemoveCorpsFromLine(boulderAttackee);
                                    }

                                }
                                else
                                {
                                    // When the push is not possible, the boulder kill plays at the
                                    // move's ordering value and the simulated location is reset to
                                    // the normalized coordinate.
                                    pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder));
                                    pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                    character.GetComponent<PEElementInfo>().SetSimulatedLocation(NormalizeCoordinate(character.GetComponent<PEElementInfo>()));
                                }


                                // Characters without an artefact also get a boulder kill at
                                // ordering value 0, in addition to the kills above.
                                if (((PEMainCharacter)boulderAttackee.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE)     //Artifact
                                {
                                    ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(0));
                                    ((PEMainCharacter)boulderAttackee.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                }


                                ((PEBoulderElement)bolder.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                                // The boulder plays its destroy animation and is marked for
                                // destruction with false, and the collision ends the move.
                                bolder.MarkForDestruction(false);
                                returnValue = false;

                            }
                        }

                    }
                }



                // The plain step is queued only when no boulder hit set returnValue to false and
                // makeMove is set. It is also the path for tags no branch above handles, and for
                // ice reached with makeMove false.
                if (returnValue == true && characterMoved == false && makeMove == true)
                {
                    currentCharacterMove = PEGameElement.GetStandardMoveAction(characterMoveDirection, gameController.GetUnifiedSpeed(), characterMoveOrder);
                    pemc.AddRenderAction(currentCharacterMove);

                    characterMoved = true;
                }

            }
        }
        else if (pemc.FirstTryPassed(characterMoveDirection) || currentPlayableCharacter != (character) || nonPlayerMove)
        {     // KILL FALL

            // Nothing below: the fall runs when FirstTryPassed accepts the direction, the
            // character is not the playable one, or the move is a nonPlayerMove. Otherwise nothing
            // is queued and true is returned. The shaved move here is queued without checking
            // makeMove.
            Vector3 halfMoveTimes = characterMoveDirection / 10;

            int movesDone = 6;

            currentCharacterMove = PEGameElement.GetShavedMoveAction(characterMoveDirection, halfMoveTimes * (10 - movesDone), gameController.GetUnifiedSpeed(), characterMoveOrder);
            pemc.AddRenderAction(currentCharacterMove);


            pemc.AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 1));
            pemc.AddRenderAction(PEMainCharacter.GetActivationActionKillFall());

            // The drop adds back the four tenths with Down at the same ordering value as the fall
            // death, after the floor check has been skipped for a missing tile.
            pemc.AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down + halfMoveTimes * (10 - movesDone), characterMoveOrder + 1));


            character.GetComponent<PEElementInfo>().SetSimulatedFloor(0);

            if (character == currentPlayableCharacter)
                KillCurrentCharacter();

            RemoveCorpsFromLine(character.GetComponent<PEElementInfo>());

            returnValue = false;

        }

        // Besides this flag, the outcome reaches the caller through the queued render actions, the
        // changed element and controller state, and currentCharacterMove.
        return returnValue;
    }

}
