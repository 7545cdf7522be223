using System.IO;
using UnityEngine;
using PlatformServices;

/// <summary>
/// Persistent link to the platform service (store achievements, cloud save).
/// </summary>
public class PEPluginsManager : MonoBehaviour
{
	public bool fullyInitialized = false;

	private static PEPluginsManager singleton;
	public static PEPluginsManager GetInstance()
	{
		return singleton;
	}

	private void Awake()
	{
		if (singleton == null)
		{
			DontDestroyOnLoad(gameObject);
			singleton = this;
		}
		else if (singleton != this)
		{
			Destroy(gameObject);
		}
	}

	private void Start()
	{
		PlatformService.Initialize();
		fullyInitialized = true;
	}

	private string GetSavePath()
	{
		return Path.Combine(Application.persistentDataPath, PEValuesMapping.SAVE_FILE_NAME);
	}

	/// <summary>
	/// Sends a copy of the save file to the cloud save.
	/// </summary>
	public void PushSave()
	{
		string path = GetSavePath();
		if (File.Exists(path))
		{
			PlatformService.PushFile(PEValuesMapping.SAVE_FILE_NAME, File.ReadAllBytes(path));
		}
	}

	/// <summary>
	/// Restores the cloud save copy when there is no local save or the copy is newer.
	/// </summary>
	public void PullSave()
	{
		byte[] data = PlatformService.PullFile(PEValuesMapping.SAVE_FILE_NAME);
		if (data == null)
		{
			return;
		}
		string path = GetSavePath();
		if (File.Exists(path) && File.GetLastWriteTimeUtc(path) >= PlatformService.GetPushTime(PEValuesMapping.SAVE_FILE_NAME))
		{
			return;
		}
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		File.WriteAllBytes(path, data);
	}

	public void Shutdown()
	{
		PlatformService.Shutdown();
		fullyInitialized = false;
	}

	public void ResetAchivements()
	{
		PlatformService.ResetAchievements();
	}
}
