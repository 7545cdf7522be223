/*
 * Abstract base for cinematic scene controllers. Awake leaves menu mode and switches the game into
 * cinematic mode. Update re-sorts isometric objects every frame when a SortingStrategy sits on the
 * same GameObject. EndCinematic fades the screen in, and subclasses override it to set their own
 * fade duration first.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public abstract class PECinematicScript : MonoBehaviour
{
    private SortingStrategy sortingStrategy;

    public virtual void Awake()
    {
        // Looked up once; if the component is absent, Update does nothing for the whole life of
        // this object.
        sortingStrategy = GetComponent<SortingStrategy>();
        PEGameController.GetInstance().SetMenuMode(false);
        PEGameController.GetInstance().SetCinematicModeOn();
    }

    void Update()
    {
        if (sortingStrategy != null)
        {
            // Every IsoTransform in the scene is searched again each frame, so objects added
            // during the cinematic are sorted too.
            IsoTransform[] isoTransforms = FindObjectsOfType<IsoTransform>();
            // reset order
            foreach (IsoTransform isoTransform in isoTransforms)
            {
                sortingStrategy.Resolve(isoTransform);
            }

            // sorting
            if (sortingStrategy != null)
            {
                sortingStrategy.Sort();
            }
        }
    }

    public virtual void EndCinematic()
    {
        // Uses whatever fade duration the fading screen already holds.
        GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>().FadeIn();
    }
}
