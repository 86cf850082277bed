using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One arrow button above or below a digit; hovering selects that digit and a left press steps it
/// by one.
/// </summary>
[RequireComponent(typeof(Image))]
public class NumericInputButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    private enum NumericInputButtonModes // Whether the button increments or decrements the value of the number
    {
        Increment,
        Decrement
    }

    [SerializeField]
    private NumericInputManager NumericInputMgr; // Reference to the Numeric Input Manager
    [Space]
    [SerializeField]
    private Image ArrowImage; // Reference to the arrow image (can be up or down)
    [SerializeField]
    private Sprite HoverSprite; // Sprite to be used when a pointer hovers the button
    [Space]
    [SerializeField]
    private int NumberIndex; // Index of the number to be incremented or decremented on the numeric input manager
    [SerializeField]
    private NumericInputButtonModes ButtonMode; // Mode the button is currently using

    private Sprite NormalSprite; // Sprite to use when a pointer is not hovering the button

    private void Awake()
    {
        // The sprite assigned in the editor is captured here so OnPointerExit can restore it.
        NormalSprite = ArrowImage.sprite; // Set the current sprite as the normal sprite
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ArrowImage.sprite = HoverSprite; // Set the sprite to the hover sprite
        // Hovering moves the keyboard and gamepad selection too, so both input paths act on the
        // same digit.
        NumericInputMgr.SelectNumber(NumberIndex); // Selected the corresponding number
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        ArrowImage.sprite = NormalSprite; // Set the sprite to the normal sprite
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // Only the left button steps the digit; right and middle presses are ignored.
        if (eventData.button == PointerEventData.InputButton.Left) // Left click
        {
            sbyte ValueToAdd = ButtonMode == NumericInputButtonModes.Increment ? (sbyte)1 : (sbyte)-1; // Set the value to be added as 1 when incrementing and -1 when decrementing
            NumericInputMgr.ChangeNumber(NumberIndex, ValueToAdd); // Change the number
        }
    }
}

/// <summary>
/// Window for entering up to MAX_LENGTH digits; the correct code's length decides how many digits
/// show, and the mode decides each digit's wrap range.
/// </summary>
public class NumericInputManager : WindowManager
{
    public enum InputModes // The mode of the numeric input
    {
        Unrestricted,
        Time,
        Temperature
    }

    /// <summary>
    /// EnteredCode is the manager's own array, so the callback sees the digits as they were when
    /// the window closed.
    /// </summary>
    public delegate void ExitWindowDelegate(bool IsCodeCorrect, sbyte[] EnteredCode); // Method to be called when the window is hidden

    [Space]
    [SerializeField]
    private GameObject HourColonGO; // The colon between the hour and the minutes
    [SerializeField]
    private GameObject[] DigitsGO; // Digit objects
    [Space]
    [SerializeField]
    private Text[] NumberTexts; // Text components displaying the digits
    [SerializeField]
    private Color NormalColor = Color.white; // Color of the non-selected numbers
    [SerializeField]
    private Color SelectedColor = Color.white; // Color of the selected number

    private InputModes InputMode; // Mode of the current numeric input
    private CanvasGroup NumericInputCanvasGroup; // Canvas group of the numeric input

    /// <summary>
    /// DigitsGO needs at least this many entries because Show walks all of them; a CorrectCode
    /// longer than this is not accepted by the display arrays.
    /// </summary>
    private const int MAX_LENGTH = 4; // Maximum length of the code
    private int CodeLength; // Length of the code
    private sbyte[] CurrentCode; // Entered code
    private sbyte[] CorrectCode; // Correct code

    /// <summary>
    /// When true, matching the correct code closes the window at once and reports success; when
    /// false the result is always reported as incorrect.
    /// </summary>
    private bool IsAbleToGuess; // Whether the guesser will exit the window after entering a correct number
    private int SelectedNumber; // Index of the currently selected number
    /// <summary>
    /// Latch so a held stick or d-pad moves only one step; it is cleared once both axes return
    /// inside the 0.5 dead zone.
    /// </summary>
    private bool IsButtonPressed; // Whether the gamepad's d-pad or analog stick have been pressed or not

    private ExitWindowDelegate ExitWindowCallback; // Method to be called when the window is hidden   

    #region Initialization

    protected override void Awake()
    {
        base.Awake();

        // Get the required components
        NumericInputCanvasGroup = GetComponent<CanvasGroup>();
    }

    #endregion

    // Update is called once per frame
    private void Update()
    {
        // Don't process input while the room is paused
        if (GameManager.Instance.CurrentRoom.IsPaused)
        {
            return;
        }

        ProcessInput();
    }

    /// <summary>
    /// Shows the window with the desired InputMode and the correct code.
    /// </summary>
    /// <param name="InputMode">Mode the code will accept as inputs</param>
    /// <param name="CorrectCode">Correct code. The length of this parameter sets the length of the code</param>
    /// <param name="DefaultCode">Default code to be shown</param>
    /// <param name="IsAbleToGuess">Whether the guesser will exit the window after entering a correct number</param>
    /// <param name="ExitWindowCallback">Method to be called after exiting the window</param>
    public void Show(InputModes InputMode, sbyte[] CorrectCode, sbyte[] DefaultCode, bool IsAbleToGuess, ExitWindowDelegate ExitWindowCallback)
    {
        // Initialize the manager
        if (!Initialize())
        {
            return;
        }

        this.InputMode = InputMode;
        this.CorrectCode = CorrectCode;
        this.IsAbleToGuess = IsAbleToGuess;
        this.ExitWindowCallback = ExitWindowCallback;

        // CodeLength follows CorrectCode, so CorrectCode must not be null and its length sets
        // every later loop bound.
        CodeLength = CorrectCode.Length;

        // Without a DefaultCode every digit starts at 0, and so does its text.
        CurrentCode = new sbyte[CodeLength];
        for (int i = 0; i < CodeLength; i++)
        {
            NumberTexts[i].text = CurrentCode[i].ToString();
        }

        // Enable the hour colon if the mode is Time
        HourColonGO.SetActive(InputMode == InputModes.Time);
        // Enable the digits
        for (int i = 0; i < MAX_LENGTH; i++)
        {
            // Digits past CodeLength are hidden, so a two-digit temperature code uses only the
            // first two slots.
            DigitsGO[i].SetActive(i < CodeLength);
        }


        // Default code is set
        if (DefaultCode !=  null)
        {
            // DefaultCode must hold at least CodeLength entries.
            for (int i = 0; i < CodeLength; i++)
            {
                // Default values are copied without wrapping, so an out-of-range default stays
                // until the digit is changed.
                CurrentCode[i] = DefaultCode[i];
                NumberTexts[i].text = CurrentCode[i].ToString();

            }
        }

        // Select the first number
        SelectNumber(0);

        // Enable ray casts
        NumericInputCanvasGroup.blocksRaycasts = true;
        NumericInputCanvasGroup.interactable = true;
    }

    #region Window Handling

    protected override bool Hide()
    {
        if (!base.Hide())
        {
            return false;
        }

        // Disable ray casts
        NumericInputCanvasGroup.blocksRaycasts = false;
        NumericInputCanvasGroup.interactable = false;

        return true;
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        // Window exit callback exists
        if (ExitWindowCallback != null)
        {
            // Guessing is allowed and the entered code is correct
            if (CheckCode() && IsAbleToGuess)
            {
                // Call the callback. IsCodeCorrect = true, Code = entered code
                ExitWindowCallback(true, CurrentCode);
            }
            else
            {
                // Call the callback. IsCodeCorrect = false, Code = entered code
                ExitWindowCallback(false, CurrentCode);
            }
        }
    }

    #endregion

    // Changes a number in the code and wraps it
    public void ChangeNumber(int Index, sbyte ValueToAdd)
    {
        // Stepping first and then clamping gives wraparound, for example 9 + 1 becomes 10 and then
        // wraps to 0.
        CurrentCode[Index] += ValueToAdd;
        switch (InputMode)
        {
            case InputModes.Unrestricted:
                {
                    if (CurrentCode[Index] > 9)
                    {
                        CurrentCode[Index] = 0;
                    }
                    else if (CurrentCode[Index] < 0)
                    {
                        CurrentCode[Index] = 9;
                    }
                }
                break;
            case InputModes.Time:
                {
                    switch (Index)
                    {
                        case 0: // Hour 10s
                            {
                                if (CurrentCode[Index] > 1)
                                {
                                    CurrentCode[Index] = 0;
                                }
                                else if (CurrentCode[Index] < 0)
                                {
                                    CurrentCode[Index] = 1;
                                }

                                // With the tens of hours at 1, the ones digit is limited to 1, so
                                // the highest hour is 11 (for example 19 becomes 11).
                                if(CurrentCode[Index] == 1 && CurrentCode[1] > 1)
                                {
                                    CurrentCode[1] = 1;
                                    NumberTexts[1].text = 1.ToString();
                                }
                            }
                            break;
                        case 1: // Hour 1s
                            {
                                if (CurrentCode[Index] > 9)
                                {
                                    CurrentCode[Index] = 0;
                                }
                                else if (CurrentCode[Index] < 0)
                                {
                                    CurrentCode[Index] = 9;
                                }

                                // Setting the hour ones above 1 forces the tens to 0, so 1 then 5
                                // gives 05 rather than 15.
                                if (CurrentCode[Index] > 1 && CurrentCode[0] > 0)
                                {
                                    CurrentCode[0] = 0;
                                    NumberTexts[0].text = 0.ToString();
                                }
                            }
                            break;
                        case 2: // Minutes 10s
                            {
                                // Tens of minutes run 0 to 5, so the minutes stay in 00 to 59.
                                if (CurrentCode[Index] > 5)
                                {
                                    CurrentCode[Index] = 0;
                                }
                                else if (CurrentCode[Index] < 0)
                                {
                                    CurrentCode[Index] = 5;
                                }
                            }
                            break;
                        case 3: // Minutes 1s
                            {
                                if (CurrentCode[Index] > 9)
                                {
                                    CurrentCode[Index] = 0;
                                }
                                else if (CurrentCode[Index] < 0)
                                {
                                    CurrentCode[Index] = 9;
                                }
                            }
                            break;
                    }
                }
                break;
            case InputModes.Temperature:
                {
                    switch (Index)
                    {
                        case 0: // Temperature 10s
                            {
                                // Tens of degrees wrap between 2 and 8, so the shown temperature
                                // ranges from 20 to 89.
                                if (CurrentCode[Index] > 8)
                                {
                                    CurrentCode[Index] = 2;
                                }
                                else if (CurrentCode[Index] < 2)
                                {
                                    CurrentCode[Index] = 8;
                                }
                            }
                            break;
                        case 1: // Temperature 1s
                            {
                                if (CurrentCode[Index] > 9)
                                {
                                    CurrentCode[Index] = 0;
                                }
                                else if (CurrentCode[Index] < 0)
                                {
                                    CurrentCode[Index] = 9;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        // Set the number text
        NumberTexts[Index].text = CurrentCode[Index].ToString();

        // Guessing is allowed and the entered code is correct
        if (CheckCode() && IsAbleToGuess)
        {
            Hide();
        }
    }

    // Selects the specified number. Wraps around when the index is out of bounds
    public void SelectNumber(int Index)
    {
        SelectedNumber = Index;

        // Selection wraps: moving left from the first digit goes to the last, and moving right
        // from the last goes back to the first.
        if (SelectedNumber < 0)
        {
            SelectedNumber = CodeLength - 1;
        }
        else if (SelectedNumber >= CodeLength)
        {
            SelectedNumber = 0;
        }

        for (int i = 0; i < CodeLength; i++)
        {
            NumberTexts[i].color = (i == SelectedNumber) ? SelectedColor : NormalColor;
        }
    }

    #region Input

    // Processes player input
    private void ProcessInput()
    {
        // Cancel
        if (InputManager.Instance.UICancel)
        {
            // Leaving through Cancel still runs OnHidden, which reports correctness from the
            // current digits.
            Hide(); // We are leaving without approving the code
            return;
        }

        // No button is being held
        if (!IsButtonPressed)
        {
            // Change number
            if (InputManager.Instance.UIHorizontal > 0.5)
            {
                SelectNumber(SelectedNumber + 1); // Select next number
                IsButtonPressed = true; // Button pressed
            }
            else if (InputManager.Instance.UIHorizontal < -0.5)
            {
                SelectNumber(SelectedNumber - 1); // Select previous number
                IsButtonPressed = true; // Button pressed
            }

            // Change selected number
            if (InputManager.Instance.UIVertical > 0.5)
            {
                ChangeNumber(SelectedNumber, 1); // Increase currently selected number
                IsButtonPressed = true; // Button pressed
            }
            else if (InputManager.Instance.UIVertical < -0.5)
            {
                ChangeNumber(SelectedNumber, -1); // Decrease currently selected number
                IsButtonPressed = true; // Button pressed
            }
        }
        // Check if the buttons are released
        else
        {
            // The latch releases only when both axes are back within -0.5 to 0.5.
            if (InputManager.Instance.UIHorizontal >= -0.5f && InputManager.Instance.UIHorizontal <= 0.5 && InputManager.Instance.UIVertical >= -0.5f && InputManager.Instance.UIVertical <= 0.5)
            {
                IsButtonPressed = false;
            }
        }
    }

    #endregion

    // Check if the code is correct
    private bool CheckCode()
    {
        // Test all digits
        for (int i = 0; i < CodeLength; i++)
        {
            // Compares only the first CodeLength digits, so CorrectCode sets the length being
            // checked.
            if(CurrentCode[i] != CorrectCode[i])
            {
                return false;
            }
        }

        return true;
    }
}
