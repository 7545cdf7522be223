// Stand-in for the platform service (store achievements, cloud save): keeps the unlocked achievements, their progress and the pushed save files in files under Application.persistentDataPath/platform, so that a run can read them
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PlatformServices
{
	public static class PlatformService
	{
		public static bool Initialized { get; private set; }

		// persistentDataPath/platform: achievements.txt (one unlocked id a line), progress.txt ("id step steps" a line), cloud/<file>
		static string Folder { get { return Path.Combine(Application.persistentDataPath, "platform"); } }
		static string AchievementsFile { get { return Path.Combine(Folder, "achievements.txt"); } }
		static string ProgressFile { get { return Path.Combine(Folder, "progress.txt"); } }
		static string CloudFile(string fileName) { return Path.Combine(Folder, "cloud", fileName); }

		public static void Initialize() { Directory.CreateDirectory(Folder); Initialized = true; }
		public static void Shutdown() { Initialized = false; }

		static List<string> ReadLines(string path)
		{
			return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
		}

		static void WriteLines(string path, List<string> lines)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, lines);
		}

		public static string[] GetUnlockedAchievements() { return ReadLines(AchievementsFile).ToArray(); }
		public static bool IsAchievementUnlocked(string id) { return ReadLines(AchievementsFile).Contains(id); }

		// true when the achievement was not unlocked before
		public static bool UnlockAchievement(string id)
		{
			List<string> lines = ReadLines(AchievementsFile);
			if (lines.Contains(id)) return false;
			lines.Add(id);
			WriteLines(AchievementsFile, lines);
			return true;
		}

		public static void SetAchievementProgress(string id, int step, int steps)
		{
			List<string> lines = ReadLines(ProgressFile);
			lines.RemoveAll(l => l.Split(' ')[0] == id);
			lines.Add(id + " " + step + " " + steps);
			WriteLines(ProgressFile, lines);
		}

		public static void ResetAchievements()
		{
			if (File.Exists(AchievementsFile)) File.Delete(AchievementsFile);
			if (File.Exists(ProgressFile)) File.Delete(ProgressFile);
		}

		// cloud save: a copy of a local file's bytes, kept under a name
		public static void PushFile(string fileName, byte[] data)
		{
			string path = CloudFile(fileName);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
		}

		// the pushed copy, or null if none was pushed
		public static byte[] PullFile(string fileName)
		{
			string path = CloudFile(fileName);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		public static System.DateTime GetPushTime(string fileName)
		{
			return File.GetLastWriteTimeUtc(CloudFile(fileName));
		}
	}
}
