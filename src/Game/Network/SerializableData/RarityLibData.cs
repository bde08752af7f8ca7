using System;

namespace Game.Network.SerializableData {
	/// <summary>
	/// levels holds one entry per upgrade, so an ability's top level is levels.Length + 1.
	/// </summary>
	[Serializable]
	public struct RarityLibData {
		public int id;
		public RarityLevelData[] levels;

		public static RarityLibData GetById(int id, RarityLibData[] list) {
			for (int i = 0; i < list.Length; i++) {
				if (list[i].id == id) {
					return list[i];
				}
			}

			return default(RarityLibData);
		}
	}
}
