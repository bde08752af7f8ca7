/*
 * Zooms the content in on push and out on pop through the shared Effect, applied to the content
 * canvas group and root rect. Each direction has a default effect that a one-time override can
 * replace, and the override is cleared as soon as it is used.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.UI
{
	public class LobbyTransition : Transition
	{
        [SerializeField]
        private RectTransform _rectContentRoot;

        [SerializeField]
        private CanvasGroup _contentCanvasGroup;

        public override void Initialize()
        {

        }

        public override void PreInitPush()
        {

        }

        public override Sequence Push
        {
            get
            {
                EUIAnimationEffect effect = EUIAnimationEffect.ZoomIn;
                // A non-None AdditionalPushEffect wins once and is reset, so the following push
                // uses ZoomIn again.
                if (AdditionalPushEffect != EUIAnimationEffect.None)
                {
                    effect = AdditionalPushEffect;
                    AdditionalPushEffect = EUIAnimationEffect.None;
                }
                SetAnimationEffect(effect);
                // The result is cast to Sequence, so GetAnimation must yield one for the DoTween
                // type.
                Sequence sequence = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween, _contentCanvasGroup, _rectContentRoot);
                return sequence;
            }
        }

        public override Sequence Pop
        {
            get
            {
                EUIAnimationEffect effect = EUIAnimationEffect.ZoomOut;
                // Same one-shot rule for pop: the override replaces ZoomOut and is then cleared.
                if (AdditionalPopEffect != EUIAnimationEffect.None)
                {
                    effect = AdditionalPopEffect;
                    AdditionalPopEffect = EUIAnimationEffect.None;
                }
                SetAnimationEffect(effect);
                Sequence sequence = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween, _contentCanvasGroup, _rectContentRoot);
                return sequence;
            }
        }
    }
}
