/*
 * Runs this version of the second living room, where the kitchen door and the pipes are
 * item-gated. The None state chooses its description by MasterKey and routes collider hits to
 * scene loads or sub-states; each sub-state shows a message and returns to None on Interact(). The
 * pipes sub-state combines the inherited SubState counter with a timer callback so a screech plays
 * before the pliers message. A DoorSoundPlayed flag limits the door sound to once per visit.
 * Lockpick, WaterValveKey and Pliers are each set to 2 as they are used.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivingRoom2_Room : Room
{
    #region Editor variables
    [Header("Backgrounds")]
    [SerializeField] private Image PipesBGImage;
    [SerializeField] private Image VaseBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject StairsIO;
    [SerializeField] private InteractableObject AlternateDimensionIO;
    [SerializeField] private InteractableObject PipesIO;
    [SerializeField] private InteractableObject DrawersIO;
    [SerializeField] private InteractableObject VaseIO;
    [SerializeField] private InteractableObject KitchenIO;
    [SerializeField] private InteractableObject LaundryRoomIO;
    [SerializeField] private InteractableObject LivingRoomIO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip SmallDoorAudioClip;
    [SerializeField] private AudioClip ScreechAudioClip;
    #endregion

    #region RoomStates
    private enum RoomStates
    {
        None = 0,
        AlternateDimension,
        Vase,
        Drawers,
        Kitchen,
        Pipes,
    }
    private RoomStates RoomState = RoomStates.None;
    #endregion

    /// <summary>
    /// Set after the small-door clip plays in the open pipes view and cleared on every exit path
    /// from it. This way the sound plays once per visit, not on every call.
    /// </summary>
    private bool DoorSoundPlayed = false;

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                // The description changes as soon as MasterKey is anything other than 0.
                if (GameManager.Instance.GameState.MasterKey == 0) SetLocalizedDescriptionText("sala2_1");
                else SetLocalizedDescriptionText("sala2_6");

                if (CheckInteraction(AlternateDimensionIO)) RoomState = RoomStates.AlternateDimension;
                if (CheckInteraction(VaseIO)) RoomState = RoomStates.Vase;
                if (CheckInteraction(DrawersIO)) RoomState = RoomStates.Drawers;
                if (CheckInteraction(LaundryRoomIO)) LoadScene(Globals.Scenes.LaundryRoom, TransitionType.Door);
                if (CheckInteraction(KitchenIO)) RoomState = RoomStates.Kitchen;
                if (CheckInteraction(PipesIO)) RoomState = RoomStates.Pipes;
                if (CheckInteraction(LivingRoomIO)) LoadScene(Globals.Scenes.LivingRoom);
                if (CheckInteraction(StairsIO)) LoadScene(Globals.Scenes.Corridor);


                break;

            // Here this collider only shows a message. LivingRoom2_D loads LivingRoom2_A for the
            // same collider.
            case RoomStates.AlternateDimension:
                SetLocalizedInteractionText("sala2_2");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Vase:
                ShowImage(VaseBGImage, true);
                SetLocalizedInteractionText("sala2_3");

                if (Interact())
                {
                    ShowImage(VaseBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Drawers:
                SetLocalizedInteractionText("sala2_4");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Kitchen:
                if (GameManager.Instance.GameState.IslandSeen == 0)
                {
                    // Any Lockpick of 1 or more opens the door and is set to 2. Since 2 still
                    // passes this check, later visits walk straight through.
                    if (GameManager.Instance.GameState.Lockpick >= 1)
                    {
                        GameManager.Instance.GameState.Lockpick = 2;
                        LoadScene(Globals.Scenes.Kitchen, TransitionType.Door);
                    }
                    else
                    {
                        SetLocalizedInteractionText("puerta_c");

                        if(Interact())
                        {
                            RoomState = RoomStates.None;
                        }
                    }
                }
                else
                {
                    GameManager.Instance.GameState.ExitToSala2A = false;
                    LoadScene(Globals.Scenes.Kitchen_A, TransitionType.Door);
                }
                break;

            case RoomStates.Pipes:
                // At 0 the pipe door stays shut. Any other value opens it and is rewritten to 2 on
                // each call.
                if (GameManager.Instance.GameState.WaterValveKey == 0)
                {
                    SetLocalizedInteractionText("sala2_9");

                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    ShowImage(PipesBGImage, true);

                    GameManager.Instance.GameState.WaterValveKey = 2;

                    // This guard is needed because the branch runs again on every call while the
                    // pipes view is open.
                    if (!DoorSoundPlayed)
                    {
                        SoundManager.Instance.PlaySound(SmallDoorAudioClip);
                        DoorSoundPlayed = true;
                    }

                    // Pliers picks the outcome: 0 shows a message, 1 runs the screech sequence,
                    // and any other value (2 once the sequence ends) shows the final text.
                    if (GameManager.Instance.GameState.Pliers == 0)
                    {
                        SetLocalizedInteractionText("sala2_10");

                        if (Interact())
                        {

                            DoorSoundPlayed = false;
                            ShowImage(PipesBGImage, false);
                            RoomState = RoomStates.None;
                        }
                    }
                    else
                    {
                        if (GameManager.Instance.GameState.Pliers == 1)
                        {
                            // Flow for Pliers 1. The default case (0) waits for Interact() and
                            // sets SubState to 1. Case 1 plays the screech, schedules a timer and
                            // moves to 2 at once. Case 2 idles until the timer raises SubState to
                            // 3 after the clip's length. Case 3 waits for Interact().
                            switch (SubState)
                            {
                                case 1:
                                    SoundManager.Instance.PlaySound(ScreechAudioClip, 0.6f, 0);

                                    // The callback increments rather than assigns, so it counts on
                                    // SubState still being 2 when it fires, which turns it into 3.
                                    GameManager.Instance.TimingManager.NewTimer(ScreechAudioClip.length, () =>
                                    {
                                        SubState++;
                                    });

                                    // Leaving case 1 in the same call means the clip and the timer
                                    // start only once.
                                    SubState++;
                                    break;

                                case 2:
                                    break;

                                case 3:
                                    SetLocalizedInteractionText("sala2_11");

                                    if (Interact())
                                    {
                                        DoorSoundPlayed = false;
                                        // Pliers 2 sends later visits to the final-text branch.
                                        // SubState goes back to 0 so the next sub-state starts
                                        // from its default case.
                                        GameManager.Instance.GameState.Pliers = 2;
                                        ShowImage(PipesBGImage, false);
                                        SubState = 0;
                                        RoomState = RoomStates.None;
                                    }
                                    break;

                                default:
                                    SetLocalizedInteractionText("sala2_13");

                                    if (Interact()) SubState = 1;
                                    break;

                            }
                        }
                        else
                        {
                            SetLocalizedInteractionText("sala2_12");

                            if (Interact())
                            {
                                DoorSoundPlayed = false;
                                ShowImage(PipesBGImage, false);
                                RoomState = RoomStates.None;
                            }
                        }
                    }
                }
                break;
        }
    }
}
