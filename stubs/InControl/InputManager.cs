// Replacement for InControl's InputManager: the attached pads and the one most recently used.
using System.Collections.Generic;

namespace InControl
{
	public static class InputManager
	{
		/// <summary>
		/// The attached devices, in attach order.
		/// </summary>
		public static readonly List<InputDevice> Devices = new List<InputDevice>();
		static InputDevice activeDevice = InputDevice.Null;

		/// <summary>
		/// The device whose controls changed most recently; the null device while none is attached.
		/// </summary>
		public static InputDevice ActiveDevice => Devices.Contains(activeDevice) ? activeDevice : InputDevice.Null;

		public static void AttachDevice(InputDevice inputDevice)
		{
			Devices.Add(inputDevice);
		}

		/// <summary>
		/// Called by the start once a frame: every control takes the value its pad holds.
		/// </summary>
		public static void Update()
		{
			foreach (InputDevice device in Devices)
				if (device.Update(UnityEngine.Time.deltaTime)) activeDevice = device;
		}
	}
}
