using UnityEngine;

public abstract class Achievements_Base : MonoBehaviour
{
	public abstract void ResetStats();
	public abstract void CalledThePolice();
}

public static class Achievements
{
	private static Achievements_Base Instance = null;

	/// <summary>
	/// Looks for the scene's achievements service when there is none; gives false while none is
	/// found, so the wrappers below skip the call instead of throwing.
	/// </summary>
	public static bool Initialize()
	{
		if (Instance == null)
		{
			Instance = Object.FindObjectOfType<Achievements_Base>();
		}
		return Instance != null;
	}

	public static void CalledThePolice()
	{
		if (!Initialize())
		{
			return;
		}
		Instance.CalledThePolice();
	}

	public static void ResetStats()
	{
		if (!Initialize())
		{
			return;
		}
		Instance.ResetStats();
	}
}
