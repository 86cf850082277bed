/*
 * Holds constants, the scene list and small helpers used across the game. LoadScene loads by the
 * enum member's name. CheckPlatformFlag tests only the PC bit.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public static class Globals
{
  //Variables:
  public const int ReferenceResolutionX = 1280;
  public const int ReferenceResolutionY = 720;

  //Enumerators:
  public enum Scenes : byte
  {
    /// <summary>
    /// Scenes load by the ToString of these names, so each member must match a scene name, and
    /// renaming one changes what loads.
    /// </summary>
    MainMenu,
    Intro,
    Bedroom2,    
    Bedroom1,
    Bathroom,
    Corridor,
    LivingRoom2,
    LivingRoom,
    Phone,
    LaundryRoom,
    Entrance,
    Office,
    Kitchen,
    Corridor_D,
    LivingRoom2_D,
    LivingRoom_D,
    Entrance_D,
    Bedroom2_A,
    Bedroom1_A,
    Bathroom_A,
    Corridor_A,
    LivingRoom2_A,
    LivingRoom_A,
    Entrance_A,
    Entrance2_A,
    Kitchen_A,
    Basement_A,
    Basement2_A,
    Exterior_A,
    Office_A,
    Exit_A,
  }

  [System.Flags]
  public enum PlatformFlags
  {
    /// <summary>
    /// Bit values that can be combined, for example PC | Consoles is 3.
    /// </summary>
    PC = 0x00000001,
    Consoles = 0x00000002,
  }

  //Methods:
  public static void LoadScene(Scenes Scene)
  {
    SceneManager.LoadScene(Scene.ToString());
  }

  public static bool CheckPlatformFlag(PlatformFlags Flags)
  {
    // True whenever the PC bit is set, whatever else is set; Consoles alone gives false.
    return Flags.HasFlag(PlatformFlags.PC);
  }

  public static void ExitGame()
  {
    Application.Quit();
  }
}
