/*
 * Shows the detail view of one ability. OnRegister wires the buttons and the upgrade-response
 * event once, and creates the reusable upgrade panel. OnLoad takes ten positional options
 * describing the ability, caches them, and decides which buttons are visible. Show spawns one
 * pooled parameter row per ability parameter and sets the max-level state. Pressing upgrade
 * reports to the server; a non-error response deducts the price, advances the matching user
 * ability, refreshes the item and pushes the upgrade panel. Show and both handlers rely on the
 * name, level and progress that OnLoad caches, so OnLoad must run first.
 */
using Game.Managers;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;
using Game.UI;
using Game.User;

using Garmerel.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils.Optimizations;



public class BoostInfoPanel : Panel
{
    [SerializeField]
    private RectTransform _contentRoot;

    [SerializeField]
    private RectTransform _paramsRoot;

    [SerializeField]
    private Transform _paramPrefab;

    [SerializeField]
    private Text _descriptionLabel;

    [SerializeField]
    private UIBoostItem _selectedItem;

    [SerializeField]
    private LiteButton _backBtn;

    [SerializeField]
    private LiteButton _upgradeBtn;
    [SerializeField]
    private Text _upgradeBtnLabel;

    [SerializeField]
    private RectTransform _amountRect;

    [SerializeField]
    private Text _upgradeAmountLabel;
    [SerializeField]
    private Text _upgradeMaxLevelLabel;

    [SerializeField]
    private LiteButton _useAbilityToggle;

    /// <summary>
    /// Rows spawned by the latest Show; OnHide recycles them.
    /// </summary>
    private UIBoostInfoItem[] _items;
    private Panel _boostUpgradePanel;

    /// <summary>
    /// Fragment cost of the pending upgrade. CheckUpgradeState records it, and it is subtracted
    /// from the user's fragments when an upgrade succeeds.
    /// </summary>
    private int _lastTargetProgress;

    private string _name;
    private int _rarity;
    private int _level;
    private string _title;
    private Vector2 _backBtnStartPos;
    private BoostPanel _boostPanel;

    private string _description;
    private int _currentProgress;
    private int _targetProgress;

    private AbilitiesLibData[] _allAbilities;
    private ParamsLibData[] _paramsLib;

    /// <summary>
    /// Maps the slot keys right, left and ulta to the ability name each slot holds. It decides
    /// whether the use toggle is hidden for an ability that is already equipped.
    /// </summary>
    public Dictionary<string, string> _abilitiesInHands = new Dictionary<string, string>();

    public override void OnRegister()
    {
        base.OnRegister();

        EventManager.OnAbilityUpgradeResponse += OnAbilityUpgradeResponse;

        _backBtn.OnClick += OnBackBtnClick;
        CustomHandleEscape = OnBackBtnClick;

        _upgradeBtn.OnClick += OnUpgradeBtnClick;

        _useAbilityToggle.OnClick += OnUseAbilityToggle;

        UiTransition.Initialize();

        // The upgrade panel is created once here and reused for every successful upgrade.
        _boostUpgradePanel = Singleton<UIManager>.Instance.Init("BoostUpgradePanel", 0, "Canvas") as Panel;

        // Add throws when a key already exists, so OnRegister must run only once per instance.
        // OnLoad refreshes the values through the indexer instead.
        _abilitiesInHands.Add("right", LocalData.Instance.RightHandAbility);
        _abilitiesInHands.Add("left", LocalData.Instance.LeftHandAbility);
        _abilitiesInHands.Add("ulta", LocalData.Instance.UltaAbility);

        _allAbilities = RemoteMutableData.abilitiesData.response.abilities;
        _paramsLib = RemoteMutableData.paramsData.response.@params;

        OnShow += () =>
        {
            _boostPanel = Root.NavigationController.rootView as BoostPanel;

            // Tutorial step 3 points the cursor at the upgrade button and step 4 at the use
            // toggle; any other value shows no cursor.
            int tutorialState = PlayerPrefs.GetInt("TutorialLobbyTask");

            if (tutorialState == 3)
            {
                Singleton<TutorialManager>.Instance.SetTutorialCursor(_upgradeBtn.transform, 45f);
            }
            else if(tutorialState == 4)
            {
                Singleton<TutorialManager>.Instance.SetTutorialCursor(_useAbilityToggle.transform, 45f);
            }

        };

        _boostUpgradePanel.Root = this;
        _backBtnStartPos = _backBtn.RectTransform.anchoredPosition;
        // Fills a pool of 10 parameter rows, which Show spawns from.
        ObjectPool.CreatePool(_paramPrefab, 10);
    } 

    protected override void OnLoad(params object[] options)
    {
        base.OnLoad(options);

        // Options are positional: name, title, description, current progress, target progress,
        // level, available flag, upgrade price, owning BoostPanel, rarity. A wrong count or type
        // throws on index or cast.
        string name = (string)options[0];
        _name = name;
        _title = (string)options[1];
        _description = (string)options[2];
        _currentProgress = (int)options[3];
        _targetProgress = (int)options[4];
        int level = (int)options[5];
        _level = level;
        bool flag = (bool)options[6];
        int upgradePrice = (int)options[7];
        BoostPanel boostPanel = (BoostPanel)options[8];
        int rarity = (int)options[9];

        _selectedItem.SetRootController(boostPanel);
        _selectedItem.SetInfo(_title, name, _description, rarity);
        _selectedItem.SetProgress(_currentProgress, _targetProgress);
        _selectedItem.SetLevel(level);
        _selectedItem.SetPrice(upgradePrice);
        _selectedItem.SetAvailableState(flag);
        _selectedItem.SetInteractable(false);

        _upgradeAmountLabel.text = upgradePrice.ToString();
        _descriptionLabel.text = _description;
        CheckUpgradeState(upgradePrice, _currentProgress, _targetProgress);

        _abilitiesInHands["right"] = LocalData.Instance.RightHandAbility;
        _abilitiesInHands["left"] = LocalData.Instance.LeftHandAbility;
        _abilitiesInHands["ulta"] = LocalData.Instance.UltaAbility;

        // && binds tighter than ||. The buttons therefore show when the ability is available and
        // either the player is not freshly registered, or this is the tutorial's upgrade target
        // and the lobby tutorial is unfinished.
        if (flag && !LocalData.Instance.Tutor.justReg 
             || flag && RemoteMutableData.controlData.response.control.client.tutorial.abilities.upgrade == _selectedItem.Id && !LocalData.Instance.Tutor.lobbyTutorialFinished)
        {
            _backBtn.RectTransform.anchoredPosition = _backBtnStartPos;
            _upgradeBtn.gameObject.SetActive(true);

            if (CheckIfAbilityAlreadyInUse())
            {
                _useAbilityToggle.gameObject.SetActive(false);
            }
            else
            {
                _useAbilityToggle.gameObject.SetActive(true);
            }
        }
        else
        {
            _useAbilityToggle.gameObject.SetActive(false);
            _upgradeBtn.gameObject.SetActive(false);
            // With both buttons hidden, zeroing x centers the back button horizontally.
            _backBtn.RectTransform.anchoredPosition = new Vector2(0, _backBtn.RectTransform.anchoredPosition.y);
        }

        _rarity = rarity;
    }

    public override void OnUnregister()
    {
        base.OnUnregister();

        EventManager.OnAbilityUpgradeResponse -= OnAbilityUpgradeResponse;

        _backBtn.OnClick -= OnBackBtnClick;
        CustomHandleEscape = null;

        _upgradeBtn.OnClick -= OnUpgradeBtnClick;

        _useAbilityToggle.OnClick -= OnUseAbilityToggle;
    } 

    public override void Show(bool silent = false)
    {
        // The silent argument is not passed on; base.Show always receives false.
        base.Show(false);

        AbilitiesLibData abilityData = AbilitiesLibData.GetByName(_name, _allAbilities);
        _items = new UIBoostInfoItem[abilityData.@params.Length];

        for (int i = 0; i < _items.Length; i++)
        {
            Transform itemTransform = ObjectPool.Spawn(_paramPrefab);
            itemTransform.SetParent(_paramsRoot, false);
            itemTransform.localScale = Vector3.one;
            _items[i] = itemTransform.GetComponent<UIBoostInfoItem>();
            _items[i].SetRootController(this);
            _items[i].SetLevel(_level);
            _items[i].SetAbilitiesData(abilityData);
            // The displayed title comes from the params library, looked up by the parameter's
            // name.
            _items[i].SetInfo
                (
                    abilityData.@params[i].name, ParamsLibData.GetById(abilityData.@params[i].name, _paramsLib).title, 
                    abilityData.@params[i].value, abilityData.@params[i].measure, 
                    abilityData.@params[i].sign, abilityData.@params[i].byLevel
                );
        }

        RarityLibData[] rarityLib = RemoteMutableData.rarityData.response.rarity;
        RarityLibData rarity = RarityLibData.GetById(abilityData.rarity, rarityLib);
        // Upgrading stays possible while the level is at most the number of rarity levels. For
        // example, with 5 levels, level 5 can still upgrade and level 6 shows the max-level label.
        bool flag = _level < rarity.levels.Length + 1;
        if (flag)
        {
            _amountRect.gameObject.SetActive(true);
            _upgradeBtnLabel.enabled = true;
            _upgradeMaxLevelLabel.text = string.Empty;
        }
        else
        {
            _amountRect.gameObject.SetActive(false);
            _upgradeBtnLabel.enabled = false;
            // At max level the upgrade button is disabled and the price block is hidden.
            _upgradeBtn.SetAvailableFlag(false);
            _upgradeMaxLevelLabel.text = RemoteMutableData.localeData.response.locale.boostInfoMaxLevelLabel;
        }
    }

    private void CheckUpgradeState(int price, int currentProgress, int targetProgress)
    {
        _lastTargetProgress = targetProgress;

        // Upgrading is allowed only with enough credits and full progress. For example, a price of
        // 100 with 80 credits disables the button, as does 8 of 10 fragments.
        bool flag = LocalData.Instance.SoftCurrency < price || currentProgress < targetProgress;
        _upgradeBtn.SetAvailableFlag(!flag);
    }

    private void OnBackBtnClick()
    {
        Root.NavigationController.Pop(false, false);
    }

    protected override void OnHide()
    {
        base.OnHide();

        // When Show has not run since load, _items is null and the method returns early, so the
        // save and pop-effect assignment below are skipped as well.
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

    private void OnUpgradeBtnClick()
    {
        Debug.Log("On Upgrade ability click");

        Singleton<NetworkClientManager>.Instance.ReportAbilityUpgrade(_selectedItem.Id);

        // For the tutorial's target ability, the completion event fires right after the request is
        // sent, without waiting for the server response.
        if (RemoteMutableData.controlData.response.control.client.tutorial.abilities.upgrade == _selectedItem.Id)
        {
            Singleton<EventManager>.Instance.CallOnUpgradeAbilityCompleted();
        }
    }

    private void OnUseAbilityToggle()
    {
        // Passes the cached ability details to the BoostPanel captured on show, then pops this
        // panel.
        _boostPanel.ShowUseAbilityBlock(_title, _name, _description, _rarity, _currentProgress, _targetProgress, _level);
        Root.NavigationController.Pop(false, false);
    }

    private void OnAbilityUpgradeResponse(string data)
    {
        // Any response that does not contain "error" counts as a successful upgrade.
        if (!data.Contains("error"))
        {
            // The amount deducted is the item's current price, which was set in OnLoad or by the
            // previous upgrade.
            LocalData.Instance.SoftCurrency -= _selectedItem.Price;
            LocalData.Instance.Save();

            AbilitiesLibData[] abilitiesProperties = RemoteMutableData.abilitiesData.response.abilities;
            List<UserAbilitiesLibData> userAbilities = LocalData.Instance.Abilities;
            RarityLibData[] rarityData = RemoteMutableData.rarityData.response.rarity;

            AbilitiesLibData currentAbility = AbilitiesLibData.GetByName(_selectedItem.Id, abilitiesProperties);
            RarityLibData currentRarity = RarityLibData.GetById(currentAbility.rarity, rarityData);

            for (int i = 0; i < userAbilities.Count; i++)
            {
                if (userAbilities[i].name == _selectedItem.Id)
                {
                    // Only the first user ability with this name advances. The fragments spent are
                    // the target stored by the last CheckUpgradeState; for example, 12 fragments
                    // against a target of 10 leaves 2 toward the next level.
                    userAbilities[i].level++;
                    _level = userAbilities[i].level;
                    userAbilities[i].fragments -= _lastTargetProgress;
                    // The next level's costs provide the new price label, progress target and
                    // upgrade availability.
                    RarityLevelData nextLevel = RarityLevelData.GetByLevel(userAbilities[i].level, currentRarity.levels);
                    _upgradeAmountLabel.text = nextLevel.credits.ToString();
                    _selectedItem.SetProgress(userAbilities[i].fragments, nextLevel.fragments);
                    _selectedItem.SetLevel(userAbilities[i].level);
                    _selectedItem.SetPrice(nextLevel.credits);
                    CheckUpgradeState(nextLevel.credits, userAbilities[i].fragments, nextLevel.fragments);
                    break;
                }
            }

            _boostPanel.SetSlotsBlock();

            // Loads the upgrade panel with the new level, hides the menu tab bar, and pushes the
            // panel on top of this one.
            _boostUpgradePanel.Load(_selectedItem.Id, _level, _description, _rarity, this);
            Game.UI.UIMenuController.Instance.MenuTabBar.Hide();
            Root.NavigationController.Push(_boostUpgradePanel, true);
        }
    }

    /// <summary>
    /// Returns true when any hand slot holds the selected ability's id.
    /// </summary>
    private bool CheckIfAbilityAlreadyInUse()
    {
        foreach (KeyValuePair<string, string> keyvalue in _abilitiesInHands)
        {
            if (keyvalue.Value == _selectedItem.Id)
            {
                return true;
            }
        }

        return false;
    }
}
