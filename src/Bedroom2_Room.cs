/*
 * Runs the main second bedroom as a state machine driven by repeated ProcessRoomStates calls. The
 * None state picks the description from Bedroom2LightOn, plays a one-off ringing sequence when
 * Note equals 2, and otherwise polls the interactables to load a scene or enter a close-up. The
 * close-ups hand out items and advance counters in GameManager.Instance.GameState, such as Note,
 * the medal pieces, Battery1, Level and Lighter. Most close-ups set Bedroom2LightOn to 1, while
 * the Switch state sets it to 0. Two flags, reset in EnterRoom and when leaving the relevant
 * states, stop the drawer, lighter-drop and switch sounds from replaying on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bedroom2_Room : Room
{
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
    [SerializeField] private AudioClip FirstDimensionAudioClip;
    [SerializeField] private AudioClip RingAudioClip;
    [SerializeField] private AudioClip DrawerOpeningAudioClip;
    [SerializeField] private AudioClip LighterDropAudioClip;
    [SerializeField] private AudioClip SwitchAudioClip;

    private RoomStates RoomState = RoomStates.None;
    /// <summary>
    /// One-shot guard shared by the drawer opening sound and the lighter drop sound in the Picture
    /// state. Each branch that sets it clears it again when the player leaves through Interact().
    /// </summary>
    private bool DrawerSoundEffectPlayed = false;
    /// <summary>
    /// One-shot guard used by PlaySwitchSound. It is cleared on entering the room, on clicking the
    /// switch, and on leaving the Switch state, so the next click can be heard.
    /// </summary>
    private bool SwitchSoundEffectPlayed;

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Music starts only while MasterKey is 0; at 1 or more, this method does not touch the
        // music.
        if (GameManager.Instance.GameState.MasterKey == 0)
        {
            SoundManager.Instance.PlayMusic(FirstDimensionAudioClip);
            SoundManager.Instance.SetMusicAttenuation(1);
        }

        // Clearing both flags lets each sound play again on every new entry, even if the room was
        // left in the middle of a state.
        DrawerSoundEffectPlayed = false;
        SwitchSoundEffectPlayed = false;
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                // While Note is 2, the ringing sequence below sets the text, so the description is
                // only set for other values.
                if (GameManager.Instance.GameState.Note != 2)
                {
                    if (GameManager.Instance.GameState.Bedroom2LightOn == 0)
                    {
                        SetLocalizedDescriptionText("dorm2_1");
                        // This runs on every None call while the light is off, but
                        // PlaySwitchSound's flag limits it to one click. After leaving the Switch
                        // state, the flag has been cleared and Bedroom2LightOn is still 0, so this
                        // plays a second click as the player returns to free look.
                        PlaySwitchSound();
                    }
                    else
                    {
                        SetLocalizedDescriptionText("dorm2_2");
                    }
                }

                if (GameManager.Instance.GameState.Note == 2)
                {
                    // Three-step sequence on SubState. Step 0 starts the ring and a timer, step 1
                    // waits for that timer, and step 2 shows the text until Interact(). Only the
                    // timer callback moves step 1 to step 2.
                    switch (SubState)
                    {
                        case 1:
                            break;
                        // Restores the music attenuation to 1 and re-enables pausing, both of
                        // which the default step changed.
                        case 2:
                            SoundManager.Instance.SetMusicAttenuation(1);
                            CanPause = true;
                            SetLocalizedInteractionText("dorm2_3");
                            if (Interact())
                            {
                                // Setting Note to 3 ends the sequence, since this branch only runs
                                // while Note equals 2.
                                GameManager.Instance.GameState.Note = 3;
                                RoomState = RoomStates.None;
                                SubState = 0;
                            }
                            break;
                        // Lowers the music to 0.5, plays the ring clip and blocks pausing. It
                        // moves to SubState 1 at once, so this setup runs only once. The timer,
                        // set to the clip's length, then bumps SubState to 2.
                        default:
                            SetInteractionText("...");
                            SoundManager.Instance.SetMusicAttenuation(0.5f);
                            SoundManager.Instance.PlaySound(RingAudioClip, 0.8f, -0.6f);
                            CanPause = false;
                            SubState++;
                            GameManager.Instance.TimingManager.NewTimer(RingAudioClip.length, () => { SubState++; });
                            break;
                    }

                    // Breaking here means no interactable is polled while the sequence runs.
                    break;
                }

                if (CheckInteraction(CorridorDoorIO))
                {
                    // MasterKey at 1 or more sends the player to Corridor_D instead of Corridor.
                    LoadScene(GameManager.Instance.GameState.MasterKey >= 1 ? Globals.Scenes.Corridor_D : Globals.Scenes.Corridor, TransitionType.Door);
                }

                // These checks have no else, so a later check overwrites an earlier one if several
                // report an interaction in the same call.
                if (CheckInteraction(AlarmClockIO))
                {
                    RoomState = RoomStates.AlarmClock;
                }

                if (CheckInteraction(WardrobeIO))
                {
                    RoomState = RoomStates.Wardrobe;
                }

                if (CheckInteraction(NoteIO))
                {
                    RoomState = RoomStates.Note;
                }

                if (CheckInteraction(DrawersIO))
                {
                    RoomState = RoomStates.Drawers;
                }

                if (CheckInteraction(SwitchIO))
                {
                    // Clearing the flag before entering Switch makes that state's first call play
                    // the click.
                    SwitchSoundEffectPlayed = false;
                    RoomState = RoomStates.Switch;
                }

                if (CheckInteraction(PictureIO))
                {
                    RoomState = RoomStates.Picture;
                }

                if (CheckInteraction(BathroomIO))
                {
                    // The bathroom door goes through its own state so the Lighter check can hold
                    // the player back.
                    RoomState = RoomStates.Bathroom;
                }

                break;

            case RoomStates.AlarmClock:
                ShowImage(AlarmClockBGImage);
                SetLocalizedInteractionText("dorm2_4");
                // Any close-up counts as turning the light on. Bedroom2LightOn stays 1 after
                // returning to None, so the None state shows the lit description.
                GameManager.Instance.GameState.Bedroom2LightOn = 1;
                if (Interact())
                {
                    ShowImage(AlarmClockBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Wardrobe:
                GameManager.Instance.GameState.Bedroom2LightOn = 1;
                // Checked in order, first match wins. MasterKey 0 gives dorm2_13 only. Otherwise,
                // MedalPiece2 at 1 or more gives sala2_d_3. Otherwise, MedalPiece1 at 1 splits on
                // BeakerContents. In any other case, MedalPiece2 is handed out with dorm2_14.
                if (GameManager.Instance.GameState.MasterKey == 0)
                {
                    SetLocalizedInteractionText("dorm2_13");
                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                else if (GameManager.Instance.GameState.MedalPiece2 >= 1)
                {
                    SetLocalizedInteractionText("sala2_d_3");
                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                else if (GameManager.Instance.GameState.MedalPiece1 == 1)
                {
                    // Example: MasterKey 1, MedalPiece2 0, MedalPiece1 1 and BeakerContents 7
                    // reach this branch. On Interact(), both pieces go to 2, Medal to 1,
                    // BeakerContents to 0 and Beaker to 2, and the Medal item is granted. Any
                    // other BeakerContents grants only MedalPiece2.
                    if (GameManager.Instance.GameState.BeakerContents == 7)
                    {
                        SetLocalizedInteractionText("dorm2_16");
                        if (Interact())
                        {
                            GameManager.Instance.GameState.MedalPiece1 = 2;
                            GameManager.Instance.GameState.MedalPiece2 = 2;
                            GameManager.Instance.GameState.Medal = 1;
                            GameManager.Instance.GameState.BeakerContents = 0;
                            GameManager.Instance.GameState.Beaker = 2;
                            GetItem(ItemsData.ItemIDs.Medal);
                            RoomState = RoomStates.None;
                        }
                    }
                    else
                    {
                        SetLocalizedInteractionText("dorm2_15");
                        if (Interact())
                        {
                            GameManager.Instance.GameState.MedalPiece2 = 1;
                            GetItem(ItemsData.ItemIDs.MedalPiece2);
                            RoomState = RoomStates.None;
                        }
                    }
                }
                else
                {
                    SetLocalizedInteractionText("dorm2_14");
                    if (Interact())
                    {
                        GameManager.Instance.GameState.MedalPiece2 = 1;
                        GetItem(ItemsData.ItemIDs.MedalPiece2);
                        RoomState = RoomStates.None;
                    }
                }

                break;

            case RoomStates.Note:
                // The first look at the note moves Note from 0 to 1; other values are left as they
                // are.
                if (GameManager.Instance.GameState.Note == 0)
                {
                    GameManager.Instance.GameState.Note = 1;
                }

                ShowImage(NoteBGImage);

                GameManager.Instance.GameState.Bedroom2LightOn = 1;
                // Note at 2 or more selects dorm2_5, and lower values select dorm2_6. Because 0
                // was just raised to 1, a first look with Note at 0 shows dorm2_6.
                if (GameManager.Instance.GameState.Note >= 2)
                {
                    SetLocalizedInteractionText("dorm2_5");
                }
                else
                {
                    SetLocalizedInteractionText("dorm2_6");
                }

                if (Interact())
                {
                    ShowImage(NoteBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Drawers:
                GameManager.Instance.GameState.Bedroom2LightOn = 1;
                // With Battery1 at 0, the outcome depends on Bedroom2DrawersKey: 0 keeps the
                // drawers shut with dorm2_7, and 1 opens them and offers the battery. With
                // Battery1 at 1 or more, they open with dorm2_9 and grant nothing.
                if (GameManager.Instance.GameState.Battery1 == 0)
                {
                    if (GameManager.Instance.GameState.Bedroom2DrawersKey == 0)
                    {
                        SetLocalizedInteractionText("dorm2_7");
                        if (Interact())
                        {
                            RoomState = RoomStates.None;
                        }
                        break;
                    }
                    else if (GameManager.Instance.GameState.Bedroom2DrawersKey == 1)
                    {
                        SetLocalizedInteractionText("dorm2_8");
                        // The sound plays on the first call of this visit only. The flag is
                        // cleared on Interact(), so a later visit plays it again.
                        if (!DrawerSoundEffectPlayed)
                        {
                            SoundManager.Instance.PlaySound(DrawerOpeningAudioClip, 0.8f, 0.3f);
                            DrawerSoundEffectPlayed = true;
                        }

                        if (Interact())
                        {
                            // The key goes to 2 and Battery1 to 1 together, so the next visit
                            // takes the Battery1 branch.
                            GameManager.Instance.GameState.Bedroom2DrawersKey = 2;
                            GameManager.Instance.GameState.Battery1 = 1;
                            GetItem(ItemsData.ItemIDs.Battery);
                            DrawerSoundEffectPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    }
                }
                else if (GameManager.Instance.GameState.Battery1 >= 1)
                {
                    SetLocalizedInteractionText("dorm2_9");
                    if (!DrawerSoundEffectPlayed)
                    {
                        SoundManager.Instance.PlaySound(DrawerOpeningAudioClip, 0.8f, 0.3f);
                        DrawerSoundEffectPlayed = true;
                    }
                    if (Interact())
                    {
                        DrawerSoundEffectPlayed = false;
                        RoomState = RoomStates.None;
                    }
                    break;
                }
                break;

            case RoomStates.Switch:
                // This is called on every call in this state, but the flag set on the first call
                // stops the click from repeating.
                PlaySwitchSound();

                ShowImage(Dorm2BGImage, false);
                SetLocalizedInteractionText("intro_7");
                // The light is marked off while the room background is hidden. It stays 0 after
                // returning to None until a close-up sets it back to 1.
                GameManager.Instance.GameState.Bedroom2LightOn = 0;
                if (Interact())
                {
                    // Clearing the flag lets the None state play the return click, since
                    // Bedroom2LightOn is still 0 there.
                    SwitchSoundEffectPlayed = false;
                    ShowImage(Dorm2BGImage);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Picture:
                ShowImage(PictureBGImage);
                // Level 1 is the only value that yields the lighter, and Interact() raises Level
                // to 2 so later visits take the else branch. The drop sound reuses the drawer flag
                // as its one-shot guard.
                if (GameManager.Instance.GameState.Level == 1)
                {
                    SetLocalizedInteractionText("dorm2_10");
                    if (!DrawerSoundEffectPlayed)
                    {
                        SoundManager.Instance.PlaySound(LighterDropAudioClip, 1.5f, 0f);
                        DrawerSoundEffectPlayed = true;
                    }

                    if (Interact())
                    {
                        GameManager.Instance.GameState.Level = 2;
                        GameManager.Instance.GameState.Lighter = 1;
                        GetItem(ItemsData.ItemIDs.Lighter);
                        ShowImage(PictureBGImage, false);
                        DrawerSoundEffectPlayed = false;
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    SetLocalizedInteractionText("dorm2_11");
                    if (Interact())
                    {
                        ShowImage(PictureBGImage, false);
                        RoomState = RoomStates.None;
                    }
                }
                // Set after the branches, so it runs on every call in this state, including the
                // one that returns to None.
                GameManager.Instance.GameState.Bedroom2LightOn = 1;
                break;

            case RoomStates.Bathroom:
                // Lighter at exactly 1 loads the bathroom scene. Any other value hides the room
                // background and shows dorm2_12 until Interact().
                if (GameManager.Instance.GameState.Lighter == 1)
                {
                    LoadScene(Globals.Scenes.Bathroom, TransitionType.None);
                }
                else
                {
                    ShowImage(Dorm2BGImage, false);
                    SetLocalizedInteractionText("dorm2_12");
                    GameManager.Instance.GameState.Bedroom2LightOn = 1;
                    if (Interact())
                    {
                        ShowImage(Dorm2BGImage);
                        RoomState = RoomStates.None;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Plays the switch clip only when the flag is clear and then sets it, so repeated calls
    /// between resets produce a single click.
    /// </summary>
    private void PlaySwitchSound()
    {
        if (!SwitchSoundEffectPlayed)
        {
            SoundManager.Instance.PlaySound(SwitchAudioClip, 0.3f);
            SwitchSoundEffectPlayed = true;
        }
    }
}
