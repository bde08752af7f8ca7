/*
 * Stats reply bundling lifetime stats, the last game with its per-player rows, battle chests, and
 * user data holding kill chest progress.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
  [Serializable]
  public struct StatsResponse
  {
    public StatsData stats;
    public MatchStatsData lastGame;
    public ExtMatchStatsData[] lastGameExtend;
    public DailyQuestsData battleChests;
    public StatsUserData userData;

    [Serializable]
    public struct StatsUserData
    {
        public KillChestAuthorizeResponse killChests;
    }
  }
}
