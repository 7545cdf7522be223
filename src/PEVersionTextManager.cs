/*
 * On Awake, writes the app version and build GUID into versionLabel as "version (guid)". Either
 * part is replaced by "Unknown" or "unknown" when null or empty, giving "Unknown (unknown)" if
 * both are absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PEVersionTextManager : MonoBehaviour
{
	public Text versionLabel;

	void Awake()
	{
		string version = Application.version;
		if (string.IsNullOrEmpty(version))
		{
			version = "Unknown";
		}
		string buildId = Application.buildGUID;
		if (string.IsNullOrEmpty(buildId))
		{
			buildId = "unknown";
		}
		versionLabel.text = version + " (" + buildId + ")";
	}

}
