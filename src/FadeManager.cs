using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the screen in and out
/// </summary>
[RequireComponent(typeof(Image))]
public class FadeManager : MonoBehaviour
{
    private Image FadeImage;

    private float Timer;

    private float OldAlpha;
    private float NewAlpha;

    /// <summary>
    /// The RGB comes from NewColor at once, so only alpha is animated and the color does not blend.
    /// </summary>
    private Color NewColor; // Color to fade to

    private float Duration; // How long to wait for the effect to finish

    private System.Action Callback;

    #region Initialization

    private void Awake()
    {
        FadeImage = GetComponent<Image>(); // Component reference

        // Don't update anything on Start
        enabled = false;
    }

    #endregion

    private void Update()
    {
        // Calculate the change from one alpha value to the other
        float Value = Mathf.Lerp(OldAlpha, NewAlpha, Timer);

        // Change the value to the image
        FadeImage.color = new Color(NewColor.r, NewColor.g, NewColor.b, Value);

        // The last frame is drawn at Timer 1 or higher before finishing, so Lerp clamps to exactly
        // NewAlpha.
        if (Timer >= 1) // Reached maximum effect
        {
            if (NewAlpha == 0) // This was a fade in
            {
                // Hiding the image after it reaches full transparency keeps it from blocking UI
                // raycasts.
                FadeImage.enabled = false; // Disable fade when finished
            }

            // Disable this component
            enabled = false;

            if(Callback != null)
            {
                // The callback runs after disabling, so a callback that starts a new fade keeps
                // it running.
                Callback(); // Send the callback
            }
        }

        Timer += Time.deltaTime / Duration;
    }

    #region Sets

    /// <summary>
    /// Instantly fades to a new alpha value over a Duration amount of time (0.5f by default)
    /// </summary>
    /// <param name="NewAlpha">Value to fade to</param>
    public void SetFade(float NewAlpha)
    {
        SetFade(NewAlpha, Color.black, 0.5f);
    }

    /// <summary>
    /// Instantly fades to a new alpha value over a Duration amount of time (0.5f by default)
    /// </summary>
    /// <param name="NewAlpha">Value to fade to</param>
    /// <param name="Callback">Callback to send when the fade finishes</param>
    public void SetFade(float NewAlpha, System.Action Callback)
    {
        SetFade(NewAlpha, Color.black, 0.5f, Callback);
    }

    /// <summary>
    /// Instantly fades to a new alpha value over a Duration amount of time (0.5f by default)
    /// </summary>
    /// <param name="NewAlpha">Value to fade to</param>
    /// <param name="NewColor">Color to fade to</param>
    /// <param name="Duration">Time it will take for the fade to finish</param>
    public void SetFade(float NewAlpha, Color NewColor, float Duration)
    {
        SetFade(NewAlpha, NewColor, Duration, null);
    }

    /// <summary>
    /// Instantly fades to a new alpha value over a Duration amount of time
    /// </summary>
    /// <param name="NewAlpha">Value to fade to</param>
    /// <param name="NewColor">Color to fade to</param>
    /// <param name="Duration">Time it will take for the fade to finish</param>
    /// <param name="Callback">Callback to send when the fade finishes</param>
    public void SetFade(float NewAlpha, Color NewColor, float Duration, System.Action Callback)
    {
        // No fade duration
        if (Duration == 0)
        {
            FadeImage.enabled = NewAlpha > 0; // Disable if the new alpha is 0      
            FadeImage.color = new Color(NewColor.r, NewColor.g, NewColor.b, NewAlpha);

            if (Callback != null)
            {
                Callback(); // Send the callback
            }

            return;
        }

        // Reset timer
        Timer = 0.0f;

        // Record the old alpha value
        this.OldAlpha = FadeImage.color.a;

        // Set new values
        this.NewAlpha = NewAlpha;
        this.NewColor = NewColor;
        this.Duration = Duration;
        this.Callback = Callback;

        // For a fade to 0 the image is left as it is and turned off only when the fade ends in
        // Update.
        if (NewAlpha > 0)
        {
            FadeImage.enabled = true; // Enable image
        }

        // Enable this component to execute Update
        enabled = true;
    }

    #endregion
}
