// Replacement for the InControl asset: PlayerActionSet, PlayerAction and PlayerTwoAxisAction bound to the active device's controls
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		protected PlayerAction CreatePlayerAction(string name)
		{
			// The name is dropped here; InControl's PlayerAction keeps it as its Name.
			return new PlayerAction();
		}

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
		}
	}

	public class PlayerAction
	{
		const float PressThreshold = 0.5f;
		readonly List<InputControlType> bindings = new List<InputControlType>();

		internal PlayerAction() { }

		public void AddDefaultBinding(InputControlType control) { if (!bindings.Contains(control)) bindings.Add(control); }

		float ValueAt(int frame)
		{
			InputDevice device = InputManager.ActiveDevice;
			float v = 0f;
			foreach (InputControlType c in bindings) v = Mathf.Max(v, device.GetValue(c, frame));
			return v;
		}

		public float Value { get { return ValueAt(Time.frameCount); } }
		public bool WasPressed { get { return ValueAt(Time.frameCount) > PressThreshold && ValueAt(Time.frameCount - 1) <= PressThreshold; } }
	}

	public class PlayerTwoAxisAction
	{
		readonly PlayerAction negX, posX, negY, posY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			negX = negativeX; posX = positiveX; negY = negativeY; posY = positiveY;
		}

		public Vector2 Value { get { return new Vector2(posX.Value - negX.Value, posY.Value - negY.Value); } }
	}
}
