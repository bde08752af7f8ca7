/*
 * Animates the round-complete screen in and out with DOTween. Initialize records each element's
 * laid-out position and the background colour. PreInitPush snaps everything to off-screen or
 * transparent start values built from those records, and Push tweens back to them. Pop sends the
 * elements off the left or bottom edge and fades the background out. PreInitPush and Push read the
 * recorded fields, so Initialize has to run before either.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class RoundCompleteTransition : Transition
{
  [SerializeField] private Image _backgroundImg;
  [SerializeField] private RectTransform _titleRect;
  [SerializeField] private RectTransform _descriptionRect;
  [SerializeField] private RectTransform _continueBtnRect;
  [SerializeField] private RectTransform _middlePanel;

  private Vector2 _targetTitlePos;
  private Vector2 _targetDescriptionPos;
  private float   _continueBtnY;
  private float   _targetMiddlePanelX;
  /// <summary>
  /// Only its alpha is used as a tween target; PreInitPush copies it with alpha zeroed, so the
  /// image keeps its RGB while hidden.
  /// </summary>
  private Color   _targetBgColor;

  public RoundCompleteTransition() { }

  public override void Initialize()
  {
    // Targets are read once from the laid-out positions, so a push after a pop still returns to them.
    _targetBgColor      = _backgroundImg.color;
    _targetTitlePos     = _titleRect.anchoredPosition;
    _targetDescriptionPos = _descriptionRect.anchoredPosition;
    _continueBtnY       = _continueBtnRect.anchoredPosition.y;
    _targetMiddlePanelX = _middlePanel.anchoredPosition.x;
  }

  public override void PreInitPush()
  {
    // Hide everything
    Color c = _targetBgColor; c.a = 0f;
    _backgroundImg.color = c;
    _titleRect.anchoredPosition       = new Vector2(_targetTitlePos.x,       200f);
    _descriptionRect.anchoredPosition = new Vector2(_targetDescriptionPos.x, 200f);
    _continueBtnRect.anchoredPosition = new Vector2(_continueBtnRect.anchoredPosition.x, -200f);
    // Pop leaves the panel at x = -2600, so this reset to 2600 is what makes the next Push slide
    // it in from the right.
    _middlePanel.anchoredPosition     = new Vector2(2600f, _middlePanel.anchoredPosition.y);
  }

  public override Sequence Push
  {
    get
    {
      // Every Insert starts at time zero, and after the 0.4 s Append s.Duration() is 0.4. The
      // title, description and panel tweens therefore take 0.2 s, and the background fade runs the
      // full 0.4 s.
      Sequence s = DOTween.Sequence();
      // Continue button rises first
      s.Append(_continueBtnRect.DOAnchorPosY(_continueBtnY, 0.4f));
      // Title and description come in
      s.Insert(0f,  _titleRect.DOAnchorPosY(_targetTitlePos.y,       s.Duration() / 2f));
      s.Insert(0f,  _descriptionRect.DOAnchorPosY(_targetDescriptionPos.y, s.Duration() / 2f));
      // Middle panel slides in
      s.Insert(0f,  _middlePanel.DOAnchorPosX(_targetMiddlePanelX, s.Duration() / 2f));
      // Background fades in
      s.Insert(0f,  _backgroundImg.DOFade(_targetBgColor.a, s.Duration()));
      return s;
    }
  }

  public override Sequence Pop
  {
    get
    {
      Sequence s = DOTween.Sequence();
      s.Insert(0f, _titleRect.DOAnchorPosX(-2600f,      0.4f));
      s.Insert(0f, _descriptionRect.DOAnchorPosX(-2600f, 0.4f));
      s.Insert(0f, _continueBtnRect.DOAnchorPosY(-200f,  0.4f));
      s.Insert(0f, _middlePanel.DOAnchorPosX(-2600f,     0.4f));
      // The four 0.4 s inserts make s.Duration() 0.4 here, so the fade lasts as long as the
      // slides.
      s.Insert(0f, _backgroundImg.DOFade(0f, s.Duration()));
      return s;
    }
  }
}
