using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Classe gérant l'appel vers le URL des boutons "rate the app" et "Premium version"
/// </summary>
public class PEGUIRattingButton : MonoBehaviour {

	public void ClickRatingButton()
	{
		// Opens the same fixed URL on every platform.
		Application.OpenURL("https://www.studio.example");
	}

}
