/*
 * Starts the title music on Start and loads the main menu when LoadNextScene is called.
 */
using UnityEngine;

public class TitleScreensManager : MonoBehaviour 
{
	[SerializeField] AudioClip Music;

	// Use this for initialization
	void Start () 
	{
		SoundManager.Instance.PlayMusic(Music);
	}
	
	public void LoadNextScene()
	{
		Globals.LoadScene(Globals.Scenes.MainMenu);
	}
}
