/*
 * Shows a rank-drop popup. OnLoad reads a rank id from the first load option, sets the rank label
 * and icon, and fills the grid with one pooled, non-clickable item for every ability whose rank
 * equals that id. Each item gets this panel as its root controller, so the item can call
 * ShowRankItemPanel to load the shared detail panel and push it. That detail panel is created in
 * OnRegister, so registration has to happen before any item calls it. The apply button and escape
 * both pop this panel, and hiding shows the menu tab bar again.
 */
using System.Collections.Generic;
using DG.Tweening;
using Utils.Optimizations;
using Game.UI;
using Game.User;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.Managers;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;

public class RankDropPanel : Panel
{
    [SerializeField] private LiteButton _applyBtn;
    [SerializeField] private Text _rankLabel;
    [SerializeField] private Text _newAbilitiesLabel;
    [SerializeField] private Image _rankImage;
    [SerializeField] private RectTransform _abilitiesGrid;
    [SerializeField] private Transform _itemPrefab;

    private RatingPanel _ratingPanel;
    private UIRatingBoostItem[] _items;
    private Panel _rankItemPanel;

    /// <summary>
    /// Set to this in OnRegister and handed to every spawned item as its root controller.
    /// </summary>
    private RankDropPanel _rankDropPanel;

    public override void OnRegister()
    {
        base.OnRegister();
        _applyBtn.OnClick += OnApplyBtnClick;

        CustomHandleEscape = OnApplyBtnClick;
        CustomHandleEscape = OnApplyBtnClick;
        UiTransition.Initialize();

        // The detail panel's Root is this panel, so its back button pops through this panel's Root
        // navigation controller.
        _rankItemPanel = UIManager.Instance.Init("RankItemPanel") as Panel;

        _rankItemPanel.Root = this;

        _rankDropPanel = this;
    }

    protected override void OnLoad(params object[] options)
    {
        base.OnLoad(options);
        // options[0] must be a boxed int. Any other type throws InvalidCastException, and empty
        // options throw IndexOutOfRangeException.
        int rankId = (int)options[0];

        // For example, rank id 5 produces the localized drop label followed by " 5!".
        _rankLabel.text = RemoteMutableData.localeData.response.locale.rankDropLabel + " " + rankId + "!";
        _rankImage.sprite = UIMenuController.Instance.rankItemList.GetRankIcon(rankId).big;
        _newAbilitiesLabel.text = RemoteMutableData.localeData.response.locale.rankUpNewAbilitiesTitle;

        List<AbilitiesLibData> toBuildList = new List<AbilitiesLibData>();

        AbilitiesLibData[] allAbilities = RemoteMutableData.abilitiesData.response.abilities;

        // A linear filter over the whole ability library. If no ability has this rank, the list
        // stays empty and the grid ends up with no items.
        for (int i = 0; i < allAbilities.Length; i++)
        {
            if (allAbilities[i].rank == rankId)
            {
                toBuildList.Add(allAbilities[i]);
            }
        }

        // Items of an earlier load go back to the pool first.
        for (int i = 0; _items != null && i < _items.Length; i++)
        {
            ObjectPool.Recycle(_items[i].gameObject);
        }
        // The array is sized to the matches, so the next load recycles exactly the items spawned
        // here.
        _items = new UIRatingBoostItem[toBuildList.Count];

        for (int i = 0; i < toBuildList.Count; i++)
        {
            Transform t = ObjectPool.Spawn<Transform>(_itemPrefab);
            // Turning off the Button component stops the item from reacting to clicks inside this
            // popup.
            t.GetComponent<Button>().enabled = false;
            // Passing false keeps the prefab's local values instead of its world position, so the
            // grid places the item.
            t.SetParent(_abilitiesGrid, false);
            t.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            _items[i] = t.GetComponent<UIRatingBoostItem>();
            _items[i].SetRootController(_rankDropPanel);
            _items[i].SetInfo(toBuildList[i].rarity, toBuildList[i].name, toBuildList[i].rank, true);
        }
    }

    public override void OnUnregister()
    {
        base.OnUnregister();
        _applyBtn.OnClick -= OnApplyBtnClick;
        CustomHandleEscape = null;
    }

    protected override void OnHide()
    {
        base.OnHide();
        // The zoom-back effect is set on every hide, before the tab bar returns.
        UiTransition.AdditionalPopEffect = EUIAnimationEffect.ZoomBack;
        UIMenuController.Instance.MenuTabBar.Show();
    }

    public override void Show(bool silent = false)
    {
        // The silent argument is ignored, so the panel is always shown non-silently.
        base.Show(false);
        Debug.Log("Show rank drop");
    }

    private void OnApplyBtnClick()
    {
        Root.NavigationController.Pop(animating: false);
    }

    /// <summary>
    /// The arguments go to Load in this exact order, and RankItemPanel.OnLoad reads them by
    /// position as name, title, description, rarity, level, current progress and target progress.
    /// </summary>
    public void ShowRankItemPanel(string id, string title, string description, int rarity, int level, int currentProgress, int targetProgress)
    {

        _rankItemPanel.Load(id, title, description, rarity, level, currentProgress, targetProgress);
        NavigationController.Push(_rankItemPanel);
    }
}
