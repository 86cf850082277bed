/*
 * Drives the pause menu and the save window through scene input, and checks the file at SavePath
 * by reading it back through a separate Standalone_GameData.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PauseSaveTests : GameTest
{

    [Fact]
    public void PauseStopsTimersAndItsExitAsksToGoBackToTheMenu()
    {
        Player.Load("Bedroom2");
        GameManager.Instance.EnterInGame();

        Do("key Escape");
        Wait(0.3f);
        Assert.True(Showed("PauseManager open"));
        // The game timer must not move during a second of pause, and must move again after the
        // second Escape resumes play.
        TimeSpan Paused = State.GameTimer.Value;
        Wait(1);
        Assert.Equal(Paused, State.GameTimer.Value);

        Do("key Escape");
        Wait(0.3f);
        Assert.False(GameManager.Instance.CurrentRoom.IsPaused);
        Assert.True(State.GameTimer.Value > Paused);

        Do("pad Start");
        Wait(0.3f);
        Assert.True(GameManager.Instance.CurrentRoom.IsPaused);
        // On the pad, Down then A opens the back-to-menu window, and cancelling it puts the
        // selection back on ExitButton.
        Do("pad Down", "pad A");
        Wait(0.3f);
        Assert.True(Showed("BackToMenuWindowManager open"));
        Do("button BackToMenuWindowManager.CancelButtonClick");
        Wait(0.3f);
        Assert.True(Showed("BackToMenuWindowManager closed"));
        Assert.Equal("ExitButton", Selected);

        // Confirming leaves for MainMenu with the TimingManager enabled.
        Do("button PauseManager.Exit");
        Wait(0.3f);
        Do("button BackToMenuWindowManager.ConfirmButtonClick");
        Assert.Equal("MainMenu", Scene);
        Assert.True(GameManager.Instance.TimingManager.IsEnabled);
    }

    private static void OpenSaveWindow()
    {
        // MasterKey 1 is the value the saving test later reads back from the file.
        State.MasterKey = 1;
        Player.Load("Corridor_D");
        Do("click PictureSymbolIO");
        Assert.Equal("pasillo_5", Interaction);
        Do("key Return");
        Wait(0.3f);
    }

    [Fact]
    public void SymbolPictureSavesTheGameAndSaysSo()
    {
        // After Load the save succeeds and reports g_correcto; the error test below starts from
        // Delete instead.
        GameManager.Instance.GameData.Load();
        OpenSaveWindow();
        Assert.True(Showed("SaveWindowManager open"));

        Do("key Return");
        Wait(0.3f);

        Assert.Equal("g_correcto", Interaction);
        // The closed window's button, still selected, is not pressed again.
        DateTime Written = File.GetLastWriteTimeUtc(SavePath);
        Do("key Return");
        Assert.Equal(Written, File.GetLastWriteTimeUtc(SavePath));
        // A fresh instance reads the file back: a game state is there, saved in Corridor_D, with
        // MasterKey 1.
        var Saved = new Standalone_GameData();
        Assert.Equal(GameData.LoadResult.Success, Saved.Load());
        Assert.True(Saved.GameState.IsThereGameState);
        Assert.Equal(Globals.Scenes.Corridor_D, Saved.GameState.SaveRoom);
        Assert.Equal(1, Saved.GameState.MasterKey);
    }

    [Fact]
    public void SaveErrorIsReportedAndCancelLeavesTheFileAlone()
    {
        // After Delete, saving reports g_error; a second window is then cancelled, which returns
        // to the room's description and still leaves no file.
        GameManager.Instance.GameData.Delete();
        OpenSaveWindow();
        Do("button SaveWindowManager.Save");
        Wait(0.3f);
        Assert.Equal("g_error", Interaction);

        Do("key Return", "click PictureSymbolIO", "key Return");
        Wait(0.3f);
        Do("button SaveWindowManager.Cancel");
        Wait(0.3f);
        Assert.Equal("pasillo_d_1", Description);
        Assert.True(Showed("SaveWindowManager closed"));
        Assert.False(File.Exists(SavePath));
    }

    [Fact]
    public void TamperedTimerStaysFlaggedAndDeleteRemovesTheSave()
    {
        GameData Data = GameManager.Instance.GameData;
        Data.Load();
        // IsThereGameState is set so the save holds a game state; the tamper flag survives a
        // reload, and Delete removes the file and clears the flag on the instance that loaded it.
        State.IsThereGameState = true;
        State.SetGameTampered(true);
        Data.Save();

        var Loaded = new Standalone_GameData();
        Loaded.Load();
        Assert.True(Loaded.GameState.IsGameTimerTampered);

        Loaded.Delete();
        Assert.False(File.Exists(SavePath));
        Assert.False(Loaded.GameState.IsGameTimerTampered);
    }
}
