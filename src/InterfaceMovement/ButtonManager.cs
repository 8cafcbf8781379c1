/*
 * Keeps which Button has focus and moves it along that button's up, down, left or right link when
 * a direction is newly pressed on the active device.
 */
using UnityEngine;

namespace InterfaceMovement
{
	public class ButtonManager : MonoBehaviour
	{
		public Button focusedButton;

		InControl.TwoAxisInputControl filteredDirection;


		void Awake()
		{
			filteredDirection = new InControl.TwoAxisInputControl();
			// A direction counts as pressed only past half deflection, so slight stick drift does
			// not move focus.
			filteredDirection.StateThreshold = 0.5f;
		}


		void Update()
		{
			var inputDevice = InControl.InputManager.ActiveDevice;

			filteredDirection.Filter( inputDevice.Direction, Time.deltaTime );

			if (filteredDirection.Left.WasRepeated)
			{
				Debug.Log( "!!!" );
			}

			if (filteredDirection.Up.WasPressed)
			{
				MoveFocusTo( focusedButton.up );
			}

			if (filteredDirection.Down.WasPressed)
			{
				MoveFocusTo( focusedButton.down );
			}

			if (filteredDirection.Left.WasPressed)
			{
				MoveFocusTo( focusedButton.left );
			}

			if (filteredDirection.Right.WasPressed)
			{
				MoveFocusTo( focusedButton.right );
			}
		}


		void MoveFocusTo( Button newFocusedButton )
		{
			// A missing link leaves focus where it is.
			if (newFocusedButton != null)
			{
				focusedButton = newFocusedButton;
			}
		}
	}
}
