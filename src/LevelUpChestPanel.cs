/*
 * Lists the loot of a chest reply and credits it to the local user, spreading the icons over three
 * rows. Load stores the reply text. Show parses it, places the fragment rows and one credits row
 * on the three lines according to the icon count, adds fragments to abilities and adds credits to
 * soft currency. OnHide recycles the rows and empties the list, which lets the next Show fill it
 * again.
 */
using System.Collections.Generic;
using Game.Managers;
using Game.Network.SerializableData;
using UnityEngine;
using Game.UI;

public class LevelUpChestPanel : Panel {
    [SerializeField] private RectTransform _firstLine;
    [SerializeField] private RectTransform _secondLine;
    [SerializeField] private RectTransform _thirdLine;

    [SerializeField] private Transform _itemPrefab;
    [SerializeField] private LiteButton _applyBtn;

    /// <summary>
    /// Also serves as the filled flag: Show lists loot only while this is empty.
    /// </summary>
    private List<UIChestLootItem> _items;
    public UIChestLootItem[] Items
    {
        get { return _items.ToArray(); }
    }
    // Init
    public override void OnRegister() {
        base.OnRegister();

        // Show reads this list's count without a null check, so OnRegister must run before any
        // Show.
        _items = new List<UIChestLootItem>();

        _applyBtn.OnClick += OnApplyBtnClick;
        CustomHandleEscape = OnApplyBtnClick;
        // init transition
        UiTransition.Initialize();
    }

    private string _responseData;
    protected override void OnLoad(params object[] options) {
        base.OnLoad(options);
        // Expects the reply JSON as the first option; it stays stored until the next Load.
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
        Game.UI.UIMenuController.Instance.MenuTabBar.Show();
    }

    // logic methods 
    public override void Show(bool silent = false) {
        base.Show(false);
        // The root stack may show it twice on one push; the loot is listed and added once.
        if (_items.Count > 0) return;

        MasterResponseData<ChestDropResponse> response = JsonUtility.FromJson<MasterResponseData<ChestDropResponse>>(_responseData);
        ChestDropData[] drop = response.response.drop;
        // Placeholder parent; the cases below replace it before any spawn.
        RectTransform parent = new RectTransform();
        int iconsCount = 0;
        Debug.LogFormat("Show Chest drop {0}", drop.Length);
        for (int i = 0; i < drop.Length; i++)
        {

            // Drops with any other name are skipped.
            if (drop[i].name == "chest")
            {
                for (int j = 0; j < drop[i].content.Length; j++)
                {
                    if (drop[i].content[j].name == "fragments")
                    {
                        // Decoded again as the fragments shape to read the items at the drop and
                        // content index found above.
                        var responseChestDropFragmentse =
                            JsonUtility.FromJson<MasterResponseData<ChestDropFragmentsData>>(_responseData);
                        ChestLibLootData chestFragmentsResponse = responseChestDropFragmentse.response.drop[i];
                        // One slot beyond the fragment count is reserved for a credits icon, e.g.
                        // 2 fragments give 3.
                        iconsCount = chestFragmentsResponse.content[j].items.Length + 1;
                        for (int k = 0; k < chestFragmentsResponse.content[j].items.Length; k++)
                        {
                            // Up to 3 icons go one per row; 4 are split 2+2, and 5 or more put 3
                            // in the first row and the rest in the second.
                            if (iconsCount <= 3) {
                                if (k == 0)
                                    parent = _firstLine;
                                else if (k == 1)
                                    parent = _secondLine;
                                else if (k == 2)
                                    parent = _thirdLine;
                            }
                            else if (iconsCount == 4) {
                                // With 3 fragments iconsCount is 4: items 0 and 1 go to the first
                                // row and item 2 to the second.
                                if (k < 2)
                                    parent = _firstLine;
                                else
                                    parent = _secondLine;
                            } else {
                                // With 5 fragments iconsCount is 6: items 0 to 2 fill the first
                                // row and items 3 and 4 the second.
                                if (k < 3)
                                    parent = _firstLine;
                                else
                                    parent = _secondLine;
                            }
                            var itemTransform = Utils.Optimizations.ObjectPool.Spawn(_itemPrefab);
                            itemTransform.SetParent(parent, false);
                            itemTransform.localScale = Vector3.one;

                            var item = itemTransform.GetComponent<UIChestLootItem>();
                            LootFragmentData fragmentData = chestFragmentsResponse.content[j].items[k];
                            item.SetFragmentInfo(fragmentData.name, fragmentData.count);

                            _items.Add(item);

                            UserAbilitiesLibData ab = UserAbilitiesLibData.GetByName(fragmentData.name, Game.User.LocalData.Instance.Abilities);
					
                            // As in the chest drop panel, an ability not had before is flagged as new.
                            ab.fragments += fragmentData.count;
                            if (ab.total <= 0) Game.User.LocalData.Instance.HasNewAbility = ab.name;
                        }
                    }
                    else if (drop[i].content[j].name == "credits") {
                        // iconsCount is 0 here unless fragments came first; credits alone or
                        // first take the first row.
                        if (iconsCount <= 1) {
                            parent = _firstLine;

                        }
                        else if (iconsCount == 2) {
                            // One fragment gives 2, so the fragment sits on the first row and
                            // credits on the second.
                            parent = _secondLine;

                        }
                        else if (iconsCount == 3) {
                            // Two fragments give 3, so the fragments sit on the first and second
                            // rows and credits on the third.
                            parent = _thirdLine;

                        }
                        else if (iconsCount > 3 ) {
                            // Three or more fragments put credits on the second row, after the
                            // fragments already placed there.
                            parent = _secondLine;
                        }


                        var responseChestDropCredit =
                            JsonUtility.FromJson<MasterResponseData<ChestDropCreditData>>(_responseData);
                        // Decoded again as the credits shape so the amount at this drop and
                        // content index can be read.
                        ChestLibCreditsData chestCreditResponse = responseChestDropCredit.response.drop[i];
                        var itemTransform = Utils.Optimizations.ObjectPool.Spawn(_itemPrefab);
                        itemTransform.SetParent(parent, false);
                        itemTransform.localScale = Vector3.one;

                
                        var item = itemTransform.GetComponent<UIChestLootItem>();
                        ChestLootCreditsData creditData = chestCreditResponse.content[j];
                        item.SetCreditInfo(creditData.amount);

                        _items.Add(item);

                        // Each credits entry adds its amount to soft currency once per fill of the
                        // list.
                        Game.User.LocalData.Instance.SoftCurrency += creditData.amount;
                    }
                }
            }
        }
    }
    // callbacks
    private void OnApplyBtnClick() {
        Root.NavigationController.Pop(false, false);
    }
}
