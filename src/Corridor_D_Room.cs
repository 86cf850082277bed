/*
 * Runs a corridor hub with six hotspots. The second bedroom door and the stairs load scenes
 * directly, with Bedroom2LightOn set to 1 before the bedroom loads. The office door goes through
 * the Office state, which loads its scene. The remaining hotspots show a message or open the
 * symbol save flow. RoomState picks the branch, and the inherited SubState steps the save flow
 * through values 3–5, mirroring the SymbolPicture flow in Corridor_A_Room.
 */
using UnityEngine;
using UnityEngine.UI;

public class Corridor_D_Room : Room
{
    #region Serialized Fields

    [Header("Backgrounds")]

    [SerializeField]
    private Image PictureSymbolBGImage;

    [Header("Colliders")]

    [SerializeField]
    private InteractableObject Bedroom2DoorIO;
    [SerializeField]
    private InteractableObject Bedroom1DoorIO;
    [SerializeField]
    private InteractableObject OfficeDoorIO;
    [SerializeField]
    private InteractableObject PictureIO;
    [SerializeField]
    private InteractableObject PictureSymbolIO;
    [SerializeField]
    private InteractableObject StairsIO;

    #endregion

    #region Private Fields

    /// <summary>
    /// Defaults to None, the hub, as the enum's first member.
    /// </summary>
    private RoomStates RoomState;

    #endregion

    #region Protected Methods

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Music attenuation is set to 0 on entry, the same value the Corridor_A_Room crash
        // sequence uses while it runs.
        SoundManager.Instance.SetMusicAttenuation(0f);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                SetLocalizedDescriptionText("pasillo_d_1");
                // Checks run in turn without early exit, so the last true one decides RoomState.
                // Bedroom2LightOn is written before the bedroom scene loads.
                if (CheckInteraction(Bedroom2DoorIO))
                {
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
                    LoadScene(Globals.Scenes.LivingRoom2_D, TransitionType.None);
                }
                return;

            case RoomStates.Bedroom1:
                // The first bedroom door only shows the puerta_c text, then returns to the hub
                // once Interact() returns true.
                SetLocalizedInteractionText("puerta_c");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;

            case RoomStates.Picture:
                SetLocalizedInteractionText("pasillo_4");
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                return;

            case RoomStates.PictureSymbol:
                #region Picture Symbol

                switch (SubState)
                {
                    case 3:
                        // Clears the prompt, opens the save window and moves to 4 immediately, so
                        // the window opens only once. The callback either cancels back to the hub
                        // or shows a result and moves to 5.
                        SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);
                        ShowSaveWindow(Globals.Scenes.Corridor_D, (Result) =>
                        {
                            switch (Result)
                            {
                                case SaveWindowManager.SaveResults.SaveCanceled:
                                    RoomState = RoomStates.None;
                                    SubState = 0;
                                    ShowImage(PictureSymbolBGImage, false);
                                    break;
                                case SaveWindowManager.SaveResults.SaveSuccess:
                                    SetLocalizedInteractionText("g_correcto");
                                    SubState++;
                                    break;
                                case SaveWindowManager.SaveResults.SaveError:
                                    SetLocalizedInteractionText("g_error");
                                    SubState++;
                                    break;
                            }
                        });
                        SubState++;
                        return;

                    case 4:
                        // Waits for the save window callback.
                        return;

                    case 5:
                        // After a save success or error message, Interact() returns to the hub and
                        // hides the picture.
                        if (Interact())
                        {
                            RoomState = RoomStates.None;
                            SubState = 0;
                            ShowImage(PictureSymbolBGImage, false);
                        }
                        return;

                    default:
                        // Any SubState outside 3–5, normally 0, shows the picture and its prompt.
                        // Interact() then jumps to 3.
                        ShowImage(PictureSymbolBGImage, true);
                        SetLocalizedInteractionText("pasillo_5");
                        if (Interact())
                        {
                            SubState = 3;
                        }
                        return;
                }
                #endregion

            case RoomStates.Office:
                {
                    // Loads the office on the first call in this state, with no message.
                    LoadScene(Globals.Scenes.Office, TransitionType.Door);
                }
                return;
        }
    }

    #endregion

    #region Private Types

    private enum RoomStates
    {
        /// <summary>
        /// None is the hub; the others are reactions to individual hotspots.
        /// </summary>
        None,
        Bedroom1,
        Picture,
        PictureSymbol,
        Office
    };

    #endregion
}
