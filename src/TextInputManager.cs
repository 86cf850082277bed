/*
 * Shows a text-entry window on top of WindowManager's open and hide cycle, and hands the typed
 * text to a caller-supplied callback once the window has finished hiding. Show proceeds only from
 * the hidden state, clears the field and enables input. The enter-text input or EnterText starts
 * hiding, which base.Hide permits only while the window is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TextInputManager : WindowManager {

    [SerializeField] private Text DescriptionText;
    [SerializeField] private Text PlaceholderText;
    [SerializeField] private InputField TextInputField;
    [SerializeField] private Selectable DefaultSelection;

    private CanvasGroup TextInputCanvasGroup;

    private Action<string> ExitWindowCallback;



    protected override void Awake() {
        base.Awake();

        // Components
        TextInputCanvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Runs only while Open, since WindowManager enables the component on reaching Open and
    /// disables it in Hide.
    /// </summary>
    private void Update() {
        if (InputManager.Instance.EnterText) {
            Hide();
        }
    }



    public void Show(string Description, string Placeholder, Action<string> ExitWindowCallback) {
        // Check requirements
        if (!Initialize()) return;

        // Set text content
        DescriptionText.text = Description;
        PlaceholderText.text = Placeholder;
        TextInputField.text = string.Empty;

        this.ExitWindowCallback = ExitWindowCallback;

        // Enable text input
        TextInputCanvasGroup.blocksRaycasts = true;
        TextInputCanvasGroup.interactable = true;
        DefaultSelection.Select();
    }

    protected override bool Hide() {
        // Check requirements
        if (!base.Hide()) return false;

        // Disable text input
        TextInputCanvasGroup.blocksRaycasts = false;
        TextInputCanvasGroup.interactable = false;

        return true;
    }

    protected override void OnHidden() {
        base.OnHidden();

        if (ExitWindowCallback != null) {
            // Called after the hide animation's state exits; input has been non-interactable since
            // Hide, so this passes the text as entered.
            ExitWindowCallback(TextInputField.text);
        }
    }

    public void EnterText() {
        Hide();
    }

}
