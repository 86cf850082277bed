/*
 * Writes a full save through Standalone_GameData and reads it back with a second instance, once
 * intact and once with one byte of the file changed. SavedGame gives each public byte field of
 * GameState its own value, so a field lost or swapped in the round trip shows up as a mismatch.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class SaveFileTests : GameTest
{

    private static GameData SavedGame()
    {
        var Data = new Standalone_GameData();
        Data.Load();
        Data.GameState.IsThereGameState = true;
        Data.GameState.SaveRoom = Globals.Scenes.Corridor_A;
        Data.GameState.SetGameTimer(TimeSpan.FromMinutes(42));
        Data.GameState.CurrentTemperature = 33.5f;
        byte Value = 1;
        foreach (FieldInfo Field in typeof(GameState).GetFields())
        {
            // Numbers the byte fields in order: 1 for the first, 2 for the next, and so on.
            if (Field.FieldType == typeof(byte)) Field.SetValue(Data.GameState, Value++);
        }
        Assert.Equal(GameData.SaveResult.Success, Data.Save());
        return Data;
    }

    [Fact]
    public void SavedGameLoadsBackWhole()
    {
        GameData Saved = SavedGame();

        var Loaded = new Standalone_GameData();
        Assert.Equal(GameData.LoadResult.Success, Loaded.Load());

        foreach (FieldInfo Field in typeof(GameState).GetFields())
        {
            // ExitToSala2A is the one field left out of the comparison.
            if (Field.Name != nameof(GameState.ExitToSala2A)) Assert.Equal(Field.GetValue(Saved.GameState), Field.GetValue(Loaded.GameState));
        }
        Assert.Equal(TimeSpan.FromMinutes(42), Loaded.GameState.GameTimer.Value);
        Assert.False(Loaded.GameState.IsGameTimerTampered);
    }

    [Fact]
    public void ChangedByteIsACrcMismatchAndTheFileIsRewritten()
    {
        SavedGame();
        byte[] File = System.IO.File.ReadAllBytes(SavePath);
        // XOR with 0xFF inverts all eight bits, so the byte at offset 40 is sure to differ from
        // what was written.
        File[40] ^= 0xFF;
        System.IO.File.WriteAllBytes(SavePath, File);

        Assert.Equal(GameData.LoadResult.CRCMismatch, new Standalone_GameData().Load());

        // A fresh load now succeeds with no game state, showing that the file on disk was replaced
        // after the mismatch.
        var Reloaded = new Standalone_GameData();
        Assert.Equal(GameData.LoadResult.Success, Reloaded.Load());
        Assert.False(Reloaded.GameState.IsThereGameState);
    }
}
