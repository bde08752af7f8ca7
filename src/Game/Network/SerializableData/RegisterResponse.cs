/*
 * Registration reply carrying only a platformId.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct RegisterResponse
	{
		public string platformId;
	}
}
