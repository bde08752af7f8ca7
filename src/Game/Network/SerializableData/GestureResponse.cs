/*
 * Wraps the gesture entry array in a field named gesture.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct GestureResponse
	{
		public GestureLibData[] gesture;
	}
}
