/*
 * Drives this room as a state machine. RoomState starts at None, where the room description is
 * shown and each collider hit either loads another scene or picks a sub-state. Each sub-state
 * either shows a message and goes back to None once Interact() returns true, or leaves the scene
 * when its GameState checks pass. It reads MasterKey, Medal and DrawerSwitch, which other rooms
 * set, and writes ExitToSala2A.
 */
using UnityEngine;

public class LivingRoom2_A_Room : Room
{
    #region Editor variables
    [Header("Colliders")]
    [SerializeField] private InteractableObject CorridorAIO;
    [SerializeField] private InteractableObject NormalDimensionIO;
    [SerializeField] private InteractableObject KitchenAIO;
    [SerializeField] private InteractableObject LivingRoomAIO;
    [SerializeField] private InteractableObject HangedBodiesIO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip SecondDimensionAudioClip;
    #endregion

    #region RoomStates
    private enum RoomStates
    {
        None = 0,
        NormalDimension,
        KitchenA,
        HangedBodies,
    }
    private RoomStates RoomState = RoomStates.None;
    #endregion

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Music starts on entry, after the base setup. LivingRoom2_D's entry sets the attenuation
        // back to 0.
        SoundManager.Instance.PlayMusic(SecondDimensionAudioClip);
        SoundManager.Instance.SetMusicAttenuation(1);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                SetLocalizedDescriptionText("sala2a_1");

                if (CheckInteraction(CorridorAIO)) LoadScene(Globals.Scenes.Corridor_A);
                if (CheckInteraction(LivingRoomAIO)) LoadScene(Globals.Scenes.LivingRoom_A);

                if (CheckInteraction(HangedBodiesIO)) RoomState = RoomStates.HangedBodies;
                if (CheckInteraction(NormalDimensionIO)) RoomState = RoomStates.NormalDimension;
                if (CheckInteraction(KitchenAIO)) RoomState = RoomStates.KitchenA;

                break;

            case RoomStates.HangedBodies:
                SetLocalizedInteractionText("sala2a_2");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.NormalDimension:
                // With MasterKey at 0 the door shows the locked text. Any other value loads
                // LivingRoom2_D straight away.
                if (GameManager.Instance.GameState.MasterKey == 0)
                {
                    SetLocalizedInteractionText("puerta_c");

                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                else LoadScene(Globals.Scenes.LivingRoom2_D, TransitionType.Door);

                break;

            case RoomStates.KitchenA:
                // Both checks must pass. LivingRoom2_D's drawers set Medal to 1, and Office_Room's
                // drawer switch sets DrawerSwitch to 1, which shuts this door again. Example:
                // Medal 1 with DrawerSwitch 0 loads the kitchen, while Medal 1 with DrawerSwitch 1
                // shows the locked text.
                if (GameManager.Instance.GameState.Medal >= 1 && GameManager.Instance.GameState.DrawerSwitch == 0)
                {
                    // Set to true here. LivingRoom2_D and LivingRoom2_Room set it to false before
                    // loading the same scene.
                    GameManager.Instance.GameState.ExitToSala2A = true;
                    LoadScene(Globals.Scenes.Kitchen_A, TransitionType.Door);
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
        }
    }
}
