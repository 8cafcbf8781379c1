namespace InControl
{
	/// <summary>
	/// Read-only button state sampled per frame.
	/// </summary>
	public interface IInputControl
	{
		// Whether the control state has changed in the current frame.
		bool HasChanged { get; }

		// Returns true if the control is pressed.
		bool IsPressed { get; }

		// Returns true if the control was pressed during the current frame.
		bool WasPressed { get; }

		// Returns true if the control was released during the last frame.
		bool WasReleased { get; }
	}
}
