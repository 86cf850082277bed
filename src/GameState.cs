/*
 * Holds one playthrough's progress: a save room, puzzle state, byte flags for what the player has
 * seen or picked up, and a play timer. ProcessTimers advances by Time.deltaTime on each call, so
 * it expects one call per frame. It grows the timer while it is started and eases the water
 * temperature toward the selected value. The save code writes and reads these fields in a fixed
 * order, so adding one means changing both sides.
 */
using UnityEngine;

public class GameState
{ 
  public bool IsThereGameState;

  public Globals.Scenes SaveRoom;
  public bool ExitToSala2A;

  private bool _IsGameTimerTampered;
  private SecureTimeSpan _GameTimer = new SecureTimeSpan();
  private bool IsGameTimerRunning;

  // Water Valve stuff
  public float CurrentTemperature;
  public byte SelectedTemperature, CorrectTemperature;

  // These attributes indicate if the player has seen this or not.
  // From 0 to 255 in case we need more tags to interact with the room items in future.
  public byte Bedroom2LightOn;
  public byte Note;
  public byte Document;
  public byte ClockExamined;
  public byte Bedroom1Scare;
  public byte NotADream;
  public byte TV;
  public byte AlarmClock;
  public byte Speaker;
  public byte IslandSeen;
  public byte DrawerSwitch;
  public byte CapsulesSeen;

  // Item pickup status.
  public byte Bedroom2DrawersKey;
  public byte Bedroom1Key;
  public byte WaterValveKey;
  public byte OfficeKey;
  public byte Battery1, Battery2;
  public byte Level;
  public byte Lighter;
  public byte Pliers;
  public byte Sweater;
  public byte Lockpick;
  public byte TestTube;
  public byte Beaker;
  public byte BeakerContents;
  public byte Plank;
  public byte Organ;
  public byte MasterKey;
  public byte MedalPiece1;
  public byte MedalPiece2;
  public byte Medal;

  public SecureTimeSpan GameTimer
  {
    get { return _GameTimer; }
  }

  public bool IsGameTimerTampered
  {
    get { return _IsGameTimerTampered;  }
  }

  public void ResetGameTimer()
  {
    // Also clears the tamper flag, which is otherwise cleared only by SetGameTampered.
    _GameTimer.Value = System.TimeSpan.Zero;
    _IsGameTimerTampered = false;
  }

  public void SetGameTimer(System.TimeSpan Time)
  {
    _GameTimer.Value = Time;
  }

  public void SetGameTampered(bool Value)
  {
    _IsGameTimerTampered = Value;
  }

  public void StartGameTimer()
  {
    IsGameTimerRunning = true;
  }

  public void StopGameTimer()
  {
    IsGameTimerRunning = false;
  }

  public void ProcessTimers()
  {
    ProcessGameTimer();
    ProcessWaterTemperature();
  }

  private void ProcessGameTimer()
  {
    // This check comes before the running test, so a tampered timer is flagged even while stopped.
    // Once raised, the flag stays set.
    if (_GameTimer.IsTampered)
      _IsGameTimerTampered = true;

    if (!IsGameTimerRunning)
      return;
    
    _GameTimer.Value = _GameTimer.Value.Add(System.TimeSpan.FromSeconds(Time.deltaTime));
  }

  public void InitializeWaterTemperature()
  {
    // A CorrectTemperature of 0 marks the puzzle as not set up, because the random target is never
    // 0. Integer Random.Range excludes its max, giving 20 to 80.
    if (CorrectTemperature == 0)
    {
      CurrentTemperature = 20;
      SelectedTemperature = 20;
      CorrectTemperature = (byte)Random.Range(20, 81);
    }
  }

  private void ProcessWaterTemperature()
  {
    // Moves one degree per second toward the target and clamps so it never overshoots. For
    // example, going from 20 toward 23 takes about 3 seconds and ends at exactly 23.
    if (CurrentTemperature < SelectedTemperature)
    {
      CurrentTemperature += Time.deltaTime;
      if (CurrentTemperature >= SelectedTemperature)
        CurrentTemperature = SelectedTemperature;
    }
    else if (CurrentTemperature > SelectedTemperature)
    {
      CurrentTemperature -= Time.deltaTime;
      if (CurrentTemperature <= SelectedTemperature)
        CurrentTemperature = SelectedTemperature;
    }
  }
}
