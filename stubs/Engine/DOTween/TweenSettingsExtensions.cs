// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions: a tween's settings and a sequence's building.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // Like DOTween, a null tween or sequence is let pass (DOTween logs it).
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null)
                return s;
            s.DoInsert(s.duration, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s == null)
                return s;
            s.DoInsertCallback(s.duration, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s == null)
                return s;
            s.DoAppendInterval(interval);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s == null)
                return s;
            s.DoInsert(atPosition, t);
            return s;
        }

        // Set again, it replaces the earlier callback.
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || t.creationLocked)
                return t;
            t.delay = delay;
            t.elapsedDelay = 0f;
            t.delayComplete = delay <= 0f;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
                t.easeType = ease;
            return t;
        }

        // -1 loops forever; each loop restarts from the start value.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t == null || t.creationLocked)
                return t;
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }
    }
}
