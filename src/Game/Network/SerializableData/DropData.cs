using System;

namespace Game.Network.SerializableData {
	/// <summary>
	/// Library drop entry; JSON keys must match these field names exactly for deserialization.
	/// Pairs a name with its loot content.
	/// </summary>
	[Serializable]
	public struct DropData {
		public string name;
		public LootChestData[] content;
		public int id;
		/// <summary>
		/// Nested payload holding the fragment list and the min/max bounds.
		/// </summary>
		public DropAdvanceData data;
		[Serializable]
		public struct DropAdvanceData {
			public DropFragmentItem[] items;
			[Serializable]
			public struct DropFragmentItem {
				/// <summary>
				/// Rarity id referenced from the rarity library.
				/// </summary>
				public int rarity;
				public int count;
			}
			public int min;
			public int max;
		}
	}
}
