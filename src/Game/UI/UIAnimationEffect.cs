/*
 * Asset that describes one DOTween show or hide effect for a view. GetAnimation immediately puts
 * the canvas group and content root into the effect's starting state. It returns a Sequence that
 * tweens them to the end state, or null when the animation type is not DoTween or the effect is
 * neither a zoom nor a slide.
 */
using System.Linq;
using Game.Network;
using Game.Network.RuntimeData;
using DG.Tweening;
using UnityEngine;
using Game.Managers;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Garmerel.Utils;

namespace Game.UI
{
    [CreateAssetMenu(fileName = "UIAnimEffect", menuName = "LiteUI/Animation Effect", order = 1)]
    public class UIAnimationEffect : ScriptableObject
    {
        [System.Serializable]
        public struct AlphaField
        {
            public float from;
            public float to;
            public float duration;
        }
        [System.Serializable]
        public struct VectorField
        {
            public Vector3 from;
            public Vector3 to;
            public float duration;
        }

        public EUIAnimationEffect animationEffect;

        [Space]
        [SerializeField] private AlphaField _alpha;
        [SerializeField] private VectorField _position;
        [SerializeField] private VectorField _scale;

        public object GetAnimation(EUIAnimationType animationType, 
            CanvasGroup canvasGroup, RectTransform contentRoot)
        {
            object result = null;
            if (animationType == EUIAnimationType.DoTween)
            {
                var seq = DOTween.Sequence();
                if (animationEffect == EUIAnimationEffect.ZoomIn
                    || animationEffect == EUIAnimationEffect.ZoomOut
                    || animationEffect == EUIAnimationEffect.ZoomBack)
                {
                    // Zoom effects first recentre the content horizontally, then fade and scale in
                    // parallel from time zero. The longer duration sets the sequence length, so
                    // alpha 0.2 s with scale 0.3 s gives a 0.3 s sequence.
                    contentRoot.anchoredPosition = new Vector2(0f, contentRoot.anchoredPosition.y);
                    canvasGroup.alpha = _alpha.from;
                    contentRoot.transform.localScale = _scale.from;
                    seq.Insert(0f, canvasGroup.DOFade(_alpha.to, _alpha.duration));
                    seq.Insert(0f, contentRoot.transform.DOScale(_scale.to,
                        _scale.duration));

                    result = seq;
                }
                else if(animationEffect == EUIAnimationEffect.SlideLeft
                    || animationEffect == EUIAnimationEffect.SlideRight
                    || animationEffect == EUIAnimationEffect.SlideLeftToCenter
                    || animationEffect == EUIAnimationEffect.SlideRightToCenter)
                {
                    // Slide effects use only the x components of the position fields and leave
                    // alpha and scale untouched.
                    contentRoot.anchoredPosition = new Vector2(_position.from.x, contentRoot.anchoredPosition.y);
                    seq.Insert(0f, contentRoot.DOAnchorPosX(_position.to.x,
                        _position.duration));

                    result = seq;
                }
            }

            // The result is typed object, so callers cast it; it is either a DOTween Sequence or
            // null.
            return result;
        }
    }
}
