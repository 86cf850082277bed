/*
 * Runs the first kitchen scene as a state machine over RoomState. The None branch shows the room
 * description and polls five hotspots. The door hotspot loads a living-room scene at once, and the
 * others switch to an examine state. Each examine state shows a localized text until Interact
 * returns it to None. The oven state reads and updates GameState.OfficeKey, so its first completed
 * visit grants a key item and later visits only show a message.
 */
using UnityEngine;
using UnityEngine.UI;
using static Globals;

public class Kitchen_Room : Room
{
    private enum RoomStates
    {
        None,
        Windows,
        Fridge,
        Oven,
        Cupboards,
    }

    #region Serialized variables

    [Header("Backgrounds")]
    [SerializeField] private Image OvenBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject WindowsIO;
    [SerializeField] private InteractableObject FridgeIO;
    [SerializeField] private InteractableObject OvenIO;
    [SerializeField] private InteractableObject CupboardsIO;
    [SerializeField] private InteractableObject Livingroom2IO;

    #endregion

    #region Member variables

    /// <summary>
    /// RoomState always passes back through None between examine states.
    /// </summary>
    private RoomStates RoomState = RoomStates.None;

    #endregion

    #region Member functions

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                SetLocalizedDescriptionText("cocina_1");

                if (CheckInteraction(Livingroom2IO))
                {
                    // The MasterKey counter selects the living room to load. For example,
                    // MasterKey 1 loads LivingRoom2_D and MasterKey 0 loads LivingRoom2.
                    LoadScene(GameManager.Instance.GameState.MasterKey >= 1 ? Scenes.LivingRoom2_D : Scenes.LivingRoom2, TransitionType.Door);
                }

                // These are sequential ifs, so when several hotspots fire together, the last
                // matching check sets RoomState.
                if (CheckInteraction(WindowsIO))
                {
                    RoomState = RoomStates.Windows;
                }

                if (CheckInteraction(FridgeIO))
                {
                    RoomState = RoomStates.Fridge;
                }

                if (CheckInteraction(OvenIO))
                {
                    RoomState = RoomStates.Oven;
                }

                if (CheckInteraction(CupboardsIO))
                {
                    RoomState = RoomStates.Cupboards;
                }
                break;
            case RoomStates.Windows:
                SetLocalizedInteractionText("cocina_2");
                
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.Fridge:
                SetLocalizedInteractionText("cocina_6");
                
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.Oven:
                // While OfficeKey is 0 the oven offers the key. Once OfficeKey is 1, every later
                // visit takes the else branch and shows only cocina_5.
                if (GameManager.Instance.GameState.OfficeKey == 0)
                {
                    SetLocalizedInteractionText("cocina_4");

                    // The oven close-up is shown on every call while in this state and is hidden
                    // only when Interact ends the state.
                    ShowImage(OvenBGImage, true);

                    if (Interact())
                    {
                        // The flag is set together with granting the item, so the key can be
                        // collected only once.
                        GameManager.Instance.GameState.OfficeKey = 1;
                        ShowImage(OvenBGImage, false);
                        GetItem(ItemsData.ItemIDs.Key);

                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    SetLocalizedInteractionText("cocina_5");
                    
                    ShowImage(OvenBGImage, true);

                    if (Interact())
                    {
                        ShowImage(OvenBGImage, false);
                        RoomState = RoomStates.None;
                    }
                }
                break;
            case RoomStates.Cupboards:
                SetLocalizedInteractionText("cocina_3");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;
        }
    }

    #endregion
}
