using System;

namespace Game.Network.SerializableData {
	/// <summary>
	/// The fragments and credits that take an ability up from this level. A level past the last
	/// entry (the top level) reads as zeroes.
	/// </summary>
	[Serializable]
	public struct RarityLevelData {
		public int level;
		public int fragments;
		public int credits;

		public static RarityLevelData GetByLevel(int level, RarityLevelData[] levels) {
			for (int i = 0; i < levels.Length; i++) {
				if (levels[i].level == level) {
					return levels[i];
				}
			}

			return default(RarityLevelData);
		}
	}
}
