/*
 * Slides a match statistics panel in from the right and out to the left, together with its title
 * and two navigation bar items. Initialize records the laid-out positions as tween targets.
 * PreInitPush then moves everything off screen. Push animates the elements back to the recorded
 * positions, one after another, while the title and bar items drop in. Initialize must run before
 * the other members, because they read the cached targets and bar items.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class MatchStatsTransition : Transition
{
    [SerializeField]
    private RectTransform _titleRect;
    [SerializeField]
    private RectTransform _backBtnRect;
    [SerializeField]
    private RectTransform _playBtnRect;
    [SerializeField]
    private RectTransform _statsItem1;
    [SerializeField]
    private RectTransform _statsItem2;
    [SerializeField]
    private RectTransform _statsItem3;
    [SerializeField]
    private RectTransform _statsItem4;
    [SerializeField]
    private RectTransform _statsItem5;
    [SerializeField]
    private RectTransform _statsItem6;

    /// <summary>
    /// Bar items at indices 2 and 5 of the shared navigation bar; their parent transforms are
    /// animated along with this panel.
    /// </summary>
    private UIBarItem _middleBarItem;
    private UIBarItem _rightBarItem;

    /// <summary>
    /// Laid-out positions captured by Initialize; Push returns elements here after PreInitPush has
    /// moved them.
    /// </summary>
    private Vector2 _targetTitlePos;
    private float _backBtnX;
    private float _playBtnX;
    private float _targetStats1X;
    private float _targetStats2X;
    private float _targetStats3X;
    private float _targetStats4X;
    private float _targetStats5X;
    private float _targetStats6X;

    private Panel _panel;

    public override void Initialize()
    {
        _panel = GetComponent<Panel>();
        _middleBarItem = _panel.Root.NavigationController.navigationBar.GetItem(2);
        _rightBarItem = _panel.Root.NavigationController.navigationBar.GetItem(5);

        _targetTitlePos = _titleRect.anchoredPosition;

        _backBtnX = _backBtnRect.anchoredPosition.x;
        _playBtnX = _playBtnRect.anchoredPosition.x;

        _targetStats1X = _statsItem1.anchoredPosition.x;
        _targetStats2X = _statsItem2.anchoredPosition.x;
        _targetStats3X = _statsItem3.anchoredPosition.x;
        _targetStats4X = _statsItem4.anchoredPosition.x;
        _targetStats5X = _statsItem5.anchoredPosition.x;
        _targetStats6X = _statsItem6.anchoredPosition.x;
    }

    /// <summary>
    /// Moves the title and bar items up to y = 200 and the stats rows and buttons far to the right.
    /// Each element keeps its other axis, so Push only has to tween one coordinate.
    /// </summary>
    public override void PreInitPush()
    {
        _titleRect.anchoredPosition = new Vector2(_targetTitlePos.x, 200f);

        // The x is reset to the start position because Pop slides these items horizontally to
        // -2600.
        _middleBarItem.ParentTransform.anchoredPosition = new Vector2(_middleBarItem.StartParentPosition.x, 200f);
        _rightBarItem.ParentTransform.anchoredPosition = new Vector2(_rightBarItem.StartParentPosition.x, 200f);

        // The first three rows and the back button start at x = 2200.
        _statsItem1.anchoredPosition = new Vector2(2200f, _statsItem1.anchoredPosition.y);
        _statsItem2.anchoredPosition = new Vector2(2200f, _statsItem2.anchoredPosition.y);
        _statsItem3.anchoredPosition = new Vector2(2200f, _statsItem3.anchoredPosition.y);
        _backBtnRect.anchoredPosition = new Vector2(2200f, _backBtnRect.anchoredPosition.y);

        // The last three rows and the play button start farther out at x = 2880.
        _statsItem4.anchoredPosition = new Vector2(2880f, _statsItem4.anchoredPosition.y);
        _statsItem5.anchoredPosition = new Vector2(2880f, _statsItem5.anchoredPosition.y);
        _statsItem6.anchoredPosition = new Vector2(2880f, _statsItem6.anchoredPosition.y);
        _playBtnRect.anchoredPosition = new Vector2(2880f, _playBtnRect.anchoredPosition.y);
    }

    /// <summary>
    /// Eight 0.1 s slides are appended back to back, so the elements arrive one at a time over 0.8
    /// s.
    /// </summary>
    public override Sequence Push
    {
        get
        {
            var seq = DOTween.Sequence();

            seq.Append(_statsItem1.DOAnchorPosX(_targetStats1X, 0.1f));
            seq.Append(_statsItem2.DOAnchorPosX(_targetStats2X, 0.1f));
            seq.Append(_statsItem3.DOAnchorPosX(_targetStats3X, 0.1f));
            seq.Append(_backBtnRect.DOAnchorPosX(_backBtnX, 0.1f));

            seq.Append(_statsItem4.DOAnchorPosX(_targetStats4X, 0.1f));
            seq.Append(_statsItem5.DOAnchorPosX(_targetStats5X, 0.1f));
            seq.Append(_statsItem6.DOAnchorPosX(_targetStats6X, 0.1f));
            seq.Append(_playBtnRect.DOAnchorPosX(_playBtnX, 0.1f));

            // Duration() is read after the appends, so these vertical drops last 0.8 / 2 = 0.4 s
            // from time 0. If the inserts were moved above the appends, their duration would be 0.
            seq.Insert(0f, _titleRect.DOAnchorPosY(_targetTitlePos.y, seq.Duration() / 2f));
            seq.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosY(_middleBarItem.StartParentPosition.y, seq.Duration() / 2f));
            seq.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(_rightBarItem.StartParentPosition.y, seq.Duration() / 2f));

            return seq;
        }
    }

    /// <summary>
    /// Everything slides together to x = -2600 over 0.4 s. This includes the title and bar items,
    /// whose x PreInitPush restores before the next push.
    /// </summary>
    public override Sequence Pop
    {
        get
        {
            var seq = DOTween.Sequence();

            seq.Insert(0f, _statsItem1.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _statsItem2.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _statsItem3.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _backBtnRect.DOAnchorPosX(-2600f, 0.4f));

            seq.Insert(0f, _statsItem4.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _statsItem5.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _statsItem6.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _playBtnRect.DOAnchorPosX(-2600f, 0.4f));

            seq.Insert(0f, _titleRect.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosX(-2600f, 0.4f));
            seq.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosX(-2600f, 0.4f));

            return seq;
        }
    }
}
