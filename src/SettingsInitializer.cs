/*
 * On Start, applies the stored sound settings and then the saved width, height and full-screen
 * flag, so the game opens as last configured.
 */
using UnityEngine;

public class SettingsInitializer : MonoBehaviour
{
    private void Start()
    {
        SoundManager.Instance.InitializeSoundSettings();

        Screen.SetResolution(
            GameManager.Instance.GameSettings.Data.ResolutionWidth,
            GameManager.Instance.GameSettings.Data.ResolutionHeight,
            GameManager.Instance.GameSettings.Data.FullScreen);
    }
}
