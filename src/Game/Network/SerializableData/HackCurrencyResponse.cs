/*
 * Outer wrapper exposing HackCurrencyData through one field named currency.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct HackCurrencyResponse
	{
		public HackCurrencyData currency;
	}
}
