/*
 * Drives several board reactions for the level controller: switching objects between the current
 * and background layers, stopping and restarting a scene's particle effects, tracing an arrow
 * along its line, spreading fire, and pushing movable elements one step. Arrow handling is a
 * mutual recursion: CascadeArrowLine checks the obstacles on one tile, and
 * ShowArrowLineAndContinue animates that tile and steps to the next one. ApplyFireOn calls itself
 * once per neighbour and adds fireAddTime to the delay at each hop. None of this acts at once:
 * each effect is queued as a render action with an order number on the element's action object.
 * These share characterMove, characterMoveOrder and currentPlayableCharacter, which must be set
 * before a step is simulated.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;

public partial class PELevelController : MonoBehaviour {

    /// <summary>
    /// Sets the layer on obj and then on each descendant through recursion. On the current layer it
    /// restores the sprite colour and enables the animator; on any other layer it dims the sprite
    /// with underTint and usually freezes the animator. A null obj returns at once, which also
    /// covers destroyed children met during recursion.
    /// </summary>
    private void SetLayerRecursively(GameObject obj, int newLayer) {
        if (null == obj) {
            return;
        }

        obj.layer = newLayer;
        var animator = obj.GetComponent<Animator>();
        // The layer is compared by its name, so a layer renamed in the project settings would stop
        // matching LAYER_CURRENT.
        if (LayerMask.LayerToName(newLayer) == PEValuesMapping.LAYER_CURRENT) {
            if (obj.GetComponent<SpriteRenderer>() != null) {
                // A PEElementTint component gives the element's own base colour; without one,
                // white leaves the sprite unchanged.
                var tint = obj.GetComponent<PEElementTint>();
                if (tint != null) {
                    obj.GetComponent<SpriteRenderer>().color = tint.tint;
                }
                else {
                    obj.GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
            if (animator != null) {
                animator.enabled = true;
            }
        }
        else {
            if (animator != null) {
                // During a boss fight, door-end complements keep animating even when pushed to a
                // background layer; every other animated object is frozen.
                if (gameController.IsBossFightModeOn() && obj.gameObject.GetComponent<PEDoorTileEndComplement>() != null) {
                    animator.enabled = true;
                }
                else {
                    animator.enabled = false;
                }
            }
            if (obj.GetComponent<SpriteRenderer>() != null) {
                obj.GetComponent<SpriteRenderer>().color = underTint;
            }
        }

        // Iterating a Transform gives only direct children; deeper levels are reached by the
        // recursive call.
        foreach (Transform child in obj.transform) {
            if (null == child) {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    /// <summary>
    /// Handles the particle systems under every PEElementInfo whose object lives in the scene named
    /// sceneName. With nextScene set, playing systems are stopped, and all but river tiles are also
    /// cleared, so river particles already emitted play out. Without it, the particle objects are
    /// deactivated outright.
    /// </summary>
    private void KillSceneParticules(string sceneName, bool nextScene) {
        // FindObjectsOfType returns only active objects, so elements already disabled are skipped.
        foreach (PEElementInfo info in FindObjectsOfType(typeof(PEElementInfo))) {
            if (info.gameObject.scene.name == sceneName) {
                var fx = info.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem particles in fx) {
                    if (nextScene) {
                        if (particles != null && particles.isPlaying) {
                            particles.Stop();
                            if (info.tag != PEValuesMapping.TAG_RIVER_TILE) {
                                particles.Clear();
                            }
                        }
                    }
                    else {
                        particles.gameObject.SetActive(false);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, which is what lets this
    /// reactivate the particle objects that KillSceneParticules switched off. Only objects carrying
    /// a ParticleSystem directly are reactivated.
    /// </summary>
    private void ActivateSceneParticules(string sceneName) {
        foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject))) {
            if (go.scene.name == sceneName) {
                var fx = go.GetComponent<ParticleSystem>();
                if (fx != null) {
                    fx.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Handles one arrow tile: every non-arrow obstacle on it goes through ArrowProcessObstacle,
    /// which can change game state such as box damage or a character's death. If every obstacle
    /// lets the arrow through, the line goes on to the next tile. The result is true only when the
    /// arrow stops on a tile that held a character, so callers can tell that a character was hit.
    /// </summary>
    private bool CascadeArrowLine(PEElementInfo info, Vector3 direction) {
        var obs = GetInfosForCoordinate(info.GetComponent<IsoTransform>().Position, true, "", false);
        bool characterExists = false;
        foreach (PEElementInfo elem in obs) {
            if (elem != null && elem.tag != PEValuesMapping.TAG_FX_ARROW && elem.IsAnObstacle()) {
                // The flag is set before processing, so a character that stops the arrow itself
                // makes the method return true.
                if (elem.tag == PEValuesMapping.TAG_CHARACTER) {
                    characterExists = true;
                }
                // Obstacles are handled in list order and the first blocking one ends the line;
                // obstacles later in the list on the same tile are not touched.
                if (!ArrowProcessObstacle(elem)) {
                    if (characterExists) {
                        return true;
                    }
                    return false;
                }
            }
        }

        return ShowArrowLineAndContinue(info, direction);
    }

    /// <summary>
    /// Returns the move action that other elements' wait actions are keyed to; it can be null when
    /// no character move is in progress.
    /// </summary>
    public PERenderAction GetCharacterMove() {
        return characterMove;
    }

    /// <summary>
    /// Queues the arrow line animation on an arrow FX tile, then recurses into the next tile in the
    /// arrow's direction. Recursion depth equals the number of tiles the arrow crosses.
    /// </summary>
    private bool ShowArrowLineAndContinue(PEElementInfo info, Vector3 direction) {
        if (info.tag == PEValuesMapping.TAG_FX_ARROW) {
            // The wait for the character's move is queued only once per tile at order 0, because
            // the same tile can be visited again. The line animation at order 1 therefore plays
            // after that move.
            if (this.characterMove != null && !((PEArrowTrace)info.GetElementActions()).IsAWaitingActionExistForOrder(0)) {
                ((PEArrowTrace)info.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(info.gameObject.GetInstanceID().ToString(), this.characterMove, 0));
            }
            ((PEArrowTrace)info.GetElementActions()).AddRenderAction(PEArrowTrace.GetArrowLinesAnimation(direction, 1));
        }

        // The next tile is one direction step from the element's normalised coordinate. The line
        // ends with false when nothing is found there or the found element is a corpse.
        PEElementInfo nextElem = GetInfoForCoordinate(NormalizeCoordinate(info, false) + direction, false, PEValuesMapping.TAG_FX_ARROW, true);
        return nextElem != null && nextElem.gameObject.tag != PEValuesMapping.TAG_CORPS && CascadeArrowLine(nextElem, direction);
    }

    /// <summary>
    /// Applies an arrow hit to one obstacle and returns whether the arrow passes through it. Only
    /// an open door or a corpse holding no artefact returns true. Boxes, barrels, characters, bad
    /// roots, closed doors, corpses holding any other artefact and unknown tags all stop the arrow.
    /// </summary>
    private bool ArrowProcessObstacle(PEElementInfo obsInfo) {
        if (obsInfo.gameObject.tag == PEValuesMapping.TAG_BOX_TILE) {
            // Box
            int dmg = ((PEBoxElement)obsInfo.GetElementActions()).GetCurrentDamage();
            // The box waits for the character move at order 5 so its damage or destruction
            // animation at order 6 plays after the move.
            if (this.characterMove != null && !((PEBoxElement)obsInfo.GetElementActions()).IsAWaitingActionExistForOrder(5)) {
                ((PEBoxElement)obsInfo.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(obsInfo.gameObject.GetInstanceID().ToString(), this.characterMove, 5));
            }
            // Damage rises by one per hit, and the box breaks once the new value exceeds the
            // maximum. For example, with a maximum of 2 a box at 2 breaks, while a box at 1 shows
            // damage level 2.
            if ((dmg + 1) > ((PEBoxElement)obsInfo.GetElementActions()).GetMaxDamage()) {
                // Destruction
                ((PEBoxElement)obsInfo.GetElementActions()).AddRenderAction(PEBoxElement.GetAnimationActionDestroy(6));
                obsInfo.MarkForDestruction(true);
                // A generator linked to this box holds its own queue until the box's "boxBreaks"
                // clip has ended.
                if (((PEBoxElement)obsInfo.GetElementActions()).GetAttachedGenerator() != null) {
                    PEElementInfo gen = ((PEBoxElement)obsInfo.GetElementActions()).GetAttachedGenerator();
                    AnimationClip boxBreaks = PEGameElement.GetAnimationClipNamed("boxBreaks", ((PEBoxElement)obsInfo.GetElementActions()).boxAnimator);
                    ((PEBoxGenerator)gen.GetElementActions()).AddRenderAction(PEGameElement.GetWaitForAnimationEnd(boxBreaks, ((PEBoxElement)obsInfo.GetElementActions()).boxAnimator, 0));
                }
            }
            else {
                // Add damage
                ((PEBoxElement)obsInfo.GetElementActions()).AddRenderAction(PEBoxElement.GetAnimationActionDamage(dmg + 1, 6));
            }
            return false;
        }
        else if (obsInfo.gameObject.tag == PEValuesMapping.TAG_DOOR_TILE) {
            if (!((PEDoorTile)obsInfo.GetElementActions()).IsOpen()) {
                return false;
            }
            else {
                return true;
            }
        }
        else if (obsInfo.gameObject.tag == PEValuesMapping.TAG_POWDER_BOX
          && !((PEOilBarrelElement)obsInfo.GetElementActions()).IsDestroyed()) {
            int dmg = ((PEOilBarrelElement)obsInfo.GetElementActions()).GetCurrentDamage();
            if (this.characterMove != null && !((PEOilBarrelElement)obsInfo.GetElementActions()).IsAWaitingActionExistForOrder(5)) {
                ((PEOilBarrelElement)obsInfo.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(obsInfo.gameObject.GetInstanceID().ToString(), this.characterMove, 5));
            }
            if ((dmg + 1) > ((PEOilBarrelElement)obsInfo.GetElementActions()).GetMaxDamage() && !((PEOilBarrelElement)obsInfo.GetElementActions()).IsDestroyed()) {
                // Destruction
                ((PEOilBarrelElement)obsInfo.GetElementActions()).AddRenderAction(PEOilBarrelElement.GetAnimationActionDestroy(6));
                ((PEOilBarrelElement)obsInfo.GetElementActions()).SetDestroyed();
                // A destroyed barrel is made static, which keeps it from being moved afterwards.
                obsInfo.isStatic = true;
            }
            else {
                // Add damage
                ((PEOilBarrelElement)obsInfo.GetElementActions()).AddRenderAction(PEOilBarrelElement.GetAnimationActionDamage(dmg + 1, 6));
            }
            return false;
        }
        else if (obsInfo.gameObject.tag == PEValuesMapping.TAG_CORPS) {
            // A corpse with no artefact lets the arrow through; one holding the stone stops it.
            if (((PEMainCharacter)obsInfo.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE) {
                return true;
            }
            else
              if (((PEMainCharacter)obsInfo.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_STONE) {
                return false;
            }
        }
        else if (obsInfo.gameObject.tag == PEValuesMapping.TAG_CHARACTER) {
            // The character's orders sit just after the move being simulated: its wait is at
            // characterMoveOrder + 2 and its impact and death animations at + 3.
            if (this.characterMove != null) {
                ((PEMainCharacter)obsInfo.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(obsInfo.gameObject.GetInstanceID().ToString(), this.characterMove, this.characterMoveOrder + 2));
            }

            ((PEMainCharacter)obsInfo.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationWalkStart(this.characterMoveOrder + 3));
            ((PEMainCharacter)obsInfo.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(this.characterMoveOrder + 3, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
            ((PEMainCharacter)obsInfo.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(this.characterMoveOrder + 3));
            ((PEMainCharacter)obsInfo.GetElementActions()).AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());

            // The fire and puppet artefacts add extra effects on top of the death; the stone and
            // no artefact add none.
            if (((PEMainCharacter)obsInfo.GetElementActions()).GetCurrentArtefact() != PEValuesMapping.ARTEFACT_NONE
            && ((PEMainCharacter)obsInfo.GetElementActions()).GetCurrentArtefact() != PEValuesMapping.ARTEFACT_STONE) {
                // With fire, the current playable character burns: it is marked for destruction,
                // removed from the line, and its fire plays out at orders + 3 to + 5.
                if (((PEMainCharacter)obsInfo.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_FIRE) {
                    // Player begins to burn
                    currentPlayableCharacter.GetComponent<PEElementInfo>().MarkForDestruction(true);
                    RemoveCorpsFromLine(currentPlayableCharacter.GetComponent<PEElementInfo>(), true);
                    ((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(0.1f, this.characterMoveOrder + 3));
                    ((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(this.characterMoveOrder + 4));
                    ((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(this.characterMoveOrder + 5));
                    // The tile under the burning character is set alight after fireStartTime, and
                    // the fire spreads from there.
                    var below = GetBelowElement(currentPlayableCharacter.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_SPIKE_HOLE_TILE, false);
                    if (below != null) {
                        ApplyFireOn(below, this.fireStartTime);
                    }
                }
                else if (((PEMainCharacter)obsInfo.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_PUPPET) {
                    ((PEMainCharacter)obsInfo.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationReturnIdle(this.characterMoveOrder + 3));
                }
            }

            // The character is killed whatever artefact it holds, and the arrow stops on it.
            this.KillCurrentCharacter();
            return false;
        }
        else if (obsInfo.gameObject.tag == PEValuesMapping.TAG_BAD_ROOT) {
            // The bad root waits for the character's move and then plays impact at order 1 and
            // death at order 2; it is registered dead and marked for destruction, and the arrow
            // stops.
            if (this.characterMove != null && !((PEBadRoot)obsInfo.GetElementActions()).IsAWaitingActionExistForOrder(0)) {
                ((PEBadRoot)obsInfo.GetElementActions()).AddRenderAction(PEGameElement.GetStandardWaitForAction(obsInfo.gameObject.GetInstanceID().ToString(), this.characterMove, 0));
            }
            ((PEBadRoot)obsInfo.GetElementActions()).AddRenderAction(PEBadRoot.GetAnimationActionImpact(1));
            ((PEBadRoot)obsInfo.GetElementActions()).AddRenderAction(PEBadRoot.GetDieAnimationAction(2));
            ((PEBadRoot)obsInfo.GetElementActions()).RegisterDead();
            obsInfo.MarkForDestruction(true);
        }
        return false;
    }

    /// <summary>
    /// Sets one element on fire after waitFor and spreads the fire to what touches it, each hop
    /// adding fireAddTime. For example, with a start time of 0.5 and an add time of 0.2, the first
    /// tile burns at 0.5, its neighbours at 0.7 and theirs at 0.9. Recursion ends because each
    /// element is flagged, burned or marked for destruction before its neighbours are visited, so
    /// later visits do nothing.
    /// </summary>
    private void ApplyFireOn(PEElementInfo element, float waitFor) {
        float addTime = this.fireAddTime;
        if (element.gameObject.tag == PEValuesMapping.TAG_CIRCUIT_GROUND || element.gameObject.tag == PEValuesMapping.TAG_POWDER_CIRC_MOVABLE) {
            PEFireCircuitGroundTile circ = (PEFireCircuitGroundTile)element.GetElementActions();
            if (!circ.IsBurned()) {
                bool previousStep = false;
                // A movable powder circuit whose shown position differs from its simulated
                // location is still moving in this step.
                if (element.gameObject.tag == PEValuesMapping.TAG_POWDER_CIRC_MOVABLE
                && element.GetComponent<IsoTransform>().Position != element.GetSimulatedLocation()) {
                    previousStep = true;
                }
                int shift = 0;
                if (previousStep) {
                    // For a moving circuit, its fire actions are pushed past the character's
                    // stop-walk order so they play after the move ends.
                    shift = this.characterStopWalkOrder + 3;
                }
                circ.AddRenderAction(PEGameElement.GetTimeWaitAction(waitFor, shift));
                circ.AddRenderAction(PEFireCircuitGroundTile.GetStartFireAnimation(shift + 1));
                circ.AddRenderAction(PEFireCircuitGroundTile.GetEndFireAnimation(shift + 2));
                circ.AddRenderAction(PEFireCircuitGroundTile.GetRemoveCircuitAnimation(shift + 2));
                // The tile is flagged before recursing, because connected neighbours link back to
                // it and would otherwise set it alight again.
                circ.SetBurned();
                List<PEElementInfo> fireList = new List<PEElementInfo>();
                // We have to check neighbours
                List<PEElementInfo> circList = new List<PEElementInfo>();
                {
                    // Fire travels only along the sides the circuit marks as connected, and it
                    // reaches every element on each connected coordinate.
                    Vector3 coord = NormalizeCoordinate(element, previousStep);
                    if (((PEFireCircuitGroundTile)element.GetElementActions()).connectNord) {
                        circList.AddRange(GetInfosForCoordinate(coord + PEDirections.Nord, true, "", false));
                    }
                    if (((PEFireCircuitGroundTile)element.GetElementActions()).connectEst) {
                        circList.AddRange(GetInfosForCoordinate(coord + PEDirections.Est, true, "", false));
                    }
                    if (((PEFireCircuitGroundTile)element.GetElementActions()).connectSud) {
                        circList.AddRange(GetInfosForCoordinate(coord + PEDirections.Sud, true, "", false));
                    }
                    if (((PEFireCircuitGroundTile)element.GetElementActions()).connectWest) {
                        circList.AddRange(GetInfosForCoordinate(coord + PEDirections.West, true, "", false));
                    }
                }

                fireList.AddRange(circList);

                // We check layers above to be sure to apply fire on stacked entities
                List<PEElementInfo> aboveList = new List<PEElementInfo>();
                // Boxes, barrels, wooden walls, corpses and bad roots stacked on a reached circuit
                // tile catch fire with the same delay as that tile.
                foreach (PEElementInfo cir in circList) {
                    foreach (PEElementInfo above in GetAboveElements(cir, previousStep, false)) {
                        if (above != null) {
                            if (above.gameObject.tag == PEValuesMapping.TAG_BOX_TILE
                            || above.gameObject.tag == PEValuesMapping.TAG_POWDER_BOX
                            || above.gameObject.tag == PEValuesMapping.TAG_WOOD_GROUND_WALL
                            || above.gameObject.tag == PEValuesMapping.TAG_CORPS
                            || above.gameObject.tag == PEValuesMapping.TAG_BAD_ROOT) {
                                aboveList.Add(above);
                            }
                        }
                    }
                }
                fireList.AddRange(aboveList);

                foreach (var neigh in fireList) {
                    if (neigh != null) {
                        ApplyFireOn(neigh, waitFor + addTime);
                    }
                }
            }
        }
        else {
            // Handle burnable elements
            if (!element.IsMarkedForDestruction()) {
                bool previousStep = false;
                List<PEElementInfo> fireList = new List<PEElementInfo>();
                // Wooden walls run their wait and fire animations at orders 0 to 3.
                if (element.gameObject.tag == PEValuesMapping.TAG_WOOD_GROUND_WALL) {
                    ((PEWoodGroundWallTile)element.GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(waitFor, 0));
                    ((PEWoodGroundWallTile)element.GetElementActions()).AddRenderAction(PEWoodGroundWallTile.GetStartFireAnimation(1));
                    ((PEWoodGroundWallTile)element.GetElementActions()).AddRenderAction(PEWoodGroundWallTile.GetBurnBoxAnimation(2));
                    ((PEWoodGroundWallTile)element.GetElementActions()).AddRenderAction(PEWoodGroundWallTile.GetEndFireAnimation(3));
                    element.MarkForDestruction(true);
                }
                else if (element.gameObject.tag == PEValuesMapping.TAG_BOX_TILE) {
                    // A box still moving in this step sets previousStep, so the tile below it and
                    // its neighbours are looked up for that movement.
                    if (element.GetComponent<IsoTransform>().Position != element.GetSimulatedLocation()) {
                        previousStep = true;
                    }
                    PEElementInfo below = GetBelowElement(element, previousStep, "", false);
                    // An activator under a burning box, barrel or corpse is told which element
                    // burned on it.
                    if (below != null && below.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE) {
                        ((PEActivatorTile)below.GetElementActions()).wasABurningWoodBox = element;
                    }
                    // A ground-breaking tile below that is already broken gets its break animation
                    // when the thing on it burns.
                    if (below != null && below.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING
                    && below.GetComponent<PEGroundBreakTile>().IsBreaked()) {
                        ((PEGroundBreakTile)below.GetElementActions()).AddRenderAction(PEGroundBreakTile.GetBreakAnimationAction(1));
                    }
                    ((PEBoxElement)element.GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(waitFor, 3));
                    ((PEBoxElement)element.GetElementActions()).AddRenderAction(PEBoxElement.GetStartFireAnimation(4));
                    ((PEBoxElement)element.GetElementActions()).AddRenderAction(PEBoxElement.GetBurnBoxAnimation(5));
                    ((PEBoxElement)element.GetElementActions()).AddRenderAction(PEBoxElement.GetEndFireAnimation(6));
                    element.MarkForDestruction(true);
                }
                else if (element.gameObject.tag == PEValuesMapping.TAG_BAD_ROOT) {
                    ((PEBadRoot)element.GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(waitFor, 0));
                    ((PEBadRoot)element.GetElementActions()).AddRenderAction(PEBadRoot.GetStartFireAnimation(1));
                    ((PEBadRoot)element.GetElementActions()).AddRenderAction(PEBadRoot.GetDieAnimationAction(2));
                    ((PEBadRoot)element.GetElementActions()).RegisterDead();
                    ((PEBadRoot)element.GetElementActions()).AddRenderAction(PEBadRoot.GetEndFireAnimation(3));
                    element.MarkForDestruction(true);
                }
                else if (element.gameObject.tag == PEValuesMapping.TAG_POWDER_BOX) {
                    // For barrels previousStep stays false, so the current position is used even
                    // when the barrel is moving.
                    PEElementInfo below = GetBelowElement(element, previousStep, "", false);
                    if (below != null && below.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE) {
                        ((PEActivatorTile)below.GetElementActions()).wasABurningWoodBox = element;
                    }
                    if (below != null && below.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING
                    && below.GetComponent<PEGroundBreakTile>().IsBreaked()) {
                        ((PEGroundBreakTile)below.GetElementActions()).AddRenderAction(PEGroundBreakTile.GetBreakAnimationAction(1));
                    }
                    ((PEOilBarrelElement)element.GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(waitFor, 3));
                    ((PEOilBarrelElement)element.GetElementActions()).AddRenderAction(PEOilBarrelElement.GetStartFireAnimation(4));
                    ((PEOilBarrelElement)element.GetElementActions()).AddRenderAction(PEOilBarrelElement.GetEndFireAnimation(5));
                    element.MarkForDestruction(true);
                    // A barrel also ignites the four neighbours of the tile beneath it, so the
                    // fire spreads across the floor level as well as its own level.
                    fireList.AddRange(GetTheFourNeighbours(GetBelowElement(element, previousStep, "", false), previousStep));
                }
                else if (element.gameObject.tag == PEValuesMapping.TAG_CORPS
            && ((PEMainCharacter)element.GetElementActions()).GetCurrentArtefact() == PEValuesMapping.ARTEFACT_NONE) {
                    PEElementInfo below = GetBelowElement(element, previousStep, "", false);
                    if (below != null && below.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE) {
                        ((PEActivatorTile)below.GetElementActions()).wasABurningWoodBox = element;
                    }
                    if (below != null && below.gameObject.tag == PEValuesMapping.TAG_GROUND_BREAKING
                    && below.GetComponent<PEGroundBreakTile>().IsBreaked()) {
                        ((PEGroundBreakTile)below.GetElementActions()).AddRenderAction(PEGroundBreakTile.GetBreakAnimationAction(1));
                    }

                    ((PEMainCharacter)element.GetElementActions()).AddRenderAction(PEGameElement.GetTimeWaitAction(waitFor, 3));
                    ((PEMainCharacter)element.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionStartFire(4));
                    ((PEMainCharacter)element.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationCorpseBurn(4));
                    ((PEMainCharacter)element.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionEndFire(5));

                    // The burned corpse is removed from the line before being marked.
                    RemoveCorpsFromLine(element, true);
                    element.MarkForDestruction(true);
                }
                else {
                    // Elements with any other tag do not burn and stop the spread.
                    return;
                }

                // Normal case

                fireList.AddRange(GetTheFourNeighbours(element, previousStep));
                fireList.AddRange(GetAboveElements(element, previousStep, true));
                fireList.AddRange(GetBelowElements(element, previousStep));

                foreach (var neigh in fireList) {
                    if (neigh != null) {
                        ApplyFireOn(neigh, waitFor + addTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pushes every non-static element that can move one step in direction during the current
    /// simulation step.
    /// </summary>
    private void MoveElements(Vector3 direction) {
        // The map is copied to an array first, because moves started inside the loop may change
        // currentPlatformMap while it is being walked.
        var list = currentPlatformMap.ToArray();
        foreach (PEElementInfo elem in list) {
            if (!elem.IsStatic() && CanMove(elem, direction, false, true)) {
                if (elem.tag != PEValuesMapping.TAG_CHARACTER) {
                    // Non-character elements go through CascadeObstacleMove, which can carry along
                    // whatever they push.
                    CascadeObstacleMove(null, direction, 1, 0.02f, false, elem);
                }
                else {
                    // Charac, can't cascade
                    var move = PEGameElement.GetStandardMoveAction(direction, this.gameController.GetUnifiedSpeed(), this.characterMoveOrder);
                    elem.SetCurrentMove(direction);
                    elem.SetSimulatedLocation(NormalizeCoordinate(elem, false) + direction);
                    elem.SetSimulatedFloor(elem.Floor);
                    // The move is passed by reference and may be replaced by the arrival check.
                    // When the check returns false, the walk start animation is queued at order 0.
                    if (!CheckAndApplyCharacterArrivalGround(elem.gameObject, direction, true, ref move, true)) {
                        ((PEMainCharacter)elem.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationWalkStart(0));
                    }
                }
            }
        }
    }
}
