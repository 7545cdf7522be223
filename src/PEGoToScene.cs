/*
 * Lets a scene object ask the current level controller for the good ending.
 */
using UnityEngine;

public class PEGoToScene : MonoBehaviour {

    public void GoToGoodEnd()
    {
        PEGameController.GetInstance().GetCurrentLevelController().GoToGoodEnd();
    }
}
