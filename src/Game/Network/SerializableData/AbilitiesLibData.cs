using System;

namespace Game.Network.SerializableData {
	/// <summary>
	/// One ability of the library's abilities section. A name not in the list reads as an empty
	/// entry.
	/// </summary>
	[Serializable]
	public struct AbilitiesLibData {
		public string name;
		public string title;
		public string description;
		public int code;
		public int rarity;
		public int rank;
		public UnlockData unlock;
		public DurationHolderData cooldown;
		public DurationHolderData action;
		public ParamData[] @params;
		public AbilitiesVfxData[] vfx;

		public static AbilitiesLibData GetByName(string name, AbilitiesLibData[] list) {
			for (int i = 0; i < list.Length; i++) {
				if (list[i].name == name) {
					return list[i];
				}
			}

			return default(AbilitiesLibData);
		}

		[Serializable]
		public struct UnlockData {
			public float value;
		}

		[Serializable]
		public struct DurationHolderData {
			public DurationData duration;
		}

		/// <summary>
		/// options holds one multiplier per ability level, from level 1.
		/// </summary>
		[Serializable]
		public struct DurationData {
			public float value;
			public ModificatorData modificator;
		}

		[Serializable]
		public struct ModificatorData {
			public bool enable;
			public float[] options;
		}

		/// <summary>
		/// name is the id of a ParamsLibData entry; with byLevel, value holds one entry per level.
		/// </summary>
		[Serializable]
		public struct ParamData {
			public int name;
			public AbilitiesValueData[] value;
			public string measure;
			public string sign;
			public bool byLevel;
		}

		[Serializable]
		public struct AbilitiesValueData {
			public float current;
			public float delta;
		}
	}
}
