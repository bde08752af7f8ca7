/*
 * Bundles eight library sections, from control to tutorial, into one struct so a single reply
 * fills them all.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct LibResponse
	{
		public ControlResponse control;
		public SceneResponse scene;
		public SkinResponse skin;
		public CurrencyResponse currency;
		public BankResponse bank;
		public MarketResponse market;
		public LocaleResponse locale;
		public TutorialResponse tutorial;
	}
}
