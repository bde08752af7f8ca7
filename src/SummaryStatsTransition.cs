/*
 * Slides a panel's stats blocks, page control, two content areas and three navigation bar items
 * off and on screen. Initialize records each element's position as its target. PreInitPush parks
 * the elements off screen, Push builds a sequence back to the targets, and Pop builds one that
 * sends them all off again. The Panel on the same GameObject needs its Root, with a navigation
 * controller, set before Initialize. PreInitPush has to run before each Push, as Panel.Show does.
 */
using System.Linq;
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class SummaryStatsTransition : Transition
{
    [SerializeField]
    private RectTransform _rectUserStats;

    [SerializeField]
    private RectTransform _rectBestStats;

    [SerializeField]
    private RectTransform _rectPageControl;

    [SerializeField]
    private RectTransform _rectContentRoot;

    [SerializeField]
    private RectTransform _rectUserContent;

    private float _targetUserStatsY;
    private float _targetBestStatsChestsY;
    private float _targetPageControlY;
    private float _targetContentRootX;
    private float _targetUserContentX;

    private UIBarItem _leftBarItem;
    private UIBarItem _middleBarItem;
    private UIBarItem _rightBarItem;

    /// <summary>
    /// The Panel on this GameObject, which is reached through its Root to get at the navigation
    /// bar.
    /// </summary>
    private Panel _panel;

    public override void Initialize()
    {
        _panel = GetComponent<Panel>();

        // Items 1, 2 and 5 are fetched from the root's navigation bar, not from this panel.
        _leftBarItem = _panel.Root.NavigationController.navigationBar.GetItem(1);
        _middleBarItem = _panel.Root.NavigationController.navigationBar.GetItem(2);
        _rightBarItem = _panel.Root.NavigationController.navigationBar.GetItem(5);

        //User
        _targetUserStatsY = _rectUserStats.anchoredPosition.y;
        _targetBestStatsChestsY = _rectBestStats.anchoredPosition.y;

        // The targets are the positions these elements hold when Initialize runs, and Push always
        // returns them there.
        _targetPageControlY = _rectPageControl.anchoredPosition.y;
        _targetContentRootX = _rectContentRoot.anchoredPosition.x;
        _targetUserContentX = _rectUserContent.anchoredPosition.x;
    }

    public override void PreInitPush()
    {
        // The bar item parents and both stats blocks go to y 200, the page control to y -200, and
        // both content areas to x 2600; Push animates from these points.
        _middleBarItem.ParentTransform.anchoredPosition = new Vector2(_middleBarItem.ParentTransform.anchoredPosition.x,
            200f);
        _rightBarItem.ParentTransform.anchoredPosition = new Vector2(_rightBarItem.ParentTransform.anchoredPosition.x,
            200f);
        _leftBarItem.ParentTransform.anchoredPosition = new Vector2(_leftBarItem.ParentTransform.anchoredPosition.x,
            200f);

        _rectUserStats.anchoredPosition = new Vector2(_rectUserStats.anchoredPosition.x, 200f);
        _rectBestStats.anchoredPosition = new Vector2(_rectBestStats.anchoredPosition.x, 200f);

        _rectPageControl.anchoredPosition = new Vector2(_rectPageControl.anchoredPosition.x, -200f);

        _rectUserContent.anchoredPosition = new Vector2(2600f, _rectUserContent.anchoredPosition.y);

        _rectContentRoot.anchoredPosition = new Vector2(2600f, _rectContentRoot.anchoredPosition.y);
    }

    /// <summary>
    /// Each read builds a new sequence.
    /// </summary>
    public override Sequence Push
    {
        get
        {
            var anim = DOTween.Sequence();
            anim.Append(_rectUserContent.DOAnchorPosX(_targetUserContentX, 0.4f));
            // After the Append, anim.Duration(true) is 0.4, so each inserted tween lasts 0.2 s
            // from time zero. Everything else therefore arrives in the first half while the user
            // content keeps sliding.
            anim.Insert(0f,
                _rectContentRoot.DOAnchorPosX(_targetContentRootX, anim.Duration(true)/2));
            anim.Insert(0f,
                _rectPageControl.DOAnchorPosY(_targetPageControlY, anim.Duration(true)/2));
            anim.Insert(0f,
                _rectUserStats.DOAnchorPosY(_targetUserStatsY, anim.Duration(true) / 2));
            anim.Insert(0f,
                _rectBestStats.DOAnchorPosY(_targetBestStatsChestsY, anim.Duration(true) / 2));

            // Bar items return to the parent positions that UIBarItem captured, not to values
            // recorded here.
            anim.Insert(0f,
                _middleBarItem.ParentTransform.DOAnchorPosY(_middleBarItem.StartParentPosition.y, anim.Duration(true)/2));
            anim.Insert(0f,
                _rightBarItem.ParentTransform.DOAnchorPosY(_rightBarItem.StartParentPosition.y, anim.Duration(true) / 2));
            anim.Insert(0f,
                _leftBarItem.ParentTransform.DOAnchorPosY(_leftBarItem.StartParentPosition.y, anim.Duration(true) / 2));
            return anim;
        }
    }

    /// <summary>
    /// Every element moves in parallel for 0.4 s. The content leaves toward x -2600, the side
    /// opposite to where PreInitPush places it, and the rest go to the same off-screen y values
    /// PreInitPush uses.
    /// </summary>
    public override Sequence Pop
    {
        get
        {
            var anim = DOTween.Sequence();
            anim.Insert(0f,
                _middleBarItem.ParentTransform.DOAnchorPosY(200f,
                    0.4f));
            anim.Insert(0f,
                _rightBarItem.ParentTransform.DOAnchorPosY(200f,
                    0.4f));
            anim.Insert(0f,
                _leftBarItem.ParentTransform.DOAnchorPosY(200f,
                    0.4f));
            //User
            anim.Insert(0f,
               _rectUserStats.DOAnchorPosY(
                   200f, 0.4f));
            anim.Insert(0f,
               _rectBestStats.DOAnchorPosY(
                   200f, 0.4f));
            anim.Insert(0f,
               _rectPageControl.DOAnchorPosY(-200f, 0.4f));

            anim.Insert(0f,
               _rectUserContent.DOAnchorPosX(-2600f,
                   0.4f));
            anim.Insert(0f,
             _rectContentRoot.DOAnchorPosX(-2600f,
                 0.4f));
            return anim;
        }
    }
}
