/*
 * Plays the opening as a linear SubState sequence. A screen fade comes first, then three text
 * lines, a fade of the intro background, four more lines, and finally a load of Bedroom2. Fade
 * callbacks and Interact() results are the only things that advance SubState, and wait steps
 * simply return.
 */
using UnityEngine;
using UnityEngine.UI;

public class Intro_Room : Room
{
    #region Serialized Fields

    [SerializeField]
    private Image IntroBGImage;

    #endregion

    #region Private Fields

    /// <summary>
    /// Fetched from IntroBGImage in EnterRoom, which must run before SubState 5 uses it.
    /// </summary>
    private FadeManager IntroBGFade;

    #endregion

    #region Protected Methods

    protected override void EnterRoom()
    {
        base.EnterRoom();

        IntroBGFade = IntroBGImage.GetComponent<FadeManager>();

        // The screen fade is set to 1f black on entry. The default case then calls SetFade with 0f
        // and a callback that advances SubState.
        GameManager.Instance.UIManager.FadeManager.SetFade(1f, Color.black, 0f);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (SubState)
        {
            // Waits for the screen fade callback to raise SubState to 2.
            case 1:
                return;

            case 2:
                SetLocalizedInteractionText("intro_1", CursorBehaviour.CursorModes.Disabled);
                if (Interact())
                {
                    SubState++;
                }
                return;

            case 3:
                SetLocalizedInteractionText("intro_2", CursorBehaviour.CursorModes.Disabled);
                if (Interact())
                {
                    SubState++;
                }
                return;

            case 4:
                SetLocalizedInteractionText("intro_3", CursorBehaviour.CursorModes.Disabled);
                if (Interact())
                {
                    SubState++;
                }
                return;
                
            case 5:
                // SubState moves to 6 before the background fade starts, so this step runs only
                // once. The fade's callback then lifts it to 7.
                GameManager.Instance.UIManager.TextBoxManager.SetDescriptionText(string.Empty);
                SubState++;
                IntroBGFade.SetFade(0f, Color.white, 1f, () =>
                {
                    SubState++;
                });
                return;
                
            case 6:
                return;

            case 7:
                SetLocalizedInteractionText("intro_4", CursorBehaviour.CursorModes.Disabled);
                if (Interact())
                {
                    SubState++;
                }
                return;

            case 8:
                SetLocalizedInteractionText("intro_5", CursorBehaviour.CursorModes.Disabled);
                if (Interact())
                {
                    SubState++;
                }
                return;

            case 9:
                SetLocalizedInteractionText("intro_6", CursorBehaviour.CursorModes.Disabled);
                if (Interact())
                {
                    SubState++;
                }
                return;

            case 10:
                SetLocalizedInteractionText("intro_7", CursorBehaviour.CursorModes.Disabled);
                if (Interact())
                {
                    SubState++;
                }
                return;

            case 11:
                LoadScene(Globals.Scenes.Bedroom2, TransitionType.None);
                return;

            default:
                // The entry step, normally for SubState 0. It moves on by one and clears both text
                // boxes, then starts the screen fade whose callback advances again: 0 becomes 1
                // now and 2 when the fade ends.
                SubState++;
                SetDescriptionText(string.Empty);
                SetInteractionText(string.Empty, CursorBehaviour.CursorModes.Disabled);
                GameManager.Instance.UIManager.FadeManager.SetFade(0f, Color.black, 1f, () =>
                {
                    SubState++;
                });
                return;
        }
    }

    #endregion
}
