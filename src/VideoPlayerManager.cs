/*
 * Plays a video in its own scene. PlayVideo stores the clip and callback in static fields and
 * loads the VideoPlayer scene. The instance in that scene reads them in Awake, routes audio track
 * 0 to its AudioSource and starts playback.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(VideoPlayer))]
[RequireComponent(typeof(AudioSource))]
public class VideoPlayerManager : MonoBehaviour
{
	private VideoPlayer Player;

	private static VideoClip VideoClipToPlay;
	private static System.Action OnFinishCallback;

	private void Awake()
	{
		Player = GetComponent<VideoPlayer>();

		Player.clip = VideoClipToPlay;

		//Assign the Audio from Video to AudioSource to be played
		Player.SetTargetAudioSource(0, GetComponent<AudioSource>());

		Player.loopPointReached += EndReached;

		Player.Play();
	}

	// callback when the video has finished playing
	void EndReached(VideoPlayer source)
	{
		// Unsubscribing first means the callback runs only once per playback, even if the end
		// point is reached again.
		Player.loopPointReached -= EndReached;

		if (OnFinishCallback != null)
		{
			OnFinishCallback();
		}
	}

	public static void PlayVideo(VideoClip VideoClipToPlay, System.Action OnFinishCallback)
	{
		// With no clip, nothing is stored and no scene is loaded.
		if (VideoClipToPlay == null)
		{
			Debug.LogError("There's no VideoClip specified.");
			return;
		}

		VideoPlayerManager.VideoClipToPlay = VideoClipToPlay;
		VideoPlayerManager.OnFinishCallback = OnFinishCallback;

		SceneManager.LoadScene("VideoPlayer");
	}
}
