/*
 * Runs the hub of this entrance scene with four hotspots. One leads back to Entrance_A; the others
 * open close-ups that read and update GameState flags. The planks hand out an item once, the
 * basement door opens only after IslandSeen, and the resin fills the beaker by setting a bit in
 * BeakerContents.
 */
using UnityEngine;
using UnityEngine.UI;

public class Entrance2_A_Room : Room
{
    #region Serialized Fields

    [Header("Backgrounds")]

    [SerializeField]
    private Image MetallicDoorBGImage;

    [Header("Colliders")]

    [SerializeField]
    private InteractableObject EntranceAIO;
    [SerializeField]
    private InteractableObject PlanksIO;
    [SerializeField]
    private InteractableObject BasementAIO;
    [SerializeField]
    private InteractableObject ResinIO;

    #endregion

    #region Private Fields

    /// <summary>
    /// Starts at None, the hub, as the enum's first member.
    /// </summary>
    private RoomStates RoomState;

    #endregion
    #region Protected Methods

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                SetLocalizedDescriptionText("entradaa_1");
                if (CheckInteraction(EntranceAIO))
                {
                    LoadScene(Globals.Scenes.Entrance_A, TransitionType.None);
                }
                if (CheckInteraction(PlanksIO))
                {
                    RoomState = RoomStates.Planks;
                }
                if (CheckInteraction(BasementAIO))
                {
                    RoomState = RoomStates.Basement;
                }
                if (CheckInteraction(ResinIO))
                {
                    RoomState = RoomStates.Resin;
                }
                return;

            case RoomStates.Planks:
                // Plank goes from 0 to 1 when the item is taken, so later visits show only
                // entrada2a_3.
                if (GameManager.Instance.GameState.Plank == 0)
                {
                    SetLocalizedInteractionText("entrada2a_2");
                    if (Interact())
                    {
                        GameManager.Instance.GameState.Plank = 1;
                        GetItem(ItemsData.ItemIDs.Plank);
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    SetLocalizedInteractionText("entrada2a_3");
                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }

                return;

            case RoomStates.Basement:
                ShowImage(MetallicDoorBGImage, true);
                // IslandSeen of 1 or more unlocks the basement. On that path, the door image is
                // not hidden before Basement_A loads.
                if (GameManager.Instance.GameState.IslandSeen >= 1)
                {
                    SetLocalizedInteractionText("entrada2a_5");
                    if (Interact())
                    {
                        LoadScene(Globals.Scenes.Basement_A, TransitionType.Door);
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    SetLocalizedInteractionText("entrada2a_4");
                    if (Interact())
                    {
                        ShowImage(MetallicDoorBGImage, false);
                        RoomState = RoomStates.None;
                    }
                }

                return;

            case RoomStates.Resin:
                // Resin is offered only while Beaker is exactly 1 and bit 0x01 of BeakerContents
                // is clear. For example, BeakerContents 0x02 passes, while 0x03 falls to the
                // entrada2a_6 message.
                if (GameManager.Instance.GameState.Beaker == 1 && ((GameManager.Instance.GameState.BeakerContents & 0x01) == 0))
                {
                    SetLocalizedInteractionText("entrada2a_7");
                    if (Interact())
                    {
                        // Bit 0x02 picks the item. With it set the player gets
                        // BeakerBloodAndResin; otherwise BeakerResin.
                        if ((GameManager.Instance.GameState.BeakerContents & 0x02) == 2)
                        {
                            GetItem(ItemsData.ItemIDs.BeakerBloodAndResin);   
                        }
                        else
                        {
                            GetItem(ItemsData.ItemIDs.BeakerResin);
                        }
                        // Setting bit 0x01 keeps the other bits, so 0x02 becomes 0x03 and the
                        // resin cannot be taken again. The byte cast is needed because C#
                        // evaluates | on bytes as int.
                        GameManager.Instance.GameState.BeakerContents = (byte)(GameManager.Instance.GameState.BeakerContents | 0x01);
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    SetLocalizedInteractionText("entrada2a_6");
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

    private enum RoomStates
    {
        None,
        Planks,
        Basement,
        Resin
    };

    #endregion
}
