/*
 * Works out where a slide across ice stops and what blocks a move into a nearby cell.
 * ReturnIceEndSlide steps from tile to tile along one direction and counts the plain ice tiles it
 * passes in a ref counter. CheckObstacleDoorFX looks up the cell a set number of steps away and
 * returns the element that would stop movement there.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;

public partial class PELevelController : MonoBehaviour
{
    #region Ice treatment

    /// <summary>
    /// This method calls itself once per tile. It returns the first tile that is not ice, or the
    /// first ice tile with an arrow FX on it. It returns null if the next coordinate has no tile.
    /// For example, two plain ice tiles followed by stone returns the stone and adds 2 to
    /// numberOfTiles.
    /// </summary>
    private PEElementInfo ReturnIceEndSlide(Vector3 slideDirection, PEElementInfo firstIceGround,
            ref int numberOfTiles)
    {
        var nextIceGround = GetInfoForCoordinate(
                firstIceGround.GetComponent<IsoTransform>().Position + slideDirection);
        if (nextIceGround != null)
        {
            if (nextIceGround.tag != PEValuesMapping.TAG_ICE_GROUND)
            {
                return nextIceGround;
            }

            // An arrow FX on an ice tile ends the slide there, and that tile is not counted.
            var tileWithFX = GetAboveElement(nextIceGround, false, false, PEValuesMapping.TAG_FX_ARROW);
            if (tileWithFX != null)
            {
                return nextIceGround;
            }

            numberOfTiles++;
            return ReturnIceEndSlide(slideDirection, nextIceGround, ref numberOfTiles);
        }

        return null;
    }

    #endregion

    /// <summary>
    /// multiplicator scales moveDirection, so a value of 2 checks the cell two steps ahead.
    /// </summary>
    protected PEElementInfo CheckObstacleDoorFX(PEElementInfo pusher, Vector3 moveDirection, int multiplicator,
            bool simulated = false)
    {
        PEElementInfo obstacle = null;
        if (pusher != null)
        {
            obstacle = GetInfoForCoordinate(NormalizeCoordinate(pusher) + moveDirection * multiplicator,
                    simulated, PEValuesMapping.TAG_DOOR_TILE, true);
            // With no door at the target, the obstacle is the first element there whose tag is not
            // in the ignore list.
            if (obstacle == null)
            {
                var infosForCoordinate = GetInfosForCoordinate(
                        NormalizeCoordinate(pusher) + moveDirection * multiplicator, simulated);
                string[] tagList =
                {
                        PEValuesMapping.TAG_DOOR_TILE, PEValuesMapping.TAG_FX_ARROW, PEValuesMapping.TAG_FX,
                        PEValuesMapping.TAG_CHARACTER, PEValuesMapping.TAG_CERBER_FX
                };
                obstacle = GetFirstElementWithoutTag(infosForCoordinate, tagList);
            }
            else if (((PEDoorTile) obstacle.GetElementActions()).IsOpen())
            {
                // An open door does not block, so the other elements in that cell are checked with
                // the same ignored tags. A closed door is returned as the obstacle.
                obstacle = null;
                var infosForCoordinate = GetInfosForCoordinate(
                        NormalizeCoordinate(pusher) + moveDirection * multiplicator, simulated);
                string[] tagList =
                {
                        PEValuesMapping.TAG_DOOR_TILE, PEValuesMapping.TAG_FX_ARROW, PEValuesMapping.TAG_CHARACTER,
                        PEValuesMapping.TAG_FX, PEValuesMapping.TAG_CERBER_FX
                };
                obstacle = GetFirstElementWithoutTag(infosForCoordinate, tagList);
            }
        }

        // This is null when pusher is null.
        return obstacle;
    }
}
