// A small replacement of the InControl input library, which no registry serves: actions bound to keys
// and gamepad controls, read from the stand-in keyboard and gamepad whose held inputs the host sets.
using System.Collections.Generic;
using System.Linq;

namespace InControl {

	public enum Key { LeftArrow, RightArrow, UpArrow, DownArrow, P, Space, Return }

	public enum InputControlType {
		LeftStickLeft, LeftStickRight, LeftStickUp, LeftStickDown,
		DPadLeft, DPadRight, DPadUp, DPadDown, Action1, Action2, Action4
	}

	// The stand-in keyboard and gamepad: the keys and controls held down now.
	public static class InputManager {
		public static readonly HashSet<object> held = new HashSet<object>();
	}

	public class PlayerAction {
		readonly List<object> bindings = new List<object>();
		bool heldAtLastRead;

		public void AddDefaultBinding(Key key) => bindings.Add(key);
		public void AddDefaultBinding(InputControlType control) => bindings.Add(control);

		internal bool IsPressed => bindings.Any(InputManager.held.Contains);

		// Pressed now, and not at the last read.
		public bool WasPressed {
			get {
				bool before = heldAtLastRead;
				heldAtLastRead = IsPressed;
				return heldAtLastRead && !before;
			}
		}

		internal float Value => IsPressed ? 1 : 0;
	}

	public class PlayerTwoAxisAction {
		readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) {
			this.negativeX = negativeX;
			this.positiveX = positiveX;
			this.negativeY = negativeY;
			this.positiveY = positiveY;
		}

		public float X => positiveX.Value - negativeX.Value;
		public float Y => positiveY.Value - negativeY.Value;
	}

	public abstract class PlayerActionSet {
		protected PlayerAction CreatePlayerAction(string name) => new PlayerAction();

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) =>
			new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
	}
}
