/*
 * macOS gamepad mapping that reuses the Windows controller but overrides buttons and axis
 * sampling: face, shoulder, Back and Start read fixed joystick button codes, while stick and D-pad
 * directions are derived from the sampled axis state. The D-pad is assembled from four buttons
 * rather than axes, so its directions go through the same threshold tests as the stick. Direction
 * down-events compare CurrentAxisState with PreviousAxisState, so they depend on those holding
 * consecutive samples.
 */
using UnityEngine;

public class GameController_MacOSX : GameController_Windows
{
	// Joysticks
	private const string GAMEPAD_LEFT_JOYSTICK_X_AXIS = "Gamepad Left Joystick X";
	private const string GAMEPAD_LEFT_JOYSTICK_Y_AXIS = "Gamepad Left Joystick Y";
	// Triggers
	private const string GAMEPAD_LEFT_TRIGGER = "Gamepad Left Trigger MacOSX";
	private const string GAMEPAD_RIGHT_TRIGGER = "Gamepad Right Trigger MacOSX";

	public override bool GetButton(Buttons Button)
	{
		// GetKey stays true every frame the button is held; direction entries stay true while the
		// axis sits at or past 0.8 in that direction.
		switch (Button)
		{
			case Buttons.A:
				return Input.GetKey(KeyCode.JoystickButton16);

			case Buttons.B:
				return Input.GetKey(KeyCode.JoystickButton17);

			case Buttons.X:
				return Input.GetKey(KeyCode.JoystickButton18);

			case Buttons.Y:
				return Input.GetKey(KeyCode.JoystickButton19);

			case Buttons.LB:
				return Input.GetKey(KeyCode.JoystickButton13);

			case Buttons.RB:
				return Input.GetKey(KeyCode.JoystickButton14);

			case Buttons.Back:
				return Input.GetKey(KeyCode.JoystickButton10);

			case Buttons.Start:
				return Input.GetKey(KeyCode.JoystickButton9);

			case Buttons.LeftJoystickUp:
				return CurrentAxisState.LeftJoystickY >= BUTTON_DEAD_ZONE;

			case Buttons.LeftJoystickRight:
				return CurrentAxisState.LeftJoystickX >= BUTTON_DEAD_ZONE;

			case Buttons.LeftJoystickDown:
				return CurrentAxisState.LeftJoystickY <= -BUTTON_DEAD_ZONE;

			case Buttons.LeftJoystickLeft:
				return CurrentAxisState.LeftJoystickX <= -BUTTON_DEAD_ZONE;

			case Buttons.DPadUp:
				return CurrentAxisState.DPadY >= BUTTON_DEAD_ZONE;

			case Buttons.DPadRight:
				return CurrentAxisState.DPadX >= BUTTON_DEAD_ZONE;

			case Buttons.DPadDown:
				return CurrentAxisState.DPadY <= -BUTTON_DEAD_ZONE;

			case Buttons.DPadLeft:
				return CurrentAxisState.DPadX <= -BUTTON_DEAD_ZONE;

			// Any value outside the sixteen enum members reads as not pressed.
			default:
				return false;
		}
	}

	public override bool GetButtonDown(Buttons Button)
	{
		// GetKeyDown is true only on the frame the button goes down, and the direction cases
		// mirror that by reporting only a threshold crossing.
		switch (Button)
		{
			case Buttons.A:
				return Input.GetKeyDown(KeyCode.JoystickButton16);

			case Buttons.B:
				return Input.GetKeyDown(KeyCode.JoystickButton17);

			case Buttons.X:
				return Input.GetKeyDown(KeyCode.JoystickButton18);

			case Buttons.Y:
				return Input.GetKeyDown(KeyCode.JoystickButton19);

			case Buttons.LB:
				return Input.GetKeyDown(KeyCode.JoystickButton13);

			case Buttons.RB:
				return Input.GetKeyDown(KeyCode.JoystickButton14);

			case Buttons.Back:
				return Input.GetKeyDown(KeyCode.JoystickButton10);

			case Buttons.Start:
				return Input.GetKeyDown(KeyCode.JoystickButton9);

			case Buttons.LeftJoystickUp:
				// True only when this sample reaches 0.8 and the previous one did not: 0.5 then
				// 0.9 fires once, 0.9 then 0.95 does not fire again.
				return CurrentAxisState.LeftJoystickY >= BUTTON_DEAD_ZONE &&
					   PreviousAxisState.LeftJoystickY < BUTTON_DEAD_ZONE;

			case Buttons.LeftJoystickRight:
				return CurrentAxisState.LeftJoystickX >= BUTTON_DEAD_ZONE &&
					   PreviousAxisState.LeftJoystickX < BUTTON_DEAD_ZONE;

			case Buttons.LeftJoystickDown:
				// Negative directions use the mirrored test, so −0.5 then −0.9 fires and −0.9 then
				// −0.95 does not.
				return CurrentAxisState.LeftJoystickY <= -BUTTON_DEAD_ZONE &&
					   PreviousAxisState.LeftJoystickY > -BUTTON_DEAD_ZONE;

			case Buttons.LeftJoystickLeft:
				return CurrentAxisState.LeftJoystickX <= -BUTTON_DEAD_ZONE &&
					   PreviousAxisState.LeftJoystickX > -BUTTON_DEAD_ZONE;

			case Buttons.DPadUp:
				return CurrentAxisState.DPadY >= BUTTON_DEAD_ZONE &&
					   PreviousAxisState.DPadY < BUTTON_DEAD_ZONE;

			case Buttons.DPadRight:
				return CurrentAxisState.DPadX >= BUTTON_DEAD_ZONE &&
					   PreviousAxisState.DPadX < BUTTON_DEAD_ZONE;

			case Buttons.DPadDown:
				return CurrentAxisState.DPadY <= -BUTTON_DEAD_ZONE &&
					   PreviousAxisState.DPadY > -BUTTON_DEAD_ZONE;

			case Buttons.DPadLeft:
				return CurrentAxisState.DPadX <= -BUTTON_DEAD_ZONE &&
					   PreviousAxisState.DPadX > -BUTTON_DEAD_ZONE;

			default:
				return false;
		}
	}

	protected override AxisState GetAxisState()
	{
		// The D-pad is built from buttons: 7 adds −1 and 8 adds +1 on X, 6 adds −1 and 5 adds +1
		// on Y, so each is −1, 0 or 1, both pressed cancel to 0, and button 5 alone gives DPadY 1,
		// which passes the 0.8 test for DPadUp.
		return new AxisState(Input.GetAxisRaw(GAMEPAD_LEFT_JOYSTICK_X_AXIS),
							  Input.GetAxisRaw(GAMEPAD_LEFT_JOYSTICK_Y_AXIS),
							  (Input.GetKey(KeyCode.JoystickButton7) ? -1 : 0) + (Input.GetKey(KeyCode.JoystickButton8) ? 1 : 0),
							  (Input.GetKey(KeyCode.JoystickButton6) ? -1 : 0) + (Input.GetKey(KeyCode.JoystickButton5) ? 1 : 0),
							  Input.GetAxisRaw(GAMEPAD_LEFT_TRIGGER),
							  Input.GetAxisRaw(GAMEPAD_RIGHT_TRIGGER));
	}
}
