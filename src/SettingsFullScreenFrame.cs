/*
 * Toggles full-screen mode. Either arrow flips the flag, applies it to Screen.fullScreen, stores
 * it in the settings data and shows a localized yes or no. The label is refreshed whenever the
 * language changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsFullScreenFrame : SettingsFrameBase
{
    [Header("Full Screen Settings")]
    public Text SettingsText;

    private bool FullScreenEnabled;

    protected override void Awake()
    {
        base.Awake();

        // Subscribed here and removed in OnDestroy. The removal is skipped once the GameManager
        // has been destroyed.
        GameManager.Instance.LocalizationManager.LanguageChanged += Localization_LanguageChanged;
    }

    private void OnDestroy()
    {
        if (!GameManager.HasBeenDestroyed)
        {
            GameManager.Instance.LocalizationManager.LanguageChanged -= Localization_LanguageChanged;
        }
    }

    public override void InitializeValue()
    {
        base.InitializeValue();

        // The live screen state is read, not the saved setting, so the label matches the current
        // mode.
        FullScreenEnabled = Screen.fullScreen;
        UpdateSettingText();
    }

    public override void ChangeSettingLeft()
    {
        base.ChangeSettingLeft();

        SetFullScreen();
    }

    public override void ChangeSettingRight()
    {
        base.ChangeSettingRight();

        SetFullScreen();
    }

    private void SetFullScreen()
    {
        // Both arrows just invert the flag, so left and right act the same for this two-state
        // value.
        FullScreenEnabled = !FullScreenEnabled;
        Screen.fullScreen = FullScreenEnabled;

        GameManager.Instance.GameSettings.Data.FullScreen = FullScreenEnabled;

        UpdateSettingText();
    }

    private void UpdateSettingText()
    {
        SettingsText.text = FullScreenEnabled
            ? GameManager.Instance.LocalizationManager.GetText("yes")
            : GameManager.Instance.LocalizationManager.GetText("no");
    }

    private void Localization_LanguageChanged(LocalizationManager.Languages Language)
    {
        UpdateSettingText();
    }
}
