/*
 * Lobby tutorial state: a steps array plus started and finished flags.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct LobbyTutorialData
	{
		public int[] steps;
		public bool started;
		public bool finished;
	}
}
