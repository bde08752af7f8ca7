/*
 * Serializable response nested three levels deep: _game.game holds the URLs, project, pid and
 * authvars.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct CanvasResponse {
		public Game _game;

		[Serializable]
		public struct Game {
			public Game2 game;

			[Serializable]
			public struct Game2 {
				public Authvars2 authvars;
				public string apiUrl;
				public string staticUrl;
				public string project;
				public int pid;

				/// <summary>
				/// Auth values found at _game.game.authvars: platform id, locale and a fake-user
				/// flag.
				/// </summary>
				[Serializable]
				public struct Authvars2 {
					public string platformId;
					public string locale;
					public bool isFakeUser;
				}
			}
		}
	}
}
