/*
 * Passes a cinematic wall-opening sound request to the audio manager singleton, which is fetched
 * once in Start.
 */
using UnityEngine;

public class PECinematicWallSoundHandel : MonoBehaviour
{
    PEAudioManager audioManager;

    private void Start()
    {
        audioManager = PEAudioManager.GetInstance ();
    }

    public void PlayACinematicWallOpen()
    {
        audioManager.PlayACinematicWallOpen ();
    }

}
