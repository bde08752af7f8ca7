/*
 * Public or social leaderboard; no member is 0, so the default is unnamed.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }
}
