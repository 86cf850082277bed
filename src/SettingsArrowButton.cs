/*
 * Runs the OnClick action on any pointer press, whatever the button; nothing happens while OnClick
 * is unset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SettingsArrowButton : MonoBehaviour, IPointerDownHandler
{
    public System.Action OnClick;

    // Inherited via IPointerDownHandler
    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
