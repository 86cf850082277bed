using System;

/// <summary>
/// The start: builds the title scene, then reads one command a line until the game quits or the
/// input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var Player = new Driver(Console.Out);
        Console.WriteLine("commands: " + Driver.Commands);
        Player.Start();

        string Line;
        while (!Player.HasQuit && (Line = Console.ReadLine()) != null)
        {
            Player.Execute(Line);
        }
    }
}
