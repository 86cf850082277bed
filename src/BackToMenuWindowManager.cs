/*
 * Confirming returns to the main menu after re-enabling timers, leaving the game and stopping all
 * sound.
 */
using UnityEngine;

public class BackToMenuWindowManager : ExitWindowManager
{
	public override void ConfirmButtonClick()
	{
		GameManager.Instance.TimingManager.IsEnabled = true;
		GameManager.Instance.ExitInGame();
		SoundManager.Instance.StopEverything();

		Globals.LoadScene(Globals.Scenes.MainMenu);
	}
}
