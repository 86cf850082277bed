/*
 * Gamma slider in steps of 0.1, clamped to 0–1. Each value fills the bar, sets Gamma on the main
 * camera's BrightnessGammaEffect and is written into the settings data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsGammaFrame : SettingsFrameBase
{
    [Header("Gamma Settings")] [SerializeField]
    private Image BarImage;

    private BrightnessGammaEffect Effect;

    private float SliderValue;

    protected override void Awake()
    {
        base.Awake();

        // Looked up once. SetValue uses it on every change, so the main camera must carry the
        // effect.
        Effect = Camera.main.GetComponent<BrightnessGammaEffect>();
    }

    public override void InitializeValue()
    {
        base.InitializeValue();

        SliderValue = GameManager.Instance.GameSettings.Data.Gamma;

        SetValue(SliderValue);
    }

    public override void ChangeSettingLeft()
    {
        // For example, 0.05 minus 0.1 gives -0.05, which Mathf.Max clamps to 0.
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
        Effect.Gamma = Value;

        GameManager.Instance.GameSettings.Data.Gamma = Value;
    }
}
