/*
 * When this scene loads, switches the game controller into start-choice mode and starts the choice
 * scene's music.
 */
using UnityEngine;

public class PESceneChoiceManager : MonoBehaviour {

  [SerializeField]
  public GameObject blackFadingScreen;
  [SerializeField]
  public GameObject GUI_menu;

  void Awake() {
    PEGameController.GetInstance().SetStartChoiceModeOn();
    PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.SCENENAME_CHOICE);
  }
}
