/*
 * Runs the corridor scene as a state machine. RoomState picks the hub or a close-up, and the
 * inherited SubState counter steps through timed or multi-step scenes inside each one.
 * ProcessRoomStates re-evaluates the current branch on each call, so wait steps just return until
 * a timer callback or an Interact() result moves SubState on. GameState values TestTube,
 * NotADream, Speaker, TV, AlarmClock and DrawerSwitch choose the branch and are written back as
 * sequences finish. Each sequence owns its own SubState range (crash 1–4, dream 5–8, bell 9–11,
 * save 12–14), and its default case both starts it and catches any other value, including 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Corridor_A_Room : Room
{
    #region Serialized Fields

    [Header("Backgrounds")]

    [SerializeField]
    private Image CorridorABGImage;
    /// <summary>
    /// Shown instead of CorridorABGImage whenever TestTube is neither 3 nor 4. The end of the crash
    /// sequence hides it in favour of the plain background.
    /// </summary>
    [SerializeField]
    private Image CorridorABloodBGImage;
    [SerializeField]
    private Image SymbolPictureBGImage;
    [SerializeField]
    private Image SpeakerBGImage;
    /// <summary>
    /// Crash1BGImage and Crash2BGImage are the two frames of the crash sequence. The first is shown
    /// at its start, swapped for the second at SubState 2, and both are hidden at SubState 4.
    /// </summary>
    [SerializeField]
    private Image Crash1BGImage;
    [SerializeField]
    private Image Crash2BGImage;

    [Header("Colliders")]

    [SerializeField]
    private InteractableObject Bedroom2AIO;
    [SerializeField]
    private InteractableObject OfficeAIO;
    [SerializeField]
    private InteractableObject SpeakerIO;
    [SerializeField]
    private InteractableObject Bedroom1AIO;
    [SerializeField]
    private InteractableObject SymbolPictureIO;
    [SerializeField]
    private InteractableObject LivingRoom2AIO;

    [Header("Audio clips")]

    [SerializeField]
    private AudioClip SecondDimensionAudioClip;
    /// <summary>
    /// Played once at the start of the speaker's bell sequence. Its length sets the timer that
    /// gates the next step.
    /// </summary>
    [SerializeField]
    private AudioClip BellAudioClip;
    [SerializeField]
    private AudioClip CrashAudioClip;

    #endregion

    #region Private Fields

    /// <summary>
    /// Starts as None, the enum's first member and C#'s default, so the room opens on the hub.
    /// Hotspot checks set it, and each close-up sets it back to None on exit unless it loads a
    /// scene instead.
    /// </summary>
    private RoomStates RoomState;
    /// <summary>
    /// Keeps the looped source returned by PlaySoundLooped in the crash start step, so SubState 4
    /// can stop it. It is assigned only there.
    /// </summary>
    private AudioSource CrashAudioSource;

    #endregion

    #region Protected Methods

    protected override void EnterRoom()
    {
        base.EnterRoom();

        SoundManager.Instance.PlayMusic(SecondDimensionAudioClip);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                #region Test Tube 3

                // TestTube 3 takes priority. While it holds, the crash sequence runs and the dream
                // flow and hotspot checks below are skipped entirely.
                if (GameManager.Instance.GameState.TestTube == 3)
                {
                    switch (SubState)
                    {
                        // Waits until the 2-second timer started in the default case raises
                        // SubState to 2.
                        case 1:
                            return;

                        case 2:
                            // Swaps to the second crash frame, starts a 2.5-second timer and moves
                            // to the wait step 3, so the swap happens only once. The timer later
                            // lifts SubState from 3 to 4.
                            ShowImage(Crash1BGImage, false);
                            ShowImage(Crash2BGImage, true);
                            GameManager.Instance.TimingManager.NewTimer(2.5f, () =>
                            {
                                SubState++;
                            });
                            SubState++;
                            return;

                        case 3:
                            return;

                        case 4:
                            // Reapplied on each call until Interact() returns true. The crash
                            // sound stops, music attenuation returns to 1, pausing and the UI
                            // canvas come back, and the plain corridor replaces the crash frames.
                            CrashAudioSource.Stop();
                            SoundManager.Instance.SetMusicAttenuation(1f);
                            CanPause = true;
                            GameManager.Instance.UICanvasGroup.alpha = 1f;
                            ShowImage(Crash1BGImage, false);
                            ShowImage(Crash2BGImage, false);
                            ShowImage(CorridorABGImage, true);
                            ShowImage(CorridorABloodBGImage, false);
                            SetLocalizedInteractionText("pasilloa_1");
                            if (Interact())
                            {
                                // TestTube 4 ends the crash for good, and SubState 0 lets the next
                                // flow's default case start cleanly. For example, with NotADream
                                // still 0, the next call sees 0, hits the dream default and sets
                                // SubState to 5.
                                GameManager.Instance.GameState.TestTube = 4;
                                SubState = 0;
                            }
                            return;

                        default:
                            // Starts the crash from any SubState outside 1–4, normally 0. It hides
                            // the UI, sets music attenuation to 0, blocks pausing and starts the
                            // looped crash sound. Trace: SubState becomes 1, the 2 s timer makes
                            // it 2, step 2 makes it 3, and the 2.5 s timer makes it 4.
                            SetDescriptionText(string.Empty);
                            GameManager.Instance.UICanvasGroup.alpha = 0f;
                            ShowImage(Crash1BGImage, true);
                            ShowImage(Crash2BGImage, false);
                            SoundManager.Instance.SetMusicAttenuation(0f);
                            CanPause = false;
                            CrashAudioSource = SoundManager.Instance.PlaySoundLooped(CrashAudioClip);
                            GameManager.Instance.TimingManager.NewTimer(2f, () =>
                            {
                                SubState++;
                            });
                            // Assigned directly rather than incremented, because the value
                            // arriving here can be anything outside 1–4.
                            SubState = 1;
                            return;
                    }
                }
                else
                {
                    // TestTube 4 (after the crash) shows the plain corridor. Any other value
                    // except 3 shows the blood background.
                    if (GameManager.Instance.GameState.TestTube == 4)
                    {
                        ShowImage(CorridorABGImage, true);
                        ShowImage(CorridorABloodBGImage, false);
                    }
                    else
                    {
                        ShowImage(CorridorABGImage, false);
                        ShowImage(CorridorABloodBGImage, true);
                    }
                #endregion

                    #region Dream

                    // While NotADream is 0, the short dream sequence runs instead of the hotspots.
                    // It ends by setting NotADream to 1 and loading Bedroom2_A.
                    if (GameManager.Instance.GameState.NotADream == 0)
                    {
                        switch (SubState)
                        {
                            // Waits for the 2-second timer from the dream's default case to raise
                            // SubState to 6.
                            case 5:
                                return;

                            case 6:
                                // Pausing is allowed again and SubState moves straight to 7, so
                                // this step lasts a single call.
                                CanPause = true;
                                SubState++;
                                return;

                            case 7:
                                // Waits for Interact() to return true before the second dream line
                                // is shown.
                                if (Interact())
                                {
                                    SubState++;
                                }
                                return;

                            case 8:
                                SetLocalizedDescriptionText("omg_wtf_2");
                                if (Interact())
                                {
                                    SubState = 0;
                                    GameManager.Instance.GameState.NotADream = 1;
                                    LoadScene(Globals.Scenes.Bedroom2_A, TransitionType.Door);
                                }
                                return;

                            default:
                                // Starts the dream from any SubState outside 5–8. SubState jumps
                                // to 5 with pausing blocked, and the 2 s timer later lifts it to
                                // 6.
                                SetLocalizedDescriptionText("omg_wtf_1");
                                CanPause = false;
                                GameManager.Instance.TimingManager.NewTimer(2f, () =>
                                {
                                    SubState++;
                                });
                                SubState = 5;
                                return;
                        }
                    }
                    else
                    {
                        // The hub description depends on whether the crash is over (TestTube 4) or
                        // not.
                        if (GameManager.Instance.GameState.TestTube == 4)
                        {
                            SetLocalizedDescriptionText("pasilloa_2");
                        }
                        else
                        {
                            SetLocalizedDescriptionText("pasilloa_3");
                        }
                        // Each hotspot is checked in turn with no early exit. If two report true
                        // in the same call, the later RoomState assignment wins, and a LoadScene
                        // call does not stop the checks after it.
                        if (CheckInteraction(Bedroom2AIO))
                        {
                            LoadScene(Globals.Scenes.Bedroom2_A, TransitionType.Door);
                        }
                        if (CheckInteraction(Bedroom1AIO))
                        {
                            LoadScene(Globals.Scenes.Bedroom1_A, TransitionType.Door);
                        }
                        if (CheckInteraction(SpeakerIO))
                        {
                            RoomState = RoomStates.Speaker;
                        }
                        if (CheckInteraction(SymbolPictureIO))
                        {
                            RoomState = RoomStates.SymbolPicture;
                        }
                        if (CheckInteraction(LivingRoom2AIO))
                        {
                            RoomState = RoomStates.LivingRoom2A;
                        }
                        if (CheckInteraction(OfficeAIO))
                        {
                            RoomState = RoomStates.OfficeA;
                        }
                    }
                }
                #endregion
                return;

            case RoomStates.Speaker:
                #region Speaker

                // The speaker close-up is shown on every call of this branch and hidden only on
                // the exits below.
                ShowImage(SpeakerBGImage, true);
                // On the first visit with TestTube 0, the test tube item is handed over and
                // TestTube rises to 1, so this branch does not repeat.
                if (GameManager.Instance.GameState.TestTube == 0)
                {
                    SetLocalizedInteractionText("pasilloa_4");
                    if (Interact())
                    {
                        GameManager.Instance.GameState.TestTube = 1;
                        ShowImage(SpeakerBGImage, false);
                        RoomState = RoomStates.None;
                        GetItem(ItemsData.ItemIDs.TestTube);
                    }
                }
                else if (GameManager.Instance.GameState.TestTube >= 1 && GameManager.Instance.GameState.TV < 2)
                {
                    // With the tube taken but TV below 2, only a message is shown before the
                    // close-up closes.
                    SetLocalizedInteractionText("pasilloa_5");
                    if (Interact())
                    {
                        ShowImage(SpeakerBGImage, false);
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    // Reached when TestTube is nonzero and the previous condition fails, for
                    // example TestTube 1 with TV 2; the bell sequence then runs.
                    switch (SubState)
                    {
                        // Waits until the timer set to the bell clip's length raises SubState to
                        // 10.
                        case 9:
                            return;

                        case 10:
                            CanPause = true;
                            SubState++;
                            return;

                        case 11:
                            // Speaker is read here before it is set below. So the first completed
                            // visit with Speaker 0 shows pasilloa_8 even if AlarmClock is already
                            // 1, and later visits show pasilloa_9 once AlarmClock is at least 1.
                            if (GameManager.Instance.GameState.AlarmClock >= 1 && GameManager.Instance.GameState.Speaker >= 1)
                            {
                                SetLocalizedInteractionText("pasilloa_9");
                            }
                            else
                            {
                                SetLocalizedInteractionText("pasilloa_8");
                            }
                            if (Interact())
                            {
                                // Speaker only goes from 0 to 1 here; higher values are left
                                // unchanged.
                                if (GameManager.Instance.GameState.Speaker == 0)
                                {
                                    GameManager.Instance.GameState.Speaker = 1;
                                }
                                ShowImage(SpeakerBGImage, false);
                                SubState = 0;
                                RoomState = RoomStates.None;
                            }
                            return;

                        default:
                            // Starts the bell sequence from any SubState outside 9–11. It shows
                            // "..." with the cursor disabled, plays the bell, blocks pausing, and
                            // a timer of BellAudioClip.length seconds lifts SubState from 9 to 10.
                            SetInteractionText("...", CursorBehaviour.CursorModes.Disabled, false);
                            SoundManager.Instance.PlaySound(BellAudioClip);
                            CanPause = false;
                            GameManager.Instance.TimingManager.NewTimer(BellAudioClip.length, () =>
                            {
                                SubState++;
                            });
                            SubState = 9;
                            return;
                    }
                }
                #endregion
                return;

            case RoomStates.SymbolPicture:
                #region Symbol picture

                // The symbol picture save flow uses SubState 12–14. Every branch returns, so this
                // case never falls through to the next one.
                switch (SubState)
                {
                    case 12:
                        // Clears the prompt, opens the save window and moves to 13 immediately, so
                        // later calls do not reopen the window. The callback decides what follows.
                        SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);
                        ShowSaveWindow(Globals.Scenes.Corridor_A, (Result) =>
                        {
                            switch (Result)
                            {
                                case SaveWindowManager.SaveResults.SaveCanceled:
                                    // Cancel leaves the close-up directly, hiding the picture and
                                    // resetting both state fields.
                                    RoomState = RoomStates.None;
                                    SubState = 0;
                                    ShowImage(SymbolPictureBGImage, false);
                                    break;
                                // Success and error both show a message and move SubState from 13
                                // to 14, where the player confirms before leaving.
                                case SaveWindowManager.SaveResults.SaveSuccess:
                                    SetLocalizedInteractionText("g_correcto");
                                    SubState++;
                                    break;
                                case SaveWindowManager.SaveResults.SaveError:
                                    SetLocalizedInteractionText("g_error");
                                    SubState++;
                                    break;
                            }
                        });
                        SubState++;
                        return;

                    case 13:
                        // Waits for the save window callback.
                        return;

                    case 14:
                        if (Interact())
                        {
                            RoomState = RoomStates.None;
                            SubState = 0;
                            ShowImage(SymbolPictureBGImage, false);
                        }
                        return;

                    default:
                        // The entry step for any SubState outside 12–14. The picture and its
                        // prompt stay up until Interact() returns true, which jumps to 12 and
                        // opens the save window on the next call.
                        ShowImage(SymbolPictureBGImage, true);
                        SetLocalizedInteractionText("pasilloa_6");
                        if (Interact())
                        {
                            SubState = 12;
                        }
                        return;
                }
                #endregion

            case RoomStates.LivingRoom2A:
                // The living-room passage opens only after the crash (TestTube 4). Before that, a
                // message is shown and the hub returns.
                if (GameManager.Instance.GameState.TestTube == 4)
                {
                    LoadScene(Globals.Scenes.LivingRoom2_A, TransitionType.None);
                    return;
                }
                SetLocalizedInteractionText("pasilloa_7");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;

            case RoomStates.OfficeA:
                // The office loads once DrawerSwitch is at least 1. Otherwise the puerta_c text is
                // shown and confirming returns to the hub.
                if (GameManager.Instance.GameState.DrawerSwitch >= 1)
                {
                    LoadScene(Globals.Scenes.Office_A, TransitionType.Door);
                }
                else
                {
                    SetLocalizedInteractionText("puerta_c");
                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }

                return;
        }
    }

    #endregion

    #region Private Types

    /// <summary>
    /// None is the hub with the hotspots; every other member is a close-up or message entered from
    /// a hotspot.
    /// </summary>
    private enum RoomStates
    {
        None,
        Speaker,
        SymbolPicture,
        LivingRoom2A,
        OfficeA
    };

    #endregion
}
