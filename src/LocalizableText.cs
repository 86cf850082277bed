using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text that takes its string from TextID and updates again whenever the language changes.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizableText : MonoBehaviour
{
    private Text TextComponent;

    [SerializeField]
    private string TextID = string.Empty;

    private void Awake()
    {
        TextComponent = GetComponent<Text>();
    }

    // Subscribe to language changes
    private void Start()
    {
        // Subscribing in Start, after every Awake, lets the GameManager and its
        // LocalizationManager exist first.
        GameManager.Instance.LocalizationManager.LanguageChanged += Localization_LanguageChanged;

        UpdateText();
    }

    private void OnDestroy()
    {
        // The GameManager may already be gone during shutdown, so the handler is removed only
        // while it exists.
        if (!GameManager.HasBeenDestroyed) // Future proofing for when this object is destroyed after the instance
        {
            GameManager.Instance.LocalizationManager.LanguageChanged -= Localization_LanguageChanged;
        }
    }

    private void Localization_LanguageChanged(LocalizationManager.Languages Language)
    {
        UpdateText();
    }

    // Updates the text based on the current strings
    private void UpdateText()
    {
        TextComponent.text = GameManager.Instance.LocalizationManager.GetText(TextID);
    }
}
