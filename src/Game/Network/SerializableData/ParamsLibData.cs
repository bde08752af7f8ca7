/*
 * A parameter's id and title. GetById returns the first match, or a default with id 0 and null
 * title.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ParamsLibData {
		public int id;
		public string title;

		public static ParamsLibData GetById(int id, ParamsLibData[] list) {
			for (int i = 0; i < list.Length; i++) {
				if (list[i].id == id) {
					return list[i];
				}
			}

			return default(ParamsLibData);
		}
	}
}
