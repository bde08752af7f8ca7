/*
 * Two toggles that give UIToggle DOTween sequences for their on and off states. LiteToggle returns
 * empty sequences, so its state change has no motion. LiteToggleText shows the label for the new
 * state and slides Icon to x = 62 for on or -62 for off, over 0.16 s.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class LiteToggle : UIToggle {
    private const float DELAY = 0.16f;

    public override object OffAnimation {
        get {
            var sequence = DOTween.Sequence();
            return sequence;
        }
    }

    public override object OnAnimation {
        get {
            var sequence = DOTween.Sequence();
            return sequence;
        }
    }

    public override EUIAnimationType UiAnimationType => EUIAnimationType.DoTween;
}

public class LiteToggleText : UIToggle {
    [SerializeField] private UnityEngine.UI.Text _offText;
    [SerializeField] private UnityEngine.UI.Text _onText;

    private const float DELAY = 0.16f;

    public override object OffAnimation {
        get {
            // The labels switch as soon as the property is read, not when the sequence plays; only
            // Icon's move is animated.
            _onText.enabled = false;
            _offText.enabled = true;
            
            var sequence = DOTween.Sequence();
            sequence.Append(Icon.rectTransform.DOAnchorPosX(-62, DELAY));
            return sequence;
        }
    }

    public override object OnAnimation {
        get {
            _offText.enabled = false;
            _onText.enabled = true;
            
            var sequence = DOTween.Sequence();
            sequence.Append(Icon.rectTransform.DOAnchorPosX(62, DELAY));
            return sequence;
        }
    }

    public override EUIAnimationType UiAnimationType => EUIAnimationType.DoTween;
}
