/*
 * Animates a quest-complete panel. Its content and apply button slide in from the right, while the
 * title and three navigation bar items drop in from y = 200. Initialize caches the laid-out
 * targets and must run first. PreInitPush places the elements off screen, Push brings them back,
 * and Pop slides the panel left and raises the bar items.
 */
using DG.Tweening;
using UnityEngine;
using Game.UI;

public class QuestCompleteTransition : Transition
{
    [SerializeField]
    private RectTransform _content;

    [SerializeField]
    private RectTransform _titleRect;
    [SerializeField]
    private RectTransform _applyBtnRect;

    private UIBarItem _leftBarItem;
    private UIBarItem _middleBarItem;
    private UIBarItem _rightBarItem;

    private Vector2 _targetContentPos;
    private Vector2 _targetTitlePos;

    private float _applyBtnX;

    private Panel _panel;  

    public override void Initialize()
    {
        _panel = GetComponent<Panel>();
        _targetTitlePos = _titleRect.anchoredPosition;
        _applyBtnX = _applyBtnRect.anchoredPosition.x;

        // Bar items at indices 1, 2 and 5 of the shared navigation bar.
        _leftBarItem = _panel.Root.NavigationController.navigationBar.GetItem(1);
        _middleBarItem = _panel.Root.NavigationController.navigationBar.GetItem(2);
        _rightBarItem = _panel.Root.NavigationController.navigationBar.GetItem(5);

        _targetContentPos = _content.anchoredPosition;
    }

    /// <summary>
    /// Hides the title and bar items at y = 200 and pushes the apply button to x = 2200 and the
    /// content to x = 2600.
    /// </summary>
    public override void PreInitPush()
    {
        _titleRect.anchoredPosition = new Vector2(_targetTitlePos.x, 200f);
        _applyBtnRect.anchoredPosition = new Vector2(2200f, _applyBtnRect.anchoredPosition.y);
        _middleBarItem.ParentTransform.anchoredPosition = new Vector2(_middleBarItem.StartParentPosition.x, 200f);
        _rightBarItem.ParentTransform.anchoredPosition = new Vector2(_rightBarItem.StartParentPosition.x, 200f);
        // The left item keeps its current x rather than StartParentPosition.x. Pop only moves bar
        // items vertically, so their x does not drift.
        _leftBarItem.ParentTransform.anchoredPosition = new Vector2(_leftBarItem.ParentTransform.anchoredPosition.x, 200f);
        _content.anchoredPosition = new Vector2(2600f, _content.anchoredPosition.y);
    }

    public override Sequence Push
    {
        get
        {
            var seq = DOTween.Sequence();

            // Two appended 0.1 s slides make a 0.2 s sequence, with the content arriving before
            // the button.
            seq.Append(_content.DOAnchorPosX(_targetContentPos.x, 0.1f));
            seq.Append(_applyBtnRect.DOAnchorPosX(_applyBtnX, 0.1f));

            // Duration() is 0.2 here, so the title and bar items drop over 0.1 s starting at 0.
            seq.Insert(0f, _titleRect.DOAnchorPosY(_targetTitlePos.y, seq.Duration() / 2f));
            seq.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosY(_middleBarItem.StartParentPosition.y, seq.Duration() / 2f));
            seq.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(_rightBarItem.StartParentPosition.y, seq.Duration() / 2f));
            seq.Insert(0f, _leftBarItem.ParentTransform.DOAnchorPosY(_leftBarItem.StartParentPosition.y, seq.Duration() / 2f));

            return seq;
        }
    }

    public override Sequence Pop
    {
        get
        {
            var seq = DOTween.Sequence();

            seq.Insert(0f, _titleRect.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _applyBtnRect.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _content.DOAnchorPosX(-2600f, 0.4f));
            // The bar items return to the same y = 200 that PreInitPush uses, so the next push
            // starts from a consistent place.
            seq.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
            seq.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
            seq.Insert(0f, _leftBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));

            return seq;
        }
    }
}
