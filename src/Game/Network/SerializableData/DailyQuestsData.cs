/*
 * Serializable quest progress: lastDay as a double, plus step and reset count.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct DailyQuestsData {
		public double lastDay;

		public int step;
		public int resetCount;
	}
}
