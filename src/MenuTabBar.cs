/*
 * Slides the top and bottom panels back to their starting heights or out of view, moving both
 * together over 0.2 s.
 */
using DG.Tweening;
using Game.Network.RuntimeData;
using Game.UI;
using UnityEngine;

public class MenuTabBar : UITabBar {

    [SerializeField] private RectTransform _topPanel;
    [SerializeField] private RectTransform _bottomPanel;

    private float _topPanelStartY;
    private float _bottomPanelStartY;

    // Use this for initialization
    private void Start () {
        // Show returns the panels to these heights, so it needs Start to have run; before that,
        // both targets are 0.
        _topPanelStartY = _topPanel.anchoredPosition.y;
        _bottomPanelStartY = _bottomPanel.anchoredPosition.y;
    }

    public void Show() {
        Sequence uiSequence = DOTween.Sequence();

        uiSequence.Insert(0, _topPanel.DOAnchorPosY(_topPanelStartY, 0.2f));
        uiSequence.Insert(0, _bottomPanel.DOAnchorPosY(_bottomPanelStartY, 0.2f));

        uiSequence.Play();
    }

    public void Hide() {
        Sequence uiSequence = DOTween.Sequence();

        // Top goes to 700 and bottom to -700, both inserted at time 0 so they move at once.
        uiSequence.Insert(0, _topPanel.DOAnchorPosY(700f, 0.2f));
        uiSequence.Insert(0, _bottomPanel.DOAnchorPosY(-700f, 0.2f));

        uiSequence.Play();
    }
}
