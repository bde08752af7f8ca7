/*
 * Represents one ability card in the boost list of a BoostPanel. The panel fills it through
 * SetInfo, SetLevel, SetProgress, SetPrice and SetAvailableState, and the item keeps those values
 * so a click can hand them all to BoostPanel.ShowInfo. RefreshHandState marks the card when the
 * ability sits in the Left, Right or Ulta slot, and that mark also decides whether the background
 * shows while the card is available.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.UI;
using Game.User;

public class UIBoostItem : MonoBehaviour
{
    [SerializeField]
    private Text _titleLabel;

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private Text _levelLabel;

    [SerializeField]
    private Image _progressBar;

    [SerializeField]
    private Text _progressLabel;

    [SerializeField]
    private Text _handLabel;

    [SerializeField]
    private Image _handIcon;

    [SerializeField]
    private Image _backgroundIcon;

    [SerializeField]
    private Image _background;

    [SerializeField]
    private LiteButton _btn;

    [SerializeField]
    private Color _disableColor;
    
    private BoostPanel _boostPanel;

    private string _id;

    private string _description;

    private int _currentProgress;

    private int _targetProgress;

    private int _level;

    private bool _isAvailable;

    private int _price;

    private int _rarity;

    private bool _isHandAbility;

    public int Level { get { return _level; } }

    public string Id { get { return _id; } }

    public bool IsAvailable { get { return _isAvailable; } }

    public int Price { get { return _price; } }

    private void Awake()
    {
        _btn.OnClick += OnSelectBtnClick;
    }

    private void OnDestroy()
    {
        _btn.OnClick -= OnSelectBtnClick;
    }

    private void OnSelectBtnClick()
    {
        // When this card is the ability the tutorial asks to upgrade, the tutorial event fires
        // before the info is shown.
        if(Game.Network.RuntimeData.RemoteMutableData.controlData.response.control.client.tutorial.abilities.upgrade == _id)
        {
            Garmerel.Utils.Singleton<Game.Managers.EventManager>.Instance.CallOnClickConcreteAbilityCompleted();
        }

        _boostPanel.ShowInfo(_id, _titleLabel.text, _description, _currentProgress, _targetProgress, _level, _isAvailable, _price, _rarity);
    }

    public void SetRootController(BoostPanel rootController)
    {
        _boostPanel = rootController;
    }

    public void SetInfo(string title, string id, string description, int rarity)
    {
        SetId(id);
        _rarity = rarity;
        _titleLabel.text = title;
        _description = description;
        _backgroundIcon.sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(rarity);
        _icon.sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(id);

        // Run here so the hand mark matches the new id.
        RefreshHandState();
    }

    public void SetId(string id)
    {
        _id = id;
    }

    public void SetAvailableState(bool flag)
    {
        _isAvailable = flag;

        if (!flag)
        {
            // Unavailable cards get the material from GetItemMaterial(true), lose the background
            // and take the disable colour on all labels.
            _backgroundIcon.material = UIMenuController.Instance.boostItemList.GetItemMaterial(true);
            _background.enabled = false;
            _titleLabel.color = _disableColor;
            _progressLabel.color = _disableColor;
            _levelLabel.color = _disableColor;
        }
        else
        {
            _backgroundIcon.material = UIMenuController.Instance.boostItemList.GetItemMaterial(false);
            // The background returns only for hand abilities, so RefreshHandState must have run
            // before for this to match; SetInfo does that.
            _background.enabled = _isHandAbility;
            _titleLabel.color = Color.white;
            _progressLabel.color = Color.white;
            _levelLabel.color = Color.white;
        }
    }

    public void SetInteractable(bool flag)
    {
        _btn.SetAvailableFlag(flag);
    }

    public void SetLevel(int level)
    {
        _level = level;
        // Locale prefix plus level, e.g. the prefix, a space and 3.
        _levelLabel.text = Game.Network.RuntimeData.RemoteMutableData.localeData.response.locale.boostItemLevelLabel + " " + level;
    }

    public void SetPrice(int val)
    {
        _price = val;
    }

    public void SetProgress(int current, int target)
    {
        _currentProgress = current;
        _targetProgress = target;
        _progressLabel.text = current + "/" + target;
        // Bar fill is the progress fraction, e.g. 3 of 10 gives 0.3; a target of 0 makes the float
        // division give infinity or NaN rather than throw.
        _progressBar.fillAmount = (float)current / (float)target;
    }

    public void RefreshHandState()
    {
        // Cards without a hand icon and cards with no id keep their current hand state.
        if (_handIcon == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(Id))
        {
            return;
        }

        _isHandAbility = true;

        // Slots are checked Left, Right, Ulta; the first match sets the letter, so an id in two
        // slots shows the earlier one.
        if (LocalData.Instance.LeftHandAbility == Id)
        {
            _handIcon.enabled = true;
            _handLabel.enabled = true;
            _background.enabled = true;
            _handLabel.text = "L";
        }
        else if (LocalData.Instance.RightHandAbility == Id)
        {
            _handIcon.enabled = true;
            _handLabel.enabled = true;
            _background.enabled = true;
            _handLabel.text = "R";
        }
        else if (LocalData.Instance.UltaAbility == Id)
        {
            _handIcon.enabled = true;
            _handLabel.enabled = true;
            _background.enabled = true;
            _handLabel.text = "U";
        }
        else
        {
            // Not in any slot: hide the mark and background and clear the hand flag.
            _handIcon.enabled = false;
            _handLabel.enabled = false;
            _background.enabled = false;
            _isHandAbility = false;
        }
    }
}
