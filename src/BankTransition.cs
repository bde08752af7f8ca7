/*
 * Animates a panel whose four cards are re-parented under one content rect. On push the cards
 * slide in from the right one after another while three navigation bar items return to their start
 * heights. On pop the whole content rect slides left while those bar items rise to y 200.
 * Initialize must run first because it caches the resting positions that PreInitPush and Push
 * read, and PreInitPush sets the start state before each Push.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class BankTransition : Transition
{
    [SerializeField]
    private RectTransform _content;

    [SerializeField]
    private RectTransform[] _rectItems;

    private UIBarItem _leftBarItem;
    private UIBarItem _middleBarItem;
    private UIBarItem _rightBarItem;

    private float _targetItem1X;
    private float _targetItem2X;
    private float _targetItem3X;
    private float _targetItem4X;
    private Vector2 _targetContentPos;

    private Panel _panel;

    public override void Initialize()
    {
        _panel = GetComponent<Panel>();

        // With worldPositionStays false each item keeps its local anchored values, so the X
        // positions cached below are measured inside _content.
        for (int i = 0; i < _rectItems.Length; i++)
        {
            _rectItems[i].SetParent(_content.transform, false);
        }

        // Bar items 1, 2 and 5 are fetched by index. The left one is later moved only vertically
        // and keeps its current X, while the other two are reset to their StartParentPosition X.
        _leftBarItem = _panel.Root.NavigationController.navigationBar.GetItem(1);
        _middleBarItem = _panel.Root.NavigationController.navigationBar.GetItem(2);
        _rightBarItem = _panel.Root.NavigationController.navigationBar.GetItem(5);
        // Indices 0 to 3 are read directly, so _rectItems needs at least four entries or this
        // throws IndexOutOfRangeException.
        _targetItem1X = _rectItems[0].anchoredPosition.x;
        _targetItem2X = _rectItems[1].anchoredPosition.x;
        _targetItem3X = _rectItems[2].anchoredPosition.x;
        _targetItem4X = _rectItems[3].anchoredPosition.x;
        _targetContentPos = _content.anchoredPosition;
    }

    public override void PreInitPush()
    {
        // Restoring the cached content position undoes the x -2600 that Pop leaves behind, so the
        // cards end at their cached targets again.
        _content.anchoredPosition = _targetContentPos;
        _middleBarItem.ParentTransform.anchoredPosition = new Vector2(_middleBarItem.StartParentPosition.x, 200f);
        _rightBarItem.ParentTransform.anchoredPosition = new Vector2(_rightBarItem.StartParentPosition.x, 200f);
        _leftBarItem.ParentTransform.anchoredPosition = new Vector2(_leftBarItem.ParentTransform.anchoredPosition.x, 200f);
        // Start X values step by 480 (2600, 3080, 3560, 4040), which keeps the cards spaced and in
        // order as they enter.
        _rectItems[0].anchoredPosition = new Vector2(2600f, _rectItems[0].anchoredPosition.y); 
        _rectItems[1].anchoredPosition = new Vector2(3080f, _rectItems[1].anchoredPosition.y);
        _rectItems[2].anchoredPosition = new Vector2(3560f, _rectItems[2].anchoredPosition.y);
        _rectItems[3].anchoredPosition = new Vector2(4040f, _rectItems[3].anchoredPosition.y);
    }

    public override Sequence Push
    {
        get
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(_rectItems[0].DOAnchorPosX(_targetItem1X, 0.1f));
            sequence.Append(_rectItems[1].DOAnchorPosX(_targetItem2X, 0.14f));
            sequence.Append(_rectItems[2].DOAnchorPosX(_targetItem3X, 0.18f));
            sequence.Append(_rectItems[3].DOAnchorPosX(_targetItem4X, 0.22f));
            // These are inserted after the four appends, so Duration() is 0.1 + 0.14 + 0.18 + 0.22
            // = 0.64 and each bar item takes 0.32 s from time 0. Inserting them first would make
            // Duration() 0 and give zero-length tweens.
            sequence.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosY(_middleBarItem.StartParentPosition.y, sequence.Duration() / 2f));
            sequence.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(_rightBarItem.StartParentPosition.y, sequence.Duration() / 2f));
            sequence.Insert(0f, _leftBarItem.ParentTransform.DOAnchorPosY(_leftBarItem.StartParentPosition.y, sequence.Duration() / 2f));

            return sequence;
        }
    }

    public override Sequence Pop
    {
        get
        {
            Sequence sequence = DOTween.Sequence();
            // Pop moves only _content and not the cards, so the card targets cached in Initialize
            // stay valid for the next push.
            sequence.Insert(0f, _content.DOAnchorPosX(-2600f, 0.4f));
            sequence.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
            sequence.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
            sequence.Insert(0f, _leftBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));

            return sequence;
        }
    }
}
