// Stand-in for the Unity engine: UnityEngine.UI (Graphic, Image, Text, Selectable, Button, Slider, Toggle)
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public TextAnchor alignment { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		public FontStyle fontStyle { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public static Selectable current { get; private set; }
		public bool interactable { get; set; } = true;
		public void Select() { current = this; }
	}

	public class Button : Selectable
	{
		public UnityEvent onClick { get; set; } = new UnityEvent();
	}

	public class Slider : Selectable
	{
		float val;
		/// <summary>
		/// Changing minValue or maxValue does not re-clamp the stored value here, unlike Unity's
		/// Slider, and there is no wholeNumbers rounding.
		/// </summary>
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();
		public float value
		{
			get { return val; }
			set
			{
				float v = value < minValue ? minValue : value > maxValue ? maxValue : value;
				if (v == val) return;
				val = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Toggle : Selectable
	{
		bool on;
		public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();
		public bool isOn
		{
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}
}
