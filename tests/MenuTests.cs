/*
 * Drive the title scene, the main menu and its exit and settings windows through the shared Player
 * driver, then check the loaded scene, logged output lines, the selected object, shown texts,
 * mixer levels and files on disk. Each test starts from the fresh state GameTest's constructor
 * gives, but the game and its singletons outlive the test. So several tests delete the save or
 * settings file, restore the screen size, or leave the game at the end.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the private Mixer field of SoundManager through the reflection helper and returns the
    /// mixer's exposed parameter; the bool result of GetFloat is dropped.
    /// </summary>
    private static float MixerDB(string Parameter)
    {
        Get<AudioMixer>(SoundManager.Instance, "Mixer").GetFloat(Parameter, out float Value);
        return Value;
    }

    [Fact]
    public void TitlePlaysMusicAppliesSettingsAndMovesOnToTheMenu()
    {
        // Set before the load so the title scene has these settings to apply when it starts.
        GameManager.Instance.GameSettings.Data.MusicVolume = 0.25f;
        GameManager.Instance.GameSettings.Data.ResolutionWidth = 1600;
        GameManager.Instance.GameSettings.Data.ResolutionHeight = 900;

        Player.Load(SceneBuilder.TitleScene);

        Assert.True(Showed("sound: Music"));
        Assert.Equal(-40f, MixerDB("MusicVolume"), 3);
        Assert.Equal(1600, UnityEngine.Screen.width);
        // Waiting out the title animation's full length is what lets the title move on to the main
        // menu by itself.
        Wait(TitleAnimation.Length);
        Assert.Equal("MainMenu", Scene);

        // GameSettings and Screen outlive the test, so the changed volume and resolution are put
        // back for the tests that follow.
        GameManager.Instance.GameSettings.Data.MusicVolume = 1;
        UnityEngine.Screen.SetResolution(1280, 720, false);
    }

    [Fact]
    public void SettingsFileIsWrittenWithDefaultsReadBackAndReplacedWhenEmptyOrBroken()
    {
        string SettingsPath = Path.Combine(DataPath, "Settings.json");
        // Deleting the file first makes the next constructor write a fresh file of defaults, which
        // is then read back as text.
        File.Delete(SettingsPath);

        GameSettingsData Defaults = new GameSettings().Data;
        string Written = File.ReadAllText(SettingsPath);
        Assert.Contains("\"Brightness\": 0.5", Written);
        Assert.Contains("\"EnableXInput\": true", Written);
        Assert.Equal(1f, Defaults.MusicVolume);
        Assert.Equal(UnityEngine.Screen.width, Defaults.ResolutionWidth);

        // Changing only Gamma in the written text shows the file is read: 0.7 comes back instead
        // of the default 0.5.
        File.WriteAllText(SettingsPath, Written.Replace("\"Gamma\": 0.5", "\"Gamma\": 0.7"));
        Assert.Equal(0.7f, new GameSettings().Data.Gamma);

        // The first 20 characters are not valid JSON, so the defaults come back and the file is
        // rewritten with them; an empty file is checked the same way below.
        File.WriteAllText(SettingsPath, Written.Substring(0, 20));
        Assert.Equal(0.5f, new GameSettings().Data.Gamma);
        Assert.Contains("\"Gamma\": 0.5", File.ReadAllText(SettingsPath));

        File.WriteAllText(SettingsPath, "");
        Assert.Equal(0.5f, new GameSettings().Data.Gamma);
        Assert.Contains("\"Gamma\": 0.5", File.ReadAllText(SettingsPath));
    }

    [Fact]
    public void TextsLoadInTheLanguageAndUnknownIdsSaySo()
    {
        LocalizationManager Texts = GameManager.Instance.LocalizationManager;

        // The asserts expect the test text files: the English text of bano_1 is its id, and the
        // Spanish one adds " (es)".
        Assert.Equal("bano_1", Texts.GetText("bano_1"));
        Assert.Equal("The following id has not been found: nothing_1", Texts.GetText("nothing_1"));
        // GameTest's constructor loads English again before the next test, so this switch does not
        // carry over.
        Texts.LoadTexts(LocalizationManager.Languages.Spanish);
        Assert.Equal("bano_1 (es)", Texts.GetText("bano_1"));
        Assert.Equal("laundry_room_4 (es) {0} C ({1} F), {2} C ({3} F)", Texts.GetText("laundry_room_4"));
    }

    [Fact]
    public void NewGameStartsAFreshGameWithTheTimerRunning()
    {
        Player.Load("MainMenu");
        // A medal set beforehand is how the test proves New Game clears the old state.
        State.Medal = 1;

        Do("button MainMenuManager.NewGameButtonClick");
        TimeSpan Started = State.GameTimer.Value;
        // A second of play must move the game timer past the value taken right after the click.
        Wait(1);

        Assert.Equal("Intro", Scene);
        Assert.Equal(0, State.Medal);
        Assert.True(State.GameTimer.Value > Started);
        // Leaves the running game so the next test does not start inside it.
        GameManager.Instance.ExitInGame();
    }

    [Fact]
    public void ContinueOnlyWithASavedGameAndIntoItsRoom()
    {
        // With no save, Continue must stay on the menu and log that its button is not
        // interactable.
        GameManager.Instance.GameData.Delete();
        Player.Load("MainMenu");
        Do("button MainMenuManager.ContinueButtonClick");
        Assert.Equal("MainMenu", Scene);
        Assert.True(Showed("ContinueButton is not interactable"));

        State.IsThereGameState = true;
        State.SaveRoom = Globals.Scenes.Corridor_D;
        State.MasterKey = 1;
        GameManager.Instance.GameData.Save();
        // The state is cleared after saving, so MasterKey 1 and the Corridor_D scene below can
        // only come from the save file that Continue loads.
        GameManager.Instance.GameData.ResetGameState();

        Player.Load("MainMenu");
        Do("button MainMenuManager.ContinueButtonClick");
        Wait(0.1f);

        Assert.Equal("Corridor_D", Scene);
        Assert.Equal(1, State.MasterKey);
        GameManager.Instance.ExitInGame();
        // The save is deleted again so later tests see no saved game.
        GameManager.Instance.GameData.Delete();
    }

    [Fact]
    public void ExitAsksFirstCancelComesBackAndConfirmQuits()
    {
        Player.Load("MainMenu");

        Do("button MainMenuManager.ExitButtonClick");
        // The 0.3 s waits give the exit window time to open or close before its logged line is
        // checked.
        Wait(0.3f);
        Assert.True(Showed("ExitWindowManager open"));
        Do("button ExitWindowManager.CancelButtonClick");
        Wait(0.3f);
        Assert.True(Showed("ExitWindowManager closed"));
        // Cancel must hand the selection back to the button that opened the window.
        Assert.Equal("ExitButton", Selected);
        Assert.False(EngineHost.QuitRequested);

        Do("button MainMenuManager.ExitButtonClick");
        Wait(0.3f);
        Do("button ExitWindowManager.ConfirmButtonClick");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void KeysMoveThroughTheMenuPastAGreyedButtonAndThroughTheSettingsRows()
    {
        // With no save the Continue button is greyed, and the single DownArrow must pass it and
        // land on SettingsButton.
        GameManager.Instance.GameData.Delete();
        Player.Load("MainMenu");

        Do("key DownArrow");
        Assert.Equal("SettingsButton", Selected);
        Do("key Return");
        Wait(0.3f);
        Assert.True(Showed("SettingsWindow open"));
        Do("key DownArrow", "key RightArrow");
        Assert.Equal("SettingsFullScreenFrame", Selected);
        Assert.Equal("Yes", Shown("SettingsFullScreenFrame/SettingsText"));

        // LeftArrow sets full screen back to No, and Escape closes the window, so later tests
        // start windowed.
        Do("key LeftArrow", "key Escape");
        Wait(0.3f);
    }

    [Fact]
    public void SettingsRowsChangeShowTheirValuesAndAreSavedOnClose()
    {
        Player.Load("MainMenu");
        Do("button MainMenuManager.SettingsButtonClick");
        Wait(0.3f);
        Assert.True(Showed("SettingsWindow open"));

        Assert.Equal("1280 x 720", Shown("SettingsResolutionFrame/SettingsText"));
        Do("key RightArrow");
        // The resolution list wraps around: one RightArrow gives 1600 x 900, and two more give
        // 1280 x 720 again, so three sizes are offered.
        Assert.Equal("1600 x 900", Shown("SettingsResolutionFrame/SettingsText"));
        Assert.Equal(1600, UnityEngine.Screen.width);
        Do("key RightArrow", "key RightArrow");
        Assert.Equal("1280 x 720", Shown("SettingsResolutionFrame/SettingsText"));

        Do("pointer SettingsFullScreenFrame/RightArrowButton");
        Assert.Equal("Yes", Shown("SettingsFullScreenFrame/SettingsText"));
        Assert.True(UnityEngine.Screen.fullScreen);

        Do("pointer SettingsLanguageFrame/RightArrowButton");
        // Switching the language relabels everything already shown at once, including the
        // full-screen row (Sí), the menu buttons and the legend.
        Assert.Equal("Español", Shown("SettingsLanguageFrame/SettingsText"));
        Assert.Equal("Sí", Shown("SettingsFullScreenFrame/SettingsText"));
        Assert.Equal("menu_new_game (es)", Shown("NewGameButton/Label"));
        Assert.Equal("legend_select (es)", Shown("Group0/Text"));

        // From a music volume of 1, two presses give the 0.8 checked after the window closes, so
        // each press is 0.1.
        Do("pointer SettingsMusicVolumeFrame/LeftArrowButton", "pointer SettingsMusicVolumeFrame/LeftArrowButton");
        Assert.Equal(-8.446f, MixerDB("MusicVolume"), 2);
        Do("pointer SettingsSFXVolumeFrame/LeftArrowButton");
        Assert.Equal(-4.105f, MixerDB("SoundVolume"), 2);

        // Brightness and gamma both start at 0.5, so one press each gives the 0.6 and 0.4 read
        // back from the effect material.
        Do("pointer SettingsBrightnessFrame/RightArrowButton", "pointer SettingsGammaFrame/LeftArrowButton");
        Material Effect = Get<Material>(Camera.main.GetComponent<BrightnessGammaEffect>(), "EffectMaterial");
        Assert.Equal(0.6f, Effect.GetFloat("_Brightness"), 3);
        Assert.Equal(0.4f, Effect.GetFloat("_Gamma"), 3);

        Do("key Escape");
        Wait(0.3f);
        Assert.Equal("SettingsButton", Selected);
        // A new GameSettings reads the file from disk, so these checks prove closing the window
        // saved it.
        GameSettingsData Saved = new GameSettings().Data;
        Assert.Equal(0.8f, Saved.MusicVolume, 3);
        Assert.Equal(LocalizationManager.Languages.Spanish, Saved.Language);
        Assert.True(Saved.FullScreen);

        // Removes the saved settings and reloads defaults, so the language, volume and full screen
        // changed here do not reach later tests.
        File.Delete(Path.Combine(DataPath, "Settings.json"));
        GameManager.Instance.GameSettings.Load();
        UnityEngine.Screen.SetResolution(1280, 720, false);
    }
}
