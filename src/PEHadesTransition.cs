/*
 * Drives a full-screen CanvasGroup transition. FadeSceneOut fires the animator's start trigger and
 * fades alpha to 1. FadeSceneIn fades back to 0, but not before transitionMinDuration real seconds
 * have passed since the last FadeSceneOut. Both run the shared Fade coroutine, which waits for any
 * fade in progress, blocks raycasts while running, then invokes the callback it captured.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PEHadesTransition : MonoBehaviour
{
	public float fadeDuration = 1.0f;

	public float transitionMinDuration = 1.0f;

	public CanvasGroup transitionCanvasGroup;

	public Animator transitionAnimator;

	IEnumerator coFadeIn = null;
	IEnumerator coFadeOut = null;

	private float startTransition = 0f;

	public System.Action fadeCallback = null;

	protected IEnumerator Fade(float finalAlpha)
	{
		// Captured at once, because StartCoroutine runs up to the first yield immediately. A later
		// FadeScene call that replaces fadeCallback therefore doesn't change which callback this
		// fade invokes.
		System.Action callback = fadeCallback;
		// Waits until any fade already running clears isFading, so fades never overlap.
		while (isFading)
		{
			yield return null;
		}

		isFading = true;

		if (finalAlpha == 0f)
		{
			while (Time.realtimeSinceStartup - startTransition < transitionMinDuration)
			{
				yield return null;
			}
		}

		transitionCanvasGroup.blocksRaycasts = true;

		// Speed is the remaining distance divided by fadeDuration, so a fade takes about
		// fadeDuration whatever alpha it starts from. For example, alpha 0.5 to 1 over 1 second
		// moves 0.5 per second.
		float fadeSpeed = Mathf.Abs(transitionCanvasGroup.alpha - finalAlpha) / fadeDuration;

		// Steps with scaled Time.deltaTime, unlike the minimum wait above, which uses real time.
		// The exact assignment after the loop removes any leftover difference.
		while (!Mathf.Approximately(transitionCanvasGroup.alpha, finalAlpha))
		{
			transitionCanvasGroup.alpha = Mathf.MoveTowards(transitionCanvasGroup.alpha, finalAlpha, fadeSpeed * Time.deltaTime);
			yield return null;
		}

		transitionCanvasGroup.alpha = finalAlpha;

		isFading = false;

		// Raycasts are released after either direction, including after a fade to fully opaque.
		transitionCanvasGroup.blocksRaycasts = false;

		if (callback != null)
		{
			callback();
		}
	}

	public void SetAlpha(float alpha)
	{
		transitionCanvasGroup.alpha = alpha;
	}

	public void FadeSceneIn(System.Action callback)
	{
		fadeCallback = callback;
		coFadeIn = Fade(0f);
		StartCoroutine(coFadeIn);
	}

	public void FadeSceneOut(System.Action callback)
	{
		fadeCallback = callback;
		coFadeOut = Fade(1f);

		transitionCanvasGroup.blocksRaycasts = true;

		// Sets the start time for the minimum-duration wait in a later fade to 0. Before any
		// FadeSceneOut it stays 0.
		startTransition = Time.realtimeSinceStartup;
		transitionAnimator.SetTrigger("start");

		StartCoroutine(coFadeOut);
	}

	private bool isFading;
	public bool IsFading()
	{
		return isFading;
	}
}
