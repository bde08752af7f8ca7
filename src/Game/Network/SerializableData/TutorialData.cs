/*
 * Holds only abilities data for a tutorial.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct TutorialData
	{
		public AbilitiesData abilities;
	}
}
