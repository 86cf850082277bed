/*
 * Draws the inventory strip from the ShowInventory input value on each unpaused frame. ProcessShow
 * fades and slides the strip in proportion to that value, touching the UI only when the value
 * changes, and ForceHide can override it. While the value is nonzero, ProcessInventory rebuilds
 * the sprite list from GameState flags and fills the image slots in order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
	[SerializeField]
	private ItemsData Data;

	[SerializeField]
	private Image[] ItemImages;

	[SerializeField]
	private float HideAnimationOffset = 50;

	private List<Sprite> Sprites;

	private GameState State;

	private RectTransform Rect;
	private CanvasGroup Group;

	/// <summary>
	/// Used directly as the group alpha, so 0 makes the strip invisible.
	/// </summary>
	private float ShowValue;

	private float DefaultYPosition;
	private float OldShowValue;

	private bool ForcedHidden;

	private void Awake()
	{
		Rect = GetComponent<RectTransform>();
		Group = GetComponent<CanvasGroup>();

		InitializeHide();
	}

	private void Start()
	{
		// Capacity matches the slot count, but the list can grow past it.
		Sprites = new List<Sprite>(ItemImages.Length);

		State = GameManager.Instance.GameState;
	}

	private void Update()
	{
		if (GameManager.Instance.CurrentRoom.IsPaused)
		{
			return;
		}

		ShowValue = InputManager.Instance.ShowInventory;

		ProcessShow();
		ProcessInventory();
	}

	private void ProcessInventory()
	{
		// While the strip is hidden, the slots keep their last sprites; the list is only rebuilt
		// while the strip is at least partly visible.
		if (ShowValue == 0.0f)
		{
			return;
		}

		Sprites.Clear();

		#region Item check
		// Each flag equal to 1 adds one sprite in this fixed order, so this order is the slot
		// order; the four key flags each add the same Key sprite.
		if (State.Bedroom2DrawersKey == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Key).ItemSprite);
		}
		if (State.Bedroom1Key == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Key).ItemSprite);
		}
		if (State.WaterValveKey == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Key).ItemSprite);
		}
		if (State.OfficeKey == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Key).ItemSprite);
		}
		if (State.Battery1 == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Battery).ItemSprite);
		}
		if (State.Battery2 == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Battery).ItemSprite);
		}
		if (State.Level == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Level).ItemSprite);
		}
		if (State.Lighter == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Lighter).ItemSprite);
		}
		if (State.Pliers == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Pliers).ItemSprite);
		}
		if (State.Sweater == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Sweater).ItemSprite);
		}
		if (State.Lockpick == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Lockpick).ItemSprite);
		}
		// TestTube 1 shows the empty tube, 2 the filled one, and any other value shows nothing.
		if (State.TestTube == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.TestTube).ItemSprite);
		}
		else if (State.TestTube == 2)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.TestTubeFilled).ItemSprite);
		}
		if (State.Beaker == 1)
		{
			// BeakerContents 0 to 3 pick specific sprites, and any other value falls through to
			// the adhesive sprite.
			if (State.BeakerContents == 0)
			{
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Beaker).ItemSprite);
			}
			else if (State.BeakerContents == 1)
			{
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.BeakerResin).ItemSprite);
			}
			else if (State.BeakerContents == 2)
			{
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.BeakerBlood).ItemSprite);
			}
			else if (State.BeakerContents == 3)
			{
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.BeakerBloodAndResin).ItemSprite);
			}
			else
			{
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.BeakerAdhesive).ItemSprite);
			}
		}
		if (State.Plank == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Plank).ItemSprite);
		}
		if (State.Organ == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Organ).ItemSprite);
		}
		if (State.MasterKey == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.MasterKey).ItemSprite);
		}
		if (State.MedalPiece1 == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.MedalPiece1).ItemSprite);
		}
		if (State.MedalPiece2 == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.MedalPiece2).ItemSprite);
		}
		if (State.Medal == 1)
		{
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Medal).ItemSprite);
		}
		#endregion

		// Extra slots are disabled and extra items are not shown: 3 items and 5 slots fill slots 0
		// to 2 and hide slots 3 and 4.
		for (int i = 0; i < ItemImages.Length; i++)
		{
			if (i < Sprites.Count)
			{
				ItemImages[i].enabled = true;
				ItemImages[i].sprite = Sprites[i];
			}
			else
			{
				ItemImages[i].enabled = false;
			}
		}
	}

	private void InitializeHide()
	{
		DefaultYPosition = Rect.anchoredPosition.y;
		// ShowValue is still 0 here, so the differing old value makes the first ProcessShow draw
		// the strip hidden.
		OldShowValue = 1.0f;

		ProcessShow();
	}

	private void ProcessShow()
	{
		if (ForcedHidden)
		{
			return;
		}

		if (ShowValue != OldShowValue)
		{
			Group.alpha = ShowValue;
			// The offset grows as the strip hides: with HideAnimationOffset 50 and ShowValue 0.5,
			// the strip sits 25 units above its default y at alpha 0.5, and x is reset to 0.
			Rect.anchoredPosition = new Vector2(0, DefaultYPosition + (HideAnimationOffset * (1 - ShowValue)));

			OldShowValue = ShowValue;
		}
	}

	public void ForceHide(bool Value)
	{
		ForcedHidden = Value;

		if (Value)
		{
			// Reset below any show value so that, when the force is lifted, the strip is redrawn.
			OldShowValue = -1.0f;

			Group.alpha = 0.0f;
			// While forced, ProcessShow returns early, so this alpha and position stay until
			// ForceHide(false) is called.
			Rect.anchoredPosition = new Vector2(0, DefaultYPosition - HideAnimationOffset);
		}
	}
}
