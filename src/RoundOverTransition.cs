/*
 * Animates the round-over screen, including one item of the navigation bar. Initialize finds the
 * Panel on the same GameObject, takes that bar item from the panel's root navigation controller,
 * and records the laid-out positions of the title, stats and buttons. PreInitPush moves these off
 * screen, Push tweens them back, and Pop sends them off the top, bottom or left edge. The bar
 * item's return height comes from its own StartParentPosition rather than a recorded value.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class RoundOverTransition : Transition
{
  [SerializeField] private RectTransform _titleRect;
  [SerializeField] private RectTransform _rectUserStatsBtn;
  [SerializeField] private RectTransform _rectBestStatsBtn;
  [SerializeField] private RectTransform _rectUserStats;
  [SerializeField] private RectTransform _rectBestRate;
  [SerializeField] private RectTransform _exitBtnRect;
  [SerializeField] private RectTransform _questBtnRect;
  [SerializeField] private RectTransform _playBtnRect;

  private Vector2     _targetTitlePos;
  private float       _targetUserStatsBtnY;
  private float       _targetBestStatsBtnY;
  private float       _targetUserStatsX;
  private float       _targetBestRateX;
  private float       _exitBtnY;
  private float       _questBtnY;
  private float       _playBtnY;
  /// <summary>
  /// Navigation-bar item at index 5, the same index SettingsPTransition takes, so both transitions
  /// move that item's parent transform.
  /// </summary>
  private UIBarItem   _rightBarItem;
  private Panel       _panel;

  public RoundOverTransition() { }

  public override void Initialize()
  {
    // Needs a Panel component on this GameObject; with none, GetComponent returns null and the
    // _panel.Root access below throws.
    _panel = GetComponent<Panel>();

    _targetTitlePos       = _titleRect.anchoredPosition;
    _exitBtnY             = _exitBtnRect.anchoredPosition.y;
    _questBtnY            = _questBtnRect.anchoredPosition.y;
    _playBtnY             = _playBtnRect.anchoredPosition.y;
    _rightBarItem         = _panel.Root.NavigationController.navigationBar.GetItem(5);
    _targetUserStatsBtnY  = _rectUserStatsBtn.anchoredPosition.y;
    _targetBestStatsBtnY  = _rectBestStatsBtn.anchoredPosition.y;
    _targetUserStatsX     = _rectUserStats.anchoredPosition.x;
    _targetBestRateX      = _rectBestRate.anchoredPosition.x;
  }

  public override void PreInitPush()
  {
    // Hide everything off screen
    _titleRect.anchoredPosition = new Vector2(_targetTitlePos.x, 200f);
    // Only y changes here; the bar item keeps its current x, and Push returns it to
    // StartParentPosition.y.
    _rightBarItem.ParentTransform.anchoredPosition = new Vector2(
      _rightBarItem.ParentTransform.anchoredPosition.x, 200f);
    _exitBtnRect.anchoredPosition  = new Vector2(_exitBtnRect.anchoredPosition.x,  -200f);
    _questBtnRect.anchoredPosition = new Vector2(_questBtnRect.anchoredPosition.x, -200f);
    _playBtnRect.anchoredPosition  = new Vector2(_playBtnRect.anchoredPosition.x,  -200f);
    _rectUserStatsBtn.anchoredPosition = new Vector2(_rectUserStatsBtn.anchoredPosition.x, 200f);
    _rectBestStatsBtn.anchoredPosition = new Vector2(_rectBestStatsBtn.anchoredPosition.x, 200f);
    // Setting x = 2600 puts the user stats and best-rate blocks right of the screen. Pop leaves
    // them at -2600, so without this step Push would bring them in from the left.
    _rectUserStats.anchoredPosition    = new Vector2(2600f, _rectUserStats.anchoredPosition.y);
    _rectBestRate.anchoredPosition     = new Vector2(2600f, _rectBestRate.anchoredPosition.y);
  }

  public override Sequence Push
  {
    get
    {
      Sequence s = DOTween.Sequence();
      // This Append is the only sequential step and makes s.Duration() 0.4. Every Insert below
      // starts at time zero and takes 0.2 s, while the user stats slide for 0.4 s.
      s.Append(_rectUserStats.DOAnchorPosX(_targetUserStatsX, 0.4f));
      s.Insert(0f, _exitBtnRect.DOAnchorPosY(_exitBtnY,   s.Duration() / 2f));
      s.Insert(0f, _questBtnRect.DOAnchorPosY(_questBtnY, s.Duration() / 2f));
      s.Insert(0f, _playBtnRect.DOAnchorPosY(_playBtnY,   s.Duration() / 2f));
      s.Insert(0f, _rectBestRate.DOAnchorPosX(_targetBestRateX, s.Duration() / 2f));
      s.Insert(0f, _rectUserStatsBtn.DOAnchorPosY(_targetUserStatsBtnY, s.Duration() / 2f));
      s.Insert(0f, _titleRect.DOAnchorPosY(_targetTitlePos.y, s.Duration() / 2f));
      s.Insert(0f, _rectBestStatsBtn.DOAnchorPosY(_targetBestStatsBtnY, s.Duration() / 2f));
      s.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(_rightBarItem.StartParentPosition.y, s.Duration() / 2f));
      return s;
    }
  }

  public override Sequence Pop
  {
    get
    {
      Sequence s = DOTween.Sequence();
      // The title, user stats and best rate leave to the left. PreInitPush restores the title's x
      // from _targetTitlePos and resets the stats' x to 2600, so this horizontal exit doesn't
      // carry into the next push.
      s.Insert(0f, _titleRect.DOAnchorPosX(-2600f, 0.4f));
      s.Insert(0f, _exitBtnRect.DOAnchorPosY(-200f,  0.4f));
      s.Insert(0f, _questBtnRect.DOAnchorPosY(-200f, 0.4f));
      s.Insert(0f, _playBtnRect.DOAnchorPosY(-200f,  0.4f));
      s.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
      s.Insert(0f, _rectUserStatsBtn.DOAnchorPosY(200f, 0.4f));
      s.Insert(0f, _rectBestStatsBtn.DOAnchorPosY(200f, 0.4f));
      s.Insert(0f, _rectUserStats.DOAnchorPosX(-2600f, 0.4f));
      s.Insert(0f, _rectBestRate.DOAnchorPosX(-2600f, 0.4f));
      return s;
    }
  }
}
