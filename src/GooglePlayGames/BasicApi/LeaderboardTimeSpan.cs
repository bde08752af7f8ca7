/*
 * Daily, weekly or all-time span, numbered 1 to 3; default 0 matches none.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
