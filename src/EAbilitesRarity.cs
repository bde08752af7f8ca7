/// <summary>
/// The library's rarity ids.
/// </summary>
public enum EAbilitesRarity
{
    USUAL = 1,
    RARE = 2,
    UNIQUE = 3
}
