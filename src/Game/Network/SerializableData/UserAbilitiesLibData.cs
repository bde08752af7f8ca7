using System;
using System.Collections.Generic;

namespace Game.Network.SerializableData {
	/// <summary>
	/// A class, so the entries of LocalData.Abilities are changed in place. total is the count of
	/// fragments ever gained; 0 means the player has never had this ability.
	/// </summary>
	[Serializable]
	public class UserAbilitiesLibData {
		public string name;
		public int level;
		public int fragments;
		public int total;

		/// <summary>
		/// Returns null when the player has no entry of that name.
		/// </summary>
		public static UserAbilitiesLibData GetByName(string name, List<UserAbilitiesLibData> list) {
			for (int i = 0; i < list.Count; i++) {
				if (list[i].name == name) {
					return list[i];
				}
			}

			return null;
		}
	}
}
