/*
 * Shows the credit-pack shop. OnLoad subscribes to purchase and billing events and then calls the
 * billing handler once. If the store controller already exists, that handler fills every bank item
 * from the remote bank list. Otherwise it starts the purchaser with that list, and the
 * billing-initialized event repeats the fill later. A purchase response containing "response" adds
 * lastRequestAmount to local soft currency, so the amount credited is whatever that field holds
 * when the response arrives.
 */
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using UnityEngine;
using Utils.Optimizations;
using Garmerel.Utils;



public class BankPanel : Panel
{
    /// <summary>
    /// Amount credited on a successful purchase response. It starts at 0, so an unset amount
    /// credits nothing.
    /// </summary>
    [HideInInspector]
    public int lastRequestAmount = 0;

    [SerializeField]
    private Transform _itemPrefab;

    [SerializeField]
    private UIBankItem[] _items;

    [Header("Items images"), SerializeField]
    private Sprite _credits1Img;
    [SerializeField]
    private Sprite _credits2Img;
    [SerializeField]
    private Sprite _credits3Img;
    [SerializeField]
    private Sprite _credits4Img;

    [SerializeField]
    private Transition _uiTransition;

    public UIBankItem[] Items
    {
        get
        {
            return _items;
        }
    }

    protected override void OnLoad(params object[] options)
    {
        base.OnLoad(options);

        EventManager.OnPurchaseResponse += OnPurchaseResponse;
        EventManager.OnBillingInitialized += OnBillingInitialized;

        // The direct call fills the items at once when billing is already initialized; otherwise
        // it only starts initialization.
        OnBillingInitialized();

        _uiTransition.Initialize();

        // On each show the transition is prepared again before Push is assigned as the push
        // animation.
        OnShow += InitPushAnimation;
    }

    /// <summary>
    /// Removes the handlers added in OnLoad so the destroyed panel receives no further events.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.OnPurchaseResponse -= OnPurchaseResponse;
        EventManager.OnBillingInitialized -= OnBillingInitialized;
    }

    private void InitPushAnimation()
    {
        _uiTransition.PreInitPush();
        PushAnimation = _uiTransition.Push;
    }

    public override void Hide()
    {
        PopAnimation = _uiTransition.Pop;

        base.Hide();
    }

    private void OnPurchaseResponse(string data)
    {
        // The checks run in order, so a payload containing both "response" and "error" counts as
        // success. Any other payload is ignored.
        if (data.Contains("response"))
        {
            LocalData.Instance.SoftCurrency += lastRequestAmount;
            Debug.Log("Add currency to user");
        }
        else if (data.Contains("error"))
        {
            Debug.Log("Server purchase rejected");
        }
    }

    private void OnBillingInitialized()
    {
        BankLibData[] bankLib = RemoteMutableData.bankData.response.bank;

        if (Garmerel.Utils.Singleton<PurchaserManager>.Instance.StoreController == null)
        {
            Garmerel.Utils.Singleton<PurchaserManager>.Instance.Init(RemoteMutableData.bankData.response.bank);
        }
        else
        {   
            // bankLib is indexed by item position, so it needs at least as many entries as _items.
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].SetRootController(this);
                _items[i].SetInfo(bankLib[i].title, string.Empty, bankLib[i].amount, bankLib[i].commonId, bankLib[i].id.ToString());
                _items[i].SetImage(GetImageByCommonId(bankLib[i].commonId));
            }
        }
    }

    /// <summary>
    /// Maps the four known commonIds to their sprites. For example, "CREDITS3" gives _credits3Img,
    /// while an unknown id or null falls to the default and gives _credits1Img.
    /// </summary>
    private Sprite GetImageByCommonId(string id)
    {
        Sprite sprite = null;

        switch (id)
        {
            case "CREDITS1":
                sprite = _credits1Img;
                break;
            case "CREDITS2":
                sprite = _credits2Img;
                break;
            case "CREDITS3":
                sprite = _credits3Img;
                break;
            case "CREDITS4":
                sprite = _credits4Img;
                break;
            default:
                sprite = _credits1Img;
                break;
        }
        return sprite;
    }
}
