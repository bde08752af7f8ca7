/*
 * In-game tutorial state: added, started and finished flags plus a steps array.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct GameTutorialData
	{
		public bool isAdded;
		public bool started;
		public bool finished;
		public int[] steps;
	}
}
