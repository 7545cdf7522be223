/*
 * Spawns an effect prefab when a UI button is clicked or a toggle is switched on. Start attaches
 * listeners to every Button and Toggle that FindObjectsOfType returns. Both handlers place one
 * effect at each active touch finger, or at the control's own position when no finger is down.
 * LaunchEffect instantiates the effect, then either keeps it across scene loads or re-parents it
 * beside the control, and schedules its destruction after duration seconds.
 */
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
		Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>();
		for (int i = 0; i < buttons.Length; i++)
		{
			Button button = buttons[i];
			// Buttons with these names get no listener, so they never spawn the effect.
			if (!button.name.Equals("ResetButton") && !button.name.Equals("Nord") && !button.name.Equals("Est") && !button.name.Equals("West") && !button.name.Equals("Sud"))
			{
				// The local button is declared inside the loop, so each listener captures its own
				// button rather than a shared loop variable.
				button.onClick.AddListener(delegate
				{
					OnButtonClick(button.transform);
				});
			}
		}
		Toggle[] toggles = UnityEngine.Object.FindObjectsOfType<Toggle>();
		for (int j = 0; j < toggles.Length; j++)
		{
			Toggle toggle = toggles[j];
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
			foreach (LeanFinger finger in fingers)
			{
				// Each finger's screen point is projected 10 units in front of guiCamera.
				LaunchEffect(finger.GetWorldPosition(10f, guiCamera), transform);
			}
		}
	}

	public void OnButtonClick(Transform transform)
	{
		// Clicks spawn nothing while any controller type is connected; the toggle handler has no
		// such check.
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
		foreach (LeanFinger finger in fingers)
		{
			LaunchEffect(finger.GetWorldPosition(10f, guiCamera), transform);
		}
	}

	private void LaunchEffect(Vector3 position, Transform transform)
	{
		GameObject effectInstance = UnityEngine.Object.Instantiate(effect, position, transform.rotation);
		if (persistent)
		{
			UnityEngine.Object.DontDestroyOnLoad(effectInstance);
		}
		else if (relativePosition && effectInstance != null)
		{
			// Re-parenting applies only to non-persistent effects, and the scale is reset to 1 so
			// the new parent's scale is not compounded.
			effectInstance.transform.parent = transform.parent;
			effectInstance.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if (effectInstance != null)
		{
			UnityEngine.Object.Destroy(effectInstance, duration);
		}
	}
}
