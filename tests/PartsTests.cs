/*
 * Checks single game parts in isolation, mostly without loading a scene: the tamper-flagging time
 * value and the game state's timers, the CRC, the timer and fade managers, the sound manager's
 * music, pool and mixer volumes, UI sound throttling, the animated background, UI oscillation, pad
 * input shaping and the save window. Tests advance time through EngineHost.RunFrame in 0.1 s
 * frames, either through Frames or directly. Some tests then call the part's own update, such as
 * ProcessTimers or OnUpdate, by hand. Private fields are written through SceneBuilder.Set to set
 * up cases the public members cannot reach.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on, part by part.
/// </summary>
public class PartsTests : GameTest
{
    /// <summary>
    /// Runs 0.1 s frames until Seconds is covered, so time always advances in whole frames:
    /// Frames(0.5f) runs five, at T = 0, 0.1, 0.2, 0.3 and 0.4, and a value like 0.25 rounds up to
    /// three. The 0.001 margin keeps float drift in T from adding one frame too many.
    /// </summary>
    private static void Frames(float Seconds)
    {
        for (float T = 0; T < Seconds - 0.001f; T += 0.1f) EngineHost.RunFrame(0.1f);
    }

    /// <summary>
    /// Adds only T to a new object named after the type; the tests then read an Image from the same
    /// object and expect it to be there.
    /// </summary>
    private static T NewPart<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Used to write private members directly, as the tamper tests do to change a stored value
    /// behind its property.
    /// </summary>
    private static void SetField(object Target, string Name, object Value) => SceneBuilder.Set(Target, Name, Value);

    [Fact]
    public void SecureTimeSpanFlagsAChangedValueForGood()
    {
        var Timer = new SecureTimeSpan();
        Timer.Value = TimeSpan.FromSeconds(90);
        Assert.Equal(TimeSpan.FromSeconds(90), Timer.Value);
        Assert.False(Timer.IsTampered);

        // The stored field is changed behind the property, so the next assignment through Value
        // has to notice that the field no longer matches what was last set.
        SetField(Timer, "_Value", TimeSpan.FromSeconds(5));
        Timer.Value = TimeSpan.FromSeconds(10);
        Assert.True(Timer.IsTampered);
        // Reading the flag a second time still gives true, so reading does not clear it.
        Assert.True(Timer.IsTampered);
    }

    [Fact]
    public void PlayTimerRunsOnlyWhileStartedAndTamperingIsFlaggedEvenWhenStopped()
    {
        var Game = new GameState();
        Game.StartGameTimer();
        EngineHost.RunFrame(0.5f);
        Game.ProcessTimers();
        // One 0.5 s frame while started adds 0.5 s to the game timer, compared to three decimals.
        Assert.Equal(0.5, Game.GameTimer.Value.TotalSeconds, 3);

        Game.StopGameTimer();
        EngineHost.RunFrame(0.5f);
        Game.ProcessTimers();
        // Still 0.5 after another 0.5 s frame: a stopped timer does not count.
        Assert.Equal(0.5, Game.GameTimer.Value.TotalSeconds, 3);

        // The field is set to 9 h while the property is set to zero, and the next ProcessTimers
        // must flag tampering even though the timer is stopped; ResetGameTimer then clears the
        // flag.
        SetField(Game.GameTimer, "_Value", TimeSpan.FromHours(9));
        Game.GameTimer.Value = TimeSpan.Zero;
        Game.ProcessTimers();
        Assert.True(Game.IsGameTimerTampered);
        Game.ResetGameTimer();
        Assert.False(Game.IsGameTimerTampered);
    }

    [Fact]
    public void WaterTargetIsChosenOnceAndTheWaterStopsAtTheSetting()
    {
        var Game = new GameState();
        Game.InitializeWaterTemperature();
        byte Target = Game.CorrectTemperature;
        Assert.InRange(Target, (byte)20, (byte)80);
        // A second initialise keeps the first target, so the target is chosen only once.
        Game.InitializeWaterTemperature();
        Assert.Equal(Target, Game.CorrectTemperature);

        Game.SelectedTemperature = 19;
        EngineHost.RunFrame(0.6f);
        Game.ProcessTimers();
        // 19.4 after 0.6 s, then 19 and not 18.8 after 1.2 s: the water moves toward the selected
        // 19 and stops on it.
        Assert.Equal(19.4f, Game.CurrentTemperature, 3);
        EngineHost.RunFrame(0.6f);
        Game.ProcessTimers();
        Assert.Equal(19f, Game.CurrentTemperature);
    }

    [Fact]
    public void Crc32IsTheZipChecksum()
    {
        var Crc = new Crc32();
        // 0xCBF43926 is the standard CRC-32 check value for the ASCII digits "123456789". Empty
        // input gives 0, and the byte form equals BitConverter's bytes for the same number.
        Assert.Equal(0xCBF43926u, Crc.ComputeChecksum(System.Text.Encoding.ASCII.GetBytes("123456789")));
        Assert.Equal(0u, Crc.ComputeChecksum(new byte[0]));
        Assert.Equal(BitConverter.GetBytes(0xCBF43926u), Crc.ComputeChecksumBytes(System.Text.Encoding.ASCII.GetBytes("123456789")));
    }

    [Fact]
    public void TimersFireOnceAfterTheirTimeAndNotWhileDisabled()
    {
        var Timing = new TimingManager();
        int Fired = 0;
        Timing.NewTimer(0.25f, () => Fired++);

        // Five 0.1 s updates pass while disabled, with no call.
        Timing.IsEnabled = false;
        for (int i = 0; i < 5; i++)
        {
            EngineHost.RunFrame(0.1f);
            Timing.OnUpdate();
        }
        Assert.Equal(0, Fired);

        Timing.IsEnabled = true;
        for (int i = 0; i < 3; i++)
        {
            EngineHost.RunFrame(0.1f);
            Timing.OnUpdate();
        }
        // After three enabled updates there is still no call, and after five more there has been
        // exactly one, so the callback does not repeat.
        Assert.Equal(0, Fired);
        for (int i = 0; i < 5; i++)
        {
            EngineHost.RunFrame(0.1f);
            Timing.OnUpdate();
        }
        Assert.Equal(1, Fired);
    }

    [Fact]
    public void FadeMovesTheAlphaOverItsDurationThenCallsBack()
    {
        var Fade = NewPart<FadeManager>();
        Image Screen = Fade.GetComponent<Image>();
        Screen.color = new Color(0, 0, 0, 0);
        bool Done = false;

        // Fading to alpha 1 in white over 1 s: the RGB is white at once while alpha climbs, to 0.4
        // after five frames, and the callback runs once alpha reaches 1.
        Fade.SetFade(1, Color.white, 1, () => Done = true);
        Frames(0.5f);
        Assert.Equal(0.4f, Screen.color.a, 2);
        Assert.Equal(1f, Screen.color.r);
        Frames(0.7f);
        Assert.True(Done);
        Assert.Equal(1f, Screen.color.a);

        // A fade that ends at alpha 0 leaves the Image disabled.
        Fade.SetFade(0, Color.black, 0.2f, null);
        Frames(0.4f);
        Assert.False(Screen.enabled);

        Done = false;
        // A zero duration sets the alpha, enables the Image again and calls back before SetFade
        // returns.
        Fade.SetFade(0.5f, Color.black, 0, () => Done = true);
        Assert.True(Done);
        Assert.True(Screen.enabled);
        Assert.Equal(0.5f, Screen.color.a);

        // A fade started from another fade's callback still runs: 0.2 s up, then 0.2 s down, so
        // alpha is 0 by 0.6 s.
        Fade.SetFade(1, Color.black, 0.2f, () => Fade.SetFade(0, Color.black, 0.2f));
        Frames(0.6f);
        Assert.Equal(0f, Screen.color.a);
    }

    /// <summary>
    /// Every AudioSource on the sound manager; these tests read index 0 as the music source.
    /// </summary>
    private static AudioSource[] Sources => SoundManager.Instance.GetComponents<AudioSource>();

    [Fact]
    public void MusicIsNotRestartedAndFadesToItsNewVolume()
    {
        // StopEverything comes first so that sources other tests left playing don't change the
        // pool or the log.
        SoundManager.Instance.StopEverything();
        AudioClip Music = EngineHost.NewAudioClip("Theme", 10);
        SoundManager.Instance.PlayMusic(Music);
        Frames(0.5f);
        // Playing the clip that is already playing does not restart it, so "sound: Theme" is
        // logged once.
        SoundManager.Instance.PlayMusic(Music);
        Assert.Equal(1, Player.Output.Count(l => l == "sound: Theme"));

        bool Faded = false;
        // Fading to 0 over 1 s gives 0.5 at half time and calls back at the end.
        SoundManager.Instance.SetMusicFade(0, 1, () => Faded = true);
        Frames(0.5f);
        Assert.Equal(0.5f, Sources[0].volume, 2);
        Frames(0.6f);
        Assert.True(Faded);
        Assert.Equal(0f, Sources[0].volume);

        SoundManager.Instance.StopMusic();
        Faded = false;
        // After StopMusic the fade's callback has not run, even 0.5 s past its 1 s duration.
        SoundManager.Instance.SetMusicFade(1, 1, () => Faded = true);
        Frames(1.5f);
        Assert.False(Faded);
        SoundManager.Instance.SetMusicAttenuation(1);
    }

    [Fact]
    public void SoundPoolCutsTheOldestAndKeepsLoopsUntilStopped()
    {
        SoundManager.Instance.StopEverything();
        AudioClip Oldest = EngineHost.NewAudioClip("Oldest", 5);
        // Oldest plays first, then a loop and three more sounds 0.1 s apart; by then Oldest's
        // source has gone to a newer sound although its 5 s clip had not ended.
        SoundManager.Instance.PlaySound(Oldest);
        AudioSource Loop = SoundManager.Instance.PlaySoundLooped(EngineHost.NewAudioClip("Loop", 0.2f));
        for (int i = 0; i < 3; i++)
        {
            Frames(0.1f);
            SoundManager.Instance.PlaySound(EngineHost.NewAudioClip("Sound" + i, 5));
        }

        Assert.Null(SoundManager.Instance.FindPlayingClipInSoundAudioSources(Oldest));
        // The loop, started before the three sounds, keeps its source and plays on past its 0.2 s
        // length until it is stopped by hand.
        Assert.True(Loop.isPlaying);
        Frames(1);
        Assert.True(Loop.isPlaying);
        Loop.Stop();
    }

    [Fact]
    public void VolumesGoToTheMixerInDecibels()
    {
        // The mixer is expected to get -40 dB for a volume of 0.25 and -80 dB for 0; a volume set
        // to 1 reads back as 1.
        SoundManager.Instance.SoundVolume = 0.25f;
        SoundManager.Instance.MasterVolume = 0;
        Get<UnityEngine.Audio.AudioMixer>(SoundManager.Instance, "Mixer").GetFloat("SoundVolume", out float Sound);
        Get<UnityEngine.Audio.AudioMixer>(SoundManager.Instance, "Mixer").GetFloat("MasterVolume", out float Master);
        Assert.Equal(-40f, Sound, 3);
        Assert.Equal(-80f, Master, 3);

        SoundManager.Instance.MasterVolume = 1;
        SoundManager.Instance.SoundVolume = 1;
        Assert.Equal(1f, SoundManager.Instance.SoundVolume, 3);
    }

    [Fact]
    public void UISoundsWithinATenthOfASecondOfAnotherAreDropped()
    {
        Player.Load("MainMenu");
        Frames(0.2f);
        UISoundPlayer[] Players = Driver.Active<UISoundPlayer>().ToArray();
        Player.Output.Clear();

        // A select on one player and a pointer-enter on another in the same frame give a single
        // SelectSound, and a click 0.1 s later is played.
        Players[0].OnSelect(new BaseEventData());
        Players[1].OnPointerEnter(new PointerEventData());
        Assert.Single(Player.Output, "sound: SelectSound");
        Frames(0.1f);
        Players[1].OnPointerClick(new PointerEventData());
        Assert.Single(Player.Output, "sound: ClickSound");
    }

    [Fact]
    public void AnimatedBackgroundCyclesItsFramesBetweenPlayAndStop()
    {
        var Background = NewPart<AnimatedBgPlayer>();
        Sprite[] Frames3 = { new Sprite { name = "A" }, new Sprite { name = "B" }, new Sprite { name = "C" } };
        SetField(Background, "AnimationSprites", Frames3);
        // Three sprites, A, B and C, at a PlaybackSpeed of 10.
        SetField(Background, "PlaybackSpeed", 10f);
        Image Shown = Background.GetComponent<Image>();

        // Nothing is shown until Play, however many frames run.
        Frames(0.5f);
        Assert.Null(Shown.sprite);
        Background.Play();
        Frames(0.3f);
        Assert.Equal("A", Shown.sprite.name);
        // After a second Play and one more frame B shows, and 0.3 s after Stop it still does, so
        // Stop keeps the current sprite.
        Background.Play();
        Frames(0.1f);
        Assert.Equal("B", Shown.sprite.name);
        Background.Stop();
        Frames(0.3f);
        Assert.Equal("B", Shown.sprite.name);
    }

    [Fact]
    public void OscillationSwaysAroundItsStartAndGoesBackWhenDisabled()
    {
        var Arrow = new GameObject("Arrow");
        Arrow.AddComponent<Image>();
        Arrow.transform.position = new Vector3(100, 200, 0);
        var Sway = Arrow.AddComponent<UIElementOscillation>();
        // From (100, 200), x has moved to between 104 and 105 after 0.4 s while y stays put, and
        // 0.2 s after Enable(false) x is back at exactly 100.
        Sway.Enable(true);

        Frames(0.4f);
        Assert.InRange(Arrow.transform.position.x, 104f, 105f);
        Assert.Equal(200f, Arrow.transform.position.y);
        Sway.Enable(false);
        Frames(0.2f);
        Assert.Equal(100f, Arrow.transform.position.x);
    }

    [Fact]
    public void PadStickHasADeadZoneUIAxesSnapAndAHeldButtonCountsOnce()
    {
        Player.Load("Bathroom");
        // 0.15 on the stick leaves the cursor axis at 0 and 0.6 gives 0.5, consistent with a 0.2
        // dead zone rescaled as (0.6 - 0.2) / (1 - 0.2). The UI axis stays 0 at 0.6 and snaps to 1
        // at 0.85.
        Do("pad stick 0.15 0");
        Assert.Equal(0f, InputManager.Instance.CursorAxis.x);
        Do("pad stick 0.6 0");
        Assert.Equal(0.5f, InputManager.Instance.CursorAxis.x, 3);
        Assert.Equal(0f, InputManager.Instance.UIHorizontal);
        Do("pad stick 0.85 0");
        Assert.Equal(1f, InputManager.Instance.UIHorizontal);
        Do("pad stick 0 0");

        // Interact is true only on the frame A goes down; on the next frame, with A still held, it
        // reads false.
        Do("pad hold A");
        Assert.True(InputManager.Instance.Interact);
        Player.Frame();
        Assert.False(InputManager.Instance.Interact);
        Do("pad release A");
    }

    [Fact]
    public void WindowOpensOnceHidesOnlyWhenOpenAndCallsBackWhenHidden()
    {
        Player.Load("Bedroom2");
        SaveWindowManager Window = GameManager.Instance.UIManager.SaveWindowManager;
        SaveWindowManager.SaveResults? First = null, Second = null;

        // The second Show, made while the first is pending, is ignored: its callback never runs.
        Window.Show(Globals.Scenes.Corridor_D, Result => First = Result);
        Window.Show(Globals.Scenes.Corridor_A, Result => Second = Result);
        // This Cancel comes while the window is still opening: enabled is false then, and 0.3 s
        // later the window is enabled, so that Cancel did not close it.
        Window.Cancel();
        Assert.False(Window.enabled);
        Wait(0.3f);
        Assert.True(Window.enabled);

        // The callback runs only once the hide has finished, not when Cancel is called.
        Window.Cancel();
        Assert.False(Window.enabled);
        Assert.Null(First);
        Wait(0.3f);
        Assert.Equal(SaveWindowManager.SaveResults.SaveCanceled, First);
        Assert.Null(Second);
    }
}
