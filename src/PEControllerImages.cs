/*
 * Each frame, shows or hides the controller hint to match the connected controller type. With no
 * controller, this object's Image, the canvas object and both images are hidden. A PlayStation pad
 * shows its image, and any other type shows the Xbox image. A null reference among the three
 * objects is skipped.
 */
using UnityEngine;

public class PEControllerImages : MonoBehaviour {
	
	public GameObject xboxImage, playstationInage, canevas;

	void Update(){

		if (PEGameController.GetInstance ().controllerTypeConnected == PEGameController.ControllerTypeConnected.None) {
			this.gameObject.GetComponent<UnityEngine.UI.Image> ().enabled = false;
			if (this.canevas != null) {
				this.canevas.SetActive (false);
			}
			if (this.xboxImage != null) {
				this.xboxImage.SetActive (false);
			}
			if (this.playstationInage != null) {
				this.playstationInage.SetActive (false);
			}

			return;

		}else if (PEGameController.GetInstance ().controllerTypeConnected == PEGameController.ControllerTypeConnected.Playstation) {
			if (this.canevas != null) {
				this.canevas.SetActive (true);
			}
			if (this.xboxImage != null) {
				this.xboxImage.SetActive (false);
			}
			if (this.playstationInage != null) {
				this.playstationInage.SetActive (true);
			}	
			this.gameObject.GetComponent<UnityEngine.UI.Image> ().enabled = true;

		} else {
			if (this.canevas != null) {
				this.canevas.SetActive (true);
			}
			if (this.xboxImage != null) {
				this.xboxImage.SetActive (true);
			}
			if (this.playstationInage != null) {
				this.playstationInage.SetActive (false);
			}
			this.gameObject.GetComponent<UnityEngine.UI.Image> ().enabled = true;
		}
	}
}
