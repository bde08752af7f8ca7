using System;
using UnityEngine;

/// <summary>
/// The ranks' art: a small and a big icon and the icon prefab per rank, and the materials of a
/// reached and a locked rank.
/// </summary>
[CreateAssetMenu(fileName = "RanksSettings", menuName = "Game/Settings/Ranks", order = 3)]
public class RankItemList : ScriptableObject
{
    [Serializable]
    public class RankIconItem
    {
        public int rank;
        public Sprite small;
        public Sprite big;
        public GameObject prefab;
    }

    public RankIconItem[] ranks;
    public Material itemMaterial;
    public Material lockedItemMaterial;

    public RankIconItem GetRankIcon(int rank)
    {
        return Array.Find(ranks, x => x.rank == rank);
    }

    /// <summary>
    /// Puts the rank's icon under parent in place of the icon that was there.
    /// </summary>
    public GameObject InstantiateIconPrefab(int rank, Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
            Destroy(parent.GetChild(i).gameObject);

        var item = GetRankIcon(rank);
        if (item == null || item.prefab == null)
            return null;
        var icon = Instantiate(item.prefab, parent, false);
        return icon;
    }

    public Material GetItemMaterial(bool isLocked)
    {
        return isLocked ? lockedItemMaterial : itemMaterial;
    }
}
