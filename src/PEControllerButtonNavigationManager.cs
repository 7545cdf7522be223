/*
 * Tracks which menu button is selected in the active chapter and moves that selection from stick
 * input. SelectButtonOnChapter sets the chapter and its starting button, which ChangeSelection
 * then relies on. ChangeSelection asks that chapter's navigation for a neighbour, unselects the
 * old button, selects the new one and plays a sound.
 */
using UnityEngine;

public class PEControllerButtonNavigationManager : MonoBehaviour {

	PEControllerMenuNavigationManager currentChapter;

	PEControllerButton current;

	/// <summary>
	/// Set after each move. The stick must then return to exactly zero before another move is
	/// accepted, so one push moves the selection one step.
	/// </summary>
	bool waitForZero;

	public AudioSource audioSource;

	public PEControllerMenuNavigationManager[] chapters;

	public PEControllerSettings buttonSettings;

	public AudioClip clipSelection;

	public AudioClip clipClick;

	public void SetCurrent(PEControllerButton button){
		this.current = button;
	}

	public PEControllerButton GetCurrent(){
		return this.current;
	}

	public PEControllerSettings GetSettings(){
		return this.buttonSettings;
	}

	public void ChangeSelection(Vector2 controllerInput){
		if (waitForZero) {
			if (controllerInput == Vector2.zero) {
				waitForZero = false;
			}
		} else {
			if (controllerInput != Vector2.zero) {
				PEControllerButton newCurrent = currentChapter.ChangeSelection(controllerInput);
				if(newCurrent != null){
					this.current.Unselect();
					this.current = newCurrent;
					this.current.Select ();
					this.audioSource.PlayOneShot (this.clipSelection);
					waitForZero = true;
				}
			}
		}
	}

	public void ClickCurrent(){
		this.audioSource.PlayOneShot (this.clipClick);
		this.current.Click ();
	}

	public void SelectButtonOnChapter(int chapter){
		if (current != null) {
			this.current.Unselect ();
		}
		this.currentChapter = chapters [chapter];
		this.current = this.currentChapter.GetCurrentOnChapter ();
		this.current.Select ();
	}
}
