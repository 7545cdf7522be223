/*
 * Keeps one persistent instance that unlocks store achievements through PlatformService; an
 * achievement named in progressiveAchievements takes its step total from progressiveSteps at the
 * same index, gains one saved step per call and unlocks only when its count reaches that total.
 */
using System;
using UnityEngine;
using PlatformServices;

/// <summary>
/// Persistent manager unlocking the store achievements. A progressive achievement is unlocked after its number of steps,
/// counted in the save.
/// </summary>
public class PEAchievementManager : MonoBehaviour
{
	public string[] progressiveAchievements = new string[0];
	public int[] progressiveSteps = new int[0];

	public static PEAchievementManager Instance { get; private set; }

	private void Awake()
	{
		if (Instance == null)
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
		}
	}

	public void CheckAndUnlockAchievement(string achievementName)
	{
		if (PlatformService.IsAchievementUnlocked(achievementName))
		{
			return;
		}
		int index = Array.IndexOf(progressiveAchievements, achievementName);
		// A name with no step total at its index skips counting and unlocks at once. Example: with
		// a total of 3 and 1 step saved, this call saves 2, reports 2 of 3 and returns without
		// unlocking.
		if (index >= 0 && index < progressiveSteps.Length)
		{
			PEGameController gameController = PEGameController.GetInstance();
			int step = gameController.GetProgressiveAchievement(achievementName) + 1;
			gameController.SaveProgressiveAchievement(achievementName, step);
			PlatformService.SetAchievementProgress(achievementName, step, progressiveSteps[index]);
			if (step < progressiveSteps[index])
			{
				return;
			}
		}
		PlatformService.UnlockAchievement(achievementName);
	}
}
