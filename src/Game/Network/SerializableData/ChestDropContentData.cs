/*
 * Serializable drop content entry that carries only a name string.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestDropContentData
	{
		public string name;
	}
}
