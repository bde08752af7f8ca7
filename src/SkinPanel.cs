/*
 * A skin chooser. OnRegister spawns one pooled item per skin in the skin library, with one spare
 * in the pool. Show binds each item in library order to its id and title, marks the current skin
 * as selected, scrolls to the top after two frames and marks as available every item whose id is
 * in the player's owned skins list. Escape pops the panel through Root's navigation controller.
 */
using System.Collections;
using System.Collections.Generic;
using Utils.Optimizations;
using Game.UI;
using Game.User;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using UnityEngine;
using UnityEngine.UI;

public class SkinPanel : Panel
{
    [SerializeField] private RectTransform _contentRoot;
    [SerializeField] private Transform _itemPrefab;
    [SerializeField] private ScrollRect _scrollRect;

    public UISkinItem[] Items
    {
        get
        {
            return _items;
        }
    }

    private UISkinItem[] _items;
    private Panel _boostInfoPanel;

    public override void OnRegister()
    {
        base.OnRegister();
        // Escape takes the same path as ReturnToPlayerInfo.
        CustomHandleEscape = ReturnToPlayerInfo;
        UiTransition.Initialize();

        _items = new UISkinItem[RemoteMutableData.skinData.response.skin.Length];

        ObjectPool.CreatePool<Transform>(_itemPrefab, _items.Length + 1);

        for (int i = 0; i < _items.Length; i++)
        {
            Transform t = ObjectPool.Spawn<Transform>(_itemPrefab);
            t.SetParent(_contentRoot, false);
            t.localScale = Vector3.one;
            _items[i] = t.GetComponent<UISkinItem>();
        }
    }

    public override void OnUnregister()
    {
        base.OnUnregister();
        CustomHandleEscape = null;
    }

    protected override void OnHide()
    {
        base.OnHide();
        UiTransition.AdditionalPopEffect = EUIAnimationEffect.ZoomBack;
    }

    public void ReturnToPlayerInfo()
    {
        Root.NavigationController.Pop(animating: false);
    }

    private readonly WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();

    public override void Show(bool silent = false)
    {
        base.Show(silent);
        List<int> skins = LocalData.Instance.Skins;
        SkinLibData[] skinsData = RemoteMutableData.skinData.response.skin;

        // skinsData[i] is read for every item, so the skin library must still have at least as
        // many entries as it had at registration.
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].SetRootController(this);
            _items[i].SetInfo(skinsData[i].id, skinsData[i].title);
            // Exactly the item whose id equals CurrentSkin is selected, and every other item is
            // passed false.
            bool selected = skinsData[i].id == LocalData.Instance.CurrentSkin;
            _items[i].SelectItem(selected);
        }

        StartCoroutine(RecalculateScroll());

        // Compares every item against every owned id. An item becomes available when its id
        // appears anywhere in the owned list.
        for (int i = 0; i < _items.Length; i++)
        {
            for (int j = 0; j < skins.Count; j++)
            {
                if (skinsData[i].id == skins[j])
                {
                    _items[i].SetAvailableState(true);
                }
            }
        }
    }

    /// <summary>
    /// Waits for two end-of-frame points, then sets the position to 1, which is the top of the
    /// content.
    /// </summary>
    IEnumerator RecalculateScroll()
    {
        yield return _waitFrame;
        yield return _waitFrame;
        _scrollRect.verticalNormalizedPosition = 1;
    }
}
