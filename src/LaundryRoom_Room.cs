/*
 * Runs the laundry room as a state machine over RoomState. For the water heater it also steps
 * through the inherited SubState. The heater sequence shows a close-up and then opens a two-digit
 * temperature input seeded from GameState.SelectedTemperature. It stores the entered value and
 * then reports the selected and current temperatures in Celsius and Fahrenheit. The digit and
 * temperature helpers convert between the byte kept in GameState and the sbyte digit arrays used
 * by the numeric input.
 */
using UnityEngine;
using UnityEngine.UI;
using static Globals;

public class LaundryRoom_Room : Room
{
	private enum RoomStates
	{
		None,
		WashingMachine,
		WaterHeater,
		TrashCan,
        Bucket,
    }

	#region Serialized variables

	[Header("Backgrounds")]
	[SerializeField] private Image WaterHeaterImage;

	[Header("Colliders")]
	[SerializeField] private InteractableObject LivingRoom2IO;
	[SerializeField] private InteractableObject WashingMachineIO;
	[SerializeField] private InteractableObject WaterHeaterIO;
	[SerializeField] private InteractableObject TrashCanIO;
	[SerializeField] private InteractableObject BucketIO;

	#endregion

	#region Member variables

	/// <summary>
	/// Has no initializer, so it starts at the enum's first member, None (value 0).
	/// </summary>
	private RoomStates RoomState;

	#endregion

	#region Member functions

	protected override void EnterRoom()
	{
		base.EnterRoom();

		// Runs on every entry to this room, before any state processing.
		GameManager.Instance.GameState.InitializeWaterTemperature();
	}

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		switch (RoomState)
		{
			case RoomStates.None:
				SetLocalizedDescriptionText("laundry_room_1");

				if (CheckInteraction(LivingRoom2IO))
				{
					LoadScene(GameManager.Instance.GameState.MasterKey >= 1 ? Scenes.LivingRoom2_D : Scenes.LivingRoom2, TransitionType.Door);
				}

				if (CheckInteraction(WashingMachineIO))
				{
					RoomState = RoomStates.WashingMachine;
				}

				if (CheckInteraction(WaterHeaterIO))
				{
					RoomState = RoomStates.WaterHeater;
				}

				if (CheckInteraction(TrashCanIO))
				{
					RoomState = RoomStates.TrashCan;
				}

				if (CheckInteraction(BucketIO))
				{
					RoomState = RoomStates.Bucket;
				}
				break;
			case RoomStates.WashingMachine:
				SetLocalizedInteractionText("laundry_room_2");

				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.WaterHeater:
				// SubState sequence: 0 shows the heater, 1 takes the input, and 2 shows the
				// result. It is reset to 0 before leaving, so the next visit starts at the
				// close-up again.
				switch (SubState)
				{
					case 0:
						ShowImage(WaterHeaterImage, true);
						SetLocalizedInteractionText("laundry_room_3");

                        if (Interact())
						{
							SubState++;
						}
                        break;
					case 1:
                        SetLocalizedInteractionText("laundry_room_3", CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);
                        // Seeds the input with the current selection split into digits. The
                        // callback ignores IsCodeCorrect and stores whatever two digits were
                        // entered.
                        ShowNumericInput(NumericInputManager.InputModes.Temperature, new sbyte[2] {0, 0}, ByteToDigits(GameManager.Instance.GameState.SelectedTemperature),  false,
							(bool IsCodeCorrect, sbyte[] EnteredCode) =>
						{
							GameManager.Instance.GameState.SelectedTemperature = DigitsToByte(EnteredCode);
							SubState++;
						});
						break;
					case 2:
						// The current temperature is cast to byte for the Celsius figure. The
						// Fahrenheit figure is converted from the unrounded float.
						SetInteractionText(string.Format(GameManager.Instance.LocalizationManager.GetText("laundry_room_4"), GameManager.Instance.GameState.SelectedTemperature, CelsiusToFahrenheit(GameManager.Instance.GameState.SelectedTemperature), (byte)GameManager.Instance.GameState.CurrentTemperature, CelsiusToFahrenheit(GameManager.Instance.GameState.CurrentTemperature)));
                        if (Interact())
						{
							ShowImage(WaterHeaterImage, false);
                            SubState = 0;
							RoomState = RoomStates.None;
						}
						break;
				}
				break;
			case RoomStates.TrashCan:
				SetLocalizedInteractionText("laundry_room_5");

				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.Bucket:
				SetLocalizedInteractionText("laundry_room_6");

				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
		}
	}

	/// <summary>
	/// Splits a value into tens and units, for example 47 becomes {4, 7}. A value of 100 or more
	/// puts more than one digit in the first slot, for example 123 becomes {12, 3}.
	/// </summary>
	private sbyte[] ByteToDigits(byte Value)
	{
		sbyte[] Output = new sbyte[2];

        Output[0] = (sbyte)(Value / 10);
        Output[1] = (sbyte)(Value % 10);

		return Output;
    }

	/// <summary>
	/// Rebuilds the value from two digits, for example {4, 7} gives 4*10+7 = 47. Only the first two
	/// elements are read.
	/// </summary>
	private byte DigitsToByte(sbyte[] Digits)
	{
		return (byte)(Digits[0] * 10 + Digits[1]);
	}

	/// <summary>
	/// Multiplies by 1.8, adds 32 and rounds to the nearest integer. For example, 37 gives 66.6+32
	/// = 98.6, which rounds to 99.
	/// </summary>
	private byte CelsiusToFahrenheit(float Value)
	{
		return (byte)Mathf.RoundToInt((Value * 1.8f) + 32f);
	}

	#endregion
}
