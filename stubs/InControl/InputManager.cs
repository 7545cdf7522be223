// Replacement for the InControl asset: InputManager, InputDevice and InputControlType (devices attached and pressed by the host)
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		None,
		LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickClick, RightStickClick,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		LeftBumper, RightBumper,
		Action1, Action2, Action3, Action4,
		Command
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None");

		// each control's value changes, stamped with the frame they take effect at
		readonly Dictionary<InputControlType, List<KeyValuePair<int, float>>> changes = new Dictionary<InputControlType, List<KeyValuePair<int, float>>>();

		public string Name { get; set; }

		public InputDevice(string name) { Name = name; }

		public void SetControl(InputControlType control, float value)
		{
			List<KeyValuePair<int, float>> list;
			if (!changes.TryGetValue(control, out list)) changes[control] = list = new List<KeyValuePair<int, float>>();
			int frame = Time.frameCount + 1;
			list.RemoveAll(c => c.Key >= frame);
			if (list.Count > 8) list.RemoveRange(0, list.Count - 8);
			list.Add(new KeyValuePair<int, float>(frame, value));
		}

		// the control's value during the given frame
		internal float GetValue(InputControlType control, int frame)
		{
			List<KeyValuePair<int, float>> list;
			if (!changes.TryGetValue(control, out list)) return 0f;
			for (int i = list.Count - 1; i >= 0; i--) if (list[i].Key <= frame) return list[i].Value;
			return 0f;
		}
	}

	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();
		static readonly List<KeyValuePair<InputDevice, bool>> pending = new List<KeyValuePair<InputDevice, bool>>();
		static InControlManager manager;

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;

		public static InputDevice ActiveDevice { get { return devices.Count > 0 ? devices[devices.Count - 1] : InputDevice.Null; } }

		// the device joins at the next frame, when the listeners hear of it (as Input's joystick names change then)
		public static void AttachDevice(InputDevice device) { Queue(device, true); }
		public static void DetachDevice(InputDevice device) { Queue(device, false); }

		static void Queue(InputDevice device, bool attach)
		{
			pending.Add(new KeyValuePair<InputDevice, bool>(device, attach));
			if (manager == null)
			{
				GameObject go = new GameObject("InControl");
				UnityEngine.Object.DontDestroyOnLoad(go);
				manager = go.AddComponent<InControlManager>();
			}
		}

		// a fresh run: no controller, nothing queued, no listeners
		internal static void Clear()
		{
			devices.Clear();
			pending.Clear();
			manager = null;
			OnDeviceAttached = null;
			OnDeviceDetached = null;
		}

		internal static void Update()
		{
			KeyValuePair<InputDevice, bool>[] now = pending.ToArray();
			pending.Clear();
			foreach (KeyValuePair<InputDevice, bool> p in now)
			{
				if (p.Value)
				{
					if (devices.Contains(p.Key)) continue;
					devices.Add(p.Key);
					if (OnDeviceAttached != null) OnDeviceAttached(p.Key);
				}
				else if (devices.Remove(p.Key) && OnDeviceDetached != null) OnDeviceDetached(p.Key);
			}
		}
	}

	public class InControlManager : MonoBehaviour
	{
		void Update() { InputManager.Update(); }
	}
}
