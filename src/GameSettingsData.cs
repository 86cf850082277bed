/*
 * A settings record that JsonUtility serializes through its public fields. The constructor fills
 * defaults from the system language and current screen mode, with full volumes and mid brightness
 * and gamma.
 */
using UnityEngine;

[System.Serializable]
public class GameSettingsData
{
  public LocalizationManager.Languages Language;
  public int ResolutionWidth;
  public int ResolutionHeight;
  public bool FullScreen;
  public float MusicVolume;
  public float SoundVolume;
  public float Brightness;
  public float Gamma;
  public bool EnableXInput;

  public GameSettingsData()
  {
    Language = LocalizationManager.GetSystemLanguage();
    ResolutionWidth = Screen.width;
    ResolutionHeight = Screen.height;
    FullScreen = Screen.fullScreen;
    MusicVolume = 1.0f;
    SoundVolume = 1.0f;
    Brightness = 0.5f;
    Gamma = 0.5f;
    EnableXInput = true;
  }
}
