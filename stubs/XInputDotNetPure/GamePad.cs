// Stand-in for the XInput gamepad library: a device stand-in. No pad is connected until the host
// plugs one in and sets its state; the last vibration set on each pad is kept for the host.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, LeftShoulder, RightShoulder, Back, Start;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            public float X, Y;
        }

        public StickValue Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        private static readonly Dictionary<PlayerIndex, GamePadState> States = new Dictionary<PlayerIndex, GamePadState>();
        private static readonly Dictionary<PlayerIndex, (float, float)> Vibrations = new Dictionary<PlayerIndex, (float, float)>();

        public static GamePadState GetState(PlayerIndex playerIndex) => States.TryGetValue(playerIndex, out GamePadState State) ? State : default;

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) => Vibrations[playerIndex] = (leftMotor, rightMotor);

        // Host side: plug a pad in (or set its buttons), and read back its motors.
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            state.IsConnected = true;
            States[playerIndex] = state;
        }

        public static (float Left, float Right) GetVibration(PlayerIndex playerIndex) => Vibrations.TryGetValue(playerIndex, out var Motors) ? Motors : (0, 0);
    }
}
