/*
 * Runs the second living room version that LivingRoom2_A opens into. From the None state, a
 * collider hit either loads a neighbouring scene at once or selects a sub-state, which runs on
 * later calls. The drawers sub-state is a medal puzzle that reads and writes MedalPiece1,
 * MedalPiece2, BeakerContents, Beaker and Medal in the shared GameState. The kitchen sub-state
 * uses IslandSeen to choose between two kitchen scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivingRoom2_D_Room : Room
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

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Undoes the attenuation of 1 that LivingRoom2_A sets on entry. No music is started here.
        SoundManager.Instance.SetMusicAttenuation(0);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                SetLocalizedDescriptionText("sala2_d_1");

                if (CheckInteraction(AlternateDimensionIO)) RoomState = RoomStates.AlternateDimension;
                if (CheckInteraction(VaseIO)) RoomState = RoomStates.Vase;
                if (CheckInteraction(DrawersIO)) RoomState = RoomStates.Drawers;
                if (CheckInteraction(LaundryRoomIO)) LoadScene(Globals.Scenes.LaundryRoom, TransitionType.Door);
                if (CheckInteraction(KitchenIO)) RoomState = RoomStates.Kitchen;
                if (CheckInteraction(PipesIO)) RoomState = RoomStates.Pipes;
                if (CheckInteraction(LivingRoomIO)) LoadScene(Globals.Scenes.LivingRoom_D);
                if (CheckInteraction(StairsIO)) LoadScene(Globals.Scenes.Corridor_D);

                break;

            // Unlike LivingRoom2_Room, which only shows a message for this collider, this version
            // loads LivingRoom2_A. RoomState goes back to None so a later call does not run the
            // load again.
            case RoomStates.AlternateDimension:
                LoadScene(Globals.Scenes.LivingRoom2_A, TransitionType.Door);
                RoomState = RoomStates.None;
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
                // This check comes first and uses >=, so both a single taken piece (1) and a
                // finished medal (2) show the already-searched text.
                if (GameManager.Instance.GameState.MedalPiece1 >= 1)
                {
                    SetLocalizedInteractionText("sala2_d_3");

                    if (Interact()) RoomState = RoomStates.None;
                }
                else if (GameManager.Instance.GameState.MedalPiece2 == 1)
                {
                    // Example: MedalPiece1 0, MedalPiece2 1 and BeakerContents 7 take this branch.
                    // With any other BeakerContents, the player only gets piece one and has to
                    // return.
                    if (GameManager.Instance.GameState.BeakerContents == 7)
                    {
                        SetLocalizedInteractionText("dorm2_16");

                        if (Interact())
                        {
                            // Both pieces become 2 and the beaker is emptied and set to 2. From
                            // then on the MedalPiece1 check above shows the searched text, and
                            // Medal 1 lets LivingRoom2_A open its kitchen door.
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
                            GameManager.Instance.GameState.MedalPiece1 = 1;
                            GetItem(ItemsData.ItemIDs.MedalPiece1);
                            RoomState = RoomStates.None;
                        }
                    }
                }
                else
                {
                    SetLocalizedInteractionText("sala2_d_2");

                    if (Interact())
                    {
                        GameManager.Instance.GameState.MedalPiece1 = 1;
                        GetItem(ItemsData.ItemIDs.MedalPiece1);
                        RoomState = RoomStates.None;
                    }
                }
                break;

            case RoomStates.Kitchen:
                // While IslandSeen is 0, the ordinary kitchen loads. Otherwise Kitchen_A loads
                // with ExitToSala2A set to false, the opposite of what LivingRoom2_A writes.
                if (GameManager.Instance.GameState.IslandSeen == 0)
                {
                    LoadScene(Globals.Scenes.Kitchen, TransitionType.Door);
                }
                else
                {
                    GameManager.Instance.GameState.ExitToSala2A = false;
                    LoadScene(Globals.Scenes.Kitchen_A, TransitionType.Door);
                }
                break;

            case RoomStates.Pipes:
                ShowImage(PipesBGImage, true);
                SetLocalizedInteractionText("sala2_12");

                if (Interact())
                {
                    ShowImage(PipesBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;
        }
    }
}
