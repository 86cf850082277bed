/*
 * Runs a 0–1 brightness slider that moves in steps of 0.1. Each value fills the bar image, goes to
 * the main camera's BrightnessGammaEffect, and is written into the game settings data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsBrightnessFrame : SettingsFrameBase
{
    [Header("Brightness Settings")] [SerializeField]
    private Image BarImage;

    private BrightnessGammaEffect Effect;

    private float SliderValue;

    protected override void Awake()
    {
        base.Awake();

        // Found once at wake-up. SetValue uses it on every change, so the main camera has to carry
        // this effect.
        Effect = Camera.main.GetComponent<BrightnessGammaEffect>();
    }

    public override void InitializeValue()
    {
        base.InitializeValue();

        SliderValue = GameManager.Instance.GameSettings.Data.Brightness;

        SetValue(SliderValue);
    }

    public override void ChangeSettingLeft()
    {
        // Left lowers the value by 0.1 and clamps it at 0. For example, 0.05 becomes -0.05, then
        // 0.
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
        BarImage.fillAmount = Value;
        Effect.Brightness = Value;

        GameManager.Instance.GameSettings.Data.Brightness = Value;
    }
}
