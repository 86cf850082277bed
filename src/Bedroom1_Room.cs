/*
 * Runs the first bedroom as a per-call state machine. None routes clicks on six colliders to
 * sub-states, and each sub-state shows a message until Interact() reports true. The drawers hand
 * out the pliers by setting Pliers to 1, and that value makes the corridor door play a timed jump
 * scare before the corridor scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bedroom1_Room : Room
{
	#region Editor fields

	[Header("Backgrounds")] [SerializeField] private Image JumpScareBGImage;
	[SerializeField] private Image BreakCuveBGImage;

	[Header("Colliders")] [SerializeField] private InteractableObject CorridorDoorIO;
	[SerializeField] private InteractableObject DrawersIO;
	[SerializeField] private InteractableObject GamesIO;
	[SerializeField] private InteractableObject BladeStation2IO;
	[SerializeField] private InteractableObject BreakCuveIO;
	[SerializeField] private InteractableObject PCIO;

	[Header("Audio clips")] [SerializeField] private AudioClip JumpScareAudioClip;

	#endregion

	private enum RoomStates
	{
		None,
		CorridorDoor,
		Games,
		Drawers,
		BreakCuve,
		BladeStation2,
		PC
	}

	private RoomStates RoomState;

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		switch (RoomState)
		{
			case RoomStates.None:
				SetLocalizedDescriptionText("dorm1_1");

				// If several colliders report a click in the same call, the last matching
				// assignment decides RoomState.
				if (CheckInteraction(CorridorDoorIO))
					RoomState = RoomStates.CorridorDoor;

				if (CheckInteraction(GamesIO))
					RoomState = RoomStates.Games;

				if (CheckInteraction(DrawersIO))
					RoomState = RoomStates.Drawers;

				if (CheckInteraction(BreakCuveIO))
					RoomState = RoomStates.BreakCuve;

				if (CheckInteraction(BladeStation2IO))
					RoomState = RoomStates.BladeStation2;

				if (CheckInteraction(PCIO))
					RoomState = RoomStates.PC;

				break;


			case RoomStates.CorridorDoor:
				// With Pliers at 1, the first call plays the scare, blocks pausing and sets
				// SubState to 1. Case 1 returns on each call until the 0.75 s timer makes it 2,
				// and then case 2 records Bedroom1Scare and falls through to the load. The returns
				// skip LoadScene while the scare is running.
				if (GameManager.Instance.GameState.Pliers == 1)
				{
					switch (SubState)
					{
						default:
							SoundManager.Instance.PlaySound(JumpScareAudioClip);
							ShowImage(JumpScareBGImage, true);
							CanPause = false;

							SubState++;

							GameManager.Instance.TimingManager.NewTimer(0.75f, delegate { SubState++; });

							return;

						case 1:
							return;

						case 2:
							GameManager.Instance.GameState.Bedroom1Scare = 1;
							CanPause = true;

							break;
					}
				}

				LoadScene(Globals.Scenes.Corridor, TransitionType.Door);

				break;


			case RoomStates.Games:
				SetLocalizedInteractionText("dorm1_2");

				if (Interact())
					RoomState = RoomStates.None;

				break;


			case RoomStates.Drawers:
				if (GameManager.Instance.GameState.Pliers == 0)
				{
					SetLocalizedInteractionText("dorm1_3");

					if (Interact())
					{
						GameManager.Instance.GameState.Pliers = 1;
						GetItem(ItemsData.ItemIDs.Pliers);

						RoomState = RoomStates.None;
					}
				}
				else
				{
					SetLocalizedInteractionText("dorm1_4");

					if (Interact())
						RoomState = RoomStates.None;
				}
				
				break;


			case RoomStates.BreakCuve:
				// The background is shown while the message is open and hidden on the same call
				// that closes it.
				ShowImage(BreakCuveBGImage, true);
				SetLocalizedInteractionText("dorm1_5");

				if (Interact())
				{
					ShowImage(BreakCuveBGImage, false);
					RoomState = RoomStates.None;
				}

				break;


			case RoomStates.BladeStation2:
				SetLocalizedInteractionText("dorm1_6");

				if (Interact())
					RoomState = RoomStates.None;

				break;


			case RoomStates.PC:
				SetLocalizedInteractionText("dorm1_7");

				if (Interact())
					RoomState = RoomStates.None;

				break;
		}
	}
}
