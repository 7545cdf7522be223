using UnityEngine;

public class PEDoorTileEndComplement : PEDoorTile
{
    // The secret level that the concerned door is linked to in the pod level.
    public int linkedToSecretLevel;

    /// <summary>
    /// Hides the base Awake so the start state is decided in Initialize instead.
    /// </summary>
    new public void Awake (){}

    public override void Initialize ()
    {
        // Closes the door in boss fight mode while the linked secret level's state is below 2.
        if (PEGameController.GetInstance ().IsBossFightModeOn () && PEGameController.GetInstance ().GetSecretLevelState (linkedToSecretLevel) < 2)
        {
            gameObject.GetComponent<Animator> ().SetTrigger ("close");
            gameObject.GetComponent<PEElementInfo> ().isAnObstacle = true;

            open = false;
        }
    }
}
