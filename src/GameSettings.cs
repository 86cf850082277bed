/*
 * Keeps the player's settings in Settings.json under Unity's persistent data path. Constructing
 * one loads at once. A missing file, or one that fails to parse, is replaced by defaults that are
 * written out immediately, so Data is set after construction. Save writes Data back as indented
 * JSON over the file.
 */
using System.IO;
using UnityEngine;

public class GameSettings
{
  public GameSettingsData Data { get; private set; }
  
  /// <summary>
  /// Set by a field initializer, so it is ready before the constructor calls Load.
  /// </summary>
  private readonly string SettingsDataPath = Path.Combine(Application.persistentDataPath, "Settings.json");

  public GameSettings()
  {
    Load();
  }

  public void Load()
  {
    if (!CheckSaveFile())
      CreateDefaultSaveFile();
    else
      LoadSaveFile();
  }

  public void Save()
  {
    SaveSettingsFile();
  }

  private bool CheckSaveFile()
  {
    return File.Exists(SettingsDataPath);
  }

  private void CreateDefaultSaveFile()
  {
    Debug.Log("Settings.json not found or not valid. Creating a new one...");
    Data = new GameSettingsData();
    SaveSettingsFile();
  }

  private void LoadSaveFile()
  {
    Debug.Log("Settings.json has been found. Loading it...");
    // If the JSON parses to nothing or cannot be parsed, the defaults are written back over the file.
    try
    {
      Data = JsonUtility.FromJson<GameSettingsData>(File.ReadAllText(SettingsDataPath));
    }
    catch (System.ArgumentException)
    {
      Data = null;
    }
    if (Data == null)
      CreateDefaultSaveFile();
  }

  private void SaveSettingsFile()
  {
    Debug.Log("Saving Settings.json...");
    string Json = JsonUtility.ToJson(Data, true);
    File.WriteAllText(SettingsDataPath, Json);
  }
}
