// Replacement for InControl's controls: one axis or button, and a two-axis direction.
namespace InControl
{
	/// <summary>
	/// Pressed past its threshold; WasPressed, WasReleased and HasChanged hold in the frame the
	/// pressed state changed; WasRepeated once a first delay has been held, then once per interval.
	/// </summary>
	public class InputControl : IInputControl
	{
		internal const float FirstRepeatDelay = 0.8f, RepeatInterval = 0.1f;
		internal float StateThreshold = 0.5f;
		bool lastState;
		float heldTime, nextRepeat;

		public float Value { get; private set; }

		public bool IsPressed { get; private set; }

		public bool WasPressed => IsPressed && !lastState;

		public bool WasReleased => !IsPressed && lastState;

		public bool HasChanged => IsPressed != lastState;

		public bool WasRepeated { get; private set; }

		internal bool Commit(float value, float deltaTime)
		{
			bool changed = value != Value;
			Value = value;
			lastState = IsPressed;
			IsPressed = System.Math.Abs(value) > StateThreshold;
			heldTime = WasPressed ? 0 : heldTime + deltaTime;
			if (WasPressed) nextRepeat = FirstRepeatDelay;
			WasRepeated = IsPressed && lastState && heldTime >= nextRepeat;
			if (WasRepeated) nextRepeat += RepeatInterval;
			return changed;
		}

		public static implicit operator bool(InputControl control) => control.IsPressed;

		public static implicit operator float(InputControl control) => control.Value;
	}

	public class TwoAxisInputControl
	{
		/// <summary>
		/// How far an axis must lean for its direction to count as pressed.
		/// </summary>
		public float StateThreshold;
		public readonly InputControl Left = new InputControl(), Right = new InputControl(), Up = new InputControl(), Down = new InputControl();

		public float X { get; private set; }

		public float Y { get; private set; }

		/// <summary>
		/// Takes the source's value for this frame.
		/// </summary>
		public void Filter(TwoAxisInputControl source, float deltaTime)
		{
			Set(source.X, source.Y, deltaTime);
		}

		internal void Set(float x, float y, float deltaTime)
		{
			X = x;
			Y = y;
			foreach (InputControl c in new[] { Left, Right, Up, Down }) c.StateThreshold = StateThreshold;
			Left.Commit(System.Math.Max(0, -x), deltaTime);
			Right.Commit(System.Math.Max(0, x), deltaTime);
			Up.Commit(System.Math.Max(0, y), deltaTime);
			Down.Commit(System.Math.Max(0, -y), deltaTime);
		}
	}

	/// <summary>
	/// Named by BindingSourceListener only.
	/// </summary>
	public class BindingSource
	{
	}

	public class BindingListenOptions
	{
	}
}
