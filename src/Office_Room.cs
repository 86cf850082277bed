/*
 * Runs the office that holds the jewelry-box code puzzle and the central drawer's hidden switch.
 * The None state shows the description, leaves by the corridor to Corridor or Corridor_D depending
 * on MasterKey, and picks a sub-state for each collider. The jewelry box uses SubState with a
 * numeric-input callback to award the Battery item. The central drawer compares the game timer,
 * captured when the drawer is clicked, with a five-minute limit to decide whether DrawerSwitch is
 * set; LivingRoom2_A reads that value afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Office_Room : Room
{
    #region Editor variables
    [Header("Backgrounds")]
    [SerializeField] private Image PicturesBGImage;
    [SerializeField] private Image JewelryBoxBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject CorridorIO;
    [SerializeField] private InteractableObject BooksIO;
    [SerializeField] private InteractableObject EarthIO;
    [SerializeField] private InteractableObject PigIO;
    [SerializeField] private InteractableObject PicturesIO;
    [SerializeField] private InteractableObject JewelryBoxIO;
    [SerializeField] private InteractableObject FurnitureIO;
    [SerializeField] private InteractableObject LeftDrawersIO;
    [SerializeField] private InteractableObject CentralDrawerIO;
    [SerializeField] private InteractableObject RightDrawersIO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip JewelryBoxAudioClip;
    #endregion

    #region RoomStates
    private enum RoomStates
    {
        None = 0,
        Books,
        Earth,
        Pig,
        Pictures,
        JewelryBox,
        Furniture,
        LeftDrawers,
        CentralDrawer,
        RightDrawers,
    }
    private RoomStates RoomState = RoomStates.None;
    #endregion

    #region Misc
    /// <summary>
    /// The drawer switch only activates when the captured timer value is below five minutes.
    /// </summary>
    private TimeSpan SecretActivationTime = TimeSpan.FromMinutes(5);
    /// <summary>
    /// Captured from GameTimer.Value when the central drawer collider is hit. The comparison uses
    /// the time of approach, not the time of any later call.
    /// </summary>
    private TimeSpan CheckDrawerTime;
    /// <summary>
    /// After DrawerSwitch becomes 1, this keeps the flow in the switch branch for the same visit
    /// until despacho_16 is dismissed.
    /// </summary>
    bool SwitchJustPressed = false;
    #endregion

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                SetLocalizedDescriptionText("despacho_1");

                if (CheckInteraction(CorridorIO))
                {
                    // A MasterKey of 1 or more exits to Corridor_D instead of Corridor.
                    if (GameManager.Instance.GameState.MasterKey >= 1)
                        LoadScene(Globals.Scenes.Corridor_D, TransitionType.Door);
                    else
                        LoadScene(Globals.Scenes.Corridor, TransitionType.Door);
                }
                if (CheckInteraction(BooksIO)) RoomState = RoomStates.Books;
                if (CheckInteraction(EarthIO)) RoomState = RoomStates.Earth;
                if (CheckInteraction(PigIO)) RoomState = RoomStates.Pig;
                if (CheckInteraction(PicturesIO)) RoomState = RoomStates.Pictures;
                if (CheckInteraction(JewelryBoxIO)) RoomState = RoomStates.JewelryBox;
                if (CheckInteraction(FurnitureIO)) RoomState = RoomStates.Furniture;
                if (CheckInteraction(LeftDrawersIO)) RoomState = RoomStates.LeftDrawers;
                if (CheckInteraction(CentralDrawerIO))
                {
                    CheckDrawerTime = GameManager.Instance.GameState.GameTimer.Value;
                    RoomState = RoomStates.CentralDrawer;
                }
                if (CheckInteraction(RightDrawersIO)) RoomState = RoomStates.RightDrawers;

                break;

            case RoomStates.Books:
                SetLocalizedInteractionText("despacho_10");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Earth:
                SetLocalizedInteractionText("despacho_8");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Pig:
                SetLocalizedInteractionText("despacho_9");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Pictures:
                ShowImage(PicturesBGImage, true);
                SetLocalizedInteractionText("despacho_7");

                if (Interact())
                {
                    ShowImage(PicturesBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.JewelryBox:
                // The default case shows the box and, if Battery2 is 0, the prompt, then moves to
                // 1. Case 1 opens the numeric input, whose callback sets 3 for a correct code or 2
                // otherwise. Cases 2 and 3 wait for Interact() and close the box.
                switch (SubState)
                {
                    case 1:
                        // Passes the expected four-value sequence in Unrestricted mode, along with
                        // whether Document is above 0. The newspaper in LivingRoom_D sets Document
                        // to 1.
                        ShowNumericInput(NumericInputManager.InputModes.Unrestricted,
                            new sbyte[] { 1, 9, 5, 6 }, null, (GameManager.Instance.GameState.Document > 0), (IsCodeCorrect, EnteredCode) =>
                             {
                                 if (IsCodeCorrect)
                                 {
                                     SoundManager.Instance.PlaySound(JewelryBoxAudioClip);
                                     SetLocalizedInteractionText("despacho_5");
                                     // The item is given inside the callback, but Battery2 is only
                                     // set to 1 when this message is dismissed in case 3.
                                     GetItem(ItemsData.ItemIDs.Battery);
                                     SubState = 3;
                                 }
                                 else
                                 {
                                     SetLocalizedInteractionText("despacho_4");
                                     SubState = 2;
                                 }
                             });
                        break;

                    case 2:
                        if (Interact())
                        {
                            ShowImage(JewelryBoxBGImage, false);
                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        break;

                    case 3:
                        if (Interact())
                        {
                            ShowImage(JewelryBoxBGImage, false);
                            GameManager.Instance.GameState.Battery2 = 1;
                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        break;

                    default:
                        ShowImage(JewelryBoxBGImage, true);

                        // While Battery2 is 0 the box can be opened. Once it is 1, the default
                        // case shows despacho_6 and goes straight back to None.
                        if (GameManager.Instance.GameState.Battery2 == 0)
                        {
                            SetLocalizedInteractionText("despacho_2", CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse);
                            SubState++;
                        }
                        else
                        {
                            SetLocalizedInteractionText("despacho_6");

                            if (Interact())
                            {
                                ShowImage(JewelryBoxBGImage, false);
                                RoomState = RoomStates.None;
                            }
                        }
                        break;
                }
                break;

            case RoomStates.Furniture:
                SetLocalizedInteractionText("despacho_11");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.LeftDrawers:
                SetLocalizedInteractionText("despacho_12");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.CentralDrawer:
                // When DrawerSwitch is already set, despacho_17 is shown, except during the visit
                // that set it. There SwitchJustPressed keeps the flow in the else branch so
                // despacho_16 can be dismissed.
                if (GameManager.Instance.GameState.DrawerSwitch > 0 && !SwitchJustPressed)
                {
                    SetLocalizedInteractionText("despacho_17");

                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    // Only a MasterKey of exactly 1 can reach the switch; 0 or any other value
                    // shows despacho_13.
                    if (GameManager.Instance.GameState.MasterKey == 1)
                    {
                        // Example: a drawer hit at 3:20 on the timer with IslandSeen 0 presses the
                        // switch. At 5:00 or later, or once IslandSeen is nonzero, despacho_15 is
                        // shown instead.
                        if (CheckDrawerTime < SecretActivationTime && GameManager.Instance.GameState.IslandSeen == 0)
                        {
                            switch (SubState)
                            {
                                // Runs once: it plays the sound, sets DrawerSwitch to 1 (which
                                // shuts the Kitchen_A door in LivingRoom2_A), and moves to 1 to
                                // wait for dismissal.
                                case 0:
                                    SoundManager.Instance.PlaySound(JewelryBoxAudioClip);
                                    GameManager.Instance.GameState.DrawerSwitch = 1;
                                    SwitchJustPressed = true;

                                    SetLocalizedInteractionText("despacho_16");
                                    SubState = 1;
                                    break;

                                case 1:
                                    if (Interact())
                                    {
                                        // Clearing the flag sends later visits to the despacho_17
                                        // branch.
                                        SwitchJustPressed = false;
                                        SubState = 0;
                                        RoomState = RoomStates.None;
                                    }
                                    break;
                            }

                        }
                        else
                        {
                            SetLocalizedInteractionText("despacho_15");

                            if (Interact())
                            {
                                RoomState = RoomStates.None;
                            }
                        }

                    }
                    else
                    {
                        SetLocalizedInteractionText("despacho_13");

                        if (Interact())
                        {
                            RoomState = RoomStates.None;
                        }
                    }
                }
                break;

            case RoomStates.RightDrawers:
                SetLocalizedInteractionText("despacho_14");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;
        }
    }
}
