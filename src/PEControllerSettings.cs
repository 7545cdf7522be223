/*
 * Lets a controller pick between the music and sound-effects sliders and nudge the chosen one.
 * Vertical input picks the slider, and horizontal input changes its value by 0.5. OnSettings or a
 * Select call sets the slider that IncreaseValue and DecreaseValue change.
 */
using UnityEngine;
using UnityEngine.UI;

public class PEControllerSettings : MonoBehaviour {

	public Slider music;

	public Slider soundFX;

	private Slider currentSelected;

	public AudioClip clipSelection;

	public AudioSource audioSource;

	public void ChangeSelection(Vector2 controllerInput){
		
		if (controllerInput != Vector2.zero) {

			// Horizontal is tested first, so a full diagonal changes the value rather than the
			// selection.
			if (controllerInput.x >= 0.9f) {
				this.IncreaseValue ();
			} else if (controllerInput.x <= -0.9f) {
				this.DecreaseValue ();
			}  else if (controllerInput.y >= 0.9f) {
				this.SelectMusic ();
			} else if (controllerInput.y <= -0.9f) {
				this.SelectSoundFX ();
			}

		} 
	}

	public void SelectMusic(){
		// Re-selecting the slider that is already chosen plays no sound.
		if (this.currentSelected != music) {
			this.currentSelected = music;
			music.Select ();
			this.audioSource.PlayOneShot (this.clipSelection);
		}
	}

	public void SelectSoundFX(){
		if (this.currentSelected != soundFX) {
			this.currentSelected = soundFX;
			soundFX.Select ();
			this.audioSource.PlayOneShot (this.clipSelection);
		}
	}


	public void QuitSettings(){
		this.music.enabled = false;
		this.soundFX.enabled = false;
	}

	public void OnSettings(){
		this.music.enabled = true;
		this.soundFX.enabled = true;
		this.currentSelected = music;
		this.music.Select ();
	}

	public void IncreaseValue(){
		// Slider clamps its value to its min and max, so repeated presses stop at the ends.
		this.currentSelected.value += 0.5f;
	}

	public void DecreaseValue(){
		this.currentSelected.value -= 0.5f;
	}
}
