using System;
using UnityEngine;

/// <summary>
/// The level rewards' art: an icon per drop id, and the materials of a current and a passed reward.
/// </summary>
[CreateAssetMenu(fileName = "RewardsSettings", menuName = "Game/Settings/Rewards", order = 4)]
public class RewardItemList : ScriptableObject
{
    [Serializable]
    public class DropIconItem
    {
        public int id;
        public Sprite icon;
    }

    public DropIconItem[] drops;
    public Material dropMaterial;
    public Material lockedDropMaterial;

    public Sprite GetDropIcon(int id)
    {
        var item = Array.Find(drops, x => x.id == id);
        return item != null ? item.icon : null;
    }

    public Material GetDropMaterial(bool isLocked)
    {
        return isLocked ? lockedDropMaterial : dropMaterial;
    }
}
