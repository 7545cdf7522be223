/*
 * Sets up the Demeter menu scene: registers this loader with the game controller, caches the
 * fading screen, and loads the menu content scene additively alongside the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PEGUIDemeterMenuLoader : PEGUIMenuLoader, IPEGUIMenuController {
    //Controller qui gère les fonctions du menu Demeter

	void Start ()
    {
        GC = PEGameController.GetInstance();
        GC.SetMenuLoader(this);
        fadingScreen = GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>();
        SceneManager.LoadSceneAsync(PEValuesMapping.SCENENAME_DEMETERCONTENT, LoadSceneMode.Additive);
	}

    
}
