using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pause menu window; the pause input closes it, and the exit callback runs after hiding is done.
/// </summary>
public class PauseManager : WindowManager
{
    [SerializeField]
    private BackToMenuWindowManager BackToMenuWindow; // Back to main menu window
    [SerializeField]
    private Selectable DefaultSelection; // Default menu element to be selected

    private CanvasGroup WindowCanvasGroup; // Main canvas group, used to enable/disable interactivity

    private System.Action ExitWindowCallback; // Method to be called when the window is exited

    #region Initialization

    protected override void Awake()
    {
        base.Awake();

        // Get the required components
        WindowCanvasGroup = GetComponent<CanvasGroup>();
    }

    #endregion

    private void Update()
    {
        // The same Pause input that opened the menu closes it.
        if(InputManager.Instance.Pause)
        {
            Hide();
        }
    }

    /// <summary>
    /// Shows the window
    /// </summary>
    /// <param name="ExitWindowCallback">Method to be called after exiting the window</param>
    public void Show(System.Action ExitWindowCallback)
    {
        // Initialize the manager
        if (!Initialize())
        {
            return;
        }

        this.ExitWindowCallback = ExitWindowCallback;

        // Enable ray casts
        WindowCanvasGroup.blocksRaycasts = true;
        WindowCanvasGroup.interactable = true;

        // Standarize the navigation
        DefaultSelection.Select();
    }

    #region Window Handling

    protected override bool Hide()
    {
        if (!base.Hide())
        {
            return false;
        }

        // Disable ray casts
        WindowCanvasGroup.blocksRaycasts = false;
        WindowCanvasGroup.interactable = false;

        return true;
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        // Window exit callback exists
        if (ExitWindowCallback != null)
        {
            ExitWindowCallback();
        }
    }

    #endregion

    // Exit from pause menu
    public void GoBack()
    {
        Hide();
    }

    public void Exit()
    {
        // Disabled while the quit window is open so a Pause press cannot close the pause menu
        // underneath it.
        enabled = false;

        // Get a reference to the LastSelectedButton
        Button LastSelectedButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();

        // Show the quit window
        BackToMenuWindow.Show(delegate
        {
            // Focus returns to the button that opened the quit window, and pause input works
            // again.
            LastSelectedButton.Select();
            enabled = true;
        });
    }
}
