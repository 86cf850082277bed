/*
 * Runs the hub of this entrance. The living-room hotspot loads LivingRoom_D, and each of the other
 * four hotspots opens a single message that returns to the hub once Interact() returns true. No
 * GameState value is read or written.
 */
using UnityEngine;
using UnityEngine.UI;

public class Entrance_D_Room : Room
{
    #region Serialized Fields

    [Header("Colliders")]

    [SerializeField]
    private InteractableObject LivingRoomIO;
    [SerializeField]
    private InteractableObject VaseIO;
    [SerializeField]
    private InteractableObject PictureIO;
    [SerializeField]
    private InteractableObject ExitDoorIO;
    [SerializeField]
    private InteractableObject CoatIO;

    #endregion

    #region Private Fields

    private RoomStates RoomState;

    #endregion

    #region Protected Methods

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                // Hotspots are checked in order without early exit. If two report true in the same
                // call, the later RoomState assignment wins, and the LivingRoom_D load is still
                // requested.
                SetLocalizedDescriptionText("entrada_d_1");
                if (CheckInteraction(ExitDoorIO))
                {
                    RoomState = RoomStates.ExitDoor;
                }
                if (CheckInteraction(PictureIO))
                {
                    RoomState = RoomStates.Picture;
                }
                if (CheckInteraction(CoatIO))
                {
                    RoomState = RoomStates.Coat;
                }
                if (CheckInteraction(VaseIO))
                {
                    RoomState = RoomStates.Vase;
                }
                if (CheckInteraction(LivingRoomIO))
                {
                    LoadScene(Globals.Scenes.LivingRoom_D, TransitionType.None);
                }
                return;

            case RoomStates.ExitDoor:
                SetLocalizedInteractionText("entrada_d_2");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;

            case RoomStates.Picture:
                // The picture, coat and vase reuse the entrada_ keys also used by Entrance_Room,
                // while the exit door uses its own entrada_d_2.
                SetLocalizedInteractionText("entrada_3");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;

            case RoomStates.Coat:
                SetLocalizedInteractionText("entrada_6");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;

            case RoomStates.Vase:
                SetLocalizedInteractionText("entrada_8");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;
        }
    }

    #endregion

    #region Private Types

    private enum RoomStates
    {
        None,
        ExitDoor,
        Picture,
        Coat,
        Vase
    };

    #endregion
}
