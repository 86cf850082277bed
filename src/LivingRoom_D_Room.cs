/*
 * Runs this version of the first living room. The None state shows the description and routes
 * collider hits to sub-states or scene loads. Each sub-state shows a localized message or image
 * until Interact() returns true. The newspaper sub-state steps the inherited SubState counter
 * through three messages and then sets Document to 1, which Office_Room passes along when it opens
 * its jewelry-box code input.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivingRoom_D_Room : Room
{
    #region Editor variables
    [Header("Backgrounds")]
    [SerializeField] private Image ClockBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject LivingRoom2IO;
    [SerializeField] private InteractableObject EntranceIO;
    [SerializeField] private InteractableObject ClockIO;
    [SerializeField] private InteractableObject NewspaperIO;
    [SerializeField] private InteractableObject TVIO;
    [SerializeField] private InteractableObject TVRemoteIO;
    [SerializeField] private InteractableObject PhoneIO;
    #endregion

    #region RoomStates
    private enum RoomStates
    {
        None = 0,
        Clock,
        TVRemote,
        TV,
        Entrance,
        Newspaper,
    }
    private RoomStates RoomState = RoomStates.None;
    #endregion

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                SetLocalizedDescriptionText("sala_d_1");

                if (CheckInteraction(ClockIO)) RoomState = RoomStates.Clock;
                if (CheckInteraction(TVRemoteIO)) RoomState = RoomStates.TVRemote;
                // The phone scene can only be reached while Note is not 3. When Note is 3 the hit
                // is ignored and the room stays idle.
                if (CheckInteraction(PhoneIO) && GameManager.Instance.GameState.Note != 3) LoadScene(Globals.Scenes.Phone);
                if (CheckInteraction(TVIO)) RoomState = RoomStates.TV;
                if (CheckInteraction(EntranceIO)) RoomState = RoomStates.Entrance;
                if (CheckInteraction(NewspaperIO)) RoomState = RoomStates.Newspaper;
                if (CheckInteraction(LivingRoom2IO)) LoadScene(Globals.Scenes.LivingRoom2_D);

                break;

            case RoomStates.Clock:
                ShowImage(ClockBGImage, true);
                SetLocalizedInteractionText("sala_3");

                if (Interact())
                {
                    ShowImage(ClockBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.TVRemote:
                SetLocalizedInteractionText("sala_d_2");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.TV:
                SetLocalizedInteractionText("sala_13");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Entrance:
                // Loads Entrance_D on the first call in this state, with no message shown.
                LoadScene(Globals.Scenes.Entrance_D);
                break;

            case RoomStates.Newspaper:
                // SubState goes 0 (the default case) to 1 to 2, one step per Interact(). Any value
                // other than 1 or 2 also shows the first message and moves on to 1.
                switch (SubState)
                {
                    case 1:
                        SetLocalizedInteractionText("sala_17");

                        if (Interact()) SubState = 2;
                        break;

                    case 2:
                        SetLocalizedInteractionText("sala_18");

                        if (Interact())
                        {
                            // Document is set only after the last message. SubState returns to 0
                            // so the next sub-state starts from its default case.
                            GameManager.Instance.GameState.Document = 1;
                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        break;

                    default:
                        SetLocalizedInteractionText("sala_16");

                        if (Interact()) SubState = 1;
                        break;
                }
                break;
        }
    }
}
