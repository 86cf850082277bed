using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirmation window that writes the save and then reports success, error or cancel through its
/// exit callback.
/// </summary>
public class SaveWindowManager : WindowManager
{
    public enum SaveResults // Result of the save window
    {
        SaveSuccess,
        SaveError,
        SaveCanceled
    }

    [SerializeField]
    private Button DefaultSelection; // Button to be selected by default

    private CanvasGroup SaveWindowCanvasGroup; // CanvasGroup of the window

    /// <summary>
    /// Not reset in Show, so it keeps the last outcome until Save or Cancel sets a new one.
    /// </summary>
    private SaveResults SaveResult; // Outcome of the User's interaction with the window and the GameData

    private Globals.Scenes Location; // Location where the game will be saved
    private System.Action<SaveResults> ExitWindowCallback; // Function to be called when the window is exited

    #region Initialization

    protected override void Awake()
    {
        base.Awake();

        SaveWindowCanvasGroup = GetComponent<CanvasGroup>();
    }

    #endregion

    /// <summary>
    /// Shows the window
    /// </summary>
    /// <param name="Location">Location where the game will be saved</param>
    /// <param name="ExitWindowCallback">Method invoked when the window is exited</param>
    public void Show(Globals.Scenes Location, System.Action<SaveResults> ExitWindowCallback)
    {
        // Initialize the manager
        if (!Initialize())
        {
            return;
        }

        this.Location = Location;
        this.ExitWindowCallback = ExitWindowCallback;

        // Enable ray casts
        SaveWindowCanvasGroup.blocksRaycasts = true;
        SaveWindowCanvasGroup.interactable = true;

        DefaultSelection.Select(); // Select the default selection
    }

    #region Window Handling

    protected override bool Hide()
    {
        if (!base.Hide())
        {
            return false;
        }

        // Disable ray casts
        SaveWindowCanvasGroup.blocksRaycasts = false;
        SaveWindowCanvasGroup.interactable = false;

        return true;
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        // Exit callback exists
        if (ExitWindowCallback != null)
        {
            ExitWindowCallback(SaveResult);
        }
    }

    #endregion

    public void Save()
    {
        // Record the save game state
        GameManager.Instance.GameState.IsThereGameState = true;
        GameManager.Instance.GameState.SaveRoom = Location;

        // Save the game and record the result
        GameData.SaveResult Result = GameManager.Instance.GameData.Save();
        // Any failure result maps to SaveError.
        SaveResult = Result == GameData.SaveResult.Success ? SaveResults.SaveSuccess : SaveResults.SaveError;

        Hide(); // Exit
    }

    public void Cancel()
    {
        // Every way of leaving without saving should go through here so the callback receives
        // SaveCanceled.
        SaveResult = SaveResults.SaveCanceled; // Set the result of the window to cancel. Note: the user might not actually choose to cancel (e.g. they press the Cancel key or Triangle button)

        Hide(); // Exit
    }
}
