using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XInputDotNetPure;

/// <summary>
/// Plays the engine player's part: runs frames at a fixed step, turns typed commands into what a
/// player does, and prints what the screen shows as it changes.
/// </summary>
public class Driver
{
    /// <summary>
    /// Each Frame advances the engine by this step, so Wait(1) runs about 30 frames, or 31 when the
    /// float sum stays just below 1.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public const string Commands =
        "click <object> | key <key> | hold <key> | release <key> | type <text> | mouse <x> <y> | " +
        "pad <button> | pad hold <button> | pad release <button> | pad stick <x> <y> | pad trigger <left|right> <value> | " +
        "rightclick | axis <name> <value> | button <Type.Method> | pointer <object> | select <object> | wait <seconds>";

    private readonly TextWriter Screen;
    /// <summary>
    /// Keyed by identity, so Object's overridden Equals never merges two entries.
    /// </summary>
    private readonly Dictionary<UnityEngine.Object, string> Shown = new Dictionary<UnityEngine.Object, string>(ReferenceEqualityComparer.Instance);
    private string ShownScene;
    private GameObject ShownSelection;
    /// <summary>
    /// Every pad command changes this one state and sends all of it, so buttons, sticks and
    /// triggers keep their values until set again.
    /// </summary>
    private GamePadState Pad;

    public readonly List<string> Output = new List<string>();

    public Driver(TextWriter Screen)
    {
        this.Screen = Screen;
        SceneBuilder.Initialize();
        EngineHost.SoundStarted += Source => Print("sound: " + Source.clip.name);
        EngineHost.VideoStarted += Player => Print("video: " + Player.clip.name);
    }

    public bool HasQuit => EngineHost.QuitRequested;

    public void Start() => Load(SceneBuilder.TitleScene);

    public void Load(string Scene)
    {
        EngineHost.LoadScene(Scene);
        // Two frames pass after a load before the next command, so the new scene has had a frame
        // of its own.
        Frame();
        Frame();
    }

    public void Frame()
    {
        EngineHost.RunFrame(FrameTime);
        Watch();
    }

    public void Wait(float Seconds)
    {
        // Zero or a negative time runs no frame.
        for (float Time = 0; Time < Seconds; Time += FrameTime) Frame();
    }

    public void Execute(string Line)
    {
        // Only the first word is cut off; the rest keeps its spaces, so type and axis get whole
        // phrases.
        string[] Words = Line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frame.
        if (Words.Length == 0) return;
        string Rest = Words.Length > 1 ? Words[1] : string.Empty;
        switch (Words[0])
        {
            case "click": Click(Rest); break;
            case "key": Press(Key(Rest)); break;
            case "hold": EngineHost.KeyDown(Key(Rest)); Frame(); break;
            case "release": EngineHost.KeyUp(Key(Rest)); Frame(); break;
            case "type": EngineHost.TypeText(Rest); Frame(); break;
            case "mouse": EngineHost.MoveMouse(Vector(Rest)); Frame(); break;
            case "rightclick": EngineHost.MouseButtonDown(1); Frame(); break;
            case "pad": PadCommand(Rest.Split(' ')); break;
            // The value is the last word; everything before it, spaces included, is the axis name.
            case "axis": EngineHost.SetAxis(Rest.Substring(0, Rest.LastIndexOf(' ')), Number(Rest.Substring(Rest.LastIndexOf(' ') + 1))); Frame(); break;
            case "button": ChooseButton(Rest); break;
            case "pointer": PointAt(Rest); break;
            case "select": Find<Selectable>(Rest)?.Select(); Frame(); break;
            case "wait": Wait(Number(Rest)); break;
            // An unknown word prints the command list and runs no frame.
            default: Print("commands: " + Commands); break;
        }
    }

    /// <summary>
    /// The mouse moves onto the object's collider, then clicks it.
    /// </summary>
    private void Click(string Name)
    {
        // The collider is found by its object's name; the point clicked is that object's own
        // position.
        PolygonCollider2D Target = Find<PolygonCollider2D>(Name);
        if (Target == null)
        {
            Print("nothing to click named " + Name);
            return;
        }
        // Starting one unit off the target makes the move onto it a real change, so the pointer
        // arrives from outside.
        EngineHost.MoveMouse(Target.transform.position + new Vector3(1, 1, 0));
        Frame();
        EngineHost.MoveMouse(Target.transform.position);
        Frame();
        Frame();
        // The press comes only after two frames resting on the target.
        EngineHost.MouseButtonDown(0);
        Frame();
        Frame();
    }

    /// <summary>
    /// Down and up fall in separate frames, so each is seen on a frame of its own.
    /// </summary>
    private void Press(KeyCode Key)
    {
        EngineHost.KeyDown(Key);
        Frame();
        EngineHost.KeyUp(Key);
        Frame();
    }

    private void PadCommand(string[] Words)
    {
        switch (Words[0])
        {
            case "hold": SetPadButton(Words[1], ButtonState.Pressed); Frame(); break;
            case "release": SetPadButton(Words[1], ButtonState.Released); Frame(); break;
            case "stick": Pad.ThumbSticks.Left.X = Number(Words[1]); Pad.ThumbSticks.Left.Y = Number(Words[2]); GamePad.SetState(PlayerIndex.One, Pad); Frame(); break;
            case "trigger":
                // Any side but left sets the right trigger.
                if (Words[1] == "left") Pad.Triggers.Left = Number(Words[2]);
                else Pad.Triggers.Right = Number(Words[2]);
                GamePad.SetState(PlayerIndex.One, Pad);
                Frame();
                break;
            default:
                // A bare button name is pressed and released over two frames.
                SetPadButton(Words[0], ButtonState.Pressed);
                Frame();
                SetPadButton(Words[0], ButtonState.Released);
                Frame();
                break;
        }
    }

    private void SetPadButton(string Name, ButtonState State)
    {
        // An unknown name changes nothing, but the state is still sent.
        switch (Name)
        {
            case "A": Pad.Buttons.A = State; break;
            case "B": Pad.Buttons.B = State; break;
            case "X": Pad.Buttons.X = State; break;
            case "Y": Pad.Buttons.Y = State; break;
            case "Back": Pad.Buttons.Back = State; break;
            case "Start": Pad.Buttons.Start = State; break;
            case "Up": Pad.DPad.Up = State; break;
            case "Down": Pad.DPad.Down = State; break;
            case "Left": Pad.DPad.Left = State; break;
            case "Right": Pad.DPad.Right = State; break;
        }
        GamePad.SetState(PlayerIndex.One, Pad);
    }

    /// <summary>
    /// Chooses the button whose onClick calls Type.Method, as a click would (selected first, and
    /// nothing happens while it is not interactable); a window's method with no button in the scene
    /// is called on the window.
    /// </summary>
    private void ChooseButton(string Call)
    {
        // Split at the last dot; the type part is compared with the class's short name, without
        // namespace.
        string TypeName = Call.Substring(0, Call.LastIndexOf('.'));
        string Method = Call.Substring(Call.LastIndexOf('.') + 1);
        // The first active script of that type is the one used, even when several exist.
        Component Target = Active<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == TypeName);
        if (Target == null)
        {
            Print("no " + TypeName + " here");
            return;
        }

        // The button must call this very instance, not just a method of that name on another
        // script.
        Button Wired = Active<Button>().FirstOrDefault(b => EngineHost.Listeners(b.onClick).Any(l => ReferenceEquals(l.Target, Target) && l.Method.Name == Method));
        // Without a wired button the public method is called directly, with no arguments and no
        // interactable check.
        if (Wired == null) Target.GetType().GetMethod(Method).Invoke(Target, null);
        else if (!Wired.IsInteractable()) Print(Wired.name + " is not interactable");
        else
        {
            Wired.Select();
            // Pointer click handlers on the button run first, then onClick.
            foreach (IPointerClickHandler Handler in Wired.GetComponents<IPointerClickHandler>()) Handler.OnPointerClick(new PointerEventData());
            Wired.onClick.Invoke();
        }
        // One frame runs whatever the outcome, even when nothing was called.
        Frame();
    }

    /// <summary>
    /// The pointer enters the UI object, presses and clicks on it, and leaves.
    /// </summary>
    private void PointAt(string Name)
    {
        GameObject Target = Find<Transform>(Name)?.gameObject;
        if (Target == null)
        {
            Print("nothing to point at named " + Name);
            return;
        }
        // The same left-button event goes to every handler, in enter, down, click, exit order.
        var Pointer = new PointerEventData { button = PointerEventData.InputButton.Left };
        foreach (IPointerEnterHandler Handler in Target.GetComponents<IPointerEnterHandler>()) Handler.OnPointerEnter(Pointer);
        foreach (IPointerDownHandler Handler in Target.GetComponents<IPointerDownHandler>()) Handler.OnPointerDown(Pointer);
        foreach (IPointerClickHandler Handler in Target.GetComponents<IPointerClickHandler>()) Handler.OnPointerClick(Pointer);
        foreach (IPointerExitHandler Handler in Target.GetComponents<IPointerExitHandler>()) Handler.OnPointerExit(Pointer);
        Frame();
    }

    /// <summary>
    /// Only the object's active state counts; a disabled component is still listed.
    /// </summary>
    public static IEnumerable<T> Active<T>() => EngineHost.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

    /// <summary>
    /// The active component on the object so named; "Parent/Name" names the parent too.
    /// </summary>
    public static T Find<T>(string Path) where T : Component => Active<T>().FirstOrDefault(c => IsNamed(c.transform, Path));

    /// <summary>
    /// The path is matched from its end upward: "Menu/Play" takes a Play whose parent is Menu,
    /// wherever Menu lies.
    /// </summary>
    private static bool IsNamed(Transform Object, string Path)
    {
        int Slash = Path.LastIndexOf('/');
        if (Slash < 0) return Object.name == Path;
        return Object.name == Path.Substring(Slash + 1) && Object.parent != null && IsNamed(Object.parent, Path.Substring(0, Slash));
    }

    /// <summary>
    /// The text now shown by the active Text named so, or null.
    /// </summary>
    public static string Text(string Name) => Find<Text>(Name)?.text;

    /// <summary>
    /// Case is ignored; an unknown name throws.
    /// </summary>
    private static KeyCode Key(string Name) => (KeyCode)Enum.Parse(typeof(KeyCode), Name, true);

    /// <summary>
    /// Invariant culture, so "0.5" parses the same on every machine.
    /// </summary>
    private static float Number(string Word) => float.Parse(Word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Expects two numbers split by a single space.
    /// </summary>
    private static Vector2 Vector(string Words) => new Vector2(Number(Words.Split(' ')[0]), Number(Words.Split(' ')[1]));

    /// <summary>
    /// Prints what changed on the screen: the scene, the texts, the setting bars, the windows, the
    /// selection and the inventory.
    /// </summary>
    private void Watch()
    {
        if (EngineHost.SceneName != ShownScene)
        {
            ShownScene = EngineHost.SceneName;
            // A new scene starts from nothing, so its texts print afresh and its bars and windows
            // are recorded silently.
            Shown.Clear();
            Print("scene: " + ShownScene);
        }

        foreach (Text Label in Active<Text>()) Show(Label, Label.name + ": " + Label.text);
        // A bar prints under its parent's name with one decimal: a fillAmount of 0.64 shows as
        // 0.6.
        foreach (Image Bar in Active<Image>().Where(i => i.name.Contains("Bar"))) Show(Bar, Bar.transform.parent.name + ": " + Bar.fillAmount.ToString("0.0", CultureInfo.InvariantCulture));
        // A window is open once shown and closed once hidden, whatever its enabled flag says.
        foreach (WindowManager Window in Active<WindowManager>())
        {
            string State = SceneBuilder.Get<object>(Window, "WindowState").ToString();
            // Other states are passed over, so a window prints only when it is open or hidden.
            if (State == "Open" || State == "Hidden") Show(Window, Window.GetType().Name + (State == "Open" ? " open" : " closed"));
        }
        foreach (InventoryManager Inventory in Active<InventoryManager>())
        {
            // The inventory counts as shown while its CanvasGroup alpha is above 0; then the
            // sprites of its enabled images, its own included, are listed.
            bool IsShown = Inventory.GetComponent<CanvasGroup>().alpha > 0;
            Show(Inventory, "inventory: " + (IsShown ? string.Join(", ", Inventory.GetComponentsInChildren<Image>().Where(i => i.enabled && i.sprite != null).Select(i => i.sprite.name)) : "hidden"));
        }

        GameObject Selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        // Only a change to another object prints; losing the selection prints nothing, and
        // selecting the same object again afterwards prints it once more.
        if (Selected != ShownSelection && Selected != null) Print("selected: " + Selected.name);
        ShownSelection = Selected;
    }

    private void Show(UnityEngine.Object Source, string Line)
    {
        // Before stays null for a first sighting; a Text first seen empty, its line ending in ":
        // ", is only recorded.
        if (Shown.TryGetValue(Source, out string Before) && Before == Line) return;
        Shown[Source] = Line;
        // Texts are shown from the start; the rest only when they change.
        if (Before != null || Source is Text && !Line.EndsWith(": ")) Print(Line);
    }

    private void Print(string Line)
    {
        // Output holds every printed line in order, besides the screen.
        Output.Add(Line);
        Screen.WriteLine(Line);
    }
}
