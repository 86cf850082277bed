/*
 * Runs the corridor scene as a state machine. EnterRoom starts the music on every entry. Each
 * ProcessRoomStates call then either plays the door-hits sequence that ends the demo, when
 * Bedroom1Scare is 1, or polls the interactables in None to load a scene or enter a close-up. The
 * doors to Bedroom1 and the office open only when their key counters in
 * GameManager.Instance.GameState allow it, and passing through sets the counter to 2. The symbol
 * picture uses SubState to walk through its text, a saving text and a dismiss step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Corridor_Room : Room
{
    private enum RoomStates
    {
        None,
        Bedroom1,
        Picture,
        PictureSymbol,
        Office
    }

    [Header("Backgrounds")]
    [SerializeField] private Image PictureSymbolBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject Bedroom2DoorIO;
    [SerializeField] private InteractableObject Bedroom1DoorIO;
    [SerializeField] private InteractableObject OfficeDoorIO;
    [SerializeField] private InteractableObject PictureIO;
    [SerializeField] private InteractableObject PictureSymbolIO;
    [SerializeField] private InteractableObject StairsIO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip FirstDimensionAudioClip;
    [SerializeField] private AudioClip DoorHitsAudioClip;

    [Header("Demo")]
    [SerializeField] private DemoManager demoManager;

    private RoomStates RoomState = RoomStates.None;

    protected override void EnterRoom()
    {
        base.EnterRoom();
        // Music is started unconditionally, with attenuation 1, on every entry.
        SoundManager.Instance.PlayMusic(FirstDimensionAudioClip);
        SoundManager.Instance.SetMusicAttenuation(1);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                // Bedroom1Scare at 1 takes over the None state and skips all door and picture
                // checks until the sequence sets it to 2.
                if (GameManager.Instance.GameState.Bedroom1Scare == 1)
                {
                    // SubState 0 shows pasillo_1. On Interact(), it plays the door hits, blocks
                    // pausing and moves to 1. A 1.5-second timer then moves it to 2, where
                    // pasillo_2 waits for one more Interact().
                    switch (SubState)
                    {
                        case 1:
                            break;
                        case 2:
                            SetLocalizedInteractionText("pasillo_2");
                            CanPause = true;
                            if (Interact())
                            {
                                // Marking the scare as 2 before ending the demo also keeps the
                                // Bedroom1 door shut, since that door needs Bedroom1Scare below 2.
                                GameManager.Instance.GameState.Bedroom1Scare = 2;
                                SubState = 0;
                                SetEndDemo();
                            }
                            break;
                        default:
                            SetLocalizedInteractionText("pasillo_1");
                            if (Interact())
                            {
                                SoundManager.Instance.PlaySound(DoorHitsAudioClip);
                                CanPause = false;
                                SubState++;
                                GameManager.Instance.TimingManager.NewTimer(1.5f, () => { SubState++; });
                            }
                            break;
                    }

                    break;
                }

                SetLocalizedDescriptionText("pasillo_3");

                if (CheckInteraction(Bedroom2DoorIO))
                {
                    // Bedroom2LightOn is set to 1 before loading, so the bedroom opens with its
                    // lit description.
                    GameManager.Instance.GameState.Bedroom2LightOn = 1;
                    LoadScene(Globals.Scenes.Bedroom2, TransitionType.Door);

                }

                if (CheckInteraction(Bedroom1DoorIO))
                {
                    RoomState = RoomStates.Bedroom1;
                }

                if (CheckInteraction(PictureIO))
                {
                    RoomState = RoomStates.Picture;
                }

                if (CheckInteraction(PictureSymbolIO))
                {
                    RoomState = RoomStates.PictureSymbol;
                }

                if (CheckInteraction(OfficeDoorIO))
                {
                    RoomState = RoomStates.Office;
                }

                if (CheckInteraction(StairsIO))
                {
                    LoadScene(Globals.Scenes.LivingRoom2, TransitionType.None);
                }

                break;

            case RoomStates.Bedroom1:
                // Both conditions must hold: a key value of 1 or more and Bedroom1Scare below 2.
                // For example, key 1 with scare 2 shows the closed-door text puerta_c instead.
                if ((GameManager.Instance.GameState.Bedroom1Key >= 1) &&
                    (GameManager.Instance.GameState.Bedroom1Scare < 2))
                {
                    // The key counter moves to 2 on passing through, and the check above still
                    // accepts 2.
                    GameManager.Instance.GameState.Bedroom1Key = 2;
                    LoadScene(Globals.Scenes.Bedroom1, TransitionType.Door);
                }
                else
                {
                    SetLocalizedInteractionText("puerta_c");
                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                break;

            case RoomStates.Picture:
                SetLocalizedInteractionText("pasillo_4");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.PictureSymbol:
                // SubState 0 shows the image with pasillo_5 until Interact() sets it to 3.
                // SubState 3 sets demo_saving and jumps straight to 5 in the same call. SubState 5
                // waits for Interact(), then hides the image and resets.
                switch (SubState)
                {
                    case 3:
                        SetLocalizedInteractionText("demo_saving");
                        SubState = 5;
                        break;
                    case 4:
                        break;
                    case 5:
                        if (Interact())
                        {
                            RoomState = RoomStates.None;
                            SubState = 0;
                            ShowImage(PictureSymbolBGImage, false);
                        }
                        break;
                    default:
                        ShowImage(PictureSymbolBGImage);
                        SetLocalizedInteractionText("pasillo_5");
                        if (Interact())
                        {
                            SubState = 3;
                        }
                        break;
                }
                break;

            case RoomStates.Office:
                // OfficeKey 0 keeps the door shut; any other value opens it, including 2 after a
                // first visit.
                if (GameManager.Instance.GameState.OfficeKey == 0)
                {
                    SetLocalizedInteractionText("puerta_c");
                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    GameManager.Instance.GameState.OfficeKey = 2;
                    LoadScene(Globals.Scenes.Office, TransitionType.Door);
                }
                break;
        }
    }

    private void SetEndDemo()
    {
        // Disabling this behaviour makes Unity stop calling its Update and similar callbacks, so
        // the room stops responding once the demo ends.
        enabled = false;
        // The game's own cursor handling and timers are switched off and the system cursor is
        // shown, so the demo panel shown next is used with the normal pointer.
        GameManager.Instance.UIManager.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Disabled);
        GameManager.Instance.TimingManager.IsEnabled = false;
        Cursor.visible = true;
        demoManager.Show();
    }
}
