/*
 * Serializable reply holding two integers, an id and a size.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{

	[Serializable]
	public struct EnemyJoinResponse
	{
		public int id;
		public int size;
	}
}
