/*
 * Runs the alternate version of the second bedroom as a small state machine. While RoomState is
 * None, it picks the room description from NotADream and polls each interactable, either loading
 * another scene or switching RoomState to a close-up. Each close-up shows its text, often with a
 * background image, and waits for Interact() before hiding the image and returning to None. The
 * alarm clock close-up is the only one that uses the base class's SubState: it steps from starting
 * a looped alarm sound to stopping it. It is also the only place that writes to the shared
 * GameManager.Instance.GameState; every other branch only reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bedroom2_A_Room : Room
{
    /// <summary>
    /// Close-up or action the room is currently in. None is the free-look state that polls the
    /// interactables, and each handled close-up returns to None after an Interact().
    /// </summary>
    private enum RoomStates
    {
        None,
        AlarmClock,
        Wardrobe,
        Note,
        Drawers,
        Switch,
        Picture,
        Bathroom
    }

    [Header("Backgrounds")]
    [SerializeField] private Image Dorm2BGImage;
    [SerializeField] private Image NoteBGImage;
    [SerializeField] private Image AlarmClockBGImage;
    [SerializeField] private Image PictureBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject CorridorDoorIO;
    [SerializeField] private InteractableObject AlarmClockIO;
    [SerializeField] private InteractableObject WardrobeIO;
    [SerializeField] private InteractableObject NoteIO;
    [SerializeField] private InteractableObject DrawersIO;
    [SerializeField] private InteractableObject SwitchIO;
    [SerializeField] private InteractableObject PictureIO;
    [SerializeField] private InteractableObject BathroomIO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip AlarmClockAudioClip;
    [SerializeField] private AudioClip SwitchAudioClip;

    /// <summary>
    /// Starts at None on each new instance, so a freshly loaded scene opens in free look.
    /// </summary>
    private RoomStates RoomState = RoomStates.None;
    /// <summary>
    /// Handle returned by the looped alarm sound. It is set when the alarm phase starts and is used
    /// later to stop that same sound when the player leaves.
    /// </summary>
    private AudioSource AlarmClockAudioSource;

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                // NotADream at 0 picks the first description key; any other value picks the
                // second.
                if (GameManager.Instance.GameState.NotADream == 0)
                {
                    SetLocalizedDescriptionText("dorm2a_1");
                }
                else
                {
                    SetLocalizedDescriptionText("dorm2a_2");
                }

                // These checks run in sequence with no else. If more than one object reports an
                // interaction in the same call, the later assignment to RoomState wins.
                if (CheckInteraction(CorridorDoorIO))
                {
                    LoadScene(Globals.Scenes.Corridor_A, TransitionType.Door);
                }

                if (CheckInteraction(BathroomIO))
                {
                    LoadScene(Globals.Scenes.Bathroom_A, TransitionType.None);
                }

                if (CheckInteraction(WardrobeIO))
                {
                    RoomState = RoomStates.Wardrobe;
                }

                if (CheckInteraction(AlarmClockIO))
                {
                    RoomState = RoomStates.AlarmClock;
                }

                if (CheckInteraction(NoteIO))
                {
                    RoomState = RoomStates.Note;
                }

                if (CheckInteraction(DrawersIO))
                {
                    RoomState = RoomStates.Drawers;
                }

                if (CheckInteraction(PictureIO))
                {
                    RoomState = RoomStates.Picture;
                }

                if (CheckInteraction(SwitchIO))
                {
                    // The click plays here once on entering the Switch state and once more when
                    // leaving it, because each transition happens in a single call; the state
                    // itself plays nothing while it waits.
                    PlaySwitchSound();
                    RoomState = RoomStates.Switch;
                }
                break;

            case RoomStates.Wardrobe:
                SetLocalizedInteractionText("dorm2_13");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            // Behaviour depends on progress. NotADream 0 gives key dorm2a_3, and NotADream 1 with
            // TV below 2 gives dorm2a_4. Any other combination, such as NotADream 1 with TV 2 or
            // NotADream 2, runs the ringing-alarm sequence below.
            case RoomStates.AlarmClock:
                ShowImage(AlarmClockBGImage);
                if (GameManager.Instance.GameState.NotADream == 0)
                {
                    SetLocalizedInteractionText("dorm2a_3");
                    if (Interact())
                    {
                        ShowImage(AlarmClockBGImage, false);
                        RoomState = RoomStates.None;
                    }
                }
                else if (GameManager.Instance.GameState.NotADream == 1 && GameManager.Instance.GameState.TV < 2)
                {
                    SetLocalizedInteractionText("dorm2a_4");
                    if (Interact())
                    {
                        ShowImage(AlarmClockBGImage, false);
                        RoomState = RoomStates.None;
                    }
                }
                else
                    switch (SubState)
                    {
                        // SubState 1 is the ringing phase. The text is dorm2a_10 only when both
                        // AlarmClock and Speaker are at least 1; otherwise it is dorm2a_9.
                        case 1:
                            if (GameManager.Instance.GameState.AlarmClock >= 1 && GameManager.Instance.GameState.Speaker >= 1)
                            {
                                SetLocalizedInteractionText("dorm2a_10");
                            }
                            else
                            {
                                SetLocalizedInteractionText("dorm2a_9");
                            }
                            if (Interact())
                            {
                                // Only raises AlarmClock from 0 to 1, so a higher value set
                                // elsewhere is not lowered.
                                if (GameManager.Instance.GameState.AlarmClock == 0)
                                {
                                    GameManager.Instance.GameState.AlarmClock = 1;
                                }
                                // Stops the source stored when the loop started. SubState 1 is
                                // only reached after the default branch has stored it.
                                AlarmClockAudioSource.Stop();
                                ShowImage(AlarmClockBGImage, false);
                                // Resetting SubState to 0 makes the next visit fall into the
                                // default branch and start the loop again.
                                SubState = 0;
                                RoomState = RoomStates.None;
                            }
                            break;
                        default:
                            // First call in this phase (SubState 0 or any other unhandled value).
                            // It starts the looping alarm and moves to SubState 1 so the loop is
                            // started only once per visit.
                            AlarmClockAudioSource = SoundManager.Instance.PlaySoundLooped(AlarmClockAudioClip);
                            SubState = 1;
                            break;
                    }
                break;

            case RoomStates.Note:
                ShowImage(NoteBGImage);

                if (GameManager.Instance.GameState.NotADream == 0)
                {
                    SetLocalizedInteractionText("dorm2a_5");
                }
                else
                {
                    SetLocalizedInteractionText("dorm2a_6");
                }

                if (Interact())
                {
                    ShowImage(NoteBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Drawers:
                SetLocalizedInteractionText("dorm2_9");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Picture:
                ShowImage(PictureBGImage);

                if (GameManager.Instance.GameState.NotADream == 0)
                {
                    SetLocalizedInteractionText("dorm2a_7");
                }
                else
                {
                    SetLocalizedInteractionText("dorm2a_8");
                }

                if (Interact())
                {
                    ShowImage(PictureBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            // Hiding the room background shows the light as off; the same image is shown again
            // when the player interacts.
            case RoomStates.Switch:
                ShowImage(Dorm2BGImage, false);
                SetLocalizedInteractionText("intro_7");
                if (Interact())
                {
                    PlaySwitchSound();
                    ShowImage(Dorm2BGImage);
                    RoomState = RoomStates.None;
                }

                break;
        }
    }

    /// <summary>
    /// Plays the switch clip with no guard against repeats, so every call produces a click.
    /// </summary>
    private void PlaySwitchSound()
    {
        SoundManager.Instance.PlaySound(SwitchAudioClip, 0.3f);
    }
}
