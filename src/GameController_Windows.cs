/*
 * Reads a gamepad through Unity's legacy Input class and exposes it as GameController buttons and
 * axes. OnUpdate must run once per frame before any query. It shifts the last axis snapshot into
 * PreviousAxisState and samples six named axes into CurrentAxisState. The eight digital buttons
 * are read straight from joystick button key codes. Stick and D-pad directions become digital
 * buttons by comparing the snapshots against BUTTON_DEAD_ZONE. Vibration calls do nothing.
 */
using UnityEngine;
using InputKey = UnityEngine.KeyCode;

public class GameController_Windows : GameController
{
  /// <summary>
  /// These are Input Manager axis names. Input.GetAxisRaw throws if a name has no matching axis
  /// configured in the project, so renaming one needs the same change in the project's input
  /// settings.
  /// </summary>
  private const string GAMEPAD_LEFT_JOYSTICK_X_AXIS = "Gamepad Left Joystick X";
  private const string GAMEPAD_LEFT_JOYSTICK_Y_AXIS = "Gamepad Left Joystick Y";
  private const string GAMEPAD_DPAD_X_AXIS          = "Gamepad DPad X";
  private const string GAMEPAD_DPAD_Y_AXIS          = "Gamepad DPad Y";

  /// <summary>
  /// The triggers are sampled with the sticks, but only GetAxis exposes them; no button maps to
  /// them.
  /// </summary>
  private const string GAMEPAD_LEFT_TRIGGER  = "Gamepad Left Trigger";
  private const string GAMEPAD_RIGHT_TRIGGER = "Gamepad Right Trigger";

  /// <summary>
  /// Holds the six raw axis values sampled in one update. Because it is a struct, assigning it to
  /// PreviousAxisState copies the values instead of sharing them.
  /// </summary>
  protected struct AxisState
  {
    private float leftJoystickX, leftJoystickY;
    private float dPadX, dPadY;
    private float triggerLeft, triggerRight;

    public AxisState(float leftJoystickX, float leftJoystickY,
      float dPadX, float dPadY,
      float triggerLeft, float triggerRight)
    {
      this.leftJoystickX = leftJoystickX;
      this.leftJoystickY = leftJoystickY;
      this.dPadX = dPadX;
      this.dPadY = dPadY;
      this.triggerLeft = triggerLeft;
      this.triggerRight = triggerRight;
    }

    public float LeftJoystickX { get { return leftJoystickX; } }
    public float LeftJoystickY { get { return leftJoystickY; } }
    public float DPadX { get { return dPadX; } }
    public float DPadY { get { return dPadY; } }
    public float TriggerLeft { get { return triggerLeft; } }
    public float TriggerRight { get { return triggerRight; } }
  }
  /// <summary>
  /// Both start zeroed, so every axis reads 0 until the first OnUpdate.
  /// </summary>
  protected AxisState CurrentAxisState, PreviousAxisState;

  public GameController_Windows() { }

  public override void OnUpdate()
  {
    // The order matters: copying Current into Previous before sampling lets GetButtonDown see the
    // change between the last two updates.
    PreviousAxisState = CurrentAxisState;
    CurrentAxisState = GetAxisState();
  }

  public override bool GetButton(GameController.Buttons Button)
  {
    switch (Button)
    {
      // Unity refreshes its key state every frame, so these cases do not depend on OnUpdate.
      // Joystick buttons 0 to 7 are taken as A, B, X, Y, LB, RB, Back and Start.
      case GameController.Buttons.A      : return Input.GetKey(InputKey.JoystickButton0);
      case GameController.Buttons.B      : return Input.GetKey(InputKey.JoystickButton1);
      case GameController.Buttons.X      : return Input.GetKey(InputKey.JoystickButton2);
      case GameController.Buttons.Y      : return Input.GetKey(InputKey.JoystickButton3);
      case GameController.Buttons.LB     : return Input.GetKey(InputKey.JoystickButton4);
      case GameController.Buttons.RB     : return Input.GetKey(InputKey.JoystickButton5);
      case GameController.Buttons.Back   : return Input.GetKey(InputKey.JoystickButton6);
      case GameController.Buttons.Start  : return Input.GetKey(InputKey.JoystickButton7);
      // Directions are thresholded, not scaled. A value counts as pressed once its magnitude
      // reaches BUTTON_DEAD_ZONE (inclusive), and up and right use the positive side.
      case GameController.Buttons.LeftJoystickUp    : return CurrentAxisState.LeftJoystickY >= BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickRight : return CurrentAxisState.LeftJoystickX >= BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickDown  : return CurrentAxisState.LeftJoystickY <= -BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickLeft  : return CurrentAxisState.LeftJoystickX <= -BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadUp     : return CurrentAxisState.DPadY >= BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadRight  : return CurrentAxisState.DPadX >= BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadDown   : return CurrentAxisState.DPadY <= -BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadLeft   : return CurrentAxisState.DPadX <= -BUTTON_DEAD_ZONE;
      default : return false;
    }
  }

  public override bool GetButtonDown(GameController.Buttons Button)
  {
    switch (Button)
    {
      // Buttons use Unity's own per-frame down edge; the direction cases below build the edge from
      // the two snapshots instead.
      case GameController.Buttons.A      : return Input.GetKeyDown(InputKey.JoystickButton0);
      case GameController.Buttons.B      : return Input.GetKeyDown(InputKey.JoystickButton1);
      case GameController.Buttons.X      : return Input.GetKeyDown(InputKey.JoystickButton2);
      case GameController.Buttons.Y      : return Input.GetKeyDown(InputKey.JoystickButton3);
      case GameController.Buttons.LB     : return Input.GetKeyDown(InputKey.JoystickButton4);
      case GameController.Buttons.RB     : return Input.GetKeyDown(InputKey.JoystickButton5);
      case GameController.Buttons.Back   : return Input.GetKeyDown(InputKey.JoystickButton6);
      case GameController.Buttons.Start  : return Input.GetKeyDown(InputKey.JoystickButton7);
      // An edge fires only on the update where the value crosses the threshold: the previous value
      // is below BUTTON_DEAD_ZONE and the current one is at or above it. Holding the stick past
      // the zone reports true once, and it cannot fire again until the value drops back under.
      case GameController.Buttons.LeftJoystickUp    : return CurrentAxisState.LeftJoystickY >= BUTTON_DEAD_ZONE && PreviousAxisState.LeftJoystickY < BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickRight : return CurrentAxisState.LeftJoystickX >= BUTTON_DEAD_ZONE && PreviousAxisState.LeftJoystickX < BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickDown  : return CurrentAxisState.LeftJoystickY <= -BUTTON_DEAD_ZONE && PreviousAxisState.LeftJoystickY > -BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickLeft  : return CurrentAxisState.LeftJoystickX <= -BUTTON_DEAD_ZONE && PreviousAxisState.LeftJoystickX > -BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadUp     : return CurrentAxisState.DPadY >= BUTTON_DEAD_ZONE && PreviousAxisState.DPadY < BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadRight  : return CurrentAxisState.DPadX >= BUTTON_DEAD_ZONE && PreviousAxisState.DPadX < BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadDown   : return CurrentAxisState.DPadY <= -BUTTON_DEAD_ZONE && PreviousAxisState.DPadY > -BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadLeft   : return CurrentAxisState.DPadX <= -BUTTON_DEAD_ZONE && PreviousAxisState.DPadX > -BUTTON_DEAD_ZONE;
      default : return false;
    }
  }

  /// <summary>
  /// Returns the raw, unsmoothed values from the last OnUpdate; an unknown axis gives 0.
  /// </summary>
  public override float GetAxis(GameController.Axes Axis)
  {
    switch (Axis)
    {
      case GameController.Axes.LeftJoystickX : return CurrentAxisState.LeftJoystickX;
      case GameController.Axes.LeftJoystickY : return CurrentAxisState.LeftJoystickY;
      case GameController.Axes.DPadX : return CurrentAxisState.DPadX;
      case GameController.Axes.DPadY : return CurrentAxisState.DPadY;
      case GameController.Axes.LeftTrigger  : return CurrentAxisState.TriggerLeft;
      case GameController.Axes.RightTrigger : return CurrentAxisState.TriggerRight;
      default : return 0F;
    }
  }

  public override void SetVibration(float LeftMotor, float RightMotor)
  {
    // The Standalone input module (Windows platform) doesn't support controller vibration yet.
  }
  
  /// <summary>
  /// This is virtual so a subclass can supply its own axis names or source. GetAxisRaw skips
  /// Unity's input smoothing.
  /// </summary>
  protected virtual AxisState GetAxisState()
  {
    return new AxisState(
      Input.GetAxisRaw(GAMEPAD_LEFT_JOYSTICK_X_AXIS), Input.GetAxisRaw(GAMEPAD_LEFT_JOYSTICK_Y_AXIS),
      Input.GetAxisRaw(GAMEPAD_DPAD_X_AXIS), Input.GetAxisRaw(GAMEPAD_DPAD_Y_AXIS),
      Input.GetAxisRaw(GAMEPAD_LEFT_TRIGGER), Input.GetAxisRaw(GAMEPAD_RIGHT_TRIGGER));
  }
}
