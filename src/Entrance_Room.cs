/*
 * Runs the hub of this entrance with six hotspots. The sweater and vase each hand out an item
 * once, guarded by the GameState flags Sweater and Bedroom1Key. The sweater image and its collider
 * follow Sweater on each hub call, so both disappear once the item is taken. The living-room
 * hotspot loads LivingRoom, and the rest show messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class Entrance_Room : Room
{
    #region Serialized Fields

    [Header("Backgrounds")]

    [SerializeField]
    private Image OldSweaterBGImage;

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
    [SerializeField]
    private InteractableObject OldSweaterIO;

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
                // Image visibility and the collider's enabled state both follow Sweater == 0 and
                // are reapplied on every hub call.
                if (GameManager.Instance.GameState.Sweater == 0)
                {
                    ShowImage(OldSweaterBGImage, true);
                }
                else
                {
                    ShowImage(OldSweaterBGImage, false);
                }
                SetLocalizedDescriptionText("entrada_1");
                OldSweaterIO.Enable(GameManager.Instance.GameState.Sweater == 0);
                // Checked in order without early exit; the last true check decides RoomState.
                if (CheckInteraction(ExitDoorIO))
                {
                    RoomState = RoomStates.ExitDoor;
                }
                if (CheckInteraction(PictureIO))
                {
                    RoomState = RoomStates.Picture;
                }
                if (CheckInteraction(OldSweaterIO))
                {
                    RoomState = RoomStates.OldSweater;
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
                    LoadScene(Globals.Scenes.LivingRoom, TransitionType.None);
                }
                return;

            case RoomStates.ExitDoor:
                SetLocalizedInteractionText("entrada_2");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;

            case RoomStates.Picture:
                SetLocalizedInteractionText("entrada_3");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;

            case RoomStates.OldSweater:
                // Sweater is checked again, so if this state is reached after the sweater is
                // taken, it returns to the hub without a message.
                if (GameManager.Instance.GameState.Sweater == 0)
                {
                    SetLocalizedInteractionText("entrada_4");
                    if (Interact())
                    {
                        // Sweater goes to 1 and the image is hidden at once, rather than waiting
                        // for the next hub call to do it.
                        GameManager.Instance.GameState.Sweater = 1;
                        ShowImage(OldSweaterBGImage, false);
                        GetItem(ItemsData.ItemIDs.Sweater);
                        RoomState = RoomStates.None;
                    }
                }
                else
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
                #region Vase

                // Bedroom1Key goes from 0 to 1 when the key item is given. Afterwards, the vase
                // only shows entrada_8.
                if (GameManager.Instance.GameState.Bedroom1Key == 0)
                {
                    SetLocalizedInteractionText("entrada_7");
                    if (Interact())
                    {
                        GameManager.Instance.GameState.Bedroom1Key = 1;
                        GetItem(ItemsData.ItemIDs.Key);
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    SetLocalizedInteractionText("entrada_8");
                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }

                #endregion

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
        OldSweater,
        Coat,
        Vase
    };

    #endregion
}
