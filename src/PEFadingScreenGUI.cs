/*
 * Fades a full-screen overlay's opacity, through its CanvasGroup when there is one and otherwise
 * through the Image's own alpha. FadeOut and FadeIn both go through StartFade, which takes the
 * opacity currently shown as the start. Update then lerps from it over fadeDuration seconds. When
 * a FadeIn ends, Update finds an IPEGUIMenuController in the same scene and asks it to load the
 * next scene with the stored music. WhiteScreen is a separate timed mode: it shows a white overlay
 * and fades it to transparent, and it takes precedence in Update. Any StartFade cancels it and
 * restores the screen colour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PEFadingScreenGUI is the black screen of a scene: it fades out into the scene, fades in to black and then
/// calls back the IPEGUIMenuController of its scene to load the next scene.
/// </summary>
public class PEFadingScreenGUI : MonoBehaviour
{
	public float fadeDuration = 1f;
	public float whiteScreenDuration = 0.3f;
	public GameObject loadingWheel;

	private CanvasGroup canvasGroup;
	private Image image;
	private Color screenColor = Color.black;
	private float alpha = 1f;
	private float fadeFrom;
	private float fadeTo;
	private float fadeTime;
	private float fadeLength;
	private bool fading = false;
	private bool loadWhenFaded = false;
	private string startMusic;
	/// <summary>
	/// A negative value means no flash is running; from 0 up it is the time elapsed in the flash.
	/// </summary>
	private float whiteTime = -1f;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		image = GetComponent<Image>();
		if (image != null)
		{
			screenColor = image.color;
		}
		// alpha mirrors whichever component SetAlpha writes, so a later fade starts from the
		// opacity actually on screen.
		if (canvasGroup != null)
		{
			alpha = canvasGroup.alpha;
		}
		else if (image != null)
		{
			alpha = image.color.a;
		}
	}

	void Update()
	{
		if (whiteTime >= 0f)
		{
			whiteTime += Time.deltaTime;
			if (whiteTime >= whiteScreenDuration)
			{
				whiteTime = -1f;
				SetColor(screenColor);
				SetAlpha(0f);
			}
			else
			{
				// For example, with whiteScreenDuration 0.3 and whiteTime 0.15, alpha is 0.5.
				SetAlpha(1f - whiteTime / whiteScreenDuration);
			}
			return;
		}
		if (!fading)
		{
			return;
		}
		fadeTime += Time.deltaTime;
		if (fadeTime < fadeLength)
		{
			SetAlpha(Mathf.Lerp(fadeFrom, fadeTo, fadeTime / fadeLength));
			return;
		}
		SetAlpha(fadeTo);
		fading = false;
		if (loadWhenFaded)
		{
			loadWhenFaded = false;
			IPEGUIMenuController controller = GetSceneController();
			if (controller != null)
			{
				controller.LoadNextScene(startMusic);
			}
		}
	}

	/// <summary>
	/// Fades from black into the scene.
	/// </summary>
	public void FadeOut()
	{
		loadWhenFaded = false;
		StartFade(0f);
	}

	/// <summary>
	/// Fades to black, then the scene's controller loads the next scene.
	/// </summary>
	public void FadeIn(string startMusic = null)
	{
		// A FadeIn without music, called during a pending load (for example through CallFadeIn),
		// keeps the music name of the earlier call instead of clearing it.
		if (!(fading && loadWhenFaded) || startMusic != null)
		{
			this.startMusic = startMusic;
		}
		loadWhenFaded = true;
		StartFade(1f);
	}

	public void SetFadeDuration(float duration)
	{
		fadeDuration = duration;
	}

	public void CallFadeIn(float duration)
	{
		SetFadeDuration(duration);
		FadeIn();
	}

	/// <summary>
	/// A short white flash (platform reset).
	/// </summary>
	public void WhiteScreen()
	{
		if (fading)
		{
			return;
		}
		whiteTime = 0f;
		SetColor(Color.white);
		SetAlpha(1f);
	}

	public void RestartWheel()
	{
		if (loadingWheel != null)
		{
			loadingWheel.SetActive(false);
			loadingWheel.SetActive(true);
		}
	}

	private void StartFade(float target)
	{
		if (whiteTime >= 0f)
		{
			whiteTime = -1f;
			SetColor(screenColor);
		}
		fadeFrom = alpha;
		fadeTo = target;
		fadeTime = 0f;
		// The floor keeps the division in Update finite; a zero duration then ends at the next
		// Update.
		fadeLength = Mathf.Max(fadeDuration, 0.0001f);
		fading = true;
	}

	private void SetAlpha(float a)
	{
		alpha = a;
		if (canvasGroup != null)
		{
			canvasGroup.alpha = a;
		}
		else if (image != null)
		{
			Color c = image.color;
			c.a = a;
			image.color = c;
		}
	}

	private void SetColor(Color c)
	{
		if (image != null)
		{
			// With a CanvasGroup, opacity lives on the group and the image keeps c's alpha;
			// without one, the current alpha is carried over so a colour change does not alter
			// opacity.
			c.a = canvasGroup != null ? c.a : alpha;
			image.color = c;
		}
	}

	private IPEGUIMenuController GetSceneController()
	{
		// The first behaviour found that implements the interface and sits in this object's scene
		// is used; null means no load happens.
		foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
		{
			if (behaviour is IPEGUIMenuController && behaviour.gameObject.scene == gameObject.scene)
			{
				return (IPEGUIMenuController)behaviour;
			}
		}
		return null;
	}
}
