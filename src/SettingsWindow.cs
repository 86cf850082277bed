/*
 * Settings window that collects every frame under FramesParent. On Show it initializes and enables
 * the visible rows. On Hide it disables them, blocks input and saves the settings; the exit
 * callback runs once hiding has finished. The CanvasGroup allows interaction only while the window
 * is shown.
 */
using System;
using UnityEngine;

public class SettingsWindow : WindowManager
{
    [Header("Settings Window")] [SerializeField]
    private Transform FramesParent;

    private SettingsFrameBase[] OptionsFrames;
    private CanvasGroup Group;

    private Action ExitWindowCallback;

    protected override void Awake()
    {
        base.Awake();

        OptionsFrames = FramesParent.GetComponentsInChildren<SettingsFrameBase>();
        Group = GetComponent<CanvasGroup>();

        // Starts non-interactive, so the window's controls ignore clicks and navigation until
        // Show.
        SetInteractable(false);
    }

    private void Update()
    {
        // The cancel input asks to close. The base Hide decides whether closing actually happens.
        if (InputManager.Instance.UICancel)
        {
            Hide();
        }
    }

    public void Show(Action ExitWindowCallback)
    {
        // Returns early when the base initialization declines, without storing the new callback.
        if (!Initialize())
            return;

        this.ExitWindowCallback = ExitWindowCallback;

        for (int i = 0; i < OptionsFrames.Length; i++)
        {
            if (!OptionsFrames[i].IsVisible)
                continue;

            OptionsFrames[i].InitializeValue();

            OptionsFrames[i].enabled = true;
            // Only the row at index 0 starts bright. The others stay dimmed until selected.
            OptionsFrames[i].EnableFrame(false, i == 0);
        }

        OptionsFrames[0].SelectFrame();

        SetInteractable(true);
    }

    private void SetInteractable(bool Value)
    {
        Group.blocksRaycasts = Value;
        Group.interactable = Value;
    }

    protected override bool Hide()
    {
        if (!base.Hide())
            return false;

        for (int i = 0; i < OptionsFrames.Length; i++)
        {
            if (!OptionsFrames[i].IsVisible)
                continue;

            OptionsFrames[i].enabled = false;
            OptionsFrames[i].EnableFrame(false, false);
        }

        SetInteractable(false);
        
        // Saved on each successful close, after the rows have been disabled.
        GameManager.Instance.GameSettings.Save();

        return true;
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        // The callback is optional. When none was given, hiding ends without further action.
        if (ExitWindowCallback != null)
        {
            ExitWindowCallback();
        }
    }
}
