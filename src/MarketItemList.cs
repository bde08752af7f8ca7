using System;
using UnityEngine;
using Utils.Optimizations;

/// <summary>
/// The market's models and icons: a chest model and icon per chest id, the soft and hard currency
/// models per pack, and an icon per currency id. The models are pooled.
/// </summary>
[CreateAssetMenu(fileName = "MarketSettings", menuName = "Game/Settings/Market", order = 5)]
public class MarketItemList : ScriptableObject
{
    [Serializable]
    public class ModelItem
    {
        public int id;
        public GameObject prefab;
        public Sprite icon;
    }

    public ModelItem[] chests;
    public ModelItem[] softCurrency;
    public ModelItem[] hardCurrency;
    public ModelItem[] currencyIcons;
    public int poolSize = 2;

    public GameObject GetChestPrefab(int id)
    {
        return Find(chests, id).prefab;
    }

    public Sprite GetChestIcon(int id)
    {
        return Find(chests, id).icon;
    }

    public GameObject GetSoftPrefab(int id)
    {
        return Find(softCurrency, id).prefab;
    }

    public GameObject GetHardPrefab(int id)
    {
        return Find(hardCurrency, id).prefab;
    }

    public Sprite GetCurrencyIcon(int id)
    {
        return Find(currencyIcons, id).icon;
    }

    public void InitializePool()
    {
        foreach (var items in new[] { chests, softCurrency, hardCurrency })
            foreach (var item in items)
                if (item.prefab != null)
                    ObjectPool.CreatePool(item.prefab, poolSize);
    }

    static ModelItem Find(ModelItem[] items, int id)
    {
        return Array.Find(items, x => x.id == id) ?? new ModelItem();
    }
}
