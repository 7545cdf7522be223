using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu button that the pad navigation can select and click.
/// </summary>
public class PEControllerButton : MonoBehaviour
{
	public Button button;
	// shown while the button is selected with the pad
	public GameObject selectionMark;

	public bool Interactable
	{
		get
		{
			Button b = GetButton();
			return b != null && b.interactable && b.isActiveAndEnabled;
		}
	}

	public void Select()
	{
		Button b = GetButton();
		if (b != null)
		{
			b.Select();
		}
		if (selectionMark != null)
		{
			selectionMark.SetActive(true);
		}
	}

	public void Unselect()
	{
		if (selectionMark != null)
		{
			selectionMark.SetActive(false);
		}
	}

	public void Click()
	{
		Button b = GetButton();
		if (b != null && b.interactable)
		{
			b.onClick.Invoke();
		}
	}

	private Button GetButton()
	{
		if (button == null)
		{
			button = GetComponent<Button>();
		}
		return button;
	}
}
