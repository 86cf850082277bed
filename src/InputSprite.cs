/*
 * Swaps the Image's sprite to match the input method in use. Sprites holds one set per index, each
 * with a mouse, keyboard and gamepad sprite. SetSpriteIndex picks the set and redraws it for the
 * last used method, while the input method change event redraws the current set. Start subscribes
 * and shows set 0, and OnDestroy unsubscribes unless the InputManager is already gone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class InputSprite : MonoBehaviour
{
    [SerializeField]
    private InputSpriteInfo[] Sprites;
    private Image ButtonImage;

    /// <summary>
    /// Index into Sprites; nothing range-checks it, so it must stay below Sprites.Length before
    /// UpdateSprite runs.
    /// </summary>
    private int SpriteIndex;

    #region Initialization
    private void Awake()
    {
        ButtonImage = GetComponent<Image>();
    }

    // Use this for initialization
    private void Start()
    {
        // Subscribe to the input method change event
        InputManager.Instance.OnInputMethodChange += Instance_OnInputMethodChange;

        SetSpriteIndex(0); // Begin with the first sprite
    }

    private void OnDestroy()
    {
        // Unsubscribe from the input method change event
        if (!InputManager.HasBeenDestroyed) // Future proofing for when this object is destroyed after the instance
        {
            InputManager.Instance.OnInputMethodChange -= Instance_OnInputMethodChange;
        }
    }
    #endregion

    public void SetSpriteIndex(int Index)
    {
        SpriteIndex = Index;
        UpdateSprite(InputManager.Instance.LastUsedInputMethod);
    }

    private void Instance_OnInputMethodChange(InputManager.InputMethods InputMethod)
    {
        UpdateSprite(InputMethod);
    }

    private void UpdateSprite(InputManager.InputMethods InputMethod)
    {
        // An input method value that matches no case leaves the current sprite in place.
        switch (InputMethod)
        {
            case InputManager.InputMethods.Mouse:
                ButtonImage.sprite = Sprites[SpriteIndex].MouseSprite; break;
            case InputManager.InputMethods.Keyboard:
                ButtonImage.sprite = Sprites[SpriteIndex].KeyboardSprite; break;
            case InputManager.InputMethods.Gamepad:
                ButtonImage.sprite = Sprites[SpriteIndex].GamepadXbox; break;
        }
    }
}

[Serializable]
internal class InputSpriteInfo
{
    public Sprite MouseSprite;
    public Sprite KeyboardSprite;
    public Sprite GamepadXbox;
}
