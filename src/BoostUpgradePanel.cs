/*
 * Shows an ability's upgrade details. OnLoad takes the ability name, level, description, rarity
 * and the owning BoostInfoPanel, and sets the header text and images. Each Show spawns one pooled
 * row per parameter of that ability. Hiding recycles the rows, and the apply button or escape pops
 * the navigation stack.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Garmerel.Utils;
using Utils.Optimizations;

public class BoostUpgradePanel : Panel {
    [SerializeField]
    private RectTransform _paramsRoot;
    [SerializeField]
    private Transform _paramPrefab;
    [SerializeField]
    private LiteButton _applyBtn;
    [Header("Boost info")]
    [SerializeField]
    private Text _titleLabel;
    [SerializeField]
    private Text _descriptionLabel;
    [SerializeField]
    private Image _boostImage;
    [SerializeField]
    private Image _boostBorderImage;
    [SerializeField]
    private Image _boostIcoImage;

    private UIBoostInfoItem[] _items;
    private int _level;
    private string _name;
    private BoostInfoPanel _boostInfoPanel;

    public override void OnRegister() {
        base.OnRegister();

        _applyBtn.OnClick += OnApplyBtnClick;
        // Escape behaves exactly like the apply button.
        CustomHandleEscape = OnApplyBtnClick;
        UiTransition.Initialize();
        ObjectPool.CreatePool(_paramPrefab, 20);
    }

    protected override void OnLoad(params object[] options) {
        base.OnLoad(options);

        // Options must come in this order and type: name string, level int, description string,
        // rarity int, BoostInfoPanel. A mismatch throws InvalidCastException.
        string tmpName = (string) options[0];
        _name = tmpName;
        int level = (int) options[1];
        _level = level;
        string description = (string) options[2];
        int rarity = (int) options[3];
        _boostInfoPanel = (BoostInfoPanel) options[4];

        BoostItemList.RarityBigIconItem result = UIMenuController.Instance.boostItemList.GetBigImageByRarity(rarity);
        int inGameStatus = level;

        // Title is the localized level label, a space and the level; level 4 gives the label
        // followed by " 4".
        _titleLabel.text = RemoteMutableData.localeData.response.locale.boostItemLevelLabel + " " + inGameStatus;
        _descriptionLabel.text = description;
        _boostImage.sprite = result.background;
        _boostBorderImage.sprite = result.border;
        _boostIcoImage.sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(tmpName);
    }

    public override void OnUnregister() {
        base.OnUnregister();

        _applyBtn.OnClick -= OnApplyBtnClick;
        CustomHandleEscape = null;
    }

    protected override void OnHide() {
        base.OnHide();

        // _items is null until the first Show, so a hide before that skips recycling, the pop
        // effect and the tab bar.
        if(_items == null) return;

        for(int i = 0; i < _items.Length; i++) {
            ObjectPool.Recycle(_items[i].gameObject);
        }

        UiTransition.AdditionalPopEffect = EUIAnimationEffect.ZoomBack;
        UIMenuController.Instance.MenuTabBar.Show();
    }

    public override void Show(bool silent = false) {
        base.Show(false);

        AbilitiesLibData[] allAbilities = RemoteMutableData.abilitiesData.response.abilities;
        ParamsLibData[] allParams = RemoteMutableData.paramsData.response.@params;
        AbilitiesLibData ability = AbilitiesLibData.GetByName(_name, allAbilities);
        // One row per parameter of the named ability; each row's title is looked up in the params
        // data by the parameter's name.
        _items = new UIBoostInfoItem[ability.@params.Length];

        for(int i = 0; i < _items.Length; i++) {
            Transform item = ObjectPool.Spawn(_paramPrefab);
            item.SetParent(_paramsRoot, false);
            item.localScale = Vector3.one;
            _items[i] = item.GetComponent<UIBoostInfoItem>();
            _items[i].SetRootController(_boostInfoPanel);
            _items[i].SetLevel(_level);
            _items[i].SetAbilitiesData(ability);
            _items[i].SetInfo(ability.@params[i].name,
                          ParamsLibData.GetById(ability.@params[i].name, allParams).title,
                          ability.@params[i].value,
                          ability.@params[i].measure,
                          ability.@params[i].sign,
                          ability.@params[i].byLevel);
        }
    }

    /// <summary>
    /// Pops through the navigation controller two Root levels up.
    /// </summary>
    private void OnApplyBtnClick() {
        Root.Root.NavigationController.Pop(false, false);
    }
}
