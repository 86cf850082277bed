/*
 * Linux variant that inherits button handling from GameController_Windows and changes only how
 * axis state is sampled, reading input-manager axes whose D-pad and trigger names carry a Linux
 * suffix.
 */
using UnityEngine;

public class GameController_Linux : GameController_Windows
{
	// Joysticks
	private const string GAMEPAD_LEFT_JOYSTICK_X_AXIS = "Gamepad Left Joystick X";
	private const string GAMEPAD_LEFT_JOYSTICK_Y_AXIS = "Gamepad Left Joystick Y";

	// Directional Pad
	private const string GAMEPAD_DPAD_X_AXIS = "Gamepad DPad X Linux";
	private const string GAMEPAD_DPAD_Y_AXIS = "Gamepad DPad Y Linux";

	// Triggers
	private const string GAMEPAD_LEFT_TRIGGER = "Gamepad Left Trigger Linux";
	private const string GAMEPAD_RIGHT_TRIGGER = "Gamepad Right Trigger Linux";

	protected override AxisState GetAxisState()
	{
		// Arguments follow the order of the Axes enum: stick X and Y, D-pad X and Y, then left and
		// right trigger.
		return new AxisState(Input.GetAxisRaw(GAMEPAD_LEFT_JOYSTICK_X_AXIS),
							  Input.GetAxisRaw(GAMEPAD_LEFT_JOYSTICK_Y_AXIS),
							  Input.GetAxisRaw(GAMEPAD_DPAD_X_AXIS),
							  Input.GetAxisRaw(GAMEPAD_DPAD_Y_AXIS),
							  Input.GetAxisRaw(GAMEPAD_LEFT_TRIGGER),
							  Input.GetAxisRaw(GAMEPAD_RIGHT_TRIGGER));
	}
}
