using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Gestionnaire du premier plan, animé en début de jeu.
/// </summary>
public class PEGUIMenuForeGroundManager : MonoBehaviour {

	private List<Animator> plantAnimators = new List<Animator> ();

	/// <summary>
	/// Only children whose names start with "menu_plant" are collected, once, so plants added after
	/// Awake are not animated.
	/// </summary>
	private void Awake()
	{
		// get all plant animators
		Animator[] animators = GetComponentsInChildren<Animator> ();
		foreach (Animator animator in animators)
		{
			if (animator.gameObject.name.StartsWith ("menu_plant"))
			{
				plantAnimators.Add (animator);
			}
		}
	}

	public void LaunchPlantsGrowthAnimation()
	{
		foreach (Animator animator in plantAnimators)
		{	
			animator.SetTrigger ("Grow");
		}
	}

	public void LaunchPlantsInAnimation()
	{
		foreach (Animator animator in plantAnimators)
		{	
			animator.SetTrigger ("In");
		}
	}

	public void LaunchPlantsWithdrawAnimation()
	{
		foreach (Animator animator in plantAnimators)
		{	
			animator.SetTrigger ("Withdraw");
		}
	}

	/// <summary>
	/// Fonction de configuration du bouton cliqué sur le menu chapitre actuel.
	/// </summary>
	/// <param name="currentDiscoveredChapter">Current chapter number.</param>
	public void ConfigureButtons(int currentDiscoveredChapter)
	{
		//get chapter number
		if ((int) Char.GetNumericValue(transform.parent.gameObject.name[8]) == currentDiscoveredChapter)
		{
			// The ninth character of the parent's name is read as the chapter digit. A non-digit
			// gives -1, and a shorter name throws. The current discovered chapter gets its down
			// button disabled.
			transform.Find("ButtonDown").gameObject.GetComponent<Button>().interactable = false;

		}





	}

	public void ResetButtons()
	{
		// Undoes ConfigureButtons by re-enabling the down button.
		transform.Find ("ButtonDown").gameObject.GetComponent<Button>().interactable = true;
	}
}
