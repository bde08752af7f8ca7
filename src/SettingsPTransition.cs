/*
 * Animates the settings screen together with three navigation-bar items. Initialize takes bar
 * items 1, 2 and 5 from the Panel's root navigation controller and records the target x of three
 * option rows and of the top buttons panel. PreInitPush restores the top panel, lifts the bar
 * items, and parks the rows right of the screen. Push slides the rows in one after another while
 * the bars drop back, and Pop moves the top panel out left and lifts the bars.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class SettingsPTransition : Transition
{
  [SerializeField] private RectTransform _topButtonsPanel;
  [SerializeField] private RectTransform _rectSound;
  [SerializeField] private RectTransform _rectMusic;
  [SerializeField] private RectTransform _rectQuality;

  private UIBarItem   _leftBarItem;
  private UIBarItem   _middleBarItem;
  private UIBarItem   _rightBarItem;
  private Panel       _panel;

  private float _targetSoundBtnX;
  private float _targetMusicBtnX;
  private float _targetQualityBtnX;
  private float _targetTopPanelX;

  public SettingsPTransition() { }

  public override void Initialize()
  {
    _panel         = GetComponent<Panel>();
    _leftBarItem   = _panel.Root.NavigationController.navigationBar.GetItem(1);
    _middleBarItem = _panel.Root.NavigationController.navigationBar.GetItem(2);
    _rightBarItem  = _panel.Root.NavigationController.navigationBar.GetItem(5);

    _targetSoundBtnX    = _rectSound.anchoredPosition.x;
    _targetMusicBtnX    = _rectMusic.anchoredPosition.x;
    _targetQualityBtnX  = _rectQuality.anchoredPosition.x;
    _targetTopPanelX    = _topButtonsPanel.anchoredPosition.x;
  }

  public override void PreInitPush()
  {
    // Restore the top panel, hide the rest off screen
    _topButtonsPanel.anchoredPosition = new Vector2(_targetTopPanelX, _topButtonsPanel.anchoredPosition.y);
    _middleBarItem.ParentTransform.anchoredPosition = new Vector2(_middleBarItem.StartParentPosition.x, 200f);
    _rightBarItem.ParentTransform.anchoredPosition  = new Vector2(_rightBarItem.StartParentPosition.x,  200f);
    // Unlike the middle and right items, the left item keeps its current x instead of taking
    // StartParentPosition.x.
    _leftBarItem.ParentTransform.anchoredPosition   = new Vector2(_leftBarItem.ParentTransform.anchoredPosition.x, 200f);
    // Start positions differ, with 2470 for sound and 2840 for music and quality, so the rows
    // travel different distances in their tweens.
    _rectSound.anchoredPosition   = new Vector2(2470f, _rectSound.anchoredPosition.y);
    _rectMusic.anchoredPosition   = new Vector2(2840f, _rectMusic.anchoredPosition.y);
    _rectQuality.anchoredPosition = new Vector2(2840f, _rectQuality.anchoredPosition.y);
  }

  public override Sequence Push
  {
    get
    {
      Sequence s = DOTween.Sequence();

      // Buttons appear
      s.Append(_rectSound.DOAnchorPosX(_targetSoundBtnX, 0.18f));
      s.Append(_rectMusic.DOAnchorPosX(_targetMusicBtnX, 0.2f));
      s.Append(_rectQuality.DOAnchorPosX(_targetQualityBtnX, 0.26f));

      // Bars come in
      s.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosY(_middleBarItem.StartParentPosition.y, s.Duration() / 2f));
      s.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(_rightBarItem.StartParentPosition.y, s.Duration() / 2f));
      s.Insert(0f, _leftBarItem.ParentTransform.DOAnchorPosY(_leftBarItem.StartParentPosition.y, s.Duration() / 2f));

      return s;
    }
  }

  public override Sequence Pop
  {
    get
    {
      Sequence s = DOTween.Sequence();
      s.Insert(0f, _topButtonsPanel.DOAnchorPosX(-2600f, 0.4f));
      s.Insert(0f, _middleBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
      s.Insert(0f, _rightBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));
      s.Insert(0f, _leftBarItem.ParentTransform.DOAnchorPosY(200f, 0.4f));

      return s;
    }
  }
}
