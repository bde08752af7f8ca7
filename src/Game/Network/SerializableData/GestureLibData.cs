/*
 * Library entry for one gesture: id, title and whether it is the default.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct GestureLibData
	{
		public int id;
		public bool isDefault;
		public string title;
	}
}
