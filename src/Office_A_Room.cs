/*
 * Runs this office, where a typed password turns the lights on and exposes the capsules. On each
 * call the None state redraws the lights image and enables or disables the capsules collider from
 * CapsulesSeen. The computer sub-state uses SubState to open a text input, wait for its callback,
 * then check the stored Password. A correct entry sets CapsulesSeen to 1, and the None state
 * reflects it on the next call.
 */
using UnityEngine;
using UnityEngine.UI;

public class Office_A_Room : Room
{
    #region Editor variables
    [Header("Backgrounds")]
    [SerializeField] private Image LightsOnBG;
    [SerializeField] private Image AlienBG;

    [Header("Colliders")]
    [SerializeField] private InteractableObject CorridorAIO;
    [SerializeField] private InteractableObject CapsulesIO;
    [SerializeField] private InteractableObject ComputerIO;
    #endregion

    #region RoomStates
    private enum RoomStates
    {
        None = 0,
        Alien,
        Computer,
    }
    private RoomStates RoomState = RoomStates.None;
    #endregion

    #region Misc
    /// <summary>
    /// Filled by the text-input callback, read once SubState reaches 2, and cleared after each
    /// check.
    /// </summary>
    private string Password;
    #endregion

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                if (GameManager.Instance.GameState.CapsulesSeen == 0)
                {
                    SetLocalizedDescriptionText("despachoa_1");
                    ShowImage(LightsOnBG, false);
                    // Disabled while CapsulesSeen is 0, so the capsules sub-state cannot be
                    // entered before the password is accepted.
                    CapsulesIO.Enable(false);
                }
                else
                {
                    SetLocalizedDescriptionText("despachoa_2");
                    ShowImage(LightsOnBG, true);
                    CapsulesIO.Enable(true);
                }

                if (CheckInteraction(CorridorAIO)) LoadScene(Globals.Scenes.Corridor_A, TransitionType.Door);

                if (CheckInteraction(CapsulesIO)) RoomState = RoomStates.Alien;

                if (CheckInteraction(ComputerIO)) RoomState = RoomStates.Computer;

                break;

            case RoomStates.Alien:
                ShowImage(AlienBG, true);
                SetLocalizedInteractionText("despachoa_3");

                if (Interact())
                {
                    ShowImage(AlienBG, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Computer:
                switch (SubState)
                {
                    // Waits here until the input callback moves SubState to 2.
                    case 1:
                        break;

                    case 2:
                        // The lowercased entry must equal the localized despachoa_7 text exactly.
                        // Once CapsulesSeen is 1, every entry takes the else branch.
                        if (GameManager.Instance.GameState.CapsulesSeen == 0 && Password == GetText("despachoa_7"))
                        {
                            GameManager.Instance.GameState.CapsulesSeen = 1;
                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        else
                        {
                            SetLocalizedInteractionText("despachoa_4");

                            if (Interact())
                            {
                                SubState = 0;
                                RoomState = RoomStates.None;
                            }
                        }
                        // Cleared on every pass, so after a failed check the later calls compare
                        // an empty string until the message is dismissed.
                        Password = string.Empty;
                        break;

                    default:
                        // Hidden while the input is open; the callback shows it again.
                        ForceHideTextBox(true);

                        SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse);
                        ShowTextInput(GetText("despachoa_6"), GetText("despachoa_5"),
                            (Text) =>
                            {
                                Password = CleanPassword(Text);
                                ForceHideTextBox(false);
                                SubState = 2;
                            });
                        SubState = 1;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Lowercases with the current culture, so the letter case of the typed text does not affect
    /// the comparison.
    /// </summary>
    private string CleanPassword(string Password)
    {
        return Password.ToLower();
    }
}
