/// <summary>
/// Loads and saves game progress, with storage left to a subclass. Load checks for existing data
/// and asks the subclass to read it. On a checksum mismatch it saves whatever is in memory over the
/// stored data and still returns CRCMismatch. With no data, it has the subclass create a default
/// store. The Ending bytes and the GameState object live here and are what subclasses read and
/// write. Delete removes the stored data and resets them to zero and a fresh GameState.
/// </summary>
public abstract class GameData
{
  public enum LoadResult
  {
    Success,
    Error,
    CreatedNew,
    CRCMismatch
  }

  public enum SaveResult
  {
    Success,
    Error
  }

  protected Crc32 crc32;

  protected const int GAME_DATA_VERSION = 1;
  /// <summary>
  /// These byte offsets are shared with subclasses: game data starts at 16 and game state at 32 in
  /// the stored layout.
  /// </summary>
  protected const int GAME_DATA_OFFSET = 16;
  protected const int GAME_STATE_OFFSET = 32;
  
  // Game Data
  protected byte Ending1, Ending2, Ending3;

  // Game State
  private GameState _GameState;

  protected abstract bool CheckGameData();

  protected abstract void CreateDefaultGameData();

  protected abstract LoadResult LoadGameData();

  protected abstract SaveResult SaveGameData(bool Create);

  protected abstract void DeleteGameData();

  public GameData()
  {
    crc32 = new Crc32();
    InitializeGameData();
  }

  public GameState GameState
  {
    get { return _GameState; }
  }

  private void InitializeGameData()
  {
    Ending1 = 0;
    Ending2 = 0;
    Ending3 = 0;

    ResetGameState();
  }

  public void ResetGameState()
  {
    _GameState = new GameState();
  }

  public LoadResult Load()
  {
    if (CheckGameData())
    {
      UnityEngine.Debug.Log("Game data found. Loading it...");
      LoadResult result = LoadGameData();
      if (result == LoadResult.CRCMismatch)
      {
        UnityEngine.Debug.Log("CRC Mismatch. Creating new game data...");
        Save();
      }
      return result;
    }

    UnityEngine.Debug.Log("Game data not found. Creating new one...");
    CreateDefaultGameData();
    return LoadResult.CreatedNew;
  }

  public SaveResult Save()
  {
    UnityEngine.Debug.Log("Saving game data...");
    return SaveGameData(false);
  }

  public void Delete()
  {
    UnityEngine.Debug.Log("Deleting game data...");
    DeleteGameData();
    InitializeGameData();
  }
}
