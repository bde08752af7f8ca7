// Stand-in for DOTween's DG.Tweening.Ease and RotateMode enums and its easing equations (those the game names, and the default OutQuad).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset = 0,
        Linear = 1,
        InQuad = 5,
        OutQuad = 6,
        InQuart = 11
    }

    public enum RotateMode
    {
        Fast = 0,
        FastBeyond360 = 1
    }

    internal static class EaseFunction
    {
        // The eased fraction of the way at this time of a loop of this duration.
        internal static float Evaluate(Ease ease, float time, float duration)
        {
            if (duration <= 0f)
                return 1f;
            float t = time / duration;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InQuart:
                    return t * t * t * t;
                default:
                    return -t * (t - 2f);
            }
        }
    }
}
