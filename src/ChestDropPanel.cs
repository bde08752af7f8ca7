/*
 * Lists the loot from a chest purchase reply and credits it to the local user. The panel is
 * registered once and then loaded with the raw reply text. Show parses that text and spawns one
 * pooled row for each fragment item and one for each credits entry under the content root. It adds
 * fragments to the matching abilities and credits to soft currency, then drops the stored text.
 * OnHide returns the rows to the pool, and the apply button or escape pops the panel.
 */
using System.Collections.Generic;
using Game.Managers;
using Game.Network.SerializableData;
using UnityEngine;
using Game.UI;

public class ChestDropPanel : Panel {
    [SerializeField] private RectTransform _contentRoot;

    [SerializeField] private Transform _itemPrefab;
    [SerializeField] private LiteButton _applyBtn;

    /// <summary>
    /// Rows currently spawned; Show fills it and OnHide empties it. It stays null until OnRegister,
    /// which is why OnHide checks for null.
    /// </summary>
    private List<UIChestLootItem> _items;
    /// <summary>
    /// ToArray returns a copy, so callers can't change the panel's own list through it.
    /// </summary>
    public UIChestLootItem[] Items
    {
        get { return _items.ToArray(); }
    }
    // Init
    public override void OnRegister() {
        base.OnRegister();

        _items = new List<UIChestLootItem>();

        _applyBtn.OnClick += OnApplyBtnClick;
        CustomHandleEscape = OnApplyBtnClick;
        // init transition
        UiTransition.Initialize();
    }

    private string _responseData;
    protected override void OnLoad(params object[] options) {
        base.OnLoad(options);
        // Expects the reply JSON as the first option; nothing is parsed until Show runs.
        _responseData = (string)options[0];
    }

    // Dispose
    public override void OnUnregister() {
        base.OnUnregister();
        _applyBtn.OnClick -= OnApplyBtnClick;
        CustomHandleEscape = null;
    }

    // panel cleanup
    protected override void OnHide() {
        base.OnHide();
        // if we are already clean, ignore
        if (_items == null) return;

        //delete all items
        for (int i = 0; i < _items.Count; ++i)
            Utils.Optimizations.ObjectPool.Recycle(_items[i].gameObject);
        _items.Clear();

        UiTransition.AdditionalPopEffect = EUIAnimationEffect.ZoomBack;
        // Brings back the menu tab bar, which the chest info panel hides when a purchase starts.
        Game.UI.UIMenuController.Instance.MenuTabBar.Show();
    }

    // logic methods 
    public override void Show(bool silent = false) {
        base.Show(false);
        // A reply is listed and added once; a refused buy (no reply stored) shows nothing.
        if (string.IsNullOrEmpty(_responseData)) return;

        // This generic shape is used only to read each drop's and content's name. The same text is
        // decoded again below as the typed shape for that name, at the same i and j indexes, to
        // read the actual items or amount.
        MasterResponseData<ChestDropResponse> response = JsonUtility.FromJson<MasterResponseData<ChestDropResponse>>(_responseData);
        ChestDropData[] drop = response.response.drop;

        for (int i = 0; i < drop.Length; i++)
        {
            // Drops with any other name are skipped entirely.
            if (drop[i].name == "chest")
            {
                for (int j = 0; j < drop[i].content.Length; j++)
                {
                    if (drop[i].content[j].name == "fragments")
                    {
                        var responseChestDropFragmentse =
                            JsonUtility.FromJson<MasterResponseData<ChestDropFragmentsData>>(_responseData);
                        ChestLibLootData chestFragmentsResponse = responseChestDropFragmentse.response.drop[i];

                        for (int k = 0; k < chestFragmentsResponse.content[j].items.Length; k++)
                        {
                    
                            var itemTransform = Utils.Optimizations.ObjectPool.Spawn(_itemPrefab);
                            itemTransform.SetParent(_contentRoot, false);
                            itemTransform.localScale = Vector3.one;

                            var item = itemTransform.GetComponent<UIChestLootItem>();
                            LootFragmentData fragmentData = chestFragmentsResponse.content[j].items[k];
                            item.SetFragmentInfo(fragmentData.name, fragmentData.count);

                            _items.Add(item);

                            UserAbilitiesLibData ab = UserAbilitiesLibData.GetByName(fragmentData.name, Game.User.LocalData.Instance.Abilities);
					
                            // Ownership is tested before the new count is added, so an ability
                            // with total 0 or below is flagged. If several are new, HasNewAbility
                            // keeps the last one in the reply.
                            bool isNewAbility = ab.total <= 0;
                            ab.fragments += fragmentData.count;

                            if (isNewAbility)
                            {
                                Game.User.LocalData.Instance.HasNewAbility = ab.name;
                            }
                        }
                    }
                    else if (drop[i].content[j].name == "credits")
                    {
                        var responseChestDropCredit =
                            JsonUtility.FromJson<MasterResponseData<ChestDropCreditData>>(_responseData);
                        ChestLibCreditsData chestCreditResponse = responseChestDropCredit.response.drop[i];
                        var itemTransform = Utils.Optimizations.ObjectPool.Spawn(_itemPrefab);
                        itemTransform.SetParent(_contentRoot, false);
                        itemTransform.localScale = Vector3.one;

                
                        var item = itemTransform.GetComponent<UIChestLootItem>();
                        ChestLootCreditsData creditData = chestCreditResponse.content[j];
                        item.SetCreditInfo(creditData.amount);

                        _items.Add(item);

                        // Each credits entry adds its amount, e.g. two entries of 50 and 25 add 75
                        // to soft currency.
                        Game.User.LocalData.Instance.SoftCurrency += creditData.amount;
                    }
                }
            }
        }
        // Without a new Load, a later Show finds no text and returns before adding anything twice.
        _responseData = null;
    }
    // callbacks
    private void OnApplyBtnClick() {
        // Root is the chest info panel, so this uses the same navigation controller that pushed
        // this panel.
        Root.Root.NavigationController.Pop(false, false);
    }
}
