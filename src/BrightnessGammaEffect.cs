using UnityEngine;

/// <summary>
/// Camera effect for the brightness and gamma settings. Each value (0 to 1) goes through its curve
/// of the mapping asset and the result is handed to the renderer through the effect's material.
/// </summary>
public class BrightnessGammaEffect : MonoBehaviour
{
    [SerializeField] private BrightnessGammaMapping Mapping;
    [SerializeField] private Material EffectMaterial;

    private float _Brightness;
    private float _Gamma;

    public float Brightness
    {
        get { return _Brightness; }
        set
        {
            _Brightness = value;
            EffectMaterial.SetFloat("_Brightness", Mapping.BrightnessMap.Evaluate(value));
        }
    }

    public float Gamma
    {
        get { return _Gamma; }
        set
        {
            _Gamma = value;
            EffectMaterial.SetFloat("_Gamma", Mapping.GammaMap.Evaluate(value));
        }
    }

    // The saved values are applied whenever a scene with the camera starts.
    private void Start()
    {
        Brightness = GameManager.Instance.GameSettings.Data.Brightness;
        Gamma = GameManager.Instance.GameSettings.Data.Gamma;
    }
}
