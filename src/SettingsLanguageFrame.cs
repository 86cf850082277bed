/*
 * Cycles through languages by index with wraparound. Each step reloads the localization texts and
 * stores the language in the settings data. The label then shows the text for the language_name
 * key, read after the new texts are loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsLanguageFrame : SettingsFrameBase
{
    [Header("Language Settings")] [SerializeField]
    private Text SettingsText;

    private int SelectedSettingValue;

    private int TotalSettingValues;

    protected override void Awake()
    {
        base.Awake();

        // Number of selectable languages. Indices 0 and 1 are cast straight to
        // LocalizationManager.Languages, so they must line up with that enum's values.
        TotalSettingValues = 2;
    }

    public override void InitializeValue()
    {
        base.InitializeValue();

        SelectedSettingValue = (int)GameManager.Instance.LocalizationManager.CurrentLanguage;

        SettingsText.text = GameManager.Instance.LocalizationManager.GetText("language_name");
    }

    public override void ChangeSettingLeft()
    {
        // Wraps around. Stepping left from 0 gives TotalSettingValues - 1, which is 1.
        SelectedSettingValue--;
        if (SelectedSettingValue < 0)
        {
            SelectedSettingValue = TotalSettingValues - 1;
        }

        SetLanguage();

        base.ChangeSettingLeft();
    }

    public override void ChangeSettingRight()
    {
        SelectedSettingValue++;
        if (SelectedSettingValue >= TotalSettingValues)
        {
            SelectedSettingValue = 0;
        }

        SetLanguage();

        base.ChangeSettingRight();
    }

    private void SetLanguage()
    {
        // LoadTexts runs before GetText, so the label is taken from the newly loaded language.
        var Language = (LocalizationManager.Languages)SelectedSettingValue;

        GameManager.Instance.LocalizationManager.LoadTexts(Language);

        GameManager.Instance.GameSettings.Data.Language = Language;

        SettingsText.text = GameManager.Instance.LocalizationManager.GetText("language_name");
    }
}
