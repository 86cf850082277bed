/*
 * Runs the kitchen scene as a state machine driven by each call to ProcessRoomStates. RoomState
 * picks the branch to run. While GameState.IslandSeen is 0, the room shows one message, mutes the
 * music and plays a video on Interact. The video callback restores the music, sets IslandSeen to 1
 * and reloads Kitchen_A. After that reload the None branch polls the hotspots instead. Each
 * examine state shows a text and returns to None on Interact, and the exit hotspot picks one of
 * two living-room scenes.
 */
using UnityEngine;
using UnityEngine.Video;
using static Globals;

public class Kitchen_A_Room : Room
{
	private enum RoomStates
	{
		None,
		Wall,
		Cupboards,
		Oven,
		SinkLeft,
		SinkRight,
		Chair,
		LivingRoom2_A,
		Video
	}

	#region Serialized variables

	[Header("Colliders")]
	[SerializeField] private InteractableObject WallIO;
	[SerializeField] private InteractableObject CupboardsIO;
	[SerializeField] private InteractableObject OvenIO;
	[SerializeField] private InteractableObject SinkLeftIO;
	[SerializeField] private InteractableObject SinkRightIO;
	[SerializeField] private InteractableObject ChairIO;
	[SerializeField] private InteractableObject LivingRoom2AIO;

	[Header("Video clips")]
	[SerializeField] private VideoClip SymbolVideoClip;

	#endregion

	#region Member variables

	/// <summary>
	/// Only the None branch moves RoomState to another state. Every examine state returns it to
	/// None.
	/// </summary>
	private RoomStates RoomState = RoomStates.None;

	#endregion

	#region Member functions

	protected override void EnterRoom()
	{
		base.EnterRoom();

		// Empties the description on entry. The first-visit branch sets only interaction text, so
		// the description stays empty during the intro.
		SetDescriptionText(string.Empty);
	}

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		switch (RoomState)
		{
			case RoomStates.None:
				if (GameManager.Instance.GameState.IslandSeen == 0)
				{
					SetLocalizedInteractionText("cocinaa_1");

					// Attenuation 0 is kept only until the video callback sets it back to 1.
					SoundManager.Instance.SetMusicAttenuation(0);

					if (Interact())
					{
						RoomState = RoomStates.Video;
					}
				}
				else
				{
                    SetLocalizedDescriptionText("cocinaa_2");

					// These checks are separate ifs, not else-ifs. If several hotspots report an
					// interaction in the same call, the last one checked wins.
					if (CheckInteraction(WallIO))
					{
						RoomState = RoomStates.Wall;
					}

					if (CheckInteraction(CupboardsIO))
					{
						RoomState = RoomStates.Cupboards;
					}

					if (CheckInteraction(OvenIO))
					{
						RoomState = RoomStates.Oven;
					}

					if (CheckInteraction(SinkLeftIO))
					{
						RoomState = RoomStates.SinkLeft;
					}

					if (CheckInteraction(SinkRightIO))
					{
						RoomState = RoomStates.SinkRight;
					}

					if (CheckInteraction(ChairIO))
					{
						RoomState = RoomStates.Chair;
					}

					if (CheckInteraction(LivingRoom2AIO))
					{
						RoomState = RoomStates.LivingRoom2_A;
					}
				}
				break;
			case RoomStates.Wall:
				SetLocalizedInteractionText("cocinaa_3");
				
				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.Cupboards:
				SetLocalizedInteractionText("cocinaa_4");
				
				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.Oven:
				SetLocalizedInteractionText("cocinaa_5");
				
				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.SinkLeft:
				SetLocalizedInteractionText("cocinaa_7");

				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.SinkRight:
				SetLocalizedInteractionText("cocinaa_8");
				
				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.Chair:
				SetLocalizedInteractionText("cocinaa_9");
				
				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.LivingRoom2_A:
				// The ExitToSala2A flag chooses the destination: true loads LivingRoom2_A, false
				// loads LivingRoom2_D.
				if (GameManager.Instance.GameState.ExitToSala2A)
				{
					LoadScene(Scenes.LivingRoom2_A, TransitionType.Door);
				}
				else
				{
					LoadScene(Scenes.LivingRoom2_D, TransitionType.Door);
				}
				break;
			case RoomStates.Video:
				// The callback passed to PlayVideo holds all the follow-up work. RoomState stays
				// Video until the scene changes.
				VideoPlayerManager.PlayVideo(SymbolVideoClip, () =>
				{
					SoundManager.Instance.SetMusicAttenuation(1);

					GameManager.Instance.GameState.IslandSeen = 1;

					// Reloading this scene with IslandSeen set to 1 makes the None branch take the
					// hotspot path from then on.
					LoadScene(Scenes.Kitchen_A, TransitionType.None);
				});
				break;
		}

	}

	#endregion
}
