/*
 * Runs a phone keypad room: each key press appends a character to the dialled string, whose CRC-32
 * is recomputed on every assignment and compared with stored checksums to pick an outcome.
 * ProcessRoomStates is a state machine over RoomState and the inherited SubState, going from
 * dialling to a busy-signal or salvation sequence that plays a clip, waits its length through a
 * timer, then shows a message until the player interacts. GameState.MasterKey and GameState.Note
 * choose the background, music handling and whether the salvation number succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Phone_Room : Room 
{
	private enum RoomStates
	{
		None,
		NotValidNumber,
		Salvation
	}

	#region Serialize Fields

	[Header("Backgrounds")]
	[SerializeField] private Image PhoneDImage;

	[Header("Colliders")]
	[SerializeField] private InteractableObject LivingRoomIO;
	[SerializeField] private InteractableObject[] ButtonsIO;

	[Header("Audio Clips")]
	[SerializeField] private AudioClip SalvationAudioClip;
	[SerializeField] private AudioClip ButtonAudioClip;
	[SerializeField] private AudioClip BusySignalAudioClip;

	#endregion


	//----- Local data -----
	private RoomStates RoomState;
	private Crc32 crc;
	private string _CurrentNumber;
	private string CurrentNumber
	{
		get { return _CurrentNumber; }
		set 
		{ 
			_CurrentNumber = value;
			CurrentChecksum = crc.ComputeChecksum(System.Text.Encoding.Default.GetBytes(_CurrentNumber));
		}
	}
	private uint CurrentChecksum;
	//----------------------


	//--------------------------------------------------
	protected override void EnterRoom()
	{
		base.EnterRoom();
		// Created before CurrentNumber is assigned below, because the setter computes its checksum
		// with it.
		crc = new Crc32();
		CurrentNumber = string.Empty;
	}
	//--------------------------------------------------
	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		switch (RoomState)
		{
			case RoomStates.None:
				// The alternate background shows, and leaving goes to the alternate living room,
				// once MasterKey is at least 1.
				ShowImage(PhoneDImage, GameManager.Instance.GameState.MasterKey >= 1);
				SetDescriptionText(string.Format("{0}\n\n{1} {2}", GetText("phone_1"), GetText("phone_2"), CurrentNumber));
				if (CheckInteraction(LivingRoomIO))
				{
					CurrentNumber = string.Empty;
					LoadScene(GameManager.Instance.GameState.MasterKey >= 1 ? Globals.Scenes.LivingRoom_D : Globals.Scenes.LivingRoom, TransitionType.None);
				}

				// ButtonsIO needs at least 12 entries: 1–9 are digits, 10 is '*', 0 is '0' and 11
				// is '#'; pitches run 0.7, 0.75, 0.8 across each keypad row.
				if (CheckInteraction(ButtonsIO[1]))
				{
					PressDigit("1", 0.7f);
				}

				if (CheckInteraction(ButtonsIO[2]))
				{
					PressDigit("2", 0.75f);
				}

				if (CheckInteraction(ButtonsIO[3]))
				{
					PressDigit("3", 0.8f);
				}

				if (CheckInteraction(ButtonsIO[4]))
				{
					PressDigit("4", 0.7f);
				}

				if (CheckInteraction(ButtonsIO[5]))
				{
					PressDigit("5", 0.75f);
				}

				if (CheckInteraction(ButtonsIO[6]))
				{
					PressDigit("6", 0.8f);
				}

				if (CheckInteraction(ButtonsIO[7]))
				{
					PressDigit("7", 0.7f);
				}

				if (CheckInteraction(ButtonsIO[8]))
				{
					PressDigit("8", 0.75f);
				}

				if (CheckInteraction(ButtonsIO[9]))
				{
					PressDigit("9", 0.8f);
				}

				if (CheckInteraction(ButtonsIO[10]))
				{
					PressDigit("*", 0.7f);
				}

				if (CheckInteraction(ButtonsIO[0]))
				{
					PressDigit("0", 0.75f);
				}

				if (CheckInteraction(ButtonsIO[11]))
				{
					PressDigit("#", 0.8f);
				}
				break;


			case RoomStates.NotValidNumber:
				// The default case is entered with SubState 0 after CheckNumber switches state;
				// SubState 1 idles until the timer sets 2 after the busy clip's length.
				switch (SubState)
				{
					default:
						SetInteractionText("...", CursorBehaviour.CursorModes.Disabled, false);
						SetMusicAttenuation(0.5f);
						CanPause = false;

						SoundManager.Instance.PlaySound(BusySignalAudioClip);
						// Set before starting the timer so the next frame lands in the waiting
						// case instead of replaying the clip.
						SubState = 1;
						GameManager.Instance.TimingManager.NewTimer(BusySignalAudioClip.length, () =>
						{
							SubState = 2;
						});
						break;

					case 1:
						break;

					case 2:
						SetMusicAttenuation(1f);
						CanPause = true;

						// One stored checksum gets its own message and the achievement call; every
						// other number reaching here gets the generic message.
						switch (CurrentChecksum)
						{
							case 1131937925:
								SetLocalizedInteractionText("phone_5");
								Achievements.CalledThePolice();
								break;

							default:
								SetLocalizedInteractionText("phone_4");
								break;
						}

						// Moving to 3 first means the message and achievement run once; either
						// case then clears the number and returns to dialling at SubState 0.
						SubState = 3;
						if (Interact())
						{
							CurrentNumber = string.Empty;
							RoomState = RoomStates.None;
							SubState = 0;
						}
						break;

					case 3:
						if (Interact())
						{
							CurrentNumber = string.Empty;
							RoomState = RoomStates.None;
							SubState = 0;
						}
						break;
				}
				break;


			case RoomStates.Salvation:
				switch (SubState)
				{
					default:
						SetInteractionText("...", CursorBehaviour.CursorModes.Disabled, false);
						SetMusicAttenuation(0.5f);
						CanPause = false;

						SoundManager.Instance.PlaySound(SalvationAudioClip);
						SubState = 4;
						GameManager.Instance.TimingManager.NewTimer(SalvationAudioClip.length, () =>
						{
							SubState = 5;
						});
						break;

					case 4:
						break;

					case 5:
						SetMusicAttenuation(1f);
						CanPause = true;

						SetLocalizedInteractionText("phone_3");
						if (Interact())
						{
							CurrentNumber = string.Empty;
							// Raising Note from 1 to 2 means dialling the same number again now
							// leads to NotValidNumber.
							GameManager.Instance.GameState.Note = 2;
							RoomState = RoomStates.None;
							SubState = 0;
						}
						break;
				}
				break;
		}
	}
	//--------------------------------------------------
	private void PressDigit(string Digit, float SoundPitch)
	{
		SoundManager.Instance.PlaySound(ButtonAudioClip, SoundPitch);
		CurrentNumber += Digit;

		CheckNumber();
	}
	//--------------------------------------------------
	private void CheckNumber()
	{
		// Runs after every key, so a matching number triggers as soon as its last character is
		// entered; any other string ends dialling on reaching seven characters, e.g. six keys keep
		// dialling and the seventh switches state.
		switch (CurrentChecksum)
		{
			// Leads to Salvation only while Note is exactly 1; otherwise it is handled as an
			// invalid number.
			case 1307036071:
				if (GameManager.Instance.GameState.Note == 1)
				{
					RoomState = RoomStates.Salvation;
				}
				else
				{
					RoomState = RoomStates.NotValidNumber;
				}
				break;

			case 1131937925:
				RoomState = RoomStates.NotValidNumber;
				break;

			default:
				if (CurrentNumber.Length == 7)
				{
					RoomState = RoomStates.NotValidNumber;
				}
				break;
		}
	}
	//--------------------------------------------------
	private void SetMusicAttenuation(float Value)
	{
		// Music volume is left as it is once MasterKey is at least 1.
		if (GameManager.Instance.GameState.MasterKey >= 1)
		{
			return;
		}
		SoundManager.Instance.SetMusicAttenuation(Value);
	}
	//--------------------------------------------------
}
