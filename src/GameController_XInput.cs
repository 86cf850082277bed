/*
 * Reads a gamepad through the XInputDotNetPure wrapper and maps it onto GameController buttons and
 * axes. Each OnUpdate first makes sure a controller slot is chosen, then moves the last
 * GamePadState into PreviousState and polls that slot into CurrentState. Every query reads only
 * these two snapshots, so OnUpdate must run once per frame before them. Down edges compare the
 * snapshots, the D-pad is turned into -1/0/1 axes, and vibration goes to the same slot.
 */
using UnityEngine;
using XInputDotNetPure;

public class GameController_XInput : GameController
{
  /// <summary>
  /// This slot is used for both polling and vibration. It holds the enum's zero value until
  /// CheckControllers finds a connected pad.
  /// </summary>
  private XInputDotNetPure.PlayerIndex PlayerIndex;
  private XInputDotNetPure.GamePadState CurrentState, PreviousState;
  /// <summary>
  /// False until a connected pad is found; together with PreviousState.IsConnected it decides
  /// whether CheckControllers rescans.
  /// </summary>
  private bool IsPlayerIndexSet;

  public GameController_XInput() { }

  public override void OnUpdate()
  {
    // Scanning before polling means a newly chosen slot is read in this same update.
    CheckControllers();
    PreviousState = CurrentState;
    CurrentState = GamePad.GetState(PlayerIndex);
  }

  public override bool GetButton(GameController.Buttons Button)
  {
    switch (Button)
    {
      // Only the current snapshot is tested. The stick directions below use inclusive comparisons
      // against BUTTON_DEAD_ZONE, while the D-pad uses its own pressed states instead of an axis.
      case GameController.Buttons.A      : return CurrentState.Buttons.A == ButtonState.Pressed;
      case GameController.Buttons.B      : return CurrentState.Buttons.B == ButtonState.Pressed;
      case GameController.Buttons.X      : return CurrentState.Buttons.X == ButtonState.Pressed;
      case GameController.Buttons.Y      : return CurrentState.Buttons.Y == ButtonState.Pressed;
      case GameController.Buttons.LB     : return CurrentState.Buttons.LeftShoulder  == ButtonState.Pressed;
      case GameController.Buttons.RB     : return CurrentState.Buttons.RightShoulder == ButtonState.Pressed;
      case GameController.Buttons.Back   : return CurrentState.Buttons.Back  == ButtonState.Pressed;
      case GameController.Buttons.Start  : return CurrentState.Buttons.Start == ButtonState.Pressed;
      case GameController.Buttons.LeftJoystickUp    : return CurrentState.ThumbSticks.Left.Y >= BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickRight : return CurrentState.ThumbSticks.Left.X >= BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickDown  : return CurrentState.ThumbSticks.Left.Y <= -BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickLeft  : return CurrentState.ThumbSticks.Left.X <= -BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadUp     : return CurrentState.DPad.Up    == ButtonState.Pressed;
      case GameController.Buttons.DPadRight  : return CurrentState.DPad.Right == ButtonState.Pressed;
      case GameController.Buttons.DPadDown   : return CurrentState.DPad.Down  == ButtonState.Pressed;
      case GameController.Buttons.DPadLeft   : return CurrentState.DPad.Left  == ButtonState.Pressed;
      default : return false;
    }
  }

  public override bool GetButtonDown(GameController.Buttons Button)
  {
    switch (Button)
    {
      // A down edge needs Pressed now and Released in the previous snapshot, so a held button
      // reports true only on its first update. Right after a slot change, the previous snapshot
      // comes from the old slot.
      case GameController.Buttons.A      : return CurrentState.Buttons.A == ButtonState.Pressed && PreviousState.Buttons.A == ButtonState.Released;
      case GameController.Buttons.B      : return CurrentState.Buttons.B == ButtonState.Pressed && PreviousState.Buttons.B == ButtonState.Released;
      case GameController.Buttons.X      : return CurrentState.Buttons.X == ButtonState.Pressed && PreviousState.Buttons.X == ButtonState.Released;
      case GameController.Buttons.Y      : return CurrentState.Buttons.Y == ButtonState.Pressed && PreviousState.Buttons.Y == ButtonState.Released;
      case GameController.Buttons.LB     : return CurrentState.Buttons.LeftShoulder  == ButtonState.Pressed && PreviousState.Buttons.LeftShoulder  == ButtonState.Released;
      case GameController.Buttons.RB     : return CurrentState.Buttons.RightShoulder == ButtonState.Pressed && PreviousState.Buttons.RightShoulder == ButtonState.Released;
      case GameController.Buttons.Back   : return CurrentState.Buttons.Back  == ButtonState.Pressed && PreviousState.Buttons.Back  == ButtonState.Released;
      case GameController.Buttons.Start  : return CurrentState.Buttons.Start == ButtonState.Pressed && PreviousState.Buttons.Start == ButtonState.Released;
      // A stick edge fires when the previous value was short of BUTTON_DEAD_ZONE and the current
      // one reaches it, so one push past the zone reports once.
      case GameController.Buttons.LeftJoystickUp    : return CurrentState.ThumbSticks.Left.Y >= BUTTON_DEAD_ZONE && PreviousState.ThumbSticks.Left.Y < BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickRight : return CurrentState.ThumbSticks.Left.X >= BUTTON_DEAD_ZONE && PreviousState.ThumbSticks.Left.X < BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickDown  : return CurrentState.ThumbSticks.Left.Y <= -BUTTON_DEAD_ZONE && PreviousState.ThumbSticks.Left.Y > -BUTTON_DEAD_ZONE;
      case GameController.Buttons.LeftJoystickLeft  : return CurrentState.ThumbSticks.Left.X <= -BUTTON_DEAD_ZONE && PreviousState.ThumbSticks.Left.X  > -BUTTON_DEAD_ZONE;
      case GameController.Buttons.DPadUp     : return CurrentState.DPad.Up    == ButtonState.Pressed && PreviousState.DPad.Up    == ButtonState.Released;
      case GameController.Buttons.DPadRight  : return CurrentState.DPad.Right == ButtonState.Pressed && PreviousState.DPad.Right == ButtonState.Released;
      case GameController.Buttons.DPadDown   : return CurrentState.DPad.Down  == ButtonState.Pressed && PreviousState.DPad.Down  == ButtonState.Released;
      case GameController.Buttons.DPadLeft   : return CurrentState.DPad.Left  == ButtonState.Pressed && PreviousState.DPad.Left  == ButtonState.Released;
      default : return false;
    }
  }

  public override float GetAxis(GameController.Axes Axis)
  {
    switch (Axis)
    {
      case GameController.Axes.LeftJoystickX : return CurrentState.ThumbSticks.Left.X;
      case GameController.Axes.LeftJoystickY : return CurrentState.ThumbSticks.Left.Y;
      // Opposite directions cancel: Left and Right both pressed give -1 + 1 = 0, and Right alone
      // gives 1.
      case GameController.Axes.DPadX : return (CurrentState.DPad.Left == ButtonState.Pressed ? -1 : 0) + (CurrentState.DPad.Right == ButtonState.Pressed ? 1 : 0);
      case GameController.Axes.DPadY : return (CurrentState.DPad.Down == ButtonState.Pressed ? -1 : 0) + (CurrentState.DPad.Up == ButtonState.Pressed ? 1 : 0);
      case GameController.Axes.LeftTrigger  : return CurrentState.Triggers.Left;
      case GameController.Axes.RightTrigger : return CurrentState.Triggers.Right;
      default : return 0F;
    }
  }

  /// <summary>
  /// The motor speeds pass straight through to XInputDotNetPure for the current slot.
  /// </summary>
  public override void SetVibration(float LeftMotor, float RightMotor)
  {
    GamePad.SetVibration(PlayerIndex, LeftMotor, RightMotor);
  }

  private void CheckControllers()
  {
    // Rescans when no slot has been chosen yet or when the previous snapshot reports the pad as
    // disconnected.
    if (!IsPlayerIndexSet || !PreviousState.IsConnected)
    {
      // Probes XInput slots 0 to 3 and logs each connected pad. The loop does not stop at the
      // first hit, so with several pads connected the highest-numbered one ends up selected.
      for (int i = 0; i < 4; ++i)
      {
        XInputDotNetPure.PlayerIndex testPlayerIndex = (XInputDotNetPure.PlayerIndex)i;
        GamePadState testState = GamePad.GetState(testPlayerIndex);
        if (testState.IsConnected)
        {
          Debug.Log(string.Format("GamePad found: {0}", testPlayerIndex));
          PlayerIndex = testPlayerIndex;
          IsPlayerIndexSet = true;
        }
      }
    }
  }
}
