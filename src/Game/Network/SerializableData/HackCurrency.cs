/*
 * Two integer amounts, real and gift, for one currency kind.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct HackCurrency
	{
		public int real;
		public int gift;
	}
}
