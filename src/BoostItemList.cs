/*
 * Looks up the abilities' art by key with Array.Find, a scan in array order, so when two entries
 * share a key the first one wins. The sprite getters unwrap the found entry and give null when no
 * entry matches. The game and big rarity getters return the whole entry, or null, so callers must
 * check it before reading its sprites. GetItemMaterial only picks between the two assigned
 * materials.
 */
using System;
using UnityEngine;

/// <summary>
/// The abilities' art: an icon per ability name, the card backgrounds per rarity (small for lists,
/// game for the match's hand, big for the upgrade screen), the parameter icons and the card
/// materials (normal and locked).
/// </summary>
[CreateAssetMenu(fileName = "BoostsSettings", menuName = "Game/Settings/Boosts", order = 2)]
public class BoostItemList : ScriptableObject
{
    [Serializable]
    public class BoostIconItem
    {
        public string uniqueId;
        public Sprite icon;
    }

    [Serializable]
    public class RarityIconItem
    {
        public int rarity;
        public Sprite small;
    }

    [Serializable]
    public class RarityGameIconItem
    {
        public int rarity;
        public Sprite foreground;
        public Sprite background;
        public Sprite dynamicDecor;
    }

    [Serializable]
    public class RarityBigIconItem
    {
        public int rarity;
        public Sprite background;
        public Sprite border;
    }

    [Serializable]
    public class ParamIconItem
    {
        public int id;
        public Sprite icon;
    }

    public BoostIconItem[] boosts;
    public RarityIconItem[] rarities;
    public RarityGameIconItem[] gameRarities;
    public RarityBigIconItem[] bigRarities;
    public ParamIconItem[] paramIcons;
    public Material itemMaterial;
    public Material lockedItemMaterial;

    public Sprite GetImageByUniqueId(string uniqueId)
    {
        // uniqueId is compared with ==, an ordinal, case-sensitive match; a name with no entry
        // gives a null icon rather than an exception.
        var item = Array.Find(boosts, x => x.uniqueId == uniqueId);
        return item != null ? item.icon : null;
    }

    public Sprite GetSmallImageByRarity(int rarity)
    {
        var item = Array.Find(rarities, x => x.rarity == rarity);
        return item != null ? item.small : null;
    }

    public RarityGameIconItem GetGameImageByRarity(int rarity)
    {
        // The entry itself is returned because a game card needs three sprites from it; null when
        // no entry has this rarity.
        return Array.Find(gameRarities, x => x.rarity == rarity);
    }

    public RarityBigIconItem GetBigImageByRarity(int rarity)
    {
        return Array.Find(bigRarities, x => x.rarity == rarity);
    }

    public Sprite GetParamIcon(int id)
    {
        var item = Array.Find(paramIcons, x => x.id == id);
        return item != null ? item.icon : null;
    }

    public Material GetItemMaterial(bool isLocked)
    {
        return isLocked ? lockedItemMaterial : itemMaterial;
    }
}
