/*
 * Drives the alternate bathroom as a per-call state machine over the shared GameState. While Plank
 * is 0, the room either plays a one-time scripted sequence gated by NotADream, which ends by
 * loading Bedroom2_A, or lets only the door and the greasy pipe respond. Once Plank is nonzero,
 * the organ and the bathtub open up. RoomState records whose message is open, and each branch
 * returns to None when Interact() reports true, sometimes updating GameState and granting an item
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bathroom_A_Room : Room
{
	#region Editor fields

	[Header("Backgrounds")] [SerializeField] private Image OrganBGImage;
	[SerializeField] private Image BathtubBGImage;

	[SerializeField] private Image OrganImage;
	[SerializeField] private Image PlankImage;

	[Header("Colliders")] [SerializeField] private InteractableObject Bedroom2AIO;
	[SerializeField] private InteractableObject GreasyPipeIO;
	[SerializeField] private InteractableObject OrganIO;
	[SerializeField] private InteractableObject BathtubIO;

	[Header("Audio clips")] [SerializeField] private AudioClip SecondDimensionAudioClip;

	#endregion

	private enum RoomStates
	{
		None,
		GreasyPipe,
		Organ,
		Bathtub
	}

	private RoomStates RoomState;

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		if (GameManager.Instance.GameState.Plank == 0)
		{
			ShowImage(PlankImage, false);

			switch (RoomState)
			{
				case RoomStates.None:
					// While Plank is 0 the organ and bathtub colliders are switched off.
					OrganIO.Enable(false);
					BathtubIO.Enable(false);

					if (GameManager.Instance.GameState.NotADream == 0)
					{
						// SubState goes from 0 to 1 on the first call, and the two-second timer
						// moves it from 1 to 2. Case 2 then restores pausing, and cases 3 and 4
						// each wait for one Interact(). The default label also catches 0 and any
						// value above 4.
						switch (SubState)
						{
							default:
								SoundManager.Instance.PlayMusic(SecondDimensionAudioClip);
								SetLocalizedDescriptionText("omg_wtf_1");
								CanPause = false;

								GameManager.Instance.TimingManager.NewTimer(2f, delegate { SubState++; });

								SubState++;

								break;

							case 1:
								break;

							case 2:
								CanPause = true;

								SubState++;

								break;

							case 3:
								if (Interact())
									SubState++;

								break;

							case 4:
								SetLocalizedDescriptionText("omg_wtf_2");

								if (Interact())
								{
									// Resetting SubState and setting NotADream to 1 means later
									// visits take the else branch instead of replaying the
									// sequence.
									SubState = 0;
									GameManager.Instance.GameState.NotADream = 1;
									LoadScene(Globals.Scenes.Bedroom2_A, TransitionType.None);
								}

								break;
						}
					}
					else
					{
						SetLocalizedDescriptionText("banoa_1");

						if (CheckInteraction(Bedroom2AIO))
							LoadScene(Globals.Scenes.Bedroom2_A, TransitionType.None);

						if (CheckInteraction(GreasyPipeIO))
							RoomState = RoomStates.GreasyPipe;
					}

					break;


				case RoomStates.GreasyPipe:
					// TestTube 1 fills the tube and moves TestTube to 2. TestTube 0 with Beaker 1
					// shows its own text, and every other combination gets banoa_3.
					if (GameManager.Instance.GameState.TestTube == 1)
					{
						SetLocalizedInteractionText("banoa_2");

						if (Interact())
						{
							GameManager.Instance.GameState.TestTube = 2;
							GetItem(ItemsData.ItemIDs.TestTubeFilled);

							RoomState = RoomStates.None;
						}
					}
					else if (GameManager.Instance.GameState.TestTube == 0 && GameManager.Instance.GameState.Beaker == 1)
					{
						SetLocalizedInteractionText("banoa_9");

						if (Interact())
							RoomState = RoomStates.None;
					}
					else
					{
						SetLocalizedInteractionText("banoa_3");

						if (Interact())
							RoomState = RoomStates.None;
					}

					break;
			}
		}
		else
		{
			ShowImage(PlankImage, true);
			GameManager.Instance.GameState.Plank = 2;

			// The organ stays drawn only until it is taken, which sets Organ to 1 below.
			if (GameManager.Instance.GameState.Organ == 0)
			{
				ShowImage(OrganImage, true);
			}
			else
			{
				ShowImage(OrganImage, false);
			}

			switch (RoomState)
			{
				case RoomStates.None:
					SetLocalizedDescriptionText("banoa_4");

					if (CheckInteraction(Bedroom2AIO))
						LoadScene(Globals.Scenes.Bedroom2_A, TransitionType.None);

					if (CheckInteraction(GreasyPipeIO))
						RoomState = RoomStates.GreasyPipe;

					if (CheckInteraction(OrganIO))
						RoomState = RoomStates.Organ;

					if (CheckInteraction(BathtubIO))
						RoomState = RoomStates.Bathtub;

					break;

				case RoomStates.GreasyPipe:
					SetLocalizedInteractionText("banoa_3");

					if (Interact())
						RoomState = RoomStates.None;

					break;

				case RoomStates.Organ:
					if (GameManager.Instance.GameState.Organ == 0)
					{
						ShowImage(OrganBGImage, true);
						SetLocalizedInteractionText("banoa_5");

						if (Interact())
						{
							ShowImage(OrganBGImage, false);
							GameManager.Instance.GameState.Organ = 1;
							GetItem(ItemsData.ItemIDs.Organ);

							RoomState = RoomStates.None;
						}
					}
					else
					{
						SetLocalizedInteractionText("banoa_6");

						if (Interact())
							RoomState = RoomStates.None;
					}

					break;

				case RoomStates.Bathtub:
					ShowImage(BathtubBGImage, true);

					// BeakerContents is used as a bit set: value 2 marks this step as done, and
					// value 1 picks which item is given. For example, contents 1 gives
					// BeakerBloodAndResin and becomes 3, while contents 0 gives BeakerBlood and
					// becomes 2. With bit 2 already set, the else text shows instead.
					if (GameManager.Instance.GameState.Beaker == 1 && (GameManager.Instance.GameState.BeakerContents & 2) != 2)
					{
						SetLocalizedInteractionText("banoa_8");

						if (Interact())
						{
							if ((GameManager.Instance.GameState.BeakerContents & 1) == 1)
								GetItem(ItemsData.ItemIDs.BeakerBloodAndResin);
							else
								GetItem(ItemsData.ItemIDs.BeakerBlood);

							GameManager.Instance.GameState.BeakerContents |= 2;
							ShowImage(BathtubBGImage, false);

							RoomState = RoomStates.None;
						}
					}
					else
					{
						SetLocalizedInteractionText("banoa_7");

						if (Interact())
						{
							ShowImage(BathtubBGImage, false);

							RoomState = RoomStates.None;
						}
					}

					break;
			}
		}
	}
}
