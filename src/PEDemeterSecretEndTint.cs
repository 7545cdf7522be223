using UnityEngine;

/// <summary>
/// Tint taken by this element when Demeter's secret is resolved (see PESecretDemeterBackgroundManager).
/// </summary>
public class PEDemeterSecretEndTint : MonoBehaviour
{
	public Color endTint = Color.white;

	void Start()
	{
		GameObject bg = GameObject.Find(PEValuesMapping.GO_BG_SECRET_MANAGER);
		if (bg != null && bg.GetComponent<PESecretDemeterBackgroundManager>() != null)
		{
			bg.GetComponent<PESecretDemeterBackgroundManager>().RegisterEndTint(this);
		}
	}

	/// <summary>
	/// The tint of the element on the current platform : its PEElementTint, else white.
	/// </summary>
	public Color GetOriginalTint()
	{
		PEElementTint tint = GetComponentInChildren<PEElementTint>();
		if (tint != null)
		{
			return tint.tint;
		}
		return Color.white;
	}
}
