/*
 * Drives a text box that switches between a description panel and an interaction panel, and fades
 * and slides the whole group out by a hide input. Setting description text plays Hide on the
 * interaction animator and Show on the description one, and setting interaction text does the
 * reverse. A flag makes each switch play only once. Each unpaused frame reads InputManager's
 * HideTextBox value and, when it changes, sets alpha and vertical offset from it. ForceHide pins
 * the group fully hidden and stops those input updates until it is called with false.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBoxManager : MonoBehaviour {

    [Header("Description Text Box")]
    [SerializeField] private Text DescriptionTextContent;
    [SerializeField] private Animator DescriptionAnimator;

    [Header("Interaction Text Box")]
    [SerializeField] private Text InteractionTextContent;
    [SerializeField] private Animator InteractionAnimator;
    [SerializeField] private Image SkipButtonImage;

    [Header("Group properties")]
    [SerializeField] private float HideAnimationOffset = 50f;

    private int ShowID = Animator.StringToHash("Show");
    private int HideID = Animator.StringToHash("Hide");

    private bool IsInteractionBoxEnabled;

    private RectTransform Rect;
    private CanvasGroup Group;
    private float DefaultYPosition;
    private float OldHideValue;
    private bool ForcedHidden;



    private void Awake() {
        // Components
        Rect = GetComponent<RectTransform>();
        Group = GetComponent<CanvasGroup>();

        // Variables
        InitializeHide();
    }

    private void Update() {
        // Check requirements
        if (GameManager.Instance.CurrentRoom.IsPaused) return;

        // Update
        ProcessHide();
    }



    #region Text

    public void SetDescriptionText(string Text) {
        ShowInteractionTextBox(false);
        DescriptionTextContent.text = Text;
    }

    public void SetLocalizedDescriptionText(string TextID) {
        ShowInteractionTextBox(false);
        DescriptionTextContent.text = GameManager.Instance.LocalizationManager.GetText(TextID);
    }

    public void SetInteractionText(string Text, bool ShowInputButton) {
        ShowInteractionTextBox(true);

        InteractionTextContent.text = Text;
        SkipButtonImage.enabled = ShowInputButton;
    }

    public void SetLocalizedInteractionText(string TextID, bool ShowInputButton) {
        ShowInteractionTextBox(true);

        InteractionTextContent.text = GameManager.Instance.LocalizationManager.GetText(TextID);
        SkipButtonImage.enabled = ShowInputButton;
    }

    private void ShowInteractionTextBox(bool Value) {
        if (Value) {
            // Returns early when the interaction box is already showing, so repeated text updates
            // don't restart the animations.
            if (IsInteractionBoxEnabled) return;
            InteractionAnimator.Play(ShowID);
            DescriptionAnimator.Play(HideID);
            IsInteractionBoxEnabled = true;
        } else {
            if (!IsInteractionBoxEnabled) return;
            InteractionAnimator.Play(HideID);
            DescriptionAnimator.Play(ShowID);
            IsInteractionBoxEnabled = false;
        }
    }

    #endregion

    #region Hide

    private void InitializeHide() {
        // Captured once in Awake; ProcessHide and ForceHide measure every slide from this resting
        // Y, and both also set X to 0.
        DefaultYPosition = Rect.anchoredPosition.y;
    }

    private void ProcessHide() {
        if (ForcedHidden) return;
        float HideValue = InputManager.Instance.HideTextBox;
        // Writes only when the input changed. For example, HideValue 0.4 with offset 50 gives
        // alpha 0.6 and a Y 20 units below DefaultYPosition.
        if (HideValue != OldHideValue) {
            Group.alpha = 1f - HideValue;
            Rect.anchoredPosition = new Vector2(0f, DefaultYPosition - (HideValue * HideAnimationOffset));
            OldHideValue = HideValue;
        }
    }

    public void ForceHide(bool Value) {
        ForcedHidden = Value;
        if (Value) {
            // With OldHideValue at 1, the first ProcessHide after ForceHide(false) redraws unless
            // the input is exactly 1, which matches the fully hidden pose set here.
            OldHideValue = 1f;
            Group.alpha = 0f;
            Rect.anchoredPosition = new Vector2(0f, DefaultYPosition - HideAnimationOffset);
        }
    }

    #endregion

}
