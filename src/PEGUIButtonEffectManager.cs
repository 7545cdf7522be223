using System;
using System.Collections.Generic;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

public class PEGUIButtonEffectManager : MonoBehaviour
{
	public float duration = 1.5f;

	public GameObject effect;

	public Camera guiCamera;

	public bool persistent;

	public bool relativePosition;

	private void Start()
	{
		Button[] array = UnityEngine.Object.FindObjectsOfType<Button>();
		for (int i = 0; i < array.Length; i++)
		{
			Button button = array[i];
			if (!button.name.Equals("ResetButton") && !button.name.Equals("Nord") && !button.name.Equals("Est") && !button.name.Equals("West") && !button.name.Equals("Sud"))
			{
				button.onClick.AddListener(delegate
				{
					OnButtonClick(button.transform);
				});
			}
		}
		Toggle[] array2 = UnityEngine.Object.FindObjectsOfType<Toggle>();
		for (int j = 0; j < array2.Length; j++)
		{
			Toggle toggle = array2[j];
			toggle.onValueChanged.AddListener(delegate
			{
				ToggleValueChanged(toggle, toggle.transform);
			});
		}
	}

	public void ToggleValueChanged(Toggle toggle, Transform transform)
	{
		if (toggle.isOn)
		{
			List<LeanFinger> fingers = LeanTouch.GetFingers();
			if (fingers.Count == 0)
			{
				LaunchEffect(transform.position, transform);
				return;
			}
			foreach (LeanFinger item in fingers)
			{
				LaunchEffect(item.GetWorldPosition(10f, guiCamera), transform);
			}
		}
	}

	public void OnButtonClick(Transform transform)
	{
		if (PEGameController.GetInstance().controllerTypeConnected != PEGameController.ControllerTypeConnected.None)
		{
			return;
		}
		List<LeanFinger> fingers = LeanTouch.GetFingers();
		if (fingers.Count == 0)
		{
			LaunchEffect(transform.position, transform);
			return;
		}
		foreach (LeanFinger item in fingers)
		{
			LaunchEffect(item.GetWorldPosition(10f, guiCamera), transform);
		}
	}

	private void LaunchEffect(Vector3 position, Transform transform)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(effect, position, transform.rotation);
		if (persistent)
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		else if (relativePosition && gameObject != null)
		{
			gameObject.transform.parent = transform.parent;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if (gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject, duration);
		}
	}
}
