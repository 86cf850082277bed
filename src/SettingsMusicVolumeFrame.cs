/*
 * Music volume slider in steps of 0.1, clamped to 0–1. Each change fills the bar, sets
 * SoundManager.MusicVolume and stores the value in the settings data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMusicVolumeFrame : SettingsFrameBase
{
    [Header("Music Volume Settings")] [SerializeField]
    private Image VolumeBarImage;

    private float SliderValue;

    public override void InitializeValue()
    {
        base.InitializeValue();

        SliderValue = GameManager.Instance.GameSettings.Data.MusicVolume;

        SetValue(SliderValue);
    }

    public override void ChangeSettingLeft()
    {
        // For example, 0.95 plus 0.1 on the right step gives 1.05, which clamps to 1.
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

    private void SetValue(float Value)
    {
        VolumeBarImage.fillAmount = Value;
        SoundManager.Instance.MusicVolume = Value;

        GameManager.Instance.GameSettings.Data.MusicVolume = Value;
    }

    /// <summary>
    /// Left empty, so changing the music volume plays no select sound.
    /// </summary>
    protected override void PlaySound()
    {
    }
}
