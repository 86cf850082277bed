/*
 * Merges keyboard, mouse and a platform-specific GameController into game and UI actions, held in
 * a persistent singleton. Instance creates it lazily. Start picks the controller backend. Each
 * Update polls the controller, then works out which input method was used last, raising
 * OnInputMethodChange when it changes, then counts down vibration. Properties query Unity's Input
 * at call time, so the key-down ones are true only in the frame of the press. Controller is null
 * until Start has run.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
  public enum InputMethods
  {
    Keyboard,
    Mouse,
    Gamepad,
  }

  private static InputManager _Instance;
  private static bool _HasBeenDestroyed;

  private InputMethods _LastUsedInputMethod;
  /// <summary>
  /// Mouse position from the previous frame, compared with the current one to detect mouse
  /// movement.
  /// </summary>
  private Vector3 OldMousePosition;
  private GameController Controller;
  /// <summary>
  /// Seconds of vibration left; ProcessVibration stops the motors when it reaches zero or below.
  /// </summary>
  private float VibrationTimer;

  private InputManager()
  {
  }

  public static InputManager Instance
  {
    get
    {
      if (_HasBeenDestroyed)
      {
        return null;
      }

      if (_Instance == null)
      {
        GameObject InputMngr = new GameObject("Input Manager");
        _Instance = InputMngr.AddComponent<InputManager>();
        DontDestroyOnLoad(InputMngr);
      }

      return _Instance;
    }
  }

  public static bool HasBeenDestroyed
  {
    get
    {
      return _HasBeenDestroyed;
    }
  }

  void Start()
  {
    InitializeGameController();
  }

  void OnDestroy()
  {
    _HasBeenDestroyed = true;
  }

  void Update()
  {
    // The controller is polled first so CheckLastInputMethod sees this frame's controller state.
    Controller.OnUpdate();
    
    CheckLastInputMethod();
    ProcessVibration();
  }

  public Vector3 MousePosition
  {
    get
    {
      return Input.mousePosition;
    }
  }

  public Vector2 CursorAxis
  {
    get
    {
      Vector2 ControllerAxis = Controller.JoystickAxis;
      // Opposite keys cancel: holding Right and Left together gives 0.
      float Horizontal = ((Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) ? 1 : 0) + ((Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) ? -1 : 0);
      float Vertical = ((Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) ? 1 : 0) + ((Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) ? -1 : 0);
      // Diagonals are clamped, so (1, 1), of length about 1.414, becomes about (0.707, 0.707).
      Vector2 KeyboardAxis = Vector2.ClampMagnitude(new Vector2(Horizontal, Vertical), 1.0f);

      // The source with the larger magnitude wins whole, and the two are never added; on a tie the
      // controller axis is returned.
      if (KeyboardAxis.magnitude > ControllerAxis.magnitude)
      {
        return KeyboardAxis;
      }
      else
      {
        return ControllerAxis;
      }
    }
  }

  public bool Interact
  {
    get
    {
      // True only in the frame Enter, keypad Enter, the A button or the left mouse button goes
      // down.
      return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ||
        Controller.GetButtonDown(GameController.Buttons.A) || Input.GetMouseButtonDown(0);
    }
  }

  public bool SlowDownCursor
  {
    get
    {
      // Held state of the controller's X button only; no key maps to it.
      return Controller.GetButton(GameController.Buttons.X);
    }
  }

  public bool Pause
  {
    get
    {
      return Input.GetKeyDown(KeyCode.Escape) || Controller.GetButtonDown(GameController.Buttons.Start);
    }
  }

  public float HideTextBox
  {
    get
    {
      float KeyboardAxis = (Input.GetKey(KeyCode.Space) ? 1.0f : 0.0f);
      float ControllerAxis = Controller.GetAxis(GameController.Axes.LeftTrigger);

      // Space gives 0 or 1 and the trigger gives its analog value, so a half-pulled trigger yields
      // 0.5 unless Space is held.
      return Mathf.Max(KeyboardAxis, ControllerAxis);
    }
  }

  public float ShowInventory
  {
    get
    {
      float KeyboardAxis = (Input.GetKey(KeyCode.I) ? 1.0f : 0.0f);
      float ControllerAxis = Controller.GetAxis(GameController.Axes.RightTrigger);

      return Mathf.Max(KeyboardAxis, ControllerAxis);
    }
  }

  public bool EnterText
  {
    get
    {
      // Same inputs as Interact without the mouse click; UISubmit reads the same inputs.
      return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ||
        Controller.GetButtonDown(GameController.Buttons.A);
    }
  }

  public float UIHorizontal
  {
    get
    {
      float KeyboardAxis = (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) ? 1 : 0) +
        (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) ? -1 : 0);
      float ControllerJoystickAxis = 0.0f;

      // The stick counts only past BUTTON_DEAD_ZONE and is snapped to ±1 there. Keyboard, stick
      // and D-pad are summed, then clamped to [-1, 1].
      if (Controller.GetAxis(GameController.Axes.LeftJoystickX) >= GameController.BUTTON_DEAD_ZONE)
      {
        ControllerJoystickAxis = 1.0f;
      }
      else if (Controller.GetAxis(GameController.Axes.LeftJoystickX) <= -GameController.BUTTON_DEAD_ZONE)
      {
        ControllerJoystickAxis = -1.0f;
      }

      // Example: D held (1) plus the stick pushed right past the dead zone (1) sums to 2, clamped
      // to 1; D held with the stick pushed left gives 0.
      return Mathf.Clamp((KeyboardAxis + ControllerJoystickAxis + Controller.GetAxis(GameController.Axes.DPadX)), -1.0f, 1.0f);
    }
  }

  public float UIVertical
  {
    get
    {
      float KeyboardAxis = (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W) ? 1 : 0) +
        (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) ? -1 : 0);
      float ControllerJoystickAxis = 0.0f;

      if (Controller.GetAxis(GameController.Axes.LeftJoystickY) >= GameController.BUTTON_DEAD_ZONE)
      {
        ControllerJoystickAxis = 1.0f;
      }
      else if (Controller.GetAxis(GameController.Axes.LeftJoystickY) <= -GameController.BUTTON_DEAD_ZONE)
      {
        ControllerJoystickAxis = -1.0f;
      }
      
      return Mathf.Clamp((KeyboardAxis + ControllerJoystickAxis + Controller.GetAxis(GameController.Axes.DPadY)), -1.0f, 1.0f);
    }
  }

  public bool UIUp
  {
    get
    {
      // Key-down, or the controller's stick-direction and D-pad buttons going down, so it fires
      // once per press rather than while held.
      return Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) ||
        Controller.GetButtonDown(GameController.Buttons.LeftJoystickUp) || Controller.GetButtonDown(GameController.Buttons.DPadUp);
    }
  }

  public bool UIRight
  {
    get
    {
      return Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) ||
        Controller.GetButtonDown(GameController.Buttons.LeftJoystickRight) || Controller.GetButtonDown(GameController.Buttons.DPadRight);
    }
  }

  public bool UIDown
  {
    get
    {
      return Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) ||
        Controller.GetButtonDown(GameController.Buttons.LeftJoystickDown) || Controller.GetButtonDown(GameController.Buttons.DPadDown);
    }
  }

  public bool UILeft
  {
    get
    {
      return Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) ||
        Controller.GetButtonDown(GameController.Buttons.LeftJoystickLeft) || Controller.GetButtonDown(GameController.Buttons.DPadLeft);
    }
  }

  public bool UISubmit
  {
    get
    {
      return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ||
        Controller.GetButtonDown(GameController.Buttons.A);
    }
  }

  public bool UICancel
  {
    get
    {
      // Cancel also accepts the right mouse button (index 1).
      return Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1) ||
        Controller.GetButtonDown(GameController.Buttons.B);
    }
  }

  public InputMethods LastUsedInputMethod
  {
    get
    {
      return _LastUsedInputMethod;
    }
  }

  public event System.Action<InputMethods> OnInputMethodChange;

  private void CheckLastInputMethod()
  {
    // Priority is mouse, then keyboard, then gamepad: if the mouse moved this frame, key presses
    // in the same frame do not switch the method.
    if (IsMouseUsed())
    {
      if (this._LastUsedInputMethod != InputMethods.Mouse)
      {
        this._LastUsedInputMethod = InputMethods.Mouse;

        if (OnInputMethodChange != null)
        {
          OnInputMethodChange.Invoke(_LastUsedInputMethod);
        }

        Debug.Log("Changed input method to: Mouse.");
      }
    }
    else if (IsKeyboardUsed())
    {
      if (this._LastUsedInputMethod != InputMethods.Keyboard)
      {
        this._LastUsedInputMethod = InputMethods.Keyboard;

        if (OnInputMethodChange != null)
        {
          OnInputMethodChange.Invoke(_LastUsedInputMethod);
        }

        Debug.Log("Changed input method to: Keyboard.");
      }
    }
    else if (Controller.IsBeingUsed() && this._LastUsedInputMethod != InputMethods.Gamepad)
    {
      // Reached only when neither mouse nor keyboard use was seen this frame and the controller
      // reports use.
      this._LastUsedInputMethod = InputMethods.Gamepad;

      if (OnInputMethodChange != null)
      {
        OnInputMethodChange.Invoke(_LastUsedInputMethod);
      }

      Debug.Log("Changed input method to: Gamepad.");
    }

    // Updated every frame on every branch, so movement is measured from one frame to the next.
    OldMousePosition = MousePosition;
  }

  private bool IsMouseUsed()
  {
    // Without a mouse, neither movement nor clicks count.
    if (!Input.mousePresent)
    {
      return false;
    }

    if (MousePosition != OldMousePosition)
    {
      return true;
    }

    // Buttons 0 to 2 are left, right and middle; only a press in this very frame counts.
    for (short i = 0; i < 3; i++)
    {
      if (Input.GetMouseButtonDown(i))
      {
        return true;
      }
    }

    return false;
  }

  private bool IsKeyboardUsed()
  {
    // Only keys this class binds count, and only on the frame they go down; holding a key does not
    // keep the method on Keyboard.
    if (Input.GetKeyDown(KeyCode.UpArrow))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.DownArrow))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.RightArrow))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.LeftArrow))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.W))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.A))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.S))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.D))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.KeypadEnter))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.Return))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.Escape))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.Space))
    {
      return true;
    }

    if (Input.GetKeyDown(KeyCode.I))
    {
      return true;
    }

    return false;
  }

  private void InitializeGameController()
  {
    // The setting chooses XInput or the platform's joystick backend. It is read once, at Start.
    if (GameManager.Instance.GameSettings.Data.EnableXInput)
    {
      Controller = new GameController_XInput();
    }
    else if (Application.platform == RuntimePlatform.LinuxPlayer)
    {
      Controller = new GameController_Linux();
    }
    else if (Application.platform == RuntimePlatform.OSXPlayer)
    {
      Controller = new GameController_MacOSX();
    }
    else
    {
      Controller = new GameController_Windows();
    }
  }

  public void SetTimedVibration(float Duration)
  {
    // Ignored unless the gamepad was the last input method; a new call sets both motors to 0.5 and
    // restarts the timer.
    if (LastUsedInputMethod != InputMethods.Gamepad)
    {
      return;
    }

    Controller.SetVibration(0.5f, 0.5f);
    VibrationTimer = Duration;
  }

  private void ProcessVibration()
  {
    if (VibrationTimer <= 0.0f)
    {
      return;
    }

    // Example: a timer of 0.2 with a 0.25 s frame drops to -0.05, and the motors stop this frame;
    // later frames return early, so the stop is sent once.
    VibrationTimer -= Time.deltaTime;

    if (VibrationTimer <= 0.0f)
    {
      Controller.SetVibration(0.0f, 0.0f);
    }
  }
}
