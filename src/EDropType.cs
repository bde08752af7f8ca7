/// <summary>
/// Library drop ids, compared with the int DropData.id (the values of EDrop).
/// </summary>
public static class EDropType
{
    public const int CREDITS = 2;
    public const int ABILITIES = 6;
}
