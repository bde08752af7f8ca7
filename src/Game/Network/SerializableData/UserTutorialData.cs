/*
 * Player tutorial state: a justReg flag plus game and lobby progress.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct UserTutorialData
	{
		public bool justReg;
		public GameTutorialData game;
		public LobbyTutorialData lobby;
	}
}
