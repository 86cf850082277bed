/*
 * Shared style asset, creatable from the asset menu. It holds selectable colors, a font, UI
 * sounds, text colors and navigation layout sizes. The settings rows and UISoundPlayer take their
 * select sound from it, and UISoundPlayer also takes its click sound.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "UIStyles", menuName = "UIStyles")]
public class UIStyles : ScriptableObject
{
    // Selectable
    [Header("Selectable")]
    public ColorBlock Colors;
    public Font TextFont;

    // Audios
    [Header("Sounds")]
    public AudioClip SelectSound;
    public AudioClip HoverSound;
    public AudioClip ClickSound;

    // Texts
    [Header("Texts")]
    public Color NormalTextColor = Color.white;
    public Color  DisabledTextColor = Color.gray;

    // Buttons
    [Header("Navigation")]
    public float PositionY = 80;
    public float IconSize = 60;
    public int TextSize = 40;
    public float SpaceAfterIcon = 10;
    public float SpaceAfterText = 30;

    public enum TextTypes
    {
        Normal,
        Disabled
    }
}
