/*
 * SFX volume slider in steps of 0.1, clamped to 0–1. Each change fills the bar, sets
 * SoundManager.SoundVolume and stores the value in the settings data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsSFXVolumeFrame : SettingsFrameBase
{
    [Header("SFX Volume Settings")]
    [SerializeField] private Image VolumeBarImage;

    private float SliderValue;

    public override void InitializeValue()
    {
        base.InitializeValue();

        SliderValue = GameManager.Instance.GameSettings.Data.SoundVolume;

        SetValue(SliderValue);
    }

    public override void ChangeSettingLeft()
    {
        // For example, 0.05 minus 0.1 clamps to 0.
        SliderValue -= .1f;
        SliderValue = Mathf.Max(0, SliderValue);

        SetValue(SliderValue);

        base.ChangeSettingLeft();
    }

    public override void ChangeSettingRight()
    {
        SliderValue += .1f;
        SliderValue = Mathf.Min(1, SliderValue);

        SetValue(SliderValue);

        base.ChangeSettingRight();
    }

    /// <summary>
    /// UI, audio and the stored setting are updated together, so all three stay in step.
    /// </summary>
    private void SetValue(float Value)
    {
        VolumeBarImage.fillAmount = Value;
        SoundManager.Instance.SoundVolume = Value;

        GameManager.Instance.GameSettings.Data.SoundVolume = Value;
    }
}
