using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game runs once for the whole test run, as it does in a session: the singletons live on, so
/// each test starts from a fresh game state, with no key held and no pad plugged in.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    protected static readonly Driver Player;

    static GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Player = new Driver(TextWriter.Null);
    }

    protected GameTest()
    {
        // The scene an earlier test left gets its frame to start in (a menu loads the save then).
        Player.Frame();
        GameManager.Instance.GameData.ResetGameState();
        GameManager.Instance.TimingManager.IsEnabled = true;
        GameManager.Instance.LocalizationManager.LoadTexts(LocalizationManager.Languages.English);
        EngineHost.Exceptions.Clear();
        Player.Output.Clear();
    }

    protected static GameState State => GameManager.Instance.GameState;

    protected static string SavePath => Get<string>(GameManager.Instance.GameData, "SavePath");

    protected static void Do(params string[] Commands)
    {
        foreach (string Command in Commands) Player.Execute(Command);
    }

    protected static string Shown(string TextName) => Driver.Text(TextName);

    protected static string Description => Shown("DescriptionTextContent");

    protected static string Interaction => Shown("InteractionTextContent");

    protected static string Scene => EngineHost.SceneName;

    protected static T Get<T>(object Target, string Field) => SceneBuilder.Get<T>(Target, Field);

    protected static string Selected => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;

    protected static void Wait(float Seconds) => Player.Wait(Seconds);

    protected static bool Showed(string Line) => Player.Output.Contains(Line);

    public void Dispose()
    {
        Assert.Empty(EngineHost.Exceptions);
    }
}
