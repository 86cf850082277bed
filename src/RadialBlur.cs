using UnityEngine;

/// <summary>
/// Camera effect that blurs outward from a point of the viewport. A transition raises the blur to
/// its strength over a duration, frame by frame, and hands it to the renderer through the material.
/// </summary>
public class RadialBlur : MonoBehaviour
{
    [SerializeField] private Material EffectMaterial;

    private float Strength;
    private float Duration;
    private float Timer;

    private void Awake()
    {
        // Update only runs while a transition is going on
        enabled = false;
    }

    private void Update()
    {
        Timer += Time.deltaTime;

        EffectMaterial.SetFloat("_Strength", Mathf.Lerp(0, Strength, Timer / Duration));

        if (Timer >= Duration)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Center is in viewport space (0 to 1 on each axis).
    /// </summary>
    public void SetRadialBlurTransition(Vector2 Center, float Strength, float Duration)
    {
        EffectMaterial.SetFloat("_CenterX", Center.x);
        EffectMaterial.SetFloat("_CenterY", Center.y);

        this.Strength = Strength;
        this.Duration = Duration;
        Timer = 0;

        enabled = true;
    }
}
