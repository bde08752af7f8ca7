// Stand-in for DOTween's DG.Tweening.Sequence: tweens and callbacks placed on one timeline.
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private List<Item> _items = new List<Item>();

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        // A nested tween leaves the tween list, plays at its place (its delay added), loops at most
        // as often as it says (once if forever) and is not killed on completion.
        internal void DoInsert(float atPosition, Tween t)
        {
            if (creationLocked || t == null || !t.active || t.sequenceParent != null || t == this)
                return;
            TweenManager.Remove(t);
            t.sequenceParent = this;
            t.creationLocked = true;
            if (t.loops < 0)
                t.loops = 1;
            t.autoKill = false;
            t.isPlaying = true;
            atPosition += t.delay;
            t.delay = t.elapsedDelay = 0f;
            t.delayComplete = true;
            _items.Add(new Item { at = atPosition, tween = t });
            if (atPosition + t.FullDuration > duration)
                duration = atPosition + t.FullDuration;
        }

        internal void DoInsertCallback(float atPosition, TweenCallback callback)
        {
            if (creationLocked)
                return;
            _items.Add(new Item { at = atPosition, callback = callback });
            if (atPosition > duration)
                duration = atPosition;
        }

        internal void DoAppendInterval(float interval)
        {
            if (!creationLocked)
                duration += interval;
        }

        internal void KillNested()
        {
            foreach (var item in _items)
                if (item.tween != null)
                    TweenManager.Kill(item.tween);
        }

        internal override void Startup()
        {
            _items = _items.OrderBy(i => i.at).ToList();
        }

        // Each tween reached goes to its own time and each callback reached fires once, in the
        // order of their places; a nested tween whose target was destroyed is passed over.
        internal override void ApplyAt(float time)
        {
            float to = EaseFunction.Evaluate(easeType, time, duration) * duration;
            foreach (var item in _items)
            {
                if (item.at > to)
                    continue;
                if (item.callback != null)
                {
                    if (item.fired)
                        continue;
                    item.fired = true;
                    item.callback();
                }
                else if (item.tween.active && !item.tween.TargetDestroyed)
                {
                    item.tween.Goto(to - item.at);
                }
                if (!active)
                    return;
            }
        }

        internal override void RewindValues()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                _items[i].fired = false;
                if (_items[i].tween != null && _items[i].tween.active)
                    _items[i].tween.Rewind();
            }
        }
    }
}
