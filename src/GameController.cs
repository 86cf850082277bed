/*
 * Base class for gamepad input: subclasses supply raw buttons, axes and vibration, while this
 * class turns the left stick into a dead-zoned vector and reports whether any input happened this
 * frame. IsBeingUsed is built only from GetButtonDown and GetAxis, so its answer depends on how
 * each subclass samples those.
 */
using UnityEngine;

public abstract class GameController
{
	/// <summary>
	/// Stick magnitudes below 0.2 count as rest; 0.8 is the divisor in GetRemappedAxis and, in
	/// subclasses, the threshold for a direction to count as pressed.
	/// </summary>
	public const float JOYSTICK_DEAD_ZONE = .2f;
	public const float BUTTON_DEAD_ZONE = .8f;

	public enum Axes
	{
		LeftJoystickX,
		LeftJoystickY,
		DPadX,
		DPadY,
		LeftTrigger,
		RightTrigger
	}

	public enum Buttons
	{
		A = 0,
		B = 1,
		X = 2,
		Y = 3,
		LB = 4,
		RB = 5,
		Back = 6,
		Start = 7,
		LeftJoystickUp = 8,
		LeftJoystickRight = 9,
		LeftJoystickDown = 10,
		LeftJoystickLeft = 11,
		DPadUp = 12,
		DPadRight = 13,
		DPadDown = 14,
		DPadLeft = 15,
	}

	public Vector2 JoystickAxis
	{
		get
		{
			return GetRemappedAxis(GetAxis(Axes.LeftJoystickX), GetAxis(Axes.LeftJoystickY));
		}
	}

	public abstract void OnUpdate();
	public abstract bool GetButton(Buttons Button);
	public abstract bool GetButtonDown(Buttons Button);
	public abstract float GetAxis(Axes Axis);
	public abstract void SetVibration(float LeftMotor, float RightMotor);

	public bool IsBeingUsed()
	{
		if (GetButtonDown(Buttons.A))
		{
			return true;
		}
		if (GetButtonDown(Buttons.B))
		{
			return true;
		}
		if (GetButtonDown(Buttons.X))
		{
			return true;
		}
		if (GetButtonDown(Buttons.Y))
		{
			return true;
		}
		if (GetButtonDown(Buttons.LB))
		{
			return true;
		}
		if (GetButtonDown(Buttons.RB))
		{
			return true;
		}
		if (GetButtonDown(Buttons.Back))
		{
			return true;
		}
		if (GetButtonDown(Buttons.Start))
		{
			return true;
		}
		if (GetButtonDown(Buttons.DPadUp))
		{
			return true;
		}
		if (GetButtonDown(Buttons.DPadRight))
		{
			return true;
		}
		if (GetButtonDown(Buttons.DPadDown))
		{
			return true;
		}
		if (GetButtonDown(Buttons.DPadLeft))
		{
			return true;
		}
		if (GetAxis(Axes.LeftTrigger) >= JOYSTICK_DEAD_ZONE)
		{
			return true;
		}
		if (GetAxis(Axes.RightTrigger) >= JOYSTICK_DEAD_ZONE)
		{
			return true;
		}
		// The stick counts only past the dead zone, because JoystickAxis is zero below a magnitude
		// of 0.2.
		if (JoystickAxis.magnitude > 0)
		{
			return true;
		}
		return false;
	}

	protected Vector2 GetRemappedAxis(float X, float Y)
	{
		Vector2 Axis = new Vector2(X, Y);

		if (Axis.magnitude < JOYSTICK_DEAD_ZONE)
		{
			Axis = Vector2.zero;
		}
		else
		{
			// Rescales so output starts at 0 at the dead-zone edge: magnitude 0.6 gives (0.6 −
			// 0.2) / 0.8 = 0.5, and 1.0 gives 1.0.
			Axis = Axis.normalized * ((Axis.magnitude - JOYSTICK_DEAD_ZONE) / BUTTON_DEAD_ZONE);
		}

		// A full diagonal of magnitude about 1.41 would remap to about 1.52, so it is clamped to
		// 1.
		Axis = Vector3.ClampMagnitude(Axis, 1f);

		return Axis;
	}
}
