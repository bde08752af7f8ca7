/*
 * Animates the quest panel. The content root slides in horizontally, the next-quest rects drop
 * from above, the page control rises from below, and three navigation bar items drop into place.
 * Initialize reads the laid-out coordinates as targets and must run before the rest. PreInitPush
 * moves each element to its off-screen offset, Push returns them, and Pop sends them back out.
 */
using DG.Tweening;
using UnityEngine;
using Game.UI;

public class QuestTransition : Transition
{
    [SerializeField]
    private RectTransform _rectNextQuest;
    [SerializeField]
    private RectTransform _rectNextQuestDone;
    [SerializeField]
    private RectTransform _rectPageControl;
    [SerializeField]
    private RectTransform _rectContentRoot;

    /// <summary>
    /// Only the axis each element moves along is cached; the other axis is left as laid out.
    /// </summary>
    private float _targetRectNextQuestY;
    private float _targetRectNextQuestDoneY;
    private float _targetPageControlY;

    private float _targetContentRootX;

    private UIBarItem _leftBarItem;
    private UIBarItem _middleBarItem;
    private UIBarItem _rightBarItem;

    private Panel _panel;

    public override void Initialize()
    {
        _panel = GetComponent<Panel>();

        // Bar items at indices 1, 2 and 5 of the shared navigation bar.
        _leftBarItem = _panel.Root.NavigationController.navigationBar.GetItem(1);
        _middleBarItem = _panel.Root.NavigationController.navigationBar.GetItem(2);
        _rightBarItem = _panel.Root.NavigationController.navigationBar.GetItem(5);

        _targetRectNextQuestY = _rectNextQuest.anchoredPosition.y;
        _targetRectNextQuestDoneY = _rectNextQuestDone.anchoredPosition.y;
        _targetPageControlY = _rectPageControl.anchoredPosition.y;

        _targetContentRootX = _rectContentRoot.anchoredPosition.x;
    }

    public override void PreInitPush()
    {
        _middleBarItem.ParentTransform.anchoredPosition = new Vector2(_middleBarItem.StartParentPosition.x, 200f);
        _rightBarItem.ParentTransform.anchoredPosition = new Vector2(_rightBarItem.StartParentPosition.x, 200f);
        // The left item keeps its current x; only its y is hidden.
        _leftBarItem.ParentTransform.anchoredPosition = new Vector2(_leftBarItem.ParentTransform.anchoredPosition.x, 200f);

        _rectNextQuest.anchoredPosition = new Vector2(_rectNextQuest.anchoredPosition.x, 200f);
        _rectNextQuestDone.anchoredPosition = new Vector2(_rectNextQuestDone.anchoredPosition.x, 200f);
        // The page control is hidden below, at y = -200, while the other elements sit above at y =
        // 200.
        _rectPageControl.anchoredPosition = new Vector2(_rectPageControl.anchoredPosition.x, -200f);

        // The content starts at x = 2600, to the right.
        _rectContentRoot.anchoredPosition = new Vector2(2600f, _rectContentRoot.anchoredPosition.y);
    }

    public override Sequence Push
    {
        get
        {
            var seq = DOTween.Sequence();

            // The only appended tween, so the sequence lasts 0.4 s.
            seq.Append(_rectContentRoot.DOAnchorPosX(_targetContentRootX, 0.4f));

            // Duration() is 0.4 here, so the vertical moves take 0.2 s and finish halfway through
            // the content slide.
            seq.Insert(0f, _rectPageControl.DOAnchorPosY(_targetPageControlY, seq.Duration() / 2f));
            seq.Insert(0f, _rectNextQuest.DOAnchorPosY(_targetRectNextQuestY, seq.Duration() / 2f));
            seq.Insert(0f, _rectNextQuestDone.DOAnchorPosY(_targetRectNextQuestDoneY, seq.Duration() / 2f));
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

            // Every tween starts at 0 and lasts 0.4 s. The vertical targets match PreInitPush, but
            // the content exits to x = -2600, the side opposite where it came in.
            seq.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
            seq.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
            seq.Insert(0f, _leftBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));

            seq.Insert(0f, _rectNextQuest.DOAnchorPosY(200f, 0.4f));
            seq.Insert(0f, _rectNextQuestDone.DOAnchorPosY(200f, 0.4f));
            seq.Insert(0f, _rectPageControl.DOAnchorPosY(-200f, 0.4f));
            seq.Insert(0f, _rectContentRoot.DOAnchorPosX(-2600f, 0.4f));

            return seq;
        }
    }
}
