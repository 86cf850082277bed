using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The event system's input module: InputManager's UI inputs move the selection by the selectables'
/// navigation and submit the selected element, so menus and windows work from the keyboard and the
/// pad.
/// </summary>
public class UIInputModule : BaseInputModule
{
    public override void Process()
    {
        GameObject Selected = EventSystem.current.currentSelectedGameObject;

        // Nothing happens while nothing is selected
        if (Selected == null)
            return;

        Selectable SelectedSelectable = Selected.GetComponent<Selectable>();
        Selectable Next = null;

        if (SelectedSelectable != null)
        {
            if (InputManager.Instance.UIUp)
                Next = SelectedSelectable.FindSelectableOnUp();
            else if (InputManager.Instance.UIDown)
                Next = SelectedSelectable.FindSelectableOnDown();
            else if (InputManager.Instance.UILeft)
                Next = SelectedSelectable.FindSelectableOnLeft();
            else if (InputManager.Instance.UIRight)
                Next = SelectedSelectable.FindSelectableOnRight();
        }

        if (Next != null)
            Next.Select();

        // Every submit handler gets it: a button clicks, its UISoundPlayer plays
        if (InputManager.Instance.UISubmit)
        {
            foreach (ISubmitHandler Handler in Selected.GetComponents<ISubmitHandler>())
                Handler.OnSubmit(GetBaseEventData());
        }
    }
}
