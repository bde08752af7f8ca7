/*
 * Wraps a player's UserTutorialData in a field named tutorial.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct TutorialAPIResponse
	{
		public UserTutorialData tutorial;
	}
}
