// Stand-in for the Unity engine: events, the event system (selection and its messages) and the UI
// components.
using System;
using System.Collections.Generic;
using System.Linq;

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

    public abstract class BaseInputModule : UIBehaviour
    {
        public abstract void Process();

        protected BaseEventData GetBaseEventData() => new BaseEventData();
    }

    // Keeps the selected object, tells the handlers of a selection change, sends the selected
    // object OnUpdateSelected every frame, then runs the input module on its own object.
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            GameObject Previous = currentSelectedGameObject;
            // The new selection is stored before OnDeselect runs, so deselect handlers already see
            // it, unlike Unity, which deselects the old object first and stores the new one only
            // after.
            currentSelectedGameObject = selected;
            if (Previous != null)
                foreach (IDeselectHandler Handler in Previous.GetComponents<IDeselectHandler>()) Handler.OnDeselect(new BaseEventData());
            if (selected != null)
                foreach (ISelectHandler Handler in selected.GetComponents<ISelectHandler>()) Handler.OnSelect(new BaseEventData());
        }

        private void Update()
        {
            if (currentSelectedGameObject != null && currentSelectedGameObject.activeInHierarchy)
                foreach (IUpdateSelectedHandler Handler in currentSelectedGameObject.GetComponents<IUpdateSelectedHandler>())
                    Handler.OnUpdateSelected(new BaseEventData());
            BaseInputModule Module = GetComponent<BaseInputModule>();
            if (Module != null && Module.IsActive()) Module.Process();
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
            // ignoreTimeScale is not read: the fade always advances by Time.deltaTime in Update,
            // while Unity uses unscaled time when it is true.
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
        public enum Mode { None, Automatic, Explicit }

        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };

        // A canvas group above it that is not interactable makes it not interactable.
        public bool IsInteractable()
        {
            for (Transform Above = transform; Above != null; Above = Above.parent)
                if (Above.GetComponents<CanvasGroup>().Any(g => !g.interactable)) return false;
            return interactable;
        }

        /// <summary>
        /// With no EventSystem.current this throws, unlike Unity, whose Select returns without
        /// doing anything.
        /// </summary>
        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);

        public Selectable FindSelectableOnUp() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnUp : FindSelectable(new Vector3(0, 1, 0));

        public Selectable FindSelectableOnDown() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnDown : FindSelectable(new Vector3(0, -1, 0));

        public Selectable FindSelectableOnLeft() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnLeft : FindSelectable(new Vector3(-1, 0, 0));

        public Selectable FindSelectableOnRight() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnRight : FindSelectable(new Vector3(1, 0, 0));

        // Automatic navigation: of the active, interactable selectables that navigate and lie in that
        // direction, the one nearest and closest to the direction's line.
        private Selectable FindSelectable(Vector3 Direction)
        {
            if (navigation.mode == Navigation.Mode.None) return null;
            Selectable Best = null;
            float BestScore = 0;
            foreach (Selectable Other in Engine.SceneObjects().SelectMany(g => g.GetComponents<Selectable>()))
            {
                if (Other == this || !Other.IsActive() || !Other.IsInteractable() || Other.navigation.mode == Navigation.Mode.None) continue;
                // Distances run between the transforms' positions, unlike Unity, which measures
                // from the edge of its own rect toward the centre of the other's rect.
                Vector3 Offset = Other.transform.position - transform.position;
                float Along = Offset.x * Direction.x + Offset.y * Direction.y;
                float Score = Along / (Offset.magnitude * Offset.magnitude);
                if (Along > 0 && Score > BestScore)
                {
                    Best = Other;
                    BestScore = Score;
                }
            }
            return Best;
        }
    }

    // Submit clicks it when it is active and interactable.
    public class Button : Selectable, ISubmitHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// No pointer-click handler is implemented here, unlike Unity's Button, which also clicks
        /// on a left-button pointer click.
        /// </summary>
        public void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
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
            // The event type is not checked, so a queued KeyUp is handled like a KeyDown, which
            // Unity's InputField ignores. With all selected, any key clears the text here, even
            // one that types nothing.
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
