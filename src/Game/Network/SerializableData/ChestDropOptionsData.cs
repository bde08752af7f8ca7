/*
 * Serializable drop options that carry a single integer id.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestDropOptionsData
	{
		public int id;
	}
}
