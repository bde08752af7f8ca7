/*
 * Represents one purchasable offer in a market section. It stores the pricing, the bank ids and a
 * pooled 3D model chosen by section number and order. On click it acts by section. Section 1 opens
 * the chest info view on the MarketPanel. Section 3 starts a store purchase through
 * PurchaserManager. Section 4 asks for confirmation and then reports a market buy when hard
 * currency covers the price, or otherwise scrolls the panel. For section 4, a subscription to hard
 * currency changes re-colours the price whenever the balance changes. Hide returns the spawned
 * model to the pool, and the owning section calls it before recycling this item.
 */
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
using System;
using Game.User;
using UnityEngine.Purchasing;


public class UIMarketItem : MonoBehaviour
{
    [SerializeField] private Transform _modelArea;
    [SerializeField] private Text _titleLabel;
    [SerializeField] private Text _descriptionLabel;
    [SerializeField] private Text _priceLabel;
    [SerializeField] private Image _priceIcon;
    [SerializeField] private LiteButton _btn;

    /// <summary>
    /// Section number from the market data. This file handles sections 1, 3 and 4, and any other
    /// value does nothing on click and spawns no model.
    /// </summary>
    private int _marketSection;
    private int _marketId;

    private int _modelId;

    private MarketPanel _marketPanel;

    private int _price;

    //Bank purchase
    private string _commonBankId;
    private string _serverBankId;
    private int _bankAmount;

    private int _currencyId;

    /// <summary>
    /// The model spawned from the object pool under _modelArea. It is null when nothing is spawned,
    /// and Hide resets it to null after recycling.
    /// </summary>
    private GameObject _modelRef;

    #region Unity lifecycle
    private void Awake()
    {
        _btn.OnClick += OnItemClick;

        EventManager.OnHardCurrencyChanged += OnHardCurrencyChanged;
    }

    private void OnDestroy()
    {
        _btn.OnClick -= OnItemClick;

        EventManager.OnHardCurrencyChanged -= OnHardCurrencyChanged;
    }
    #endregion

    #region Pravate Methods
    public void Hide()
    {
        if (_modelRef == null)
            return;

        ObjectPool.Recycle(_modelRef.gameObject);
        _modelRef = null;
    }

    private void OnItemClick()
    {
        // The panel keeps the price of the last request. For bank purchases it is replaced just
        // below with the bank amount instead.
        _marketPanel.LastRequestPrice = _price;

        if (_marketSection == 1)
        {
            _marketPanel.ShowChestInfo(_modelId, _marketId, _descriptionLabel.text, _titleLabel.text, _price, _currencyId);
        }
        else if (_marketSection == 3)
        {
            _marketPanel.LastRequestPrice = _bankAmount;
            PurchaserManager.Instance.BuyConsumable(_commonBankId, _serverBankId);
        }
        else if (_marketSection == 4)
        {
            // The purchase needs the price to be no more than the current hard currency. For
            // example, a price of 100 with a balance of 100 is allowed.
            bool isAvailable = _price <= LocalData.Instance.HardCurrency;
            if (isAvailable)
            {
                ConfirmPopup popup = (ConfirmPopup)UIManager.Instance.Init("ConfirmPopup");

                // The order of the parameters is the title, the description, the confirm callback,
                // the cancel label and the buy label, as ConfirmPopup.Load receives them.
                object[] parameters = new object[]
                {
                    RemoteMutableData.localeData.response.locale.marketCreditsConfirmTitle, 
                    RemoteMutableData.localeData.response.locale.marketCreditsConfirmDescription, 
                    new System.Action<bool>((bool isConfirm) =>
                    {
                        if (isConfirm)
                        {
                            Debug.Log("Buy soft currency");
                            // The buy is only reported to the server when the confirmation returns
                            // true. Cancelling sends nothing.
                            NetworkClientManager.Instance.ReportMarketBuy(_marketId);
                        }
                    }),
                    RemoteMutableData.localeData.response.locale.marketCreditsConfirmCancelBtn,
                    RemoteMutableData.localeData.response.locale.marketCreditsConfirmBuyBtn
                };

                popup.Load(parameters);
                UIManager.Instance.PopupNavigationController.Push(popup);
            }
            else
            {
                // When the balance is too low, the panel is scrolled to 0.63 of its scroll range.
                _marketPanel.RecalculateScroll(0.63f);
            }
        }
    }
    #endregion

    #region Public Methods
    public void SetInfo(int order, int marketSection, int id, string title, string description, PriceData price, string bankCommonId, string serverBankId, int bankAmount)
    {
        _bankAmount = bankAmount;
        _commonBankId = bankCommonId;
        _serverBankId = serverBankId;

        _marketSection = marketSection;
        _marketId = id;

        // The rank is 1-based, while the tiers in price.value are indexed from zero. For example,
        // rank 3 reads price.value[2].
        int rank = LocalData.Instance.Rank - 1;
        _currencyId = 0;
        // Both price types take the first price entry of the chosen tier. Any other type string
        // leaves _price unchanged from before and the currency id at 0.
        if (price.type == "ranked")
        {
            _price = price.value[rank].price[0].data.amount;
            _currencyId = price.value[rank].price[0]._id;
            _priceIcon.sprite = UIMenuController.Instance.marketItemList.GetCurrencyIcon(_currencyId);
        }
        else if (price.type == "fixed")
        {
            _price = price.value[0].price[0].data.amount;
            _currencyId = price.value[0].price[0]._id;
            _priceIcon.sprite = UIMenuController.Instance.marketItemList.GetCurrencyIcon(_currencyId);
        }

        _descriptionLabel.text = description;
        _titleLabel.text = title;
        _priceLabel.text = _price.ToString();

        if (marketSection == 1)
        {
            _priceIcon.enabled = true;
            // Chest offers use a fixed mapping from order to model: 0 → 3, 1 → 6 and 2 → 5. Any
            // other order keeps the model id already stored.
            if (order == 0)
                _modelId = 3;
            else if (order == 1)
                _modelId = 6;
            else if (order == 2)
                _modelId = 5;

            _modelRef = ObjectPool.Spawn(UIMenuController.Instance.marketItemList.GetChestPrefab(_modelId), _modelArea.transform);
            _modelRef.transform.localScale = Vector3.one;
            _modelRef.transform.localPosition = Vector3.zero;
            _modelRef.transform.localRotation = Quaternion.identity;
        }
        else if (marketSection == 3)
        {
            // Clears the horizontal offsets so the price text spans the full width, because bank
            // offers hide the currency icon.
            _priceLabel.rectTransform.offsetMin = new Vector2(0, _priceLabel.rectTransform.offsetMin.y);
            _priceLabel.rectTransform.offsetMax = new Vector2(0, _priceLabel.rectTransform.offsetMax.y);
            _priceIcon.enabled = false;
            _modelId = order + 1;

            _modelRef = ObjectPool.Spawn(UIMenuController.Instance.marketItemList.GetHardPrefab(_modelId), _modelArea.transform);
            _modelRef.transform.localScale = Vector3.one;
            _modelRef.transform.localPosition = Vector3.zero;
            _modelRef.transform.localRotation = Quaternion.identity;

            //price
            if (PurchaserManager.Instance.StoreController != null)
            {
                // When the store is initialized, the numeric price is replaced by the store's
                // localized price string for this product. Otherwise the number from the market
                // data stays in the label.
                _priceLabel.text = PurchaserManager.Instance.StoreController.products.WithID(bankCommonId).metadata.localizedPriceString;
            }
        }
        else if (marketSection == 4)
        {
            _priceIcon.enabled = true;
            // Runs before the model is spawned and only needs _price and _marketSection, which are
            // already set above.
            CheckAvailableState();
            _modelId = order + 1;

            _modelRef = ObjectPool.Spawn(UIMenuController.Instance.marketItemList.GetSoftPrefab(_modelId), _modelArea.transform);
            // Soft-currency models are spawned at half scale, while the other sections use full
            // scale.
            _modelRef.transform.localScale = new Vector3(.5f, .5f, .5f);
            _modelRef.transform.localPosition = Vector3.zero;
            _modelRef.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// For section 4 only, a price above the hard currency balance is wrapped in a red rich-text
    /// colour tag. Otherwise the plain number is shown. Every hard currency change calls this
    /// again.
    /// </summary>
    private void CheckAvailableState()
    {
        if (_marketSection == 4)
        {
            if (_price > LocalData.Instance.HardCurrency)
            {
                _priceLabel.text = "<color=#FF3A3AFF>" + _price + "</color>";
            }
            else
            {
                _priceLabel.text = _price.ToString();
            }
        }
    }

    private void OnHardCurrencyChanged(int val)
    {
        CheckAvailableState();
    }

    public void SetRootController(MarketPanel rootController)
    {
        _marketPanel = rootController;
    }
    #endregion
}
