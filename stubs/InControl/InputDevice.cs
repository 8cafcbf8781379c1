// Replacement for InControl's InputDevice: a stand-in pad whose control values the start sets and
// which holds them until changed.
using System;

namespace InControl
{
	public enum InputControlType
	{
		LeftStickX,
		LeftStickY,
		RightStickX,
		RightStickY,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		LeftTrigger,
		RightTrigger,
		LeftBumper,
		Action1,
		Action2,
		Action3,
		Action4
	}

	public class InputDevice
	{
		/// <summary>
		/// The device with every control at rest, read while no pad is attached.
		/// </summary>
		public static readonly InputDevice Null = new InputDevice();
		readonly InputControl[] controls = new InputControl[Enum.GetValues<InputControlType>().Length];
		readonly float[] held = new float[Enum.GetValues<InputControlType>().Length];
		internal float leftMotor, rightMotor;

		/// <summary>
		/// The d-pad, or the left stick while the d-pad is at rest.
		/// </summary>
		public TwoAxisInputControl Direction = new TwoAxisInputControl();

		public InputDevice()
		{
			for (int i = 0; i < controls.Length; i++) controls[i] = new InputControl();
		}

		public InputControl GetControl(InputControlType controlType) => controls[(int)controlType];

		public InputControl LeftStickX => GetControl(InputControlType.LeftStickX);
		public InputControl LeftStickY => GetControl(InputControlType.LeftStickY);
		public InputControl RightStickX => GetControl(InputControlType.RightStickX);
		public InputControl RightStickY => GetControl(InputControlType.RightStickY);
		public InputControl LeftTrigger => GetControl(InputControlType.LeftTrigger);
		public InputControl RightTrigger => GetControl(InputControlType.RightTrigger);
		public InputControl LeftBumper => GetControl(InputControlType.LeftBumper);
		public InputControl Action1 => GetControl(InputControlType.Action1);
		public InputControl Action2 => GetControl(InputControlType.Action2);
		public InputControl Action3 => GetControl(InputControlType.Action3);
		public InputControl Action4 => GetControl(InputControlType.Action4);

		public void Vibrate(float leftMotor, float rightMotor)
		{
			this.leftMotor = leftMotor;
			this.rightMotor = rightMotor;
		}

		/// <summary>
		/// The start's pad command: the control holds this value from the next update on.
		/// </summary>
		internal void Hold(InputControlType control, float value)
		{
			held[(int)control] = value;
		}

		/// <summary>
		/// Advances every control to the value held; true when any value changed.
		/// </summary>
		internal bool Update(float deltaTime)
		{
			bool changed = false;
			for (int i = 0; i < controls.Length; i++) changed |= controls[i].Commit(held[i], deltaTime);
			float x = GetControl(InputControlType.DPadRight) - GetControl(InputControlType.DPadLeft);
			float y = GetControl(InputControlType.DPadUp) - GetControl(InputControlType.DPadDown);
			if (x == 0 && y == 0)
			{
				x = LeftStickX;
				y = LeftStickY;
			}
			Direction.Set(x, y, deltaTime);
			return changed;
		}
	}
}
