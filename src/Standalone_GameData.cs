/*
 * Stores GameData in a binary file, WithoutEscape.sav, under Unity's persistent data path. Saving
 * writes the version at byte 0, the three ending bytes at 16 and GameState from 32. It then reads
 * back everything from 16 to the end, checksums it and stores the CRC at byte 4. Loading
 * recomputes that checksum first and reads fields only if it matches. The game-state fields are
 * read only when the stored IsThereGameState flag is true, though saving writes all of them.
 */
using System.IO;
using UnityEngine;

public class Standalone_GameData : GameData
{
  private readonly string SavePath = Path.Combine(Application.persistentDataPath, "WithoutEscape.sav");

  public Standalone_GameData()
  {
  }

  protected override bool CheckGameData()
  {
    return File.Exists(SavePath);
  }

  /// <summary>
  /// Creating defaults is a save with FileMode.Create, writing whatever values the base constructor
  /// set.
  /// </summary>
  protected override void CreateDefaultGameData()
  {
    SaveGameData(true);
  }

  protected override void DeleteGameData()
  {
    File.Delete(SavePath);
  }

  protected override LoadResult LoadGameData()
  {
    FileStream fileStream = null;
    BinaryReader br = null;
    try
    {
      fileStream = new FileStream(SavePath, FileMode.Open, FileAccess.Read);
      br = new BinaryReader(fileStream);

      // The header read here is an int32 version at byte 0 and a uint32 CRC at byte 4; bytes 8 to
      // 15 are not read.
      int version = br.ReadInt32();
      // Nothing here yet, because there is only one version of game data.

      uint originalCRC = br.ReadUInt32();

      //Seek to offset from where the crc will be calculated and go to the end of the game data.
      fileStream.Seek(GAME_DATA_OFFSET, SeekOrigin.Begin);
      // The CRC covers bytes 16 to the end of the file. With the full state written, that is 81 −
      // 16 = 65 bytes: 3 ending bytes, 13 bytes of padding up to offset 32, then 49 state bytes.
      byte[] gameData = new byte[fileStream.Length - GAME_DATA_OFFSET];
      //Read the game data to calculate the crc the latter to compare.
      fileStream.Read(gameData, 0, gameData.Length);
      //Seek back to the crc, right after the version.
      fileStream.Seek(4, SeekOrigin.Begin);

      // If CRC doesn't match return immediately.
      if (crc32.ComputeChecksum(gameData) != originalCRC)
        return LoadResult.CRCMismatch;


      //Seek to the beginning of the game data and read all the info.
      fileStream.Seek(GAME_DATA_OFFSET, SeekOrigin.Begin);
      
      // Game Data
      Ending1 = br.ReadByte();
      Ending2 = br.ReadByte();
      Ending3 = br.ReadByte();

      // Game State
      fileStream.Seek(GAME_STATE_OFFSET, SeekOrigin.Begin);

      // Each read must match the type and order of its write in SaveGameData; one mismatch shifts
      // every later field.
      GameState.IsThereGameState = br.ReadBoolean();
      if (GameState.IsThereGameState)
      {
        // Aqui se carga los datos de GameState

        GameState.SaveRoom = (Globals.Scenes)br.ReadByte();
        // The timer is stored as TimeSpan ticks in an int64, followed by the tamper flag.
        GameState.SetGameTimer(System.TimeSpan.FromTicks(br.ReadInt64()));
        GameState.SetGameTampered(br.ReadBoolean());



        GameState.CurrentTemperature = br.ReadSingle();
        GameState.SelectedTemperature = br.ReadByte();
        GameState.CorrectTemperature = br.ReadByte();
        GameState.Bedroom2LightOn = br.ReadByte();
        GameState.Note = br.ReadByte();
        GameState.Document = br.ReadByte();
        GameState.ClockExamined = br.ReadByte();
        GameState.Bedroom1Scare = br.ReadByte();
        GameState.NotADream = br.ReadByte();
        GameState.TV = br.ReadByte();
        GameState.AlarmClock = br.ReadByte();
        GameState.Speaker = br.ReadByte();
        GameState.IslandSeen = br.ReadByte();
        GameState.DrawerSwitch = br.ReadByte();
        GameState.CapsulesSeen = br.ReadByte();
        GameState.Bedroom2DrawersKey = br.ReadByte();
        GameState.Bedroom1Key = br.ReadByte();
        GameState.WaterValveKey = br.ReadByte();
        GameState.OfficeKey = br.ReadByte();
        GameState.Battery1 = br.ReadByte();
        GameState.Battery2 = br.ReadByte();
        GameState.Level = br.ReadByte();
        GameState.Lighter = br.ReadByte();
        GameState.Pliers = br.ReadByte();
        GameState.Sweater = br.ReadByte();
        GameState.Lockpick = br.ReadByte();
        GameState.TestTube = br.ReadByte();
        GameState.Beaker = br.ReadByte();
        GameState.BeakerContents = br.ReadByte();
        GameState.Plank = br.ReadByte();
        GameState.Organ = br.ReadByte();
        GameState.MasterKey = br.ReadByte();
        GameState.MedalPiece1 = br.ReadByte();
        GameState.MedalPiece2 = br.ReadByte();
        GameState.Medal = br.ReadByte();
      }
    }
    catch (System.Exception e)
    {
      // Any read error, including a file shorter than the fields expect, is logged and returned as
      // Error. Closing the reader in finally also closes the file stream.
      Debug.LogError(e.ToString());

      return LoadResult.Error;
    }
    finally 
    {
      if (br != null)
        br.Close();
    }

    Debug.Log("Game Data loaded from: " + SavePath);

    return LoadResult.Success;
  }

  protected override SaveResult SaveGameData(bool Create)
  {
    FileStream fileStream = null;
    BinaryWriter bw = null;
    try
    {
      // Saving uses FileMode.Open, so it needs an existing file and does not truncate it; Create
      // starts a new file.
      fileStream = new FileStream(SavePath, Create ? FileMode.Create : FileMode.Open, FileAccess.ReadWrite);
      bw = new BinaryWriter(fileStream);

      // Seeking past the written end and then writing fills the gap with zeros, so the bytes
      // reserved after the version and after the endings are zero in a new file.
      bw.Write(GAME_DATA_VERSION); // Game Data version. Useful 'cuz versions might change 'n shit.

      // Right now there is no need to save version because there is only one version. Anyway, let this here for future.
      fileStream.Seek(GAME_DATA_OFFSET, SeekOrigin.Begin);

      // Game Data
      bw.Write(Ending1);
      bw.Write(Ending2);
      bw.Write(Ending3);

      // Game State
      fileStream.Seek(GAME_STATE_OFFSET, SeekOrigin.Begin);

      bw.Write(GameState.IsThereGameState);
      // Scenes is cast to a single byte, so its values must fit 0 to 255 to survive a round trip.
      bw.Write((byte)GameState.SaveRoom);
      bw.Write(GameState.GameTimer.Value.Ticks);
      bw.Write(GameState.IsGameTimerTampered);
      bw.Write(GameState.CurrentTemperature);
      bw.Write(GameState.SelectedTemperature);
      bw.Write(GameState.CorrectTemperature);
      bw.Write(GameState.Bedroom2LightOn);
      bw.Write(GameState.Note);
      bw.Write(GameState.Document);
      bw.Write(GameState.ClockExamined);
      bw.Write(GameState.Bedroom1Scare);
      bw.Write(GameState.NotADream);
      bw.Write(GameState.TV);
      bw.Write(GameState.AlarmClock);
      bw.Write(GameState.Speaker);
      bw.Write(GameState.IslandSeen);
      bw.Write(GameState.DrawerSwitch);
      bw.Write(GameState.CapsulesSeen);
      bw.Write(GameState.Bedroom2DrawersKey);
      bw.Write(GameState.Bedroom1Key);
      bw.Write(GameState.WaterValveKey);
      bw.Write(GameState.OfficeKey);
      bw.Write(GameState.Battery1);
      bw.Write(GameState.Battery2);
      bw.Write(GameState.Level);
      bw.Write(GameState.Lighter);
      bw.Write(GameState.Pliers);
      bw.Write(GameState.Sweater);
      bw.Write(GameState.Lockpick);
      bw.Write(GameState.TestTube);
      bw.Write(GameState.Beaker);
      bw.Write(GameState.BeakerContents);
      bw.Write(GameState.Plank);
      bw.Write(GameState.Organ);
      bw.Write(GameState.MasterKey);
      bw.Write(GameState.MedalPiece1);
      bw.Write(GameState.MedalPiece2);
      bw.Write(GameState.Medal);

      // Reads back what was just written, so the checksum covers exactly the bytes on disk from
      // offset 16 onward.
      fileStream.Seek(GAME_DATA_OFFSET, SeekOrigin.Begin);
      byte[] gameData = new byte[fileStream.Length - GAME_DATA_OFFSET];
      fileStream.Read(gameData, 0, (int)fileStream.Length - GAME_DATA_OFFSET);

      //Skip version ID.
      fileStream.Seek(4, SeekOrigin.Begin);

      // The uint CRC goes into bytes 4 to 7, right after the version, where LoadGameData reads it.
      bw.Write(crc32.ComputeChecksum(gameData));
    }
    catch (System.Exception e)
    {
      Debug.LogError(e.ToString());
      return SaveResult.Error;
    }
    finally
    {
      if (bw != null)
        bw.Close();
    }

    if (Create)
      Debug.Log("Game Data created at: " + SavePath);
    else
      Debug.Log("Game Data saved at: " + SavePath);

    return SaveResult.Success;
  }
}
