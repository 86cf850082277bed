// Stand-in for the Unity engine: events, the event system (selection and its messages) and the UI
// components.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => Calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction Call in Calls.ToArray()) Call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public bool used { get; private set; }

        public void Use() => used = true;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public InputButton button;
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    // Keeps the selected object, tells the handlers of a selection change, and sends the selected
    // object OnUpdateSelected every frame.
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            GameObject Previous = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            if (Previous != null)
                foreach (IDeselectHandler Handler in Previous.GetComponents<IDeselectHandler>()) Handler.OnDeselect(new BaseEventData());
            if (selected != null)
                foreach (ISelectHandler Handler in selected.GetComponents<ISelectHandler>()) Handler.OnSelect(new BaseEventData());
        }

        private void Update()
        {
            if (currentSelectedGameObject == null || !currentSelectedGameObject.activeInHierarchy) return;
            foreach (IUpdateSelectedHandler Handler in currentSelectedGameObject.GetComponents<IUpdateSelectedHandler>())
                Handler.OnUpdateSelected(new BaseEventData());
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public enum TextAnchor { MiddleCenter, MiddleLeft }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class CanvasRenderer
    {
        private float Alpha = 1;

        public void SetAlpha(float alpha) => Alpha = alpha;

        public float GetAlpha() => Alpha;
    }

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        private float FadeFrom, FadeTo, FadeDuration, FadeTime = -1;

        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        // The renderer's alpha moves to the new value over the duration.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            FadeFrom = canvasRenderer.GetAlpha();
            FadeTo = alpha;
            FadeDuration = duration;
            FadeTime = 0;
        }

        private void Update()
        {
            if (FadeTime < 0) return;
            FadeTime += Time.deltaTime;
            canvasRenderer.SetAlpha(Mathf.Lerp(FadeFrom, FadeTo, FadeTime / FadeDuration));
            if (FadeTime >= FadeDuration) FadeTime = -1;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize;
        public Font font;
        public TextAnchor alignment;
        public bool supportRichText = true;
    }

    public struct Navigation
    {
        public enum Mode { None, Automatic }

        public Mode mode;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public Navigation navigation;

        public bool IsInteractable() => interactable;

        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    // Typed characters go into the text; Backspace takes the last one off; after SelectAll the next
    // character replaces the whole text.
    public class InputField : Selectable, IUpdateSelectedHandler
    {
        public Text textComponent;
        public string text = string.Empty;

        private readonly Event ProcessingEvent = new Event();
        private bool IsAllSelected;

        public bool isFocused => EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;

        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            while (Event.PopEvent(ProcessingEvent)) KeyPressed(ProcessingEvent);
            UpdateLabel();
        }

        protected void KeyPressed(Event evt)
        {
            if (IsAllSelected) text = string.Empty;
            IsAllSelected = false;
            if (evt.keyCode == KeyCode.Backspace && text.Length > 0) text = text.Substring(0, text.Length - 1);
            else if (!char.IsControl(evt.character) && evt.character != '\0') text += evt.character;
        }

        protected void SelectAll() => IsAllSelected = true;

        protected void UpdateLabel()
        {
            if (textComponent != null) textComponent.text = text;
        }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
        public float spacing;
        public RectOffset padding = new RectOffset();
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth = -1;
        public float preferredHeight = -1;
    }
}
