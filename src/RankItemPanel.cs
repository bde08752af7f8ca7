/*
 * Shows the details of one ability. OnLoad unpacks seven positional options, keeps the name, level
 * and target progress, and fills the selected item so it looks available but can't be used. Show
 * looks up the ability by the stored name and spawns one pooled row for each of its params, so
 * Load must run before Show. OnHide recycles those rows and saves local data.
 * OnAbilityUpgradeResponse applies an upgrade to the matching local ability: it takes off the
 * price, raises the level, subtracts the fragments and refreshes the selected item from the
 * rarity's level table.
 */
using System.Collections.Generic;
using Utils.Optimizations;
using Game.UI;
using Game.User;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Garmerel.Utils;
using Utils.Delegates.Shared;

public class RankItemPanel : Panel
{
    [SerializeField] private RectTransform _contentRoot;
    [SerializeField] private RectTransform _paramsRoot;
    [SerializeField] private Transform _paramPrefab;
    [SerializeField] private Text _descriptionLabel;
    [SerializeField] private UIBoostItem _selectedItem;
    [SerializeField] private LiteButton _backBtn;

    private UIBoostInfoItem[] _items;
    private int _lastTargetProgress;
    private string _name;
    private int _level;

    public override void OnRegister()
    {
        base.OnRegister();

        _backBtn.OnClick += OnBackBtnClick;

        CustomHandleEscape = OnBackBtnClick;
        UiTransition.Initialize();

        // Creates a pool with 10 param rows ready for Show to spawn from.
        ObjectPool.CreatePool<Transform>(_paramPrefab, 10);
    }

    protected override void OnLoad(params object[] options)
    {
        base.OnLoad(options);
        // The casts depend on the order used by the ShowRankItemPanel callers. A value of the
        // wrong type throws InvalidCastException.
        string name = (string)options[0];
        _name = name;

        string title = (string)options[1];
        string description = (string)options[2];
        int rarity = (int)options[3];
        int level = (int)options[4];
        _level = level;

        int currentProgress = (int)options[5];
        int targetProgress = (int)options[6];
        // Kept so that an upgrade subtracts the fragment target that was shown when the panel
        // loaded.
        _lastTargetProgress = targetProgress;

        _selectedItem.SetInfo(title, name, description, rarity);
        _selectedItem.SetProgress(currentProgress, targetProgress);
        _selectedItem.SetLevel(level);

        // The item is shown as unlocked but can't be pressed, so it serves only as a display.
        _selectedItem.SetAvailableState(true);
        _selectedItem.SetInteractable(false);

        _descriptionLabel.text = description;
    }

    public override void OnUnregister()
    {
        base.OnUnregister();
        EventManager.OnAbilityUpgradeResponse -= OnAbilityUpgradeResponse;
        CustomHandleEscape = null;
        _backBtn.OnClick -= OnBackBtnClick;
    }

    public override void Show(bool silent = false)
    {
        base.Show(false);

        AbilitiesLibData[] abilitiesData = RemoteMutableData.abilitiesData.response.abilities;
        ParamsLibData[] paramsData = RemoteMutableData.paramsData.response.@params;
        // The library entry is found by the name stored in OnLoad, not by the title.
        AbilitiesLibData data = AbilitiesLibData.GetByName(_name, abilitiesData);
        // One row per param of the ability. An ability with no params gives an empty array and no
        // rows.
        _items = new UIBoostInfoItem[data.@params.Length];

        for (int i = 0; i < _items.Length; i++)
        {
            Transform t = ObjectPool.Spawn<Transform>(_paramPrefab);
            t.SetParent(_paramsRoot, false);
            t.localScale = Vector3.one;
            _items[i] = t.GetComponent<UIBoostInfoItem>();
            _items[i].SetLevel(_level);
            _items[i].SetAbilitiesData(data);

            // The display title comes from the params library entry whose id equals this param's
            // name.
            _items[i].SetInfo(
                data.@params[i].name,
                ParamsLibData.GetById(data.@params[i].name, paramsData).title,
                data.@params[i].value,
                data.@params[i].measure,
                data.@params[i].sign,
                data.@params[i].byLevel
            );
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // If the panel is hidden before Show has ever run, _items is null and this return also
        // skips the save and the pop effect.
        if (_items == null)
        {
            return;
        }

        for (int i = 0; i < _items.Length; i++)
        {
            ObjectPool.Recycle(_items[i].gameObject);
        }
        LocalData.Instance.Save();

        UiTransition.AdditionalPopEffect = EUIAnimationEffect.ZoomBack;
    }

    private void OnBackBtnClick()
    {
        Root.NavigationController.Pop(animating: false);
    }

    private void OnAbilityUpgradeResponse(string data)
    {
        // This is a substring check, so any response text that contains "error" leaves currency
        // and levels unchanged.
        if (data.Contains("error"))
        {
            return;
        }

        // The price is read from the selected item as it stands before the level changes.
        LocalData.Instance.SoftCurrency -= _selectedItem.Price;
        LocalData.Instance.Save();

        AbilitiesLibData[] abilitiesData = RemoteMutableData.abilitiesData.response.abilities;

        List<UserAbilitiesLibData> localAbilitiesData = LocalData.Instance.Abilities;
        RarityLibData[] rarityData = RemoteMutableData.rarityData.response.rarity;
        AbilitiesLibData libraryData = AbilitiesLibData.GetByName(_selectedItem.Id, abilitiesData);
        RarityLibData rarityLibData = RarityLibData.GetById(libraryData.rarity, rarityData);

        // Only the first local ability whose name matches the selected item's Id is updated. If
        // none matches, only the currency deduction takes place.
        for (int i = 0; i < localAbilitiesData.Count; i++)
        {
            if (localAbilitiesData[i].name == _selectedItem.Id)
            {
                // For example, level 2 with 30 fragments and a stored target of 20 becomes level 3
                // with 10 fragments. The progress then shows 10 out of the level-3 entry's
                // fragments, and the price becomes that entry's credits.
                localAbilitiesData[i].level++;
                localAbilitiesData[i].fragments -= _lastTargetProgress;

                RarityLevelData levelData = RarityLevelData.GetByLevel(localAbilitiesData[i].level, rarityLibData.levels);

                _selectedItem.SetProgress(localAbilitiesData[i].fragments, levelData.fragments);
                _selectedItem.SetLevel(localAbilitiesData[i].level);
                _selectedItem.SetPrice(levelData.credits);

                break;
            }
        }
    }
}
