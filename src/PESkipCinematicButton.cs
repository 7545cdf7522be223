/*
 * Fades in a skip-cinematic prompt. After timeBeforeApparition seconds it ramps the alpha of the
 * arrow and controller-button images, and the particles' start color, from 0 to 1 over
 * apparitionTime seconds along a SmoothStep curve. It then disables itself so Update stops
 * running.
 */
using UnityEngine;
using UnityEngine.UI;

public class PESkipCinematicButton : MonoBehaviour
{
	public Image ArrowA;
	public Image ArrowB;
	public Image ControllerButtonBG;
	public Image ControllerButtonLetter;
	public Image ControllerButtonCanevas;
	public ParticleSystem particles;
	public float timeBeforeApparition = 3f;
	public float apparitionTime = 2f;

	private float timestamp;
	private bool waitingToAppear = true;

	private Color newColor;
	private Color newColorController;
	private ParticleSystem.MainModule psMainModule;
	
	void Start()
	{
		// Start throws if either arrow or the particle system is unassigned; the controller-button
		// images are not part of this check.
		if (ArrowA == null || ArrowB == null || particles == null)
		{
            throw new System.Exception("Missing component on skip cinematic button.");
        }

		timestamp = Time.time + timeBeforeApparition;
		psMainModule = particles.main;
	}

	void Update()
	{
		if (waitingToAppear)
		{
			if (timestamp < Time.time)
			{
				waitingToAppear = false;
				// From here on, timestamp marks when the fade ends; colors first change on the
				// next frame.
				timestamp = Time.time + apparitionTime;
			}
		}
		else 
		{
			// timestamp minus apparitionTime is the fade start, so the ratio runs from 0 to 1.
			// With the default 2 seconds, 0.5 s in gives t = 0.25 and SmoothStep yields 0.15625,
			// while 1 s in gives 0.5. SmoothStep clamps, so later frames give 1.
			newColor = new Color(ArrowA.color.r, ArrowA.color.g, ArrowA.color.b, Mathf.SmoothStep(0f, 1f, (Time.time - timestamp + apparitionTime) / apparitionTime));
			newColorController = new Color(ControllerButtonBG.color.r, ControllerButtonBG.color.g, ControllerButtonBG.color.b, Mathf.SmoothStep(0f, 1f, (Time.time - timestamp + apparitionTime) / apparitionTime));
			ArrowA.color = newColor;
			// ArrowB, the letter and the canvas image all take ArrowA's RGB, not their own; only
			// the background keeps its own RGB.
			ArrowB.color = newColor;
			ControllerButtonLetter.color = newColor;
			ControllerButtonCanevas.color = newColor;
			ControllerButtonBG.color = newColorController;
			
			// The cached MainModule writes through to the particle system it came from.
			psMainModule.startColor = newColor;

			// Checked after the colors are written, so the final frame lands on full alpha before
			// the component disables.
			if (timestamp < Time.time)
			{
				enabled = false;
			}
        }
	}

}
