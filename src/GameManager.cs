using Game.UI;
using Game.User;
using UnityEngine;

/// <summary>
/// Shared look-ups for the round screens.
/// </summary>
public static class GameManager
{
    /// <summary>
    /// The big icon of the player's rank.
    /// </summary>
    public static Sprite GetRankUi()
    {
        return UIMenuController.Instance.rankItemList.GetRankIcon(LocalData.Instance.Rank).big;
    }
}
