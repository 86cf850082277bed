/*
 * Runs the first bathroom as a per-call state machine. None routes clicks on seven colliders to
 * sub-states, and each sub-state shows a message and returns to None when Interact() reports true.
 * The toilet, sink and switch also read or change the shared GameState. The sink is a multi-step
 * puzzle whose SubState sequence consumes beaker, temperature and medal-piece state and can hand
 * out the lockpick, BeakerAdhesive or Medal. GetWaterText builds the tap message from
 * CurrentTemperature.
 */
using UnityEngine;

public class Bathroom_Room : Room
{
	#region Editor fields

	[Header("Colliders")] [SerializeField] private InteractableObject Bedroom2IO;
	[SerializeField] private InteractableObject SwitchIO;
	[SerializeField] private InteractableObject WCIO;
	[SerializeField] private InteractableObject SinkIO;
	[SerializeField] private InteractableObject MirrorIO;
	[SerializeField] private InteractableObject TowelIO;
	[SerializeField] private InteractableObject CupboardIO;

	[Header("Audio clips")] [SerializeField] private AudioClip SwitchAudioClip;

	#endregion

	private enum RoomStates
	{
		None,
		Towel,
		Cupboard,
		Mirror,
		WC,
		Sink,
		Switch
	}

	private RoomStates RoomState;

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		switch (RoomState)
		{
			case RoomStates.None:
				SetLocalizedDescriptionText("bano_1");

				if (CheckInteraction(Bedroom2IO))
					LoadScene(Globals.Scenes.Bedroom2, TransitionType.None);

				if (CheckInteraction(TowelIO))
					RoomState = RoomStates.Towel;

				if (CheckInteraction(CupboardIO))
					RoomState = RoomStates.Cupboard;

				if (CheckInteraction(MirrorIO))
					RoomState = RoomStates.Mirror;

				if (CheckInteraction(WCIO))
					RoomState = RoomStates.WC;

				if (CheckInteraction(SinkIO))
					RoomState = RoomStates.Sink;

				// The switch sound plays once, on the call that opens the message, not while the
				// message stays open.
				if (CheckInteraction(SwitchIO))
				{
					SoundManager.Instance.PlaySound(SwitchAudioClip, 0.4f, 0.5f);

					RoomState = RoomStates.Switch;
				}

				break;


			case RoomStates.Towel:
				SetLocalizedInteractionText("bano_2");

				if (Interact())
					RoomState = RoomStates.None;

				break;

			case RoomStates.Cupboard:
				SetLocalizedInteractionText("bano_4");

				if (Interact())
					RoomState = RoomStates.None;

				break;

			case RoomStates.Mirror:
				SetLocalizedInteractionText("bano_9");

				if (Interact())
					RoomState = RoomStates.None;

				break;

			case RoomStates.WC:
				// Sweater 0 and values above 1 only show text. Sweater 1 is the only state that
				// grants the key, moving Sweater to 2 and setting WaterValveKey.
				if (GameManager.Instance.GameState.Sweater == 0)
				{
					SetLocalizedInteractionText("bano_10");

					if (Interact())
						RoomState = RoomStates.None;
				}
				else if (GameManager.Instance.GameState.Sweater == 1)
				{
					SetLocalizedInteractionText("bano_11");

					if (Interact())
					{
						GameManager.Instance.GameState.Sweater = 2;
						GameManager.Instance.GameState.WaterValveKey = 1;
						GetItem(ItemsData.ItemIDs.Key);

						RoomState = RoomStates.None;
					}
				}
				else
				{
					SetLocalizedInteractionText("bano_12");

					if (Interact())
						RoomState = RoomStates.None;
				}

				break;

			case RoomStates.Sink:
				// Before MasterKey is set, the sink only gives the lockpick, and only when Pliers
				// is exactly 2 and Lockpick is still 0.
				if (GameManager.Instance.GameState.MasterKey == 0)
				{
					if (GameManager.Instance.GameState.Pliers == 2)
					{
						if (GameManager.Instance.GameState.Lockpick == 0)
						{
							SetLocalizedInteractionText("bano_14");

							if (Interact())
							{
								GameManager.Instance.GameState.Lockpick = 1;
								GetItem(ItemsData.ItemIDs.Lockpick);

								RoomState = RoomStates.None;
							}
						}
						else
						{
							SetInteractionText(GetWaterText());

							if (Interact())
								RoomState = RoomStates.None;
						}
					}
					else
					{
						SetLocalizedInteractionText("bano_13");

						if (Interact())
							RoomState = RoomStates.None;
					}
				}
				else
				{
					// With MasterKey set, the default case (SubState 0) shows the water text and
					// moves to 1 to wait. Case 2 picks the outcome text in a single call and jumps
					// to 3, 4 or 5, each of which waits for Interact() and resets SubState to 0.
					switch (SubState)
					{
						default:
							SetInteractionText(GetWaterText());
							SubState = 1;

							break;

						case 1:
							if (Interact())
							{
								// Contents 7 is what case 4 writes, so a beaker already holding
								// the adhesive skips the check and the sink just closes.
								if (GameManager.Instance.GameState.Beaker == 1 && GameManager.Instance.GameState.BeakerContents != 7)
								{
									SubState = 2;
								}
								else
								{
									SubState = 0;
									RoomState = RoomStates.None;
								}
							}

							break;

						case 2:
							// Only contents of exactly 3 (both bits set) proceed, and then the two
							// temperatures must be exactly equal. For example, contents 3 with a
							// matching temperature and both medal pieces at 1 goes to state 5. A
							// missing piece goes to state 4, and any other contents or a
							// temperature mismatch goes to state 3, which only shows text.
							if (GameManager.Instance.GameState.BeakerContents == 3)
							{
								if (GameManager.Instance.GameState.CurrentTemperature == GameManager.Instance.GameState.CorrectTemperature)
								{
									if (GameManager.Instance.GameState.MedalPiece1 == 1 && GameManager.Instance.GameState.MedalPiece2 == 1)
									{
										SetLocalizedInteractionText("bano_22");
										SubState = 5;
									}
									else
									{
										SetLocalizedInteractionText("bano_19");
										SubState = 4;
									}
								}
								else
								{
									SetLocalizedInteractionText("bano_20");
									SubState = 3;
								}
							}
							else
							{
								SetLocalizedInteractionText("bano_21");
								SubState = 3;
							}

							break;

						case 3:
							if (Interact())
							{
								SubState = 0;
								RoomState = RoomStates.None;
							}

							break;

						case 4:
							if (Interact())
							{
								GetItem(ItemsData.ItemIDs.BeakerAdhesive);
								GameManager.Instance.GameState.BeakerContents = 7;

								SubState = 0;
								RoomState = RoomStates.None;
							}

							break;

						case 5:
							if (Interact())
							{
								// Pieces and Beaker move to 2, so neither this branch nor the
								// Beaker == 1 test in case 1 can fire again.
								GameManager.Instance.GameState.MedalPiece1 = 2;
								GameManager.Instance.GameState.MedalPiece2 = 2;
								GameManager.Instance.GameState.Medal = 1;
								GameManager.Instance.GameState.BeakerContents = 0;
								GameManager.Instance.GameState.Beaker = 2;
								GetItem(ItemsData.ItemIDs.Medal);

								SubState = 0;
								RoomState = RoomStates.None;
							}

							break;
					}
				}

				break;

			case RoomStates.Switch:
				SetLocalizedInteractionText("bano_3");

				if (Interact())
					RoomState = RoomStates.None;

				break;
		}
	}

	/// <summary>
	/// Joins bano_15, a space and one band text chosen from CurrentTemperature. The range [20, 40)
	/// uses bano_16, [40, 60) uses bano_17, and anything else, including values below 20 or from 60
	/// up, uses bano_18. For example, a temperature of 45 yields bano_15, a space, then bano_17.
	/// </summary>
	private string GetWaterText()
	{
		string Text = GameManager.Instance.LocalizationManager.GetText("bano_15") + " ";

		string TemperatureText;

		float Temperature = GameManager.Instance.GameState.CurrentTemperature;

		if (Temperature >= 20f && Temperature < 40f)
		{
			TemperatureText = GameManager.Instance.LocalizationManager.GetText("bano_16");
		}
		else if (Temperature >= 40f && Temperature < 60f)
		{
			TemperatureText = GameManager.Instance.LocalizationManager.GetText("bano_17");
		}
		else
		{
			TemperatureText = GameManager.Instance.LocalizationManager.GetText("bano_18");
		}

		return Text + TemperatureText;
	}
}
