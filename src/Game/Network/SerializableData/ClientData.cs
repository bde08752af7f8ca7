/*
 * Serializable client settings: pool sizes, input and camera tuning, timers, links, tutorial
 * delays, and nested boost, start, tutorial and chest data.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ClientData
	{
		/// <summary>
		/// Integer pool sizes for meals and players.
		/// </summary>
		public int poolMeals;
		public int poolPlayers;
		public int adviceDuration;

		public float scale;
		public float minSwipeMagnitude;
		public float maxSwipeMagnitude;
		public float touchSensitivity;
		public float rotatePower;
		public float continuousMagnitudeCoeff;
		public float orbitCamHeight;
		public float orbitCamDistance;
		public float rearCamHeight;
		public float rearCamDistance;

		/// <summary>
		/// Mixed settings; roomLifetime is the only double among them.
		/// </summary>
		public int physicsFps;
		public int lobbyReconnectTime;
		public string vkGroupLink;
		public int ratePopupShowTime;
		public int adPopupShowTime;
		public bool adPopupForNewUser;
		public int androidVersion;
		public float tutorialDelay;
		public float eatTutorialComicsDelay;
		public float killTutorialComicsDelay;
		public double roomLifetime;

		public float enemyIndicatorAngle;
		public float enemyIndicatorDistance;

		/// <summary>
		/// Nested settings structs, plus the languageDictionary string array.
		/// </summary>
		public BoostDurationsData boostDurations;
		public StartData start;
		public TutorialData tutorial;
		public string[] languageDictionary;
		public ChestData chest;

	}
}
