// Stand-in for DOTween Pro's DG.Tweening.DOTweenAnimation: a tween of its own object set up in the data, made on Awake.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            Move,
            LocalMove,
            Scale
        }

        public AnimationType animationType;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public Vector3 endValueV3;
        public bool autoPlay = true;
        public bool autoKill = true;

        private Tween _tween;

        void Awake()
        {
            switch (animationType)
            {
                case AnimationType.Move:
                    _tween = transform.DOMove(endValueV3, duration);
                    break;
                case AnimationType.LocalMove:
                    _tween = transform.DOLocalMove(endValueV3, duration);
                    break;
                default:
                    _tween = transform.DOScale(endValueV3, duration);
                    break;
            }
            _tween.SetDelay(delay).SetEase(easeType).SetLoops(loops);
            _tween.autoKill = autoKill;
            if (!autoPlay)
                _tween.Pause();
        }

        // Plays the tween again from its start, unless it was killed (autoKill, after completing).
        public void DORestart()
        {
            if (_tween != null)
                _tween.Restart();
        }
    }
}
