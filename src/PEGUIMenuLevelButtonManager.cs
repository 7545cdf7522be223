using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Class managing level's buttons on menu screen, called after player choice of chapter
/// </summary>
public class PEGUIMenuLevelButtonManager : MonoBehaviour {
	
	private List<Button> levelButtonList = new List<Button>();

	private List<Button> bonusLevelButtonList = new List<Button>();

	GameObject lastLevelbuttonParticles;

	private void Awake()
	{		
		// get all level buttons component
		Button[] buttons = this.GetComponentsInChildren<Button>();
		foreach(Button button in buttons)
		{
			// "LevelBonus" is tested first because those names also start with "Level". The
			// continue keeps a bonus button out of the level list.
			if(button.gameObject.name.StartsWith("LevelBonus"))
			{
				bonusLevelButtonList.Add(button);
				continue;
			}
			if(button.gameObject.name.StartsWith("Level"))
			{
				levelButtonList.Add(button);
			}
		}

		// a bit ugly but makes sure buttons are stored in their good order
		levelButtonList.Sort(CompareButtonByName);
		// Sorting by whole name keeps numeric order only while the numbers have the same digit
		// count; "Level10" sorts before "Level2".
		bonusLevelButtonList.Sort(CompareButtonByName);
	}

	public void ConfigureButtons(int currentChapter, int currentLevel, bool demeterMenu = false, bool hadesMenu = false)
	{
		//If the selected chapter is the same than the current chapter
		if ((int) Char.GetNumericValue(gameObject.name[gameObject.name.Length-1])== currentChapter || hadesMenu)
		{
			//if it's the last chapter's level attempted or not finished, display particles
			if (!PEGameController.GetInstance().IsBossAccessible() && !hadesMenu || (demeterMenu && !PEGameController.GetInstance().IsDemeterFinished()) || !PEGameController.GetInstance().IsHadesFinished() && hadesMenu)
			{
				// Particles mark the current level on three conditions: outside Hades while the
				// boss is not accessible, on Demeter while Demeter is unfinished, or on Hades
				// while Hades is unfinished. currentLevel must index into levelButtonList.
				lastLevelbuttonParticles = (GameObject) Instantiate(Resources.Load ("levelButtonParticles"));
				lastLevelbuttonParticles.transform.SetParent(levelButtonList[currentLevel].transform, false);
			}
			//Buttons over the currently attempted/finished one are locked
			for (int i = currentLevel + 1; i < levelButtonList.Count; i++)
			{
				// Every button after currentLevel is locked. With currentLevel 2 of 10 buttons,
				// indices 3 to 9 lock.
				levelButtonList[i].interactable = false;
				Image[] images = levelButtonList[i].GetComponentsInChildren<Image>();
				// The index starts at 1 because GetComponentsInChildren returns the button's own
				// Image first, which stays visible.
				for (int j = 1; j < images.Length; j++)
				{
					images[j].enabled = false;
				}
			}
		}
		// bonus button handling
		if(!hadesMenu)
		{
			foreach(Button button in bonusLevelButtonList)
			{
				// depending on the current chapter and the level number configure bonus buttons
				int secretState = PEGameController.GetInstance().GetSecretState((int)char.GetNumericValue(gameObject.name[gameObject.name.Length-1]), (int)char.GetNumericValue(button.gameObject.name[button.gameObject.name.Length-1]));
				// A state below 1 locks the button, and 0 also hides both markers. A state of 1
				// adds particles and hides the finish marker. Higher states leave the button as it
				// is.
				if(secretState < 1)
				{
					button.interactable = false;
					if(secretState == 0)
					{
						button.transform.Find("todo").gameObject.SetActive(false);
						button.transform.Find("finish").gameObject.SetActive(false);
					}
				}
				if(secretState == 1)
				{
					GameObject secretParticles = (GameObject) Instantiate(Resources.Load ("levelSecretButtonParticles"));
					secretParticles.transform.SetParent(button.transform, false);
					button.transform.Find("finish").gameObject.SetActive(false);
				}

			}
		}

	}


	



	/// <summary>
	/// comparison method to compare two buttons by name depending on what number is attributed to each button
	/// </summary>
	public static int CompareButtonByName(Button a, Button b)
	{
		return String.Compare(a.name, b.name);
	}

	public void ResetButtons()
	{
		foreach (Button button in levelButtonList)
		{
			button.interactable = true;
			Image[] images = button.GetComponentsInChildren<Image>();
			foreach (Image image in images)
			{
				image.enabled = true;
			}

		}

		foreach (Button button in bonusLevelButtonList)
		{
			button.interactable = true;
			if(button.transform.GetComponentInChildren<ParticleSystem>() != null)
			{
				// Removes the parent object of the first particle system found under the button.
				Destroy(button.transform.GetComponentInChildren<ParticleSystem>().transform.parent.gameObject);
			}
			if(button.transform.Find("todo") != null)
			{
				button.transform.Find("todo").gameObject.SetActive(true);
			}
			if(button.transform.Find("finish") != null)
			{
				button.transform.Find("finish").gameObject.SetActive(true);
			}
		}

		Destroy(lastLevelbuttonParticles);
	}
}
