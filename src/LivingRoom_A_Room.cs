/*
 * Runs the altered living room, where a puzzle chain moves through the GameState counters Organ,
 * TV, Speaker, AlarmClock and MasterKey. The None branch picks the background layers and
 * description from those counters, then polls two scene exits and three hotspots. The altar state
 * picks one of five branches from the same counters. One branch raises Organ to 2, and another
 * grants the master key and sets MasterKey to 1. The clocks state uses SubState to show a
 * close-up, then takes a four-digit time code. Which code it takes depends on TV. A correct first
 * code sets TV to 2, and a correct second code sets Speaker and AlarmClock to 2. Those values then
 * change what the background and the altar show.
 */
using UnityEngine;
using UnityEngine.UI;
using static Globals;

public class LivingRoom_A_Room : Room
{
	private enum RoomStates
	{
		None,
		BigPipe,
		Altar,
		Clocks
	}

	#region Serialized variables

    [Header("Backgrounds")]
    [SerializeField] private Image AltarBGImage;
    [SerializeField] private Image AltarHeartBGImage;
    [SerializeField] private Image AltarEarBGImage;
	[SerializeField] private Image HeartBGImage;
	[SerializeField] private Image EarBGImage;
    [SerializeField] private Image ClocksBGImage;
    [SerializeField] private Image AltarMasterKeyBGImage;
    [SerializeField] private Image MasterKeyBGImage;

	[Header("Colliders")]
	[SerializeField] private InteractableObject ClocksIO;
    [SerializeField] private InteractableObject LivingRoom2AIO;
    [SerializeField] private InteractableObject EntranceAIO;
    [SerializeField] private InteractableObject BigPipeIO;
    [SerializeField] private InteractableObject AltarIO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip MechanismAudioClip;

    #endregion

    #region Member variables

    /// <summary>
    /// Always returns to None when a hotspot state ends.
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
				// The background shows progress. Organ 2 with TV below 2 shows the heart only. TV
				// 2 or more, with neither Speaker nor AlarmClock at 2, adds the ear. Speaker and
				// AlarmClock both at 2 shows the ear and, while MasterKey is 0, the master key.
				if (GameManager.Instance.GameState.Organ == 2 && GameManager.Instance.GameState.TV < 2)
				{
					ShowImage(HeartBGImage, true);
                    ShowImage(EarBGImage, false);
					ShowImage(MasterKeyBGImage, false);
					SetLocalizedDescriptionText("salaa_1");
				}
                else if (GameManager.Instance.GameState.TV >= 2 && GameManager.Instance.GameState.Speaker != 2 && GameManager.Instance.GameState.AlarmClock != 2)
                {
                    ShowImage(HeartBGImage, true);
                    ShowImage(EarBGImage, true);
                    ShowImage(MasterKeyBGImage, false);
                    SetLocalizedDescriptionText("salaa_9");
                }
                else if (GameManager.Instance.GameState.Speaker == 2 && GameManager.Instance.GameState.AlarmClock == 2)
                {
                    ShowImage(HeartBGImage, false);
					ShowImage(EarBGImage, true);
                    ShowImage(MasterKeyBGImage, GameManager.Instance.GameState.MasterKey == 0);
                    SetLocalizedDescriptionText("salaa_12");
                }
                else
                {
                    // Fallback for any other combination. It hides the heart and ear and leaves
                    // the master key image as it was.
                    ShowImage(HeartBGImage, false);
                    ShowImage(EarBGImage, false);
					SetLocalizedDescriptionText("salaa_1");
                }

                // Both exits load their scenes with no transition effect.
                if (CheckInteraction(LivingRoom2AIO))
				{
					LoadScene(Scenes.LivingRoom2_A, TransitionType.None);
				}

				if (CheckInteraction(EntranceAIO))
				{
					LoadScene(Scenes.Entrance_A, TransitionType.None);
				}

				// These are sequential ifs, so the last hotspot that reports an interaction sets
				// RoomState.
				if (CheckInteraction(BigPipeIO))
				{
					RoomState = RoomStates.BigPipe;
				}

				if (CheckInteraction(AltarIO))
				{
					RoomState = RoomStates.Altar;
				}

                if (CheckInteraction(ClocksIO))
                {
                    RoomState = RoomStates.Clocks;
                }
				break;
            case RoomStates.BigPipe:
                SetLocalizedInteractionText("salaa_4");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.Altar:
				// The altar close-up is turned on each call. Every branch below hides it again
				// when Interact ends the state.
				ShowImage(AltarBGImage, true);
                // Nothing has been placed yet and no master key is held, so this branch only shows
                // a message.
                if (GameManager.Instance.GameState.Organ == 0 && GameManager.Instance.GameState.MasterKey < 1)
				{
					ShowImage(AltarHeartBGImage, false);
                    ShowImage(AltarEarBGImage, false);
                    ShowImage(AltarMasterKeyBGImage, false);
                    SetLocalizedInteractionText("salaa_5");

					if (Interact())
					{
						ShowImage(AltarBGImage, false);
						RoomState = RoomStates.None;
					}
				}
                else if (GameManager.Instance.GameState.Organ >= 1 && GameManager.Instance.GameState.TV < 2 && GameManager.Instance.GameState.MasterKey < 1)
                {
                    // Organ at 1 or more with TV below 2 shows the heart on the altar. Interact
                    // raises Organ to 2, which the None background check uses.
                    ShowImage(AltarHeartBGImage, true);
                    ShowImage(AltarEarBGImage, false);
                    ShowImage(AltarMasterKeyBGImage, false);
                    SetLocalizedInteractionText("salaa_6");

					if (Interact())
					{
						GameManager.Instance.GameState.Organ = 2;
                        ShowImage(AltarHeartBGImage, false);
                        ShowImage(AltarBGImage, false);
                        RoomState = RoomStates.None;
					}
                }
                else if (GameManager.Instance.GameState.Organ >= 2 && GameManager.Instance.GameState.TV >= 2 && GameManager.Instance.GameState.Speaker != 2 && GameManager.Instance.GameState.AlarmClock != 2 && GameManager.Instance.GameState.MasterKey < 1)
                {
                    // After the clocks set TV to 2, the heart and ear are both shown, but no
                    // counter changes here.
                    ShowImage(AltarHeartBGImage, true);
                    ShowImage(AltarEarBGImage, true);
                    ShowImage(AltarMasterKeyBGImage, false);
                    SetLocalizedInteractionText("salaa_9");

					if (Interact())
					{
						ShowImage(AltarHeartBGImage, false);
                        ShowImage(AltarEarBGImage, false);
                        ShowImage(AltarBGImage, false);
                        RoomState = RoomStates.None;
					}
				}
                else if (GameManager.Instance.GameState.Speaker == 2 && GameManager.Instance.GameState.AlarmClock == 2 && GameManager.Instance.GameState.MasterKey < 1)
                {
                    // Reached once the second clock code has set Speaker and AlarmClock to 2.
                    // Interact sets MasterKey to 1 before granting the item, so later visits fall
                    // through to the MasterKey branch.
                    ShowImage(AltarHeartBGImage, false);
                    ShowImage(AltarEarBGImage, true);
                    ShowImage(AltarMasterKeyBGImage, true);
                    SetLocalizedInteractionText("salaa_11");

					if (Interact())
					{
						GameManager.Instance.GameState.MasterKey = 1;
						GetItem(ItemsData.ItemIDs.MasterKey);
						ShowImage(AltarMasterKeyBGImage, false);
                        ShowImage(AltarEarBGImage, false);
                        ShowImage(AltarBGImage, false);
                        RoomState = RoomStates.None;
                    }
				}
                else if (GameManager.Instance.GameState.MasterKey >= 1)
                {
                    // Every visit after the master key is taken lands here and only shows the ear.
                    ShowImage(AltarHeartBGImage, false);
                    ShowImage(AltarEarBGImage, true);
                    ShowImage(AltarMasterKeyBGImage, false);
                    SetLocalizedInteractionText("salaa_13");

					if (Interact())
					{
                        ShowImage(AltarEarBGImage, false);
                        ShowImage(AltarBGImage, false);
                        RoomState = RoomStates.None;
                    }
                }
				break;
			case RoomStates.Clocks:
				// SubState sequence: 0 shows the clocks, 1 takes the code, 2 and 3 are the two
				// success results, and 4 is a wrong answer. Each result state resets SubState to
				// 0.
				switch (SubState)
				{
					case 0:
						ShowImage(ClocksBGImage, true);
						SetLocalizedInteractionText("salaa_2", CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse);

						if (Interact())
						{
							SubState = 1;
                        }
						break;
					case 1:
						if (GameManager.Instance.GameState.TV < 2)
						{
                            // Used while TV is below 2, with {0, 4, 3, 5} as the expected digits.
                            // The fourth argument is true only when TV equals 1. A correct code
                            // plays the mechanism sound and goes to 2, and a wrong one goes to 4.
                            ShowNumericInput(NumericInputManager.InputModes.Time, new sbyte[] { 0, 4, 3, 5 }, null, GameManager.Instance.GameState.TV == 1, (bool IsCodeCorrect, sbyte[] EnteredCode) =>
                            {
                                if (IsCodeCorrect)
                                {
                                    SoundManager.Instance.PlaySound(MechanismAudioClip);
                                    SetLocalizedInteractionText("salaa_7");
                                    SubState = 2;
                                }
                                else
                                {
                                    SetLocalizedInteractionText("salaa_8");
                                    SubState = 4;
                                }
                            });
						}
						else
						{
                            // Used once TV has reached 2, with {0, 7, 4, 5} as the expected
                            // digits. The fourth argument is true only when AlarmClock and Speaker
                            // both equal 1.
                            ShowNumericInput(NumericInputManager.InputModes.Time, new sbyte[] { 0, 7, 4, 5 }, null, GameManager.Instance.GameState.AlarmClock == 1 && GameManager.Instance.GameState.Speaker == 1, (bool IsCodeCorrect, sbyte[] EnteredCode) =>
                            {
                                if (IsCodeCorrect)
                                {
                                    SetLocalizedInteractionText("salaa_10");
                                    SubState = 3;
                                }
                                else
                                {
                                    SetLocalizedInteractionText("salaa_8");
                                    SubState = 4;
                                }
                            });
                        }
						break;
					case 2:
						// TV is set to 2 only when the result message is dismissed, not at the
						// moment the code is accepted.
						if (Interact())
						{
							GameManager.Instance.GameState.TV = 2;
							ShowImage(ClocksBGImage, false);
                            SubState = 0;
							RoomState = RoomStates.None;
						}
						break;
                    case 3:
                        if (Interact())
                        {
                            // Setting both counters to 2 opens the altar's master-key branch and
                            // switches the None background to ear only.
                            GameManager.Instance.GameState.AlarmClock = 2;
                            GameManager.Instance.GameState.Speaker = 2;
                            ShowImage(ClocksBGImage, false);
                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 4:
						// A wrong code changes no counter, so the next visit starts again from
						// SubState 0 with the same expected code.
						if (Interact())
						{
                            ShowImage(ClocksBGImage, false);
                            SubState = 0;
							RoomState = RoomStates.None;
						}
						break;
				}
				break;
		}
	}

	#endregion
}
