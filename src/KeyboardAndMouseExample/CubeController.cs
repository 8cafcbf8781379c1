/*
 * Drives a cube from the active device: held buttons pick its colour, direction input and right
 * stick rotate it, triggers move a target along z, and trigger values set vibration.
 */
using UnityEngine;

namespace KeyboardAndMouseExample
{
	public class CubeController : MonoBehaviour
	{
		Renderer cachedRenderer;
		Vector3 targetPosition;


		void Start()
		{
			cachedRenderer = GetComponent<Renderer>();
			targetPosition = transform.position;
		}


		void Update()
		{
			var inputDevice = InControl.InputManager.ActiveDevice;

			// Set color from action buttons state.
			cachedRenderer.material.color = GetColorFromActionButtons( inputDevice );

			// Rotate with direction input.
			transform.Rotate( Vector3.down, 500.0f * Time.deltaTime * inputDevice.Direction.X );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.Direction.Y );

			// Rotate with right stick (controller).
			transform.Rotate( Vector3.down, 500.0f * Time.deltaTime * inputDevice.RightStickX );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.RightStickY );

			// Zoom target with triggers.
			var drive = inputDevice.GetControl( InControl.InputControlType.LeftTrigger );
			var swerve = inputDevice.GetControl( InControl.InputControlType.RightTrigger );
			// Left trigger lowers target z and right raises it each frame; from 5 with left fully
			// held (1) it drops to 4, always kept within -10 to 25.
			targetPosition.z = Mathf.Clamp( targetPosition.z - drive + swerve, -10, 25 );
			// Follows the target at up to 100 units per second, so it nearly snaps.
			transform.position = Vector3.MoveTowards( transform.position, targetPosition, Time.deltaTime * 100.0f );
			
			// Vibration with triggers.
			InControl.InputManager.ActiveDevice.Vibrate( inputDevice.LeftTrigger, inputDevice.RightTrigger );
		}


		Color GetColorFromActionButtons( InControl.InputDevice inputDevice )
		{
			// Checked in order, so the first held button wins: Action1 with Action2 gives green.
			if (inputDevice.Action1)
			{
				return Color.green;
			}
			if (inputDevice.Action2)
			{
				return Color.red;
			}
			if (inputDevice.Action3)
			{
				return Color.blue;
			}
			if (inputDevice.Action4)
			{
				return Color.yellow;
			}
			if (inputDevice.LeftBumper)
			{
				return Color.magenta;
			}
			return Color.white;
		}
	}
}
