/// <summary>
/// Holds one achievement identifier as a compile-time constant string.
/// </summary>
public static class GPGSIds
{
    public const string achievement_enter_the_fight = "YOUR_ACHIEVEMENT_ID";
}
