/*
 * Start payload holding only a float mass.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct StartData
	{
		public float mass;
	}
}
