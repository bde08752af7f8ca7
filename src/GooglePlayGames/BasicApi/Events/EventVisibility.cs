/*
 * Event visibility; no member is 0, so default(EventVisibility) names neither value.
 */
namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
}
