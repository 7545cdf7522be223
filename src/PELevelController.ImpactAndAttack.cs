using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class PELevelController : MonoBehaviour
{
    #region BoltMovingKill
    private bool CheckImpactAndAttack()
    {
        bool needsResolve = false;
        // Check random kill
        if (gameController.IsBossFightModeOn())
        {
            foreach (PEElementInfo bf in GetElementInfoForTag(PEValuesMapping.TAG_BOX_TILE))
            {
                PEElementInfo generator = GetBelowElement(bf, true, PEValuesMapping.TAG_BOX_GENERATOR, false);
                if (generator != null && generator.tag == PEValuesMapping.TAG_BF_RANDOM_KILL)
                {
                    if (generator.GetComponent<PERandomKillTile>().IsDeadlyThisTurn())
                    {
                        ((PEBoxElement)bf.GetComponent<PEElementInfo>().GetElementActions()).AddRenderAction(PEBoxElement.GetAnimationActionDestroy(0)); //add animation before move anim (0)
                        bf.MarkForDestruction(true);
                    }
                }
            }
        }
        foreach (PEElementInfo info in currentPlatformMap)
        {
            if (info.gameObject.tag == PEValuesMapping.TAG_LAUNCH_ARROW && resolveCount % ((PEArrowTrapTile)info.GetElementActions()).GetFrequency() == 0)
            {
                if(characterMove != null)
                {
                    ((PEArrowTrapTile)info.GetElementActions()).AddRenderAction(PEGameElement.GetStandarddWaitForAction(info.gameObject.GetInstanceID().ToString(), characterMove, 0));
                }
                Vector3 firedDirection = ((PEArrowTrapTile)info.GetElementActions()).GetFireDirection();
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
                            ((PEArrowTrapTile)info.GetElementActions()).AddRenderAction(PEArrowTrapTile.GetAnimationActionFire(1));
                            if (CascadeArrowLine(pathInfo, firedDirection))
                                needsResolve = true;
                        }
                    }
                }
            }
            if (info.gameObject.tag == PEValuesMapping.TAG_DEMETER_ARROW_360)
            {
                if (((PEArrow360TrapTile)info.GetElementActions()).GetPatternDirection(((PEArrow360TrapTile)info.GetElementActions()).GetCurrentTurn()) != PEDirections.None)
                {
                    if (characterMove != null)
                    {
                        ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEGameElement.GetStandarddWaitForAction(info.gameObject.GetInstanceID().ToString(), characterMove, 0));
                    }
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
                Vector3 nextDir = ((PEArrow360TrapTile)info.GetElementActions()).GetPatternDirection(((PEArrow360TrapTile)info.GetElementActions()).GetCurrentTurn() + 1);
                if (nextDir != PEDirections.None)
                {
                    ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationRemoveDirectionFront(2, ((PEArrow360TrapTile)info.GetElementActions()).GetFireDirection()));
                    ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationTurning(3));
                    ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationDirection(4, nextDir));
                    ((PEArrow360TrapTile)info.GetElementActions()).AddRenderAction(PEArrow360TrapTile.GetAnimationDirectionFront(5, nextDir));
                }
                ((PEArrow360TrapTile)info.GetElementActions()).IncrementTurn();
            }
            if (info.gameObject.tag == PEValuesMapping.TAG_BOLDER_ENEMIES)
            {
                PERenderAction onCharacterMove = null;
                Vector3 directionMove = ((PEBoulderElement)info.GetElementActions()).GetSimpleMoveDirection();
                int movingMultipicator = ((PEBoulderElement)info.GetElementActions()).GetMovingMultipicator();
                for (int i = 0; i < movingMultipicator; i++)
                {
                    if (info.IsMarkedForDestruction()) break;
                    Vector3 possibleCoordinate = NormalizeCoordinate(info) + directionMove * (i + 1);
                    PEElementInfo moveInfo = GetInfoForCoordinate(possibleCoordinate, true, PEValuesMapping.TAG_DOOR_TILE, true);
                    if (moveInfo != null && !((PEDoorTile)moveInfo.GetElementActions()).IsOpen())
                    {
                        ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                        info.MarkForDestruction(false);
                        break;
                    }
                    PEElementInfo moveInfoEnemiees = GetInfoForCoordinate(possibleCoordinate, true, PEValuesMapping.TAG_BOLDER_ENEMIES, false);
                    if (moveInfoEnemiees != null && moveInfoEnemiees.IsAnObstacle())
                    {
                        if (moveInfoEnemiees.gameObject.tag == PEValuesMapping.TAG_CHARACTER)
                        {
                            needsResolve = true;
                            if (moveInfoEnemiees.GetComponent<PEMainCharacter>().GetCurrentArefact() == PEValuesMapping.ARTEFACT_STONE)
                                ((PEMainCharacter)moveInfoEnemiees.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(characterMoveOrder + 1, PEValuesMapping.PC_AUDIO_IMPACT_STONE));
                            else
                                ((PEMainCharacter)moveInfoEnemiees.GetElementActions()).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(characterMoveOrder + 1, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));

                            if (CanMove(moveInfoEnemiees, directionMove, true))
                            {
                                PEElementInfo nextMoveIsCharacter = GetInfoForCoordinate(moveInfoEnemiees.GetSimulatedlocation() + directionMove, false, PEValuesMapping.TAG_CHARACTER, false);
                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEGameElement.GetStandardMoveAction(directionMove, gameController.GetUnifiedSpeed(), characterMoveOrder + 1));
                                moveInfoEnemiees.SetSimulatedLoaction(moveInfoEnemiees.GetSimulatedlocation() + directionMove);
                                moveInfoEnemiees.SetSimulatedFloor(moveInfoEnemiees.Floor);
                                if (nextMoveIsCharacter != null)
                                {
                                    CascadeObstacleMove(moveInfoEnemiees, directionMove, 1, 0.02f, true);
                                }

                                List<PEElementInfo> nextSimulatedInfos = GetBelowElements((currentPlayableCharacter.GetComponent<PEElementInfo>()), true);
                                if (nextSimulatedInfos.Count > 0)
                                {
                                    foreach (PEElementInfo nextMoveInfos in nextSimulatedInfos)
                                    {
                                        if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_GROUND_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE)
                                        {
                                            ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 1));
                                            ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                        }
                                        else if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE)
                                        {
                                            ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillTrapHole(characterMoveOrder + 2));
                                            ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillTrapHole());
                                            ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 3));
                                            moveInfoEnemiees.SetSimulatedFloor(0);
                                            ((PESpikeHoleTile)(nextMoveInfos.GetElementActions())).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(1, true));
                                            ((PESpikeHoleTile)(nextMoveInfos.GetElementActions())).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(false, 0));
                                            RemoveCorpsFromLine(moveInfoEnemiees, true);
                                        }
                                        else if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE)
                                        {
                                            if (GetBelowElement(currentPlayableCharacter.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_BOX_TILE, true) != null || GetBelowElement(currentPlayableCharacter.GetComponent<PEElementInfo>(), true, PEValuesMapping.TAG_CORPS, true) != null)
                                            {
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 1));
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                            }
                                            else
                                            {
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 3));
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillStillWater());
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 3));
                                                moveInfoEnemiees.SetSimulatedFloor(0);
                                                if (moveInfoEnemiees.GetComponent<PEMainCharacter>().GetCurrentArefact() != PEValuesMapping.ARTEFACT_STONE)
                                                    RemoveCorpsFromLine(moveInfoEnemiees, true);
                                                else
                                                {
                                                    moveInfoEnemiees.canWalkOn = true;
                                                    nextMoveInfos.isDeadlyToWalkOn = false;
                                                }

                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 3));
                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillFall());
                                    RemoveCorpsFromLine(moveInfoEnemiees, true);
                                }
                            }
                            else
                            {
                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 1));
                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                            }
                            if (onCharacterMove != null)
                            {
                                ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEGameElement.GetStandarddWaitForAction(info.gameObject.GetInstanceID().ToString(), onCharacterMove, 1));
                            }
                            ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(2));
                            info.MarkForDestruction(false);
                            KillCurrentCharacter();
                            break;
                        }
                        else if (moveInfoEnemiees.gameObject.tag == PEValuesMapping.TAG_CORPS)
                        {
                            ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionImpact(0, PEValuesMapping.PC_AUDIO_IMPACT_FLESH));
                            if (((PEMainCharacter)moveInfoEnemiees.GetElementActions()).GetCurrentArefact() == PEValuesMapping.ARTEFACT_NONE)
                            {
                                RemoveCorpsFromLine(moveInfoEnemiees, false);
                                ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                                info.MarkForDestruction(false);
                                break;
                            }
                            if (((PEMainCharacter)moveInfoEnemiees.GetElementActions()).GetCurrentArefact() == PEValuesMapping.ARTEFACT_STONE || ((PEMainCharacter)moveInfoEnemiees.GetElementActions()).GetCurrentArefact() == PEValuesMapping.ARTEFACT_PUPPET)
                            {
                                ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                                info.MarkForDestruction(false);
                                if (CanMove(moveInfoEnemiees, directionMove, true, true))
                                {
                                    PEElementInfo nextMoveIsCharacter = GetInfoForCoordinate(moveInfoEnemiees.GetSimulatedlocation() + directionMove, false, PEValuesMapping.TAG_CHARACTER, false);
                                    onCharacterMove = PEMainCharacter.GetAnimationWalkStart(characterMoveOrder);
                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(onCharacterMove);
                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEGameElement.GetStandardMoveAction(directionMove, gameController.GetUnifiedSpeed(), characterMoveOrder + 2));
                                    moveInfoEnemiees.SetSimulatedLoaction(moveInfoEnemiees.GetSimulatedlocation() + directionMove);
                                    moveInfoEnemiees.SetSimulatedFloor(moveInfoEnemiees.Floor);
                                    if (nextMoveIsCharacter != null)
                                    {
                                        CascadeObstacleMove(moveInfoEnemiees, directionMove, 1, 0.02f, true);
                                    }
                                    List<PEElementInfo> nextSimulatedInfos = GetBelowElements(moveInfoEnemiees, true);
                                    if (nextSimulatedInfos.Count > 0)
                                    {
                                        foreach (PEElementInfo nextMoveInfos in nextSimulatedInfos)
                                        {
                                            if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_GROUND_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_ACTIVATOR_TILE)
                                            {
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 2));
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                            }
                                            else if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_SPIKE_HOLE_TILE)
                                            {
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillTrapHole(characterMoveOrder + 3));
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillTrapHole());
                                                ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 4));
                                                moveInfoEnemiees.SetSimulatedFloor(0);
                                                ((PESpikeHoleTile)(nextMoveInfos.GetElementActions())).AddRenderAction(PESpikeHoleTile.GetTrapTriggerAnimation(1, true));
                                                ((PESpikeHoleTile)(nextMoveInfos.GetElementActions())).AddRenderAction(PESpikeHoleTile.GetTrapTriggerActivation(false, 0));
                                                RemoveCorpsFromLine(moveInfoEnemiees, true);
                                            }
                                            else if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_RIVER_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_STILL_WATER_TILE || nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_LAVA)
                                            {
                                                if (nextMoveInfos.IsDeadlyToWalkOn())
                                                {
                                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillDrowning(characterMoveOrder + 3));
                                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEGameElement.GetInstantMoveAction(PEDirections.Down, characterMoveOrder + 4));
                                                    moveInfoEnemiees.SetSimulatedFloor(0);
                                                    if (((PEMainCharacter)moveInfoEnemiees.GetElementActions()).GetCurrentArefact() == PEValuesMapping.ARTEFACT_NONE)
                                                    {
                                                        RemoveCorpsFromLine(moveInfoEnemiees.GetComponent<PEElementInfo>(), true);
                                                    }
                                                    else if (((PEMainCharacter)moveInfoEnemiees.GetElementActions()).GetCurrentArefact() == PEValuesMapping.ARTEFACT_STONE)
                                                    {
                                                        moveInfoEnemiees.GetComponent<PEElementInfo>().canWalkOn = true;
                                                        nextMoveInfos.isDeadlyToWalkOn = false;
                                                    }
                                                    else if (((PEMainCharacter)moveInfoEnemiees.GetElementActions()).GetCurrentArefact() == PEValuesMapping.ARTEFACT_PUPPET)
                                                    {
                                                        RemoveCorpsFromLine(moveInfoEnemiees.GetComponent<PEElementInfo>(), true);
                                                    }
                                                    if (nextMoveInfos.gameObject.tag == PEValuesMapping.TAG_LAVA)
                                                    {
                                                        if (characterMove != null)
                                                        {
                                                            ((PELavaTile)nextMoveInfos.GetElementActions()).AddRenderAction(PEGameElement.GetStandarddWaitForAction(nextMoveInfos.gameObject.GetInstanceID().ToString(), characterMove, 0));
                                                        }
                                                        ((PELavaTile)nextMoveInfos.GetElementActions()).AddRenderAction(PELavaTile.GetAnimationSmokeFire(1));
                                                    }
                                                }
                                                else
                                                {
                                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 2));
                                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillFall(characterMoveOrder + 3));
                                        ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillFall());
                                        RemoveCorpsFromLine(moveInfoEnemiees, true);
                                    }
                                }
                                else
                                {
                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetAnimationActionKillBolder(characterMoveOrder + 2));
                                    ((PEMainCharacter)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEMainCharacter.GetActivationActionKillBolder());
                                }
                            }
                            break;
                        }
                        else if (moveInfoEnemiees.gameObject.tag == PEValuesMapping.TAG_BOX_TILE)
                        {
                            ((PEBoxElement)(moveInfoEnemiees.GetElementActions())).AddRenderAction(PEBoxElement.GetAnimationActionDestroy(0));
                            moveInfoEnemiees.MarkForDestruction(false);
                            ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                            info.MarkForDestruction(false);
                            break;
                        }
                        else if (moveInfoEnemiees.gameObject.tag == PEValuesMapping.TAG_BAD_ROOT)
                        {
                            if (characterMove != null && !((PEBadRoot)moveInfoEnemiees.GetElementActions()).IsAWaitingActionExistForOrder(0))
                            {
                                ((PEBadRoot)moveInfoEnemiees.GetElementActions()).AddRenderAction(PEGameElement.GetStandarddWaitForAction(moveInfoEnemiees.gameObject.GetInstanceID().ToString(), characterMove, 0));
                            }
                            ((PEBadRoot)moveInfoEnemiees.GetElementActions()).AddRenderAction(PEBadRoot.GetAnimationActionImpact(1));
                            ((PEBadRoot)moveInfoEnemiees.GetElementActions()).AddRenderAction(PEBadRoot.GetDieAnimationAction(2));
                            ((PEBadRoot)moveInfoEnemiees.GetElementActions()).RegisterDead();
                            moveInfoEnemiees.MarkForDestruction(true);
                            ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                            info.MarkForDestruction(false);
                            break;
                        }
                        else if (moveInfoEnemiees.IsStatic())
                        {
                            ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                            info.MarkForDestruction(false);
                            break;
                        }
                    }
                    else if (moveInfoEnemiees != null && moveInfoEnemiees.gameObject.tag == PEValuesMapping.TAG_BOLDER_ENEMIES && moveInfoEnemiees != info)
                    {
                        ((PEBoulderElement)info.GetElementActions()).AddRenderAction(PEBoulderElement.GetAnimationActionDestroy(1));
                        info.MarkForDestruction(false);
                        break;
                    }
                }
            }
        }
        SpawnElements(true);
        return needsResolve;
    }
    #endregion BoltMovingKill
}
