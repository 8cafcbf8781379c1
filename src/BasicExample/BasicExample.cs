/*
 * Each frame, spins this object by the active device's left stick and tints its material from the
 * first two action buttons.
 */
using UnityEngine;

namespace BasicExample
{
	public class BasicExample : MonoBehaviour
	{
		void Update()
		{
			var inputDevice = InControl.InputManager.ActiveDevice;
			transform.Rotate( Vector3.down, 500.0f * Time.deltaTime * inputDevice.LeftStickX );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.LeftStickY );

			var tint1 = inputDevice.Action1.IsPressed ? Color.red : Color.white;
			var tint2 = inputDevice.Action2.IsPressed ? Color.green : Color.white;
			// Half-way blend, so pressing one button gives a pale tint, both give a mix, neither
			// gives white.
			GetComponent<Renderer>().material.color = Color.Lerp( tint1, tint2, 0.5f );
		}
	}
}
