/*
 * Shows a window for a newly picked-up item: it plays a sound, loads the item's model into a
 * reused renderer and shows the item's localized text. For one second a waiting image fills up.
 * After that the button image appears, and the interact input hides the window. OnHidden unloads
 * the model and then calls the callback passed to Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetItemManager : WindowManager
{
	[Header("References")]
	[SerializeField]
	private Text DescriptionText;

	[SerializeField]
	private ItemsData Data;

	[SerializeField]
	private GameObject Renderer;

	[SerializeField]
	private Image WaitingImage;

	[SerializeField]
	private Image ButtonImage;

	[Header("Audio clips")]
	[SerializeField]
	private AudioClip GetItemAudioClip;

	private float Timer;

	private System.Action ExitWindowCallback;

	private ItemRenderer RendererInstance;

	private void Update()
	{
		if (GameManager.Instance.CurrentRoom.IsPaused)
		{
			return;
		}

		if (Timer > 0.0f)
		{
			Timer -= Time.deltaTime;

			if (Timer > 0.0f)
			{
				// Timer starts at 1, so the fill is the elapsed fraction: with 0.3 s left it is
				// 0.7.
				WaitingImage.fillAmount = 1 - Timer;
			}
			else
			{
				Timer = 0.0f;
				WaitingImage.enabled = false;
				ButtonImage.enabled = true;
			}
		}
		else
		{
			// Interact is only read on frames after the countdown ended, not on the frame the
			// timer reaches zero.
			if (InputManager.Instance.Interact)
			{
				Hide();
			}
		}
	}

	public void Show(ItemsData.ItemIDs ItemID, System.Action ExitWindowCallback)
	{
		if (Initialize() == false)
		{
			return;
		}

		SoundManager.Instance.PlaySound(GetItemAudioClip);

		WaitingImage.enabled = true;
		ButtonImage.enabled = false;

		ItemsData.ItemData Data = this.Data.GetItem(ItemID);

		LoadMesh(Data.ResourcePath);
		DescriptionText.text = GameManager.Instance.LocalizationManager.GetText(Data.GetItemTextID);

		this.ExitWindowCallback = ExitWindowCallback;

		Timer = 1;
		WaitingImage.fillAmount = 0;
	}

	protected override void OnHidden()
	{
		base.OnHidden();

		RendererInstance.Unload();

		if (ExitWindowCallback != null)
		{
			ExitWindowCallback();
		}
	}

	private void LoadMesh(string ResourcePath)
	{
		// Created on the first Show and reused by every later one.
		if (RendererInstance == null)
		{
			GameObject Obj = Instantiate(Renderer);
			RendererInstance = Obj.GetComponent<ItemRenderer>();
		}

		RendererInstance.Load(ResourcePath);
	}
}
