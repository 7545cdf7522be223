// Stand-in for the Unity engine: Input, a state set by the host that takes effect at the next frame
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The Set methods fill a pending state that NextFrame copies into the readable one, keeping
	/// last frame's keys and buttons so GetKeyDown is true only on the frame a key becomes held.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static HashSet<KeyCode> setKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static bool[] setButtons = new bool[3], buttons = new bool[3], lastButtons = new bool[3];
		static Vector3 setMouse, mouse;
		static Touch[] setTouchList = new Touch[0], touchList = new Touch[0];
		static string[] setJoysticks = new string[0], joysticks = new string[0];

		public static void SetKey(KeyCode key, bool held) { if (held) setKeys.Add(key); else setKeys.Remove(key); }
		public static void SetMousePosition(Vector3 position) { setMouse = position; }
		public static void SetMouseButton(int button, bool held) { setButtons[button] = held; }
		public static void SetTouches(Touch[] touches) { setTouchList = touches != null ? (Touch[])touches.Clone() : new Touch[0]; }
		public static void SetJoystickNames(string[] names) { setJoysticks = names != null ? (string[])names.Clone() : new string[0]; }

		internal static void NextFrame()
		{
			lastKeys = keys;
			keys = new HashSet<KeyCode>(setKeys);
			lastButtons = buttons;
			buttons = (bool[])setButtons.Clone();
			mouse = setMouse;
			touchList = (Touch[])setTouchList.Clone();
			joysticks = (string[])setJoysticks.Clone();
		}

		internal static void Clear()
		{
			setKeys = new HashSet<KeyCode>(); keys = new HashSet<KeyCode>(); lastKeys = new HashSet<KeyCode>();
			setButtons = new bool[3]; buttons = new bool[3]; lastButtons = new bool[3];
			setMouse = mouse = Vector3.zero;
			setTouchList = touchList = new Touch[0];
			setJoysticks = joysticks = new string[0];
		}

		static bool Held(KeyCode k) { return k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2 ? buttons[k - KeyCode.Mouse0] : keys.Contains(k); }
		static bool WasHeld(KeyCode k) { return k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2 ? lastButtons[k - KeyCode.Mouse0] : lastKeys.Contains(k); }
		public static bool GetKeyDown(KeyCode key) { return Held(key) && !WasHeld(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static Vector3 mousePosition { get { return mouse; } }

		/// <summary>
		/// Gives only -1, 0 or 1, at once and from the arrow keys alone, unlike Unity, whose
		/// default axes are smoothed and also read other keys.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal") return (keys.Contains(KeyCode.RightArrow) ? 1f : 0f) - (keys.Contains(KeyCode.LeftArrow) ? 1f : 0f);
			if (axisName == "Vertical") return (keys.Contains(KeyCode.UpArrow) ? 1f : 0f) - (keys.Contains(KeyCode.DownArrow) ? 1f : 0f);
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }
	}
}
