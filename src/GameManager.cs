/*
 * Keeps one persistent manager object that owns the game data, settings, timing and localization
 * objects, and caches scene objects found by tag. Instance creates that object on first access,
 * keeps it across scene loads, and returns null once OnDestroy has run. Every property creates or
 * looks up its object on first use. Cached scene references that Unity has since destroyed compare
 * equal to null, so after a scene load the next access searches again. Awake loads texts for the
 * configured language, and Update advances the TimingManager each frame.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
  private static GameManager _Instance;
  /// <summary>
  /// Set in OnDestroy and never reset, so Instance then returns null rather than building a second
  /// manager.
  /// </summary>
  private static bool _HasBeenDestroyed;

  private GameData _GameData;
  private GameSettings _GameSettings;
  private TimingManager _TimingManager;
  private LocalizationManager _LocalizationManager;

  private Canvas _GameCanvas;
  private RectTransform _GameCanvasRectTransform;

  private Room _CurrentRoom;

  private GameObject _CollisionsGroup;

  private Canvas _UICanvas;
  private RectTransform _UICanvasRectTransform;
  private CanvasGroup _UICanvasGroup;
  private UIManager _UIManager;

  private GameManager()
  {
  }

  public static GameManager Instance
  {
    get
    {
      if (_HasBeenDestroyed)
      {
        return null;
      }

      if (_Instance == null)
      {
        // AddComponent runs Awake at once, before _Instance is assigned, and DontDestroyOnLoad
        // keeps the object alive when scenes change.
        GameObject GameMngr = new GameObject("Game Manager");
        _Instance = GameMngr.AddComponent<GameManager>();
        DontDestroyOnLoad(GameMngr);
      }

      return _Instance;
    }
  }

  public static bool HasBeenDestroyed
  {
    get
    {
      return _HasBeenDestroyed;
    }
  }

  public GameData GameData
  {
    get
    {
      if (_GameData == null)
      {
        // The field is typed GameData but always holds a Standalone_GameData built here.
        _GameData = new Standalone_GameData();
      }

      return _GameData;
    }
  }

  public GameState GameState
  {
    get
    {
      // Goes through the GameData property, so the data object is created if needed.
      return GameData.GameState;
    }
  }

  public GameSettings GameSettings
  {
    get
    {
      if (_GameSettings == null)
      {
        _GameSettings = new GameSettings();
      }

      return _GameSettings;
    }
  }

  public TimingManager TimingManager
  {
    get
    {
      if (_TimingManager == null)
      {
        _TimingManager = new TimingManager();
      }

      return _TimingManager;
    }
  }

  public LocalizationManager LocalizationManager
  {
    get
    {
      if (_LocalizationManager == null)
      {
        _LocalizationManager = new LocalizationManager();
      }

      return _LocalizationManager;
    }
  }

  public Canvas GameCanvas
  {
    get
    {
      if (_GameCanvas == null)
      {
        // If nothing carries the GameCanvas tag, null is returned and nothing is cached, so the
        // next call searches again.
        GameObject GameCanvasObject = GameObject.FindWithTag("GameCanvas");

        if (GameCanvasObject == null)
        {
          return null;
        }

        _GameCanvas = GameCanvasObject.GetComponent<Canvas>();
      }
      
      return _GameCanvas;
    }
  }

  public RectTransform GameCanvasRectTransform
  {
    get
    {
      if (_GameCanvasRectTransform == null)
      {
        _GameCanvasRectTransform = GameCanvas.transform as RectTransform;
      }

      return _GameCanvasRectTransform;
    }
  }

  public Room CurrentRoom
  {
    get
    {
      if (_CurrentRoom == null)
      {
        Canvas GameCanvas = this.GameCanvas;

        if (GameCanvas == null)
        {
          return null;
        }
        
        // Room is read from the game canvas object itself, not searched for separately.
        _CurrentRoom = GameCanvas.GetComponent<Room>();
      }

      return _CurrentRoom;
    }
  }

  public GameObject CollisionsGroup
  {
    get
    {
      if (_CollisionsGroup == null)
      {
        // Stays null when no object has the tag, so the tag search repeats on every access.
        _CollisionsGroup = GameObject.FindWithTag("CollisionsGroup");
      }

      return _CollisionsGroup;
    }
  }

  public Canvas UICanvas
  {
    get
    {
      if (_UICanvas == null)
      {
        _UICanvas = GameObject.FindWithTag("UICanvas").GetComponent<Canvas>();
      }

      return _UICanvas;
    }
  }

  public RectTransform UICanvasRectTransform
  {
    get
    {
      if (_UICanvasRectTransform == null)
      {
        _UICanvasRectTransform = UICanvas.transform as RectTransform;
      }

      return _UICanvasRectTransform;
    }
  }

  public CanvasGroup UICanvasGroup
  {
    get
    {
      if (_UICanvasGroup == null)
      {
        _UICanvasGroup = UICanvas.GetComponent<CanvasGroup>();
      }

      return _UICanvasGroup;
    }
  }

  public UIManager UIManager
  {
    get
    {
      if (_UIManager == null)
      {
        // UIManager, the canvas group and the rect transform all come from the same UI canvas
        // object.
        _UIManager = UICanvas.GetComponent<UIManager>();
      }

      return _UIManager;
    }
  }

  void Awake()
  {
    // Runs during the first Instance access; the language comes from GameSettings, which is
    // created here if needed.
    LocalizationManager.LoadTexts(GameSettings.Data.Language);
  }

  void OnEnable()
  {
  }

  void OnDestroy()
  {
    _HasBeenDestroyed = true;
  }

  void Update()
  {
    // This is where the TimingManager is advanced, once per frame.
    TimingManager.OnUpdate();
  }
	
  public void EnterInGame()
  {
    // Hides the system cursor and starts the GameState game timer; ExitInGame undoes both.
    Cursor.visible = false;
    GameState.StartGameTimer();
  }

  public void ExitInGame()
  {
    Cursor.visible = true;
    GameState.StopGameTimer();
  }
}
