using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Component that plays sounds on UI events
/// </summary>
public class UISoundPlayer : MonoBehaviour, ISelectHandler, IPointerEnterHandler, IPointerClickHandler, ISubmitHandler
{
    [SerializeField] private UIStyles Styles;

    [Space]
    [SerializeField] private bool PlayOnSelect = true;
    [SerializeField] private bool PlayOnClick = true;

    private Selectable SelectableComponent;

    // Static time for being able to check if some sound was played recently or not
    private const float SOUND_TIME_THRESHOLD = 0.1f; // If a sound was played recently, then new sounds don't get played
    /// <summary>
    /// Static, so every UISoundPlayer shares one limit: within 0.1 s of any played sound, new ones
    /// are dropped.
    /// </summary>
    private static float LastSoundPlayedTime;

    private void Awake()
    {
        SelectableComponent = GetComponent<Selectable>();        
    }

    #region Event Functions

    public void OnSelect(BaseEventData eventData)
    {
        if (!PlayOnSelect)
            return;

        if (!CheckTime())
            return;

        SoundManager.Instance.PlaySound(Styles.SelectSound);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover uses the PlayOnSelect switch and SelectSound, not HoverSound.
        if (!PlayOnSelect)
            return;

        if (!CheckTime())
            return;

        SoundManager.Instance.PlaySound(Styles.SelectSound);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!PlayOnClick)
            return;

        if (!CheckTime())
            return;

        SoundManager.Instance.PlaySound(Styles.ClickSound);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (!PlayOnClick)
            return;

        // Only submit is checked for an inactive or non-interactable target; clicks are not.
        if (!IsAvailable())
            return;

        if (!CheckTime())
            return;

        SoundManager.Instance.PlaySound(Styles.ClickSound);
    }

    #endregion

    /// <summary>Checks if enough time has passed from the last sound played</summary>
    private bool CheckTime()
    {
        bool Value;

        float CurrentTime = Time.time;
        // A blocked call does not move the timestamp, so the 0.1 s window counts from the last
        // sound that played.
        if (CurrentTime >= LastSoundPlayedTime + SOUND_TIME_THRESHOLD)
        {
            Value = true;
            LastSoundPlayedTime = CurrentTime; // Update last time
        }
        else
        {
            Value = false;
        }

        return Value;
    }

    /// <summary>Returns true if the target Selectable component is null, or interactable and active</summary>
    private bool IsAvailable()
    {
        if (SelectableComponent == null)
            return true;

        if (!SelectableComponent.IsInteractable() || !SelectableComponent.IsActive())
            return false;

        return true;
    }
}
