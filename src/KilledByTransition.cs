/*
 * Animates a result screen. Before a push the title and the right navigation bar item are raised
 * to y 200, three buttons are lowered to y -200 and two panels are moved to x 2600. Push then
 * returns each part to the resting position cached by Initialize. Pop sends everything away
 * together over 0.4 s: the title and panels to x -2600, the buttons down and the bar item up.
 * Initialize must run before PreInitPush and Push.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class KilledByTransition : Transition
{
    [SerializeField]
    private RectTransform _titleRect;
    [SerializeField]
    private RectTransform _enemyPanel;
    [SerializeField]
    private RectTransform _middlePanel; 
    [SerializeField]
    private RectTransform _exitBtnRect;
    [SerializeField]
    private RectTransform _questBtnRect;
    [SerializeField]
    private RectTransform _playBtnRect;

    private UIBarItem _rightBarItem;
    private Vector2 _targetTitlePos;
    private float _exitBtnY;
    private float _questBtnY;
    private float _playBtnY;
    private float _targetEnemyPanelX;
    private float _targetMiddlePanelX;

    private Panel _panel;

    public override void Initialize()
    {
        _panel = GetComponent<Panel>();
        _targetTitlePos = _titleRect.anchoredPosition;
        _exitBtnY = _exitBtnRect.anchoredPosition.y;
        _questBtnY = _questBtnRect.anchoredPosition.y;
        _playBtnY = _playBtnRect.anchoredPosition.y;

        // Only bar item 5 is used, and its resting position comes from the item's own
        // StartParentPosition.
        _rightBarItem = _panel.Root.NavigationController.navigationBar.GetItem(5);
        _targetMiddlePanelX = _middlePanel.anchoredPosition.x;
        _targetEnemyPanelX = _enemyPanel.anchoredPosition.x;
    }

    public override void PreInitPush()
    {
        // The title's X is reset to the cached target because Pop moves it horizontally to -2600,
        // while Push animates only Y.
        _titleRect.anchoredPosition = new Vector2(_targetTitlePos.x, 200f);
        _exitBtnRect.anchoredPosition = new Vector2(_exitBtnRect.anchoredPosition.x, -200f);
        _questBtnRect.anchoredPosition = new Vector2(_questBtnRect.anchoredPosition.x, -200f);
        _playBtnRect.anchoredPosition = new Vector2(_playBtnRect.anchoredPosition.x, -200f);
        _rightBarItem.ParentTransform.anchoredPosition = new Vector2(_rightBarItem.StartParentPosition.x, 200f);
        _enemyPanel.anchoredPosition = new Vector2(2600f, _enemyPanel.anchoredPosition.y);
        _middlePanel.anchoredPosition = new Vector2(2600f, _middlePanel.anchoredPosition.y);
    }

    public override Sequence Push
    {
        get
        {
            Sequence sequence = DOTween.Sequence();
            // The middle panel's 0.4 s slide is appended first so that Duration() below reads 0.4,
            // and every inserted tween then runs for 0.2 s from time 0.
            sequence.Append(_middlePanel.DOAnchorPosX(_targetMiddlePanelX, 0.4f));
            sequence.Insert(0f, _exitBtnRect.DOAnchorPosY(_exitBtnY, sequence.Duration() / 2f));
            sequence.Insert(0f, _questBtnRect.DOAnchorPosY(_questBtnY, sequence.Duration() / 2f));
            sequence.Insert(0f, _playBtnRect.DOAnchorPosY(_playBtnY, sequence.Duration() / 2f));
            sequence.Insert(0f, _titleRect.DOAnchorPosY(_targetTitlePos.y, sequence.Duration() / 2f));
            sequence.Insert(0f, _enemyPanel.DOAnchorPosX(_targetEnemyPanelX, sequence.Duration() / 2f));
            sequence.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(_rightBarItem.StartParentPosition.y, sequence.Duration() / 2f));

            return sequence;
        }
    }

    public override Sequence Pop
    {
        get
        {
            Sequence sequence = DOTween.Sequence();
            // Every tween is inserted at time 0 with the same 0.4 s, so all parts leave together.
            // The buttons and bar item go to the same heights PreInitPush uses.
            sequence.Insert(0f, _titleRect.DOAnchorPosX(-2600f, 0.4f));
            sequence.Insert(0f, _exitBtnRect.DOAnchorPosY(-200f, 0.4f));
            sequence.Insert(0f, _questBtnRect.DOAnchorPosY(-200f, 0.4f));
            sequence.Insert(0f, _playBtnRect.DOAnchorPosY(-200f, 0.4f));
            sequence.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
            sequence.Insert(0f, _enemyPanel.DOAnchorPosX(-2600f, 0.4f));
            sequence.Insert(0f, _middlePanel.DOAnchorPosX(-2600f, 0.4f));
            return sequence;
        }
    }
}
