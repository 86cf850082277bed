// Stand-in for the platform's achievement service: it records and prints what the game tells it.
// The start puts one in every scene.
using System.Collections.Generic;

public class PlatformAchievements : Achievements_Base
{
	public static readonly List<string> Received = new List<string>();

	public override void ResetStats()
	{
		Tell("ResetStats");
	}

	public override void CalledThePolice()
	{
		Tell("CalledThePolice");
	}

	private static void Tell(string Call)
	{
		Received.Add(Call);
		System.Console.WriteLine("achievement: " + Call);
	}
}
