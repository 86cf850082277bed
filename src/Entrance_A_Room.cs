/*
 * Runs the hub of this entrance. It links to Entrance2_A and LivingRoom_A, and sends the exit
 * hotspot to a Branches state whose outcome depends on CapsulesSeen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Entrance_A_Room : Room
{
    #region Serialized Fields

    [Header("Backgrounds")]

    [SerializeField]
    private Image BranchesBGImage;

    [Header("Colliders")]

    [SerializeField]
    private InteractableObject LivingRoomAIO;
    [SerializeField]
    private InteractableObject ExitAIO;
    [SerializeField]
    private InteractableObject Entrance2AIO;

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
                // The branches image is shown only while CapsulesSeen is 0, reapplied on each hub
                // call.
                ShowImage(BranchesBGImage, GameManager.Instance.GameState.CapsulesSeen == 0);
                SetLocalizedDescriptionText("entradaa_1");
                if (CheckInteraction(Entrance2AIO))
                {
                    LoadScene(Globals.Scenes.Entrance2_A, TransitionType.None);
                }
                if (CheckInteraction(LivingRoomAIO))
                {
                    LoadScene(Globals.Scenes.LivingRoom_A, TransitionType.None);
                }
                if (CheckInteraction(ExitAIO))
                {
                    RoomState = RoomStates.Branches;
                }
                return;

            case RoomStates.Branches:
                // While CapsulesSeen is 0, the exit is blocked with a message. Afterwards,
                // entering Branches loads Exit_A at once.
                if (GameManager.Instance.GameState.CapsulesSeen == 0)
                {
                    SetLocalizedInteractionText("entradaa_2");
                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    LoadScene(Globals.Scenes.Exit_A, TransitionType.None);
                }
                return;
        }
    }

    #endregion

    #region Private Types

    private enum RoomStates
    {
        None,
        Branches
    };

    #endregion
}
