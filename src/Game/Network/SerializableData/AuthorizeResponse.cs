/*
 * Serializable authorize reply; all user data nests under the user field, and settings and skin
 * nest further as user.settings.skin.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct AuthorizeResponse {
		public UserData user;

		/// <summary>
		/// Per-user state: session, currency, owned skins, rating, xp, statistics, quests,
		/// abilities, tutorial and settings.
		/// </summary>
		[Serializable]
		public struct UserData {
			public bool ingame;
			public int sessionId;
			public CurrencyData currency;
			public int[] skins;
			 
			public float rating;
			public float xp;
			public StatsData statistics;
			public MatchStatsData lastGame;
			public DailyQuestsData battleChests;
			public QuestData[] dailyQuests;
			public UserAbilitiesData abilities;
			public UserTutorialData tutorial;
			public UserSettingsData settings;
			public KillChestAuthorizeResponse killChests;

			[Serializable]
			public struct UserSettingsData {
				public int gesture;
				public string nickname;
				public string[] hand;
				public SkinData skin;

				/// <summary>
				/// Chosen skin: an integer id and a color held as a uint.
				/// </summary>
				[Serializable]
				public struct SkinData {
					public int id;
					public uint color;
				}
			}
		}
	}
}
