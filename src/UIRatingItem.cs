/*
 * Renders one rank row of the rating list. SetInfo shows the rank title and its rating threshold,
 * collects every ability with that rank from remote data, and spawns a pooled boost item for each.
 * When there are more than three items, it splits them across two grid rows. Colors and icon
 * material mark the rank as locked, current or passed, compared against the player's rating and
 * rank. Hide recycles the spawned items.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;
using Game.UI;
using Game.User;
using Utils.Optimizations;



public class UIRatingItem : MonoBehaviour
{
    [SerializeField]
    private Text _titleLabel;

    [SerializeField]
    private Text _rankLabel;

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private Transform _itemPrefab;

    [SerializeField]
    private Color _disableColor;

    [SerializeField]
    private Color _passedColor;

    [SerializeField]
    private Color _currentColor;

    [Header("Abilities grid"), SerializeField]
    private RectTransform _topContentRoot;

    [SerializeField]
    private RectTransform _bottomContentRoot;


    private RatingPanel _ratingPanel;

    private UIRatingBoostItem[] _items;


    private void Awake()
    {
        // Prepares a pool of 70 for the boost item prefab, which SetInfo spawns from.
        ObjectPool.CreatePool(_itemPrefab, 70);
    }

    public void Hide()
    {
        if (_items == null)
        {
            return;
        }

        for (int i = 0; i < _items.Length; i++)
        {
            ObjectPool.Recycle(_items[i].gameObject);
        }
    }

    public void SetRootController(RatingPanel rootController)
    {
        _ratingPanel = rootController;
    }

    /// <summary>
    /// startFrom is the rating that unlocks the rank; the row is available when the player's rating
    /// is at least that value.
    /// </summary>
    public void SetInfo(string title, int startFrom, int rankId)
    {
        _titleLabel.text = title;
        _rankLabel.text = startFrom.ToString();

        System.Collections.Generic.List<AbilitiesLibData> data = new System.Collections.Generic.List<AbilitiesLibData>();
        AbilitiesLibData[] abilitiesProperties = RemoteMutableData.abilitiesData.response.abilities;

        for (int i = 0; i < abilitiesProperties.Length; i++)
        {
            if (abilitiesProperties[i].rank == rankId)
            {
                data.Add(abilitiesProperties[i]);
            }
        }

        _items = new UIRatingBoostItem[data.Count];

        bool flag = LocalData.Instance.Rating >= startFrom;
        SetAvailableState(flag, rankId);

        for (int i = 0; i < data.Count; i++)
        {
            Transform rankItem = ObjectPool.Spawn(_itemPrefab);
            RectTransform rectRoot = _topContentRoot;
            
            if (data.Count > 3)
            {
                // Items with i*2 < count go to the top row. For example, 5 items put indices 0–2
                // on top and 3–4 on the bottom; three or fewer all stay on top.
                rectRoot = (i * 2 < data.Count) ? _topContentRoot : _bottomContentRoot;
            }
            
            rankItem.SetParent(rectRoot, false);
            rankItem.localScale = Vector3.one;
            _items[i] = rankItem.GetComponent<UIRatingBoostItem>();
            _items[i].SetRootController(_ratingPanel);
            _items[i].SetInfo(data[i].rarity, data[i].name, data[i].rank, flag);
        }

        _icon.sprite = UIMenuController.Instance.rankItemList.GetRankIcon(rankId).big;
    }

    /// <summary>
    /// Locked ranks use the disabled color. Unlocked ranks use the current color when they match
    /// the player's rank and the passed color otherwise, with a white rank label in both cases.
    /// </summary>
    public void SetAvailableState(bool flag, int rank)
    {
        _icon.material = UIMenuController.Instance.rankItemList.GetItemMaterial(!flag);

        if (!flag)
        {
            _titleLabel.color = _disableColor;
            _rankLabel.color = _disableColor;
        }
        else
        {
            if (LocalData.Instance.Rank == rank)
            {
                _titleLabel.color = _currentColor;
                _rankLabel.color = Color.white;
            }
            else
            {
                _titleLabel.color = _passedColor;
                _rankLabel.color = Color.white;
            }
        }
    }
}
