using UnityEngine;

/// <summary>
/// Camera effect of Hades : the picture loses its colours when a platform is failed.
/// The desaturation goes from 0 (colours) to 1 (grey) in fadeDuration seconds.
/// </summary>
public class PEDesaturateFadePostProcess : MonoBehaviour
{
	public float fadeDuration = 1f;

	private float desaturation;
	private float targetDesaturation;

	void Update()
	{
		if (desaturation != targetDesaturation)
		{
			desaturation = Mathf.MoveTowards(desaturation, targetDesaturation, Time.deltaTime / fadeDuration);
		}
	}

	public void Desaturate()
	{
		targetDesaturation = 1f;
	}

	public void ResetDesaturation()
	{
		targetDesaturation = 0f;
		desaturation = 0f;
	}

	public float GetDesaturation()
	{
		return desaturation;
	}
}
