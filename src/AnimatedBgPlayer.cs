/*
 * Cycles an Image through a sprite list at a fixed frame rate, only between Play and Stop; Awake
 * switches this component off so Update does nothing until Play enables it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AnimatedBgPlayer : MonoBehaviour
{
	#region Serialize Fields

	[SerializeField] private float PlaybackSpeed = 30f;

	[SerializeField] private Sprite[] AnimationSprites;

	#endregion


	//----- Local data -----
	private Image ImageComponent;
	private float PlaybackTimer;
	private int CurrentFrame;
	//----------------------


	//--------------------------------------------------
	private void Awake()
	{
		ImageComponent = GetComponent<Image>();
		enabled = false;
	}
	//--------------------------------------------------
	private void Update()
	{
		PlaybackTimer += Time.deltaTime;
		// At the default 30 the interval is 1/30 ≈ 0.033 s; the timer goes back to zero rather
		// than carrying over, so time past the interval is dropped.
		if (PlaybackTimer >= (1f / PlaybackSpeed))
		{
			PlaybackTimer = 0f;
			CurrentFrame++;
			if (CurrentFrame >= AnimationSprites.Length)
			{
				CurrentFrame = 0;
			}
			ImageComponent.sprite = AnimationSprites[CurrentFrame];
		}
	}
	//--------------------------------------------------
	public void Play()
	{
		// Calling Play while already playing keeps the current frame instead of restarting from
		// the start.
		if (enabled)
		{
			return;
		}
		PlaybackTimer = 0f;
		// The first tick advances to index 1, so index 0 is shown again only after the wrap;
		// playing needs at least one sprite, since index 0 is read there.
		CurrentFrame = 0;
		enabled = true;
	}
	//--------------------------------------------------
	public void Stop()
	{
		if (!enabled)
		{
			return;
		}
		enabled = false;
	}
	//--------------------------------------------------
}
