/*
 * Previews a daily chest. OnLoad reads the chest type, model id and rank text, then finds the
 * chest of that type for the user's rank and fills the credit range and per-rarity ability counts.
 * Show spawns the chest model from the pool, and OnHide recycles it, saves LocalData and sets the
 * pop effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Network;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Utils.Optimizations;

public class ChestDailyPanel : Panel {
    [SerializeField]
    private Transform  _modelArea;
    [SerializeField]
    private LiteButton _backBtn;
    [SerializeField]
    private Text       _rankLabel;
    [SerializeField]
    private Text       _descriptionLabel;
    [SerializeField]
    private Text       _creditsLabel;
    [SerializeField]
    private Text       _usualAbilitiesLabel;
    [SerializeField]
    private Text       _rareAbilitiesLabel;
    [SerializeField]
    private Text       _uniqueAbilitiesLabel;

    private GameObject _chestModel;
    private int        _modelId;
    private int        _targetChestType;

    public override void OnRegister() {
        base.OnRegister();

        _backBtn.OnClick += OnBackBtnClick;
        // Escape behaves exactly like the back button.
        CustomHandleEscape = OnBackBtnClick;
        UiTransition.Initialize();
    }

    protected override void OnLoad(params object[] options) {
        base.OnLoad(options);

        // Options order: chest type int, model id int, rank label string; a mismatch throws
        // InvalidCastException.
        _targetChestType = (int) options[0];
        _modelId = (int) options[1];
        string playerRank = (string) options[2];
        _rankLabel.text = playerRank;

        // Counts start at "x0", so a rarity missing from the drop still shows zero.
        _usualAbilitiesLabel.text = "x0";
        _rareAbilitiesLabel.text = "x0";
        _uniqueAbilitiesLabel.text = "x0";

        ChestLibData[] allChests = RemoteMutableData.chestData.response.chest;
        List<ChestLibData> chestLibData = new List<ChestLibData>();

        for(int i = 0; i < allChests.Length; i++) {
            // Chests are filtered by the rank stored in LocalData, not by the rank text passed in
            // options.
            if(allChests[i].rank == LocalData.Instance.Rank) {
                chestLibData.Add(allChests[i]);
            }
        }

        // Only the first chest of the target type is used; the break ends the scan after it.
        for(int i = 0; i < chestLibData.Count; i++) {
            if(chestLibData[i].type == _targetChestType) {
                _descriptionLabel.text = chestLibData[i].title;

                for(int j = 0; j < chestLibData[i].drop.Length; j++) {
                    if(chestLibData[i].drop[j].id == EDropType.ABILITIES) {
                        DropData.DropAdvanceData.DropFragmentItem[] items = chestLibData[i].drop[j].data.items;

                        // Each drop item overwrites its rarity's label, so with two items of one
                        // rarity the later count shows. Rarities outside the three cases are
                        // ignored.
                        for(int k = 0; k < items.Length; k++) {
                            EAbilitesRarity abilityRarity = (EAbilitesRarity) items[k].rarity;
                            switch(abilityRarity) {
                                case EAbilitesRarity.USUAL:
                                    _usualAbilitiesLabel.text = "x" + items[k].count;
                                    break;
                                case EAbilitesRarity.RARE:
                                    _rareAbilitiesLabel.text = "x" + items[k].count;
                                    break;
                                case EAbilitesRarity.UNIQUE:
                                    _uniqueAbilitiesLabel.text = "x" + items[k].count;
                                    break;
                            }
                        }
                    }
                    else if(chestLibData[i].drop[j].id == EDropType.CREDITS) {
                        // Credits show as a range; min 50 and max 120 become "50-120".
                        _creditsLabel.text = chestLibData[i].drop[j].data.min + "-" + chestLibData[i].drop[j].data.max;
                    }
                }
                break;
            }
        }
    }

    public override void OnUnregister() {
        base.OnUnregister();

        _backBtn.OnClick -= OnBackBtnClick;
        CustomHandleEscape = null;
    }

    public override void Show(bool silent = false) {
        base.Show(false);

        // The spawned model is placed at the area's origin with unit scale and no rotation.
        _chestModel = ObjectPool.Spawn(UIMenuController.Instance.marketItemList.GetChestPrefab(_modelId), _modelArea.transform);
        _chestModel.transform.localScale = Vector3.one;
        _chestModel.transform.localPosition = Vector3.zero;
        _chestModel.transform.localRotation = Quaternion.identity;
    }

    private void OnBackBtnClick() {
        Root.NavigationController.Pop(false, false);
    }

    protected override void OnHide() {
        base.OnHide();

        // Recycles the model spawned in Show, so each Show is paired with one hide before the next
        // Show.
        ObjectPool.Recycle(_chestModel);
        LocalData.Instance.Save();
        UiTransition.AdditionalPopEffect = EUIAnimationEffect.ZoomBack;
    }
}
