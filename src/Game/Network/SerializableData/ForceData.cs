/*
 * Holds one unlock flag; both join requests send it in their force field.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ForceData
	{
		public bool unlock;
	}
}
