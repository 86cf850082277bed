/*
 * Runs the first living room as a state machine over RoomState, with a SubState sequence for the
 * newspaper. The None branch keeps the level overlay and two hotspots' enabled state in line with
 * GameState. It then polls hotspots that either load another scene or switch to an examine state.
 * The states form small chains through GameState: examining the clock enables the key hotspot, and
 * the remote uses the battery counters. When both batteries are inserted, the room plays a video
 * and loads Bedroom2_A. The entrance opens only once Lighter is 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Globals;

public class LivingRoom_Room : Room
{
	private enum RoomStates
	{
		None,
		Clock,
		Key,
		TVRemote,
		Level,
		TV,
		Entrance,
		Newspaper,
		Video
	}

	#region Serialized variables

	[Header("Backgrounds")]
	[SerializeField] private Image LivingRoomBGImage;
	[SerializeField] private Image ClockBGImage;
    [SerializeField] private Image TVRemoteBGImage;
	[SerializeField] private Image LevelBGImage;

    [Header("Colliders")]
	[SerializeField] private InteractableObject LivingRoom2IO;
	[SerializeField] private InteractableObject EntranceIO;
    [SerializeField] private InteractableObject ClockIO;
    [SerializeField] private InteractableObject KeyIO;
    [SerializeField] private InteractableObject NewspaperIO;
    [SerializeField] private InteractableObject TVIO;
    [SerializeField] private InteractableObject TVRemoteIO;
    [SerializeField] private InteractableObject PhoneIO;
    [SerializeField] private InteractableObject LevelIO;

	[Header("Video clips")]
	[SerializeField] private VideoClip EnterDimensionVideoClip;

    #endregion

    #region Member variables

    private RoomStates RoomState = RoomStates.None;

    #endregion

    #region Member functions

    protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		switch (RoomState)
		{
			case RoomStates.None:
				// The level overlay is visible only while Note equals 3.
				if (GameManager.Instance.GameState.Note == 3)
				{
					ShowImage(LevelBGImage, true);
				}
				else
				{
					ShowImage(LevelBGImage, false);
				}

                SetLocalizedDescriptionText("sala_1");

				// LevelIO follows the same Note check. KeyIO is enabled once the clock has been
				// examined and until the drawers key is taken.
				LevelIO.Enable(GameManager.Instance.GameState.Note == 3);
                KeyIO.Enable(GameManager.Instance.GameState.ClockExamined > 0 && GameManager.Instance.GameState.Bedroom2DrawersKey == 0);

				if (CheckInteraction(ClockIO))
				{
					RoomState = RoomStates.Clock;
				}

				if (CheckInteraction(KeyIO))
				{
					// The Key state also needs ClockExamined to equal exactly 1.
					if (GameManager.Instance.GameState.ClockExamined == 1 && GameManager.Instance.GameState.Bedroom2DrawersKey == 0)
					{
						RoomState = RoomStates.Key;
					}
				}

				if (CheckInteraction(TVRemoteIO))
				{
					RoomState = RoomStates.TVRemote;
				}

				if (CheckInteraction(LevelIO))
				{
					RoomState = RoomStates.Level;
				}

				if (CheckInteraction(PhoneIO))
				{
					LoadScene(Scenes.Phone, TransitionType.None);
				}

				if (CheckInteraction(TVIO))
				{
					RoomState = RoomStates.TV;
				}

				if (CheckInteraction(EntranceIO))
				{
					RoomState = RoomStates.Entrance;
				}

				if (CheckInteraction(NewspaperIO))
				{
					RoomState = RoomStates.Newspaper;
				}

                if (CheckInteraction(LivingRoom2IO))
				{
					LoadScene(Scenes.LivingRoom2, TransitionType.None);
				}
                break;
			case RoomStates.Clock:
				// Marks the clock as examined on every call in this state. That enables KeyIO when
				// the room returns to None.
				GameManager.Instance.GameState.ClockExamined = 1;
				ShowImage(ClockBGImage, true);
                if (GameManager.Instance.GameState.Bedroom2DrawersKey == 0)
				{
					SetLocalizedInteractionText("sala_2");
				}
				else if (GameManager.Instance.GameState.Bedroom2DrawersKey >= 1)
				{
					SetLocalizedInteractionText("sala_3");
				}

                if (Interact())
				{
					ShowImage(ClockBGImage, false);
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.Key:
				// The flag is set as soon as this state runs, before Interact. The item itself is
				// granted only on Interact.
				GameManager.Instance.GameState.Bedroom2DrawersKey = 1;
				SetLocalizedInteractionText("sala_4");

				if (Interact())
				{
					GetItem(ItemsData.ItemIDs.Key);
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.TVRemote:
				ShowImage(TVRemoteBGImage, true);
				// Branches on the two battery counters. For example, with Battery1 1 and Battery2
				// 0, Interact sets Battery1 to 2. A later visit with Battery2 1 then matches the
				// both-present branch and moves to Video.
				if (GameManager.Instance.GameState.Battery1 == 0 && GameManager.Instance.GameState.Battery2 == 0)
				{
					SetLocalizedInteractionText("sala_5");
					if (Interact())
					{
						RoomState = RoomStates.None;
						ShowImage(TVRemoteBGImage, false);
                    }
				}
				else if (GameManager.Instance.GameState.Battery1 >= 1 && GameManager.Instance.GameState.Battery2 == 0)
				{
					SetLocalizedInteractionText("sala_6");
					if (Interact())
					{
						GameManager.Instance.GameState.Battery1 = 2;
						RoomState = RoomStates.None;
						ShowImage(TVRemoteBGImage, false);
					}
				}
				else if (GameManager.Instance.GameState.Battery1 == 0 && GameManager.Instance.GameState.Battery2 >= 1)
				{
					SetLocalizedInteractionText("sala_6");
					if (Interact())
					{
						GameManager.Instance.GameState.Battery2 = 2;
						RoomState = RoomStates.None;
						ShowImage(TVRemoteBGImage, false);
					}
				}
				else if (GameManager.Instance.GameState.Battery1 >= 1 && GameManager.Instance.GameState.Battery2 >= 1)
				{
					SetLocalizedInteractionText("sala_7");
					if (Interact())
					{
						GameManager.Instance.GameState.Battery1 = 2;
						GameManager.Instance.GameState.Battery2 = 2;
						// Both batteries are set to 2 and the video state follows instead of None.
						RoomState = RoomStates.Video;
					}
				}
				break;
            case RoomStates.Level:
				// Only while Note is 3 does this grant the level. It sets Note to 4 and Level to
				// 1, which also turns the level overlay and hotspot off.
				if (GameManager.Instance.GameState.Note == 3)
				{
					SetLocalizedInteractionText("sala_8");

					if (Interact())
					{
						GameManager.Instance.GameState.Note = 4;
						GameManager.Instance.GameState.Level = 1;
						GetItem(ItemsData.ItemIDs.Level);
						RoomState = RoomStates.None;
					}
				}
				else
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.TV:
				SetLocalizedInteractionText("sala_13");

				if (Interact())
				{
					RoomState = RoomStates.None;
				}
				break;
			case RoomStates.Entrance:
				// The entrance scene loads only when Lighter equals 1. Otherwise the backgrounds
				// are hidden while the message shows.
				if (GameManager.Instance.GameState.Lighter == 1)
				{
					LoadScene(Scenes.Entrance, TransitionType.None);
				}
				else
				{
					ShowImage(LivingRoomBGImage, false);
					ShowImage(LevelBGImage, false);
					SetLocalizedInteractionText("sala_14");

					if (Interact())
					{
						// Restores the level overlay only under the same Note check the None
						// branch uses.
						if (GameManager.Instance.GameState.Note == 3)
						{
							ShowImage(LevelBGImage, true);
						}
						ShowImage(LivingRoomBGImage, true);
						RoomState = RoomStates.None;
					}
				}
				break;
			case RoomStates.Newspaper:
				// Three newspaper pages are shown in order, one per Interact. Document is set to 1
				// on the last page, and SubState is reset for the next read.
				switch (SubState)
				{
					case 0:
						SetLocalizedInteractionText("sala_16");

						if (Interact())
						{
							SubState = 1;
						}
						break;
					case 1:
						SetLocalizedInteractionText("sala_17");

						if (Interact())
						{
							SubState = 2;
						}
						break;
					case 2:
						SetLocalizedInteractionText("sala_18");

						if (Interact())
						{
							GameManager.Instance.GameState.Document = 1;
							SubState = 0;
							RoomState = RoomStates.None;
						}
						break;
				}
				break;
			case RoomStates.Video:
				// Stops the music before the video starts. The callback loads Bedroom2_A once
				// playback ends.
				SoundManager.Instance.StopMusic();

				VideoPlayerManager.PlayVideo(EnterDimensionVideoClip, () =>
				{
					LoadScene(Scenes.Bedroom2_A, TransitionType.None);
				});
				break;
        }
    }

	#endregion
}
