using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Main menu. The public methods are what the menu's buttons call.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
	[SerializeField] private AudioClip MenuMusic;

	[SerializeField] private Button NewGameButton;
	[SerializeField] private Button ContinueButton;

	[SerializeField] private SettingsWindow SettingsWindow;
	[SerializeField] private ExitWindowManager ExitWindow;

	/// <summary>
	/// Continue can be used only when the save holds a game.
	/// </summary>
	private void Start()
	{
		SoundManager.Instance.PlayMusic(MenuMusic);

		GameManager.Instance.GameData.Load();
		ContinueButton.interactable = GameManager.Instance.GameState.IsThereGameState;

		NewGameButton.Select();
	}

	public void NewGameButtonClick()
	{
		GameManager.Instance.GameData.ResetGameState();
		GameManager.Instance.EnterInGame();
		Globals.LoadScene(Globals.Scenes.Intro);
	}

	public void ContinueButtonClick()
	{
		GameManager.Instance.EnterInGame();
		Globals.LoadScene(GameManager.Instance.GameState.SaveRoom);
	}

	/// <summary>
	/// Focus returns to the button that opened the window once it closes.
	/// </summary>
	public void SettingsButtonClick()
	{
		Button LastSelectedButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
		SettingsWindow.Show(LastSelectedButton.Select);
	}

	public void ExitButtonClick()
	{
		Button LastSelectedButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
		ExitWindow.Show(LastSelectedButton.Select);
	}
}
