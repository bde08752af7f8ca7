/*
 * Builds one titled section of the market screen from the remote market and bank tables. Each
 * market entry whose section matches gets a UIMarketItem from an object pool. The item is parented
 * under the content root and given its title, description, price and bank ids. Spawned items are
 * tracked so that Hide can first release each item's model and then recycle the item itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

using Game.Network;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;
using Game.Managers;


using Garmerel.Utils;
using Game.UI;
using Utils.Optimizations;
using Game.User;

public class UIMarketSectionItem : MonoBehaviour
{
    [SerializeField] private Text _titleLabel;
    [SerializeField] private RectTransform _contentRoot;
    [SerializeField] private Transform _itemPrefab;
    [SerializeField] private LayoutElement _layoutElement;

    private MarketPanel _marketPanel;

    private float _startCellHeight;

    private List<UIMarketItem> _items;

    #region Unity lifecycle
    private void Awake()
    {
        // Keeps the designed minimum height so that section 3 can add a fixed offset to it instead
        // of adding to a height already changed.
        _startCellHeight = _layoutElement.minHeight;

        // Pre-fills the pool with 50 copies of the item prefab, so Spawn below uses pooled
        // instances.
        ObjectPool.CreatePool(_itemPrefab, 50);
        _items = new List<UIMarketItem>();
    }

    #endregion

    #region Private Methodc
    public void Hide()
    {
        if (_items == null)
            return;

        for(int i = 0; i < _items.Count; i++)
        {
            // The item releases its own model before the item is recycled, so the model and the
            // item both go back to their pools.
            _items[i].Hide();
            ObjectPool.Recycle(_items[i].gameObject);
        }
        _items.Clear();
    }
    #endregion

    #region Public Methods
    public void SetRootController(MarketPanel rootController)
    {
        _marketPanel = rootController;
    }

    public void SetInfo(int marketSection, string title)
    {
        _titleLabel.text = title;

        MarketLibData[] marketsLib = RemoteMutableData.marketData.response.market;
        BankLibData[] banksLib = RemoteMutableData.bankData.response.bank;

        // The string locals start empty and are only assigned in some branches. Within one call
        // every item has the same section, so section 3 items get an empty description, and
        // sections 1 and 4 get empty bank ids.
        int order = 0;
        int bankOrder = 0;
        int bankAmount = 0;
        string chestIcon = string.Empty;
        string chestDescription = string.Empty;
        string bankCommonId = string.Empty;
        string bankServerId = string.Empty;

        for (int i = 0; i < marketsLib.Length; i++)
        {
            if (marketsLib[i].section == marketSection)
            {
                Transform item = ObjectPool.Spawn(_itemPrefab);

                item.SetParent(_contentRoot, false);
                item.localScale = Vector3.one;

                if (marketsLib[i].section == 3)
                {
                    float offset = 620f;
                    // The height is set rather than accumulated, so any number of bank items gives
                    // the starting height plus 620.
                    _layoutElement.minHeight = _startCellHeight + offset;

                    // Bank entries are used in sequence: the nth section 3 market entry is paired
                    // with banksLib[n], whatever its market id is.
                    chestIcon = banksLib[bankOrder].title;
                    bankCommonId = banksLib[bankOrder].commonId;
                    bankServerId = banksLib[bankOrder].id.ToString();
                    bankAmount = banksLib[bankOrder].amount;
                    bankOrder++;
                }
                else if (marketsLib[i].section == 4)
                {
                    chestIcon = marketsLib[i].title;
                    chestDescription = marketsLib[i].description;
                }
                else if (marketsLib[i].section == 1)
                {
                    chestIcon = marketsLib[i].title;
                    // Chest offers show a cyan rich-text line with the localized rank label and
                    // the player's current rank, instead of a text from the market data.
                    chestDescription = "<color=#40DFFFFF>" + RemoteMutableData.localeData.response.locale.boostItemRankLabel + " " + LocalData.Instance.Rank + "</color>";
                }

                UIMarketItem currentItem = item.GetComponent<UIMarketItem>();
                currentItem.SetRootController(_marketPanel);
                currentItem.SetInfo(order, marketsLib[i].section, marketsLib[i].id, chestIcon, chestDescription, marketsLib[i].price, bankCommonId, bankServerId, bankAmount);

                _items.Add(currentItem);
                order++;
            }
        }
    }
    #endregion
}
