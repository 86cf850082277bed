/*
 * Shows a panel whose button returns to the main menu, re-enabling timing, leaving the in-game
 * state and stopping all sound before the scene load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DemoManager : MonoBehaviour
{
	[SerializeField] private Button BackMenuButton;

	public void Show()
	{
		// Activation must come before StartCoroutine, which Unity refuses on an inactive object.
		gameObject.SetActive(true);
		StartCoroutine(SelectButton());
	}

	private IEnumerator SelectButton()
	{
		// Waits one frame, so Select runs on the frame after the panel was activated.
		yield return null;
		BackMenuButton.Select();
	}

	public void BackToMenuButtonClick()
	{
		GameManager.Instance.TimingManager.IsEnabled = true;
		GameManager.Instance.ExitInGame();
		SoundManager.Instance.StopEverything();
		Globals.LoadScene(Globals.Scenes.MainMenu);
	}
}
