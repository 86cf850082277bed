/*
 * Asset listing per-item records (sprite, resource path, text ID) that GetItem finds by enum ID.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Items Data", menuName = "Items Data")]
public class ItemsData : ScriptableObject
{
	/// <summary>
	/// Unity stores enum fields as their numbers, so renumbering a member would repoint entries
	/// already saved in Items.
	/// </summary>
	public enum ItemIDs
	{
		Key = 0,
		Battery = 1,
		Level = 2,
		Lighter = 3,
		Sweater = 4,
		Pliers = 5,
		Lockpick = 6,
		TestTube = 7,
		TestTubeFilled = 8,
		Plank = 9,
		Organ = 10,
		MedalPiece1 = 11,
		MedalPiece2 = 12,
		Medal = 13,
		MasterKey = 14,
		Beaker = 15,
		BeakerResin = 16,
		BeakerBlood = 17,
		BeakerBloodAndResin = 18,
		BeakerAdhesive = 19,
	}

	[System.Serializable]
	public class ItemData
	{
		public ItemIDs ID;
		public string ResourcePath;
		public Sprite ItemSprite;
		public string GetItemTextID;
	}

	[SerializeField]
	private ItemData[] Items;

	public ItemData GetItem(ItemIDs ID)
	{
		ItemData Data = null;

		// Linear scan returning the first record with the ID; later duplicates are never reached,
		// and an ID with no record yields null.
		for (int i = 0; i < Items.Length; i++)
		{
			if (Items[i].ID == ID)
			{
				Data = Items[i];
				break;
			}
		}

		return Data;
	}
}
