using UnityEngine;

/// <summary>
/// Enables or disables the corresponding control types when the input method changes
/// </summary>
public class ControlsUIManager : MonoBehaviour
{
    /// <summary>
    /// Exactly one of these two prompt sets is active at a time; mouse and keyboard share
    /// KeyboardButtonsGO.
    /// </summary>
    [SerializeField]
    private GameObject
        GamepadButtonsGO,
            KeyboardButtonsGO;

    #region Initialization

    // Use this for initialization
    private void Start()
    {
        // Subscribe to the input method change event
        InputManager.Instance.OnInputMethodChange += OnInputMethodChanged;

        // Update the controls immediately
        UpdateControls(InputManager.Instance.LastUsedInputMethod);
    }

    private void OnDestroy()
    {
        // Unsubscribe from the input method change event
        if (!InputManager.HasBeenDestroyed) // Future proofing for when this object is destroyed after the instance
        {
            InputManager.Instance.OnInputMethodChange -= OnInputMethodChanged;
        }
    }

    #endregion

    // Input method changes
    private void OnInputMethodChanged(InputManager.InputMethods InputMethod)
    {
        // Update the buttons
        UpdateControls(InputMethod);
    }

    // Updates the controls
    private void UpdateControls(InputManager.InputMethods InputMethod)
    {
        // Make sure we are on gamepad mode
        if (InputMethod == InputManager.InputMethods.Gamepad)
        {
            // Enable gamepad buttons
            GamepadButtonsGO.SetActive(true);
            KeyboardButtonsGO.SetActive(false);
        }
        // Keyboard/mouse mode
        else
        {
            // Disable gamepad buttons
            GamepadButtonsGO.SetActive(false);
            KeyboardButtonsGO.SetActive(true);
        }
    }
}
