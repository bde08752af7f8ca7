/*
 * Wraps the top list rows in a field named top.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct TopHundredResponse
	{
		public TopHundredData[] top;
	}
}
