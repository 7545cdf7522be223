// The Unity player's part: the host that starts the game, runs frames in game time and turns commands into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using InControl;

namespace Example
{
	public static class Game
	{
		public static float FrameTime = 1f / 60f;
		static bool registered;
		static InputDevice pad;

		// Starts the game as the player does: the first scene, with the save under dataDir and layouts from layoutsDir.
		public static void Boot(string dataDir, string layoutsDir = null, string firstScene = Scenes.Splash)
		{
			if (dataDir != null) Application.SetPersistentDataPath(dataDir);
			Layouts.Dir = layoutsDir;
			if (!registered)
			{
				Scenes.RegisterAll();
				Anim.Hook();
				registered = true;
			}
			else Engine.Reset();
			Anim.Clear();
			pad = null;
			Scenes.LoadFirst(firstScene);
		}

		public static void Frame()
		{
			Engine.Frame(FrameTime);
			Anim.Tick();
		}

		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < n && !Engine.QuitRequested; i++) Frame();
		}

		// Holds a key for the given time (one frame by default), then releases it.
		public static void Press(KeyCode key, float seconds = 0f)
		{
			Input.SetKey(key, true);
			Run(Math.Max(seconds, FrameTime));
			Input.SetKey(key, false);
			Frame();
		}

		static GameObject Named(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) throw new ArgumentException("no active object named " + name);
			return go;
		}

		public static void Click(string name)
		{
			Button b = Named(name).GetComponent<Button>();
			if (b == null) throw new ArgumentException(name + " is not a button");
			if (!b.interactable || !b.enabled) { Debug.Log("button " + name + " is not interactable"); Frame(); return; }
			b.onClick.Invoke();
			Frame();
		}

		public static void SetSlider(string name, float value)
		{
			Slider s = Named(name).GetComponent<Slider>();
			if (s == null) throw new ArgumentException(name + " is not a slider");
			s.value = value;
			Frame();
		}

		// Delivers an animation or trigger event to a named object (SendMessage, as Unity does).
		public static void Event(string name, string method, string arg = null)
		{
			GameObject go = Named(name);
			if (arg != null) go.SendMessage(method, arg); else go.SendMessage(method);
			Frame();
		}

		// Moves the pointer to (x, y) on screen and clicks there (or only hovers).
		public static void Mouse(float x, float y, bool click = true)
		{
			Input.SetMousePosition(new Vector3(x, y, 0));
			if (!click) { Frame(); return; }
			Input.SetMouseButton(0, true);
			Frame();
			Input.SetMouseButton(0, false);
			Frame();
		}

		// A swipe of a finger by (dx, dy) pixels from the screen's centre; at its end the scene's swipe detector
		// (LeanTouch on the level's GUI) hands the finger to PEGUIIngameController.CallSwipeArrow.
		public static void Swipe(float dx, float dy)
		{
			Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
			int steps = 6;
			for (int i = 0; i <= steps; i++)
			{
				Touch t = new Touch();
				t.fingerId = 0;
				t.position = start + new Vector2(dx, dy) * ((float)i / steps);
				t.phase = i == 0 ? TouchPhase.Began : i == steps ? TouchPhase.Ended : TouchPhase.Moved;
				Input.SetTouches(new[] { t });
				Frame();
			}
			List<Lean.Touch.LeanFinger> fingers = Lean.Touch.LeanTouch.GetFingers();
			GameObject touch = GameObject.Find("LeanTouch");
			PEGUIIngameController gui = UnityEngine.Object.FindObjectOfType<PEGUIIngameController>();
			if (touch != null && gui != null && fingers.Count > 0)
			{
				gui.CallSwipeArrow(fingers[0]);
				// the same swipe event hides the touch hints
				PEPlayerVisualHelp help = UnityEngine.Object.FindObjectOfType<PEPlayerVisualHelp>();
				if (help != null) help.HideAll();
			}
			Input.SetTouches(new Touch[0]);
			Frame();
		}

		// Presses a controller control, attaching the named controller first if it is not the one attached
		// (None only attaches it).
		public static void Pad(InputControlType control, float seconds = 0f, string device = "Xbox Controller")
		{
			if (pad == null || pad.Name != device)
			{
				if (pad != null) InputManager.DetachDevice(pad);
				Input.SetJoystickNames(new[] { device });
				pad = new InputDevice(device);
				InputManager.AttachDevice(pad);
				Frame();
			}
			if (control == InputControlType.None) return;
			pad.SetControl(control, 1f);
			Run(Math.Max(seconds, FrameTime));
			pad.SetControl(control, 0f);
			Frame();
		}

		// What a player sees: the loaded scenes and, on a platform, the character, corpses and elements on the grid.
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("scenes:");
			for (int i = 0; i < SceneManager.sceneCount; i++) sb.Append(' ').Append(SceneManager.GetSceneAt(i).name);
			sb.AppendLine();
			PEGameController gc = PEGameController.GetInstance();
			PELevelController lc = gc != null ? gc.GetCurrentLevelController() : null;
			if (lc == null) return sb.ToString();
			sb.AppendLine("chapter: " + gc.GetCurrentChapterName() + " platform " + lc.GetCurrentPlatformNumber() + " (" + lc.GetCurrentPlatform() + ")");
			GameObject ch = lc.GetCharacter();
			if (ch != null) sb.AppendLine("character: " + Where(ch));
			int corpses = 0;
			List<string> elements = new List<string>();
			// the elements the level controller has on its current platform (not the preloaded next ones)
			List<PEElementInfo> map = (List<PEElementInfo>)typeof(PELevelController).GetField("currentPlatformMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(lc);
			foreach (PEElementInfo info in map.ToArray())
			{
				if (info == null || info.IsMarkedForDestruction() || info.gameObject == ch || info.tag == PEValuesMapping.TAG_GROUND_TILE) continue;
				if (info.tag == PEValuesMapping.TAG_CORPS) { corpses++; sb.AppendLine("corpse: " + Where(info.gameObject)); continue; }
				elements.Add(info.name + " " + info.tag + " " + Where(info.gameObject));
			}
			elements.Sort(string.CompareOrdinal);
			foreach (string e in elements) sb.AppendLine("element: " + e);
			sb.AppendLine("corpses left: " + Math.Max(0, gc.GetCorpsPerPlatform() - corpses));
			return sb.ToString();
		}

		static string Where(GameObject go)
		{
			IsoTransform t = go.GetComponent<IsoTransform>();
			PEElementInfo info = go.GetComponent<PEElementInfo>();
			Vector3 p = t != null ? t.Position : go.transform.position;
			return string.Format(CultureInfo.InvariantCulture, "x={0} z={1} floor={2}", Math.Round(p.x, 2) + 0.0, Math.Round(p.z, 2) + 0.0, info != null ? info.Floor : 0);
		}

		// Runs one typed command; returns false once the game quits.
		public static bool Execute(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("//")) return true;
			switch (w[0])
			{
				case "key": Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w.Length > 2 ? F(w[2]) : 0f); break;
				case "wait": Run(F(w[1])); break;
				case "click": Click(w[1]); break;
				case "slider": SetSlider(w[1], F(w[2])); break;
				case "event": Event(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null); break;
				case "swipe": Swipe(F(w[1]), F(w[2])); break;
				case "mouse": Mouse(F(w[1]), F(w[2]), w.Length < 4 || w[3] != "hover"); break;
				case "pad": Pad((InputControlType)Enum.Parse(typeof(InputControlType), w[1], true), w.Length > 2 ? F(w[2]) : 0f, w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : "Xbox Controller"); break;
				case "show": Console.Write(Show()); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
			return !Engine.QuitRequested;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}
}
