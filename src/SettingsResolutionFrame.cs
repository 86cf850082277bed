/*
 * Lets the player step through the resolutions the display reports, one entry per width and
 * height. The list is built once. On each initialization the current screen size is found in it,
 * or the last entry is used. Each step wraps around, applies the resolution with the current
 * full-screen state, updates the label and stores the width and height in the settings data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsResolutionFrame : SettingsFrameBase
{
    [Header("Resolution Settings")]
    public Text SettingsText;

    private List<Resolution> Resolutions;
    private int CurrentResolutionIndex;

    public override void InitializeValue()
    {
        base.InitializeValue();

        InitializeResolutions();
        
        // Falls back to the last entry when the current screen size isn't listed. The loop stops
        // at the first match.
        CurrentResolutionIndex = Resolutions.Count - 1;
        for (int i = 0; i < Resolutions.Count; i++)
        {
            if (Resolutions[i].width == Screen.width)
            {
                if (Resolutions[i].height == Screen.height)
                {
                    CurrentResolutionIndex = i;
                    break;
                }
            }
        }

        SetResolution();
    }

    public override void ChangeSettingLeft()
    {
        base.ChangeSettingLeft();

        // Wraps around. Stepping left from 0 goes to the last entry.
        CurrentResolutionIndex--;
        if (CurrentResolutionIndex < 0)
        {
            CurrentResolutionIndex = Resolutions.Count - 1;
        }

        SetResolution();
    }

    public override void ChangeSettingRight()
    {
        base.ChangeSettingRight();

        CurrentResolutionIndex++;
        if (CurrentResolutionIndex >= Resolutions.Count)
        {
            CurrentResolutionIndex = 0;
        }

        SetResolution();
    }

    private void InitializeResolutions()
    {
        // The list is built on the first call only. Later calls reuse it.
        if (Resolutions != null)
        {
            return;
        }

        var AllResolutions = Screen.resolutions;
        Resolutions = new List<Resolution>(AllResolutions.Length);
        int LastIndex = 0;
        for (int j = 0; j < AllResolutions.Length; j++)
        {
            if (j == 0)
            {
                Resolutions.Add(AllResolutions[j]);
                continue;
            }

            // Only adjacent entries with the same width and height are merged, and the later one
            // is kept. For example, two 1920×1080 entries differing in refresh rate leave only the
            // second. Equal sizes that aren't adjacent stay separate.
            if (Resolutions[LastIndex].width == AllResolutions[j].width)
            {
                if (Resolutions[LastIndex].height == AllResolutions[j].height)
                {
                    Resolutions[LastIndex] = AllResolutions[j];
                    continue;
                }
            }

            Resolutions.Add(AllResolutions[j]);
            LastIndex++;
        }
    }

    private void SetResolution()
    {
        // The label reads, for example, "1920 x 1080".
        SettingsText.text = Resolutions[CurrentResolutionIndex].width.ToString() + " x " +
                            Resolutions[CurrentResolutionIndex].height.ToString();

        Screen.SetResolution(
            Resolutions[CurrentResolutionIndex].width,
            Resolutions[CurrentResolutionIndex].height, 
            Screen.fullScreen);

        GameManager.Instance.GameSettings.Data.ResolutionWidth = Resolutions[CurrentResolutionIndex].width;
        GameManager.Instance.GameSettings.Data.ResolutionHeight = Resolutions[CurrentResolutionIndex].height;
    }
}
