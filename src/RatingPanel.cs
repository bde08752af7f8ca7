/*
 * Lists every rank. OnRegister sizes the item array to the number of ranks, pools the prefab with
 * one spare, and spawns one item per rank under the content root, once per registration. Show
 * binds each item in order to that rank's title, at and id values, then scrolls to the top after
 * two frames. Items call ShowRankItemPanel to load the shared detail panel and push it, and Hide
 * hides every item. Show reads rankData[i] for every item, so the rank array must still have at
 * least as many entries as it had at registration.
 */
using System.Collections;
using System.Collections.Generic;
using Utils.Optimizations;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;
using Utils.Delegates.Shared;

public class RatingPanel : Panel
{
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private RectTransform _contentRoot;
    [SerializeField] private Transform _itemPrefab;
    /// <summary>
    /// Returns the live array, not a copy.
    /// </summary>
    public UIRatingItem[] Items
    {
        get
        {
            return _items;
        }
    }

    private UIRatingItem[] _items;
    private Panel _rankItemPanel;

    public override void OnRegister()
    {
        base.OnRegister();


        UiTransition.Initialize();

        _rankItemPanel = UIManager.Instance.Init("RankItemPanel") as Panel;
        
        _rankItemPanel.OnShow += () => { };

        // Pops from the detail panel go through this panel's Root navigation controller.
        _rankItemPanel.Root = this;

        _items = new UIRatingItem[RemoteMutableData.rankData.response.rank.Length];

        // One more than the number of ranks, so the pool holds a spare.
        ObjectPool.CreatePool<Transform>(_itemPrefab, _items.Length + 1);

        for (int i = 0; i < _items.Length; i++)
        {
            Transform t = ObjectPool.Spawn<Transform>(_itemPrefab);
            t.SetParent(_contentRoot, false);
            t.localScale = Vector3.one;
            _items[i] = t.GetComponent<UIRatingItem>();
        }
    }

    private readonly WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();

    public override void Show(bool silent = false)
    {
        base.Show(silent);
        RankLibData[] rankData = RemoteMutableData.rankData.response.rank;

        for (int i = 0; i < _items.Length; i++)
        {
            // Items are bound again on every show, so changes to the rank data appear without
            // spawning new items.
            _items[i].SetRootController(this);
            _items[i].SetInfo(rankData[i].title, rankData[i].at, rankData[i].id);
        }

        StartCoroutine(RecalculateScroll());
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].Hide();
        }
    }

    /// <summary>
    /// Waits for two end-of-frame points before setting the position, where 1 is the top of the
    /// content.
    /// </summary>
    private IEnumerator RecalculateScroll()
    {
        yield return _waitFrame;
        yield return _waitFrame;
        _scrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// The arguments go to Load in the positional order that RankItemPanel.OnLoad reads.
    /// </summary>
    public void ShowRankItemPanel(string id, string title, string description, int rarity, int level, int currentProgress, int targetProgress)
    {

        _rankItemPanel.Load(id, title, description, rarity, level, currentProgress, targetProgress);
        NavigationController.Push(_rankItemPanel);
    }
}
