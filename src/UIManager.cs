/*
 * Holds the inspector-assigned references to the game's UI managers: cursor, text box, item
 * pickup, numeric and text input, save window, pause and fade. Other code reaches all of them
 * through this one component.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [SerializeField] private CursorBehaviour _Cursor;

    [Space]
    [SerializeField] private TextBoxManager _TextBoxManager;
    [SerializeField] private GetItemManager _GetItemManager;
    [SerializeField] private NumericInputManager _NumericInputManager;
    [SerializeField] private TextInputManager _TextInputManager;
    [SerializeField] private SaveWindowManager _SaveWindowManager;
    [SerializeField] private PauseManager _PauseManager;

    [Space]
    [SerializeField] private FadeManager _FadeManager;

    /// <summary>
    /// Getter-only properties let the inspector assign the references while code can only read
    /// them. Nothing here creates or validates them.
    /// </summary>
    public CursorBehaviour Cursor { get { return _Cursor; } }
    public TextBoxManager TextBoxManager { get { return _TextBoxManager; } }
    public GetItemManager GetItemManager { get { return _GetItemManager; } }
    public NumericInputManager NumericInputManager { get { return _NumericInputManager; } }
    public TextInputManager TextInputManager { get { return _TextInputManager; } }
    public SaveWindowManager SaveWindowManager { get { return _SaveWindowManager; } }
    public PauseManager PauseManager { get { return _PauseManager; } }
    public FadeManager FadeManager { get { return _FadeManager; } }
}
