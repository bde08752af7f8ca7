/*
 * Player abilities as a list of UserAbilitiesLibData entries.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct UserAbilitiesData
	{
		public UserAbilitiesLibData[] list;
	}
}
