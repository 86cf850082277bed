/*
 * Base behaviour for one row of the settings menu. It deactivates itself on platforms it isn't
 * flagged for, wires its two arrow buttons to the left and right change methods, and dims or
 * brightens its graphics as it loses or gains selection. Subclasses apply their setting in
 * InitializeValue and the change methods, then call the base change method, which selects the row
 * if needed and plays the select sound. Update only polls input after the owning window sets
 * enabled to true and while this row is the selected object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingsFrameBase : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [Header("External References")] [SerializeField]
    private UIStyles Styles;

    [Header("Internal References")] [SerializeField]
    private SettingsArrowButton LeftArrowButton;
    [SerializeField]
    private SettingsArrowButton RightArrowButton;

    [Header("Properties")] [SerializeField] [EnumFlags]
    private Globals.PlatformFlags PlatformVisibility;

    private Graphic[] Graphics;
    private Selectable FrameSelectable;

    private UIElementOscillation LeftArrowOscillation;
    private UIElementOscillation RightArrowOscillation;

    private bool IsJoystickEnabled;

    public bool IsVisible { get; private set; }

    protected virtual void Awake()
    {
        // Visibility is decided first. A hidden row deactivates its GameObject and skips all the
        // wiring below.
        IsVisible = CheckVisibility();

        if (!IsVisible)
            return;

        Graphics = GetComponentsInChildren<Graphic>();
        FrameSelectable = GetComponent<Selectable>();

        LeftArrowButton.OnClick = ChangeSettingLeft;
        RightArrowButton.OnClick = ChangeSettingRight;

        LeftArrowOscillation = LeftArrowButton.GetComponentInChildren<UIElementOscillation>();
        RightArrowOscillation = RightArrowButton.GetComponentInChildren<UIElementOscillation>();

        // Input polling stays off until the window enables the frame, and each row starts dimmed
        // with its arrows still.
        enabled = false;

        EnableFrame(false, false);
    }

    public void OnSelect(BaseEventData eventData)
    {
        EnableFrame(false, true);
    }

    public void OnDeselect(BaseEventData data)
    {
        EnableFrame(false, false);
    }

    private void Update()
    {
        if (EventSystem.current.currentSelectedGameObject == gameObject)
            CheckInput();
    }

    protected virtual void CheckInput()
    {
        var InputValue = InputManager.Instance.UIHorizontal;

        // IsJoystickEnabled latches after one step, so holding the stick changes the value once.
        // It clears only when the input returns inside (-0.5, 0.5). For example, 0.8 steps right,
        // 0.9 does nothing, and 0.2 re-arms. A value of exactly ±0.5 neither steps nor re-arms.
        if (!IsJoystickEnabled && InputValue > .5f)
        {
            IsJoystickEnabled = true;
            ChangeSettingRight();
        }

        if (!IsJoystickEnabled && InputValue < -.5f)
        {
            IsJoystickEnabled = true;
            ChangeSettingLeft();
        }

        if (IsJoystickEnabled && InputValue > -.5f && InputValue < .5f)
            IsJoystickEnabled = false;
    }

    public virtual void InitializeValue()
    {
    }

    public virtual void ChangeSettingLeft()
    {
        // Clicking an arrow on a row that isn't selected selects it first, which brightens it
        // through OnSelect.
        if (EventSystem.current.currentSelectedGameObject != gameObject)
        {
            SelectFrame();
        }

        PlaySound();
    }

    public virtual void ChangeSettingRight()
    {
        if (EventSystem.current.currentSelectedGameObject != gameObject)
        {
            SelectFrame();
        }

        PlaySound();
    }

    public void EnableFrame(bool EnableFade, bool Enabled)
    {
        // The fade path moves alpha to 1 or 0.3 over 0.25 s, ignoring time scale. The other path
        // sets the same alpha at once.
        if (EnableFade)
        {
            for (int i = 0; i < Graphics.Length; i++)
                Graphics[i].CrossFadeAlpha(Enabled ? 1 : .3f, .25f, true);
        }
        else
        {
            for (int i = 0; i < Graphics.Length; i++)
                Graphics[i].canvasRenderer.SetAlpha(Enabled ? 1f : .3f);
        }

        LeftArrowOscillation.Enable(Enabled);
        RightArrowOscillation.Enable(Enabled);
    }

    public void SelectFrame()
    {
        FrameSelectable.Select();
    }

    protected virtual void PlaySound()
    {
        SoundManager.Instance.PlaySound(Styles.SelectSound);
    }

    private bool CheckVisibility()
    {
        // On a failed platform check the row is also deactivated, so it gets no events or Update
        // calls.
        var IsVisible = Globals.CheckPlatformFlag(PlatformVisibility);

        gameObject.SetActive(IsVisible);

        return IsVisible;
    }
}
