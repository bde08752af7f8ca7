// Stands in for the phone's screen and fingers: turns the player's commands into taps, typing, keys, touches and frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Lean;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Commands: tap NAME, type NAME TEXT, key escape, touch X Y SECONDS, swipe left|right,
    /// wait SECONDS, screen, quit. Frames run at 60 a second, paced to real time.
    /// </summary>
    public static class Device
    {
        private const float FrameTime = 1f / 60f;
        private const float SwipeLength = 200f;

        // Every UI component that has been enabled, in that order; destroyed ones are dropped.
        private static readonly List<UIBehaviour> s_Components = new List<UIBehaviour>();
        private static readonly HashSet<UIBehaviour> s_Known = new HashSet<UIBehaviour>(ReferenceEqualityComparer.Instance);
        private static List<Transform> s_Popups;

        internal static void Register(UIBehaviour component)
        {
            if (s_Known.Add(component))
                s_Components.Add(component);
        }

        public static string Run(string command)
        {
            var line = (command ?? string.Empty).Trim();
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return string.Empty;
            s_Popups = null;

            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    if (words.Length == 2) return Tap(words[1]);
                    int nth;
                    if (words.Length == 3 && int.TryParse(words[2], out nth) && nth > 0) return Tap(words[1], nth);
                    break;
                case "type":
                    if (words.Length >= 2)
                    {
                        var rest = line.Substring(line.IndexOf(words[1], words[0].Length, StringComparison.Ordinal) + words[1].Length);
                        return Type(words[1], rest.Trim());
                    }
                    break;
                case "key":
                    if (words.Length == 2 && words[1].ToLowerInvariant() == "escape") return Key(KeyCode.Escape);
                    break;
                case "touch":
                    float x, y, seconds;
                    if (words.Length == 4 && TryFloat(words[1], out x) && TryFloat(words[2], out y) && TryFloat(words[3], out seconds))
                        return Touch(new Vector2(x, y), seconds);
                    break;
                case "swipe":
                    if (words.Length == 2 && (words[1] == "left" || words[1] == "right")) return Swipe(words[1] == "left" ? -1f : 1f);
                    break;
                case "wait":
                    float wait;
                    if (words.Length == 2 && TryFloat(words[1], out wait))
                    {
                        Frames(wait);
                        return string.Empty;
                    }
                    break;
                case "screen":
                    if (words.Length == 1) return ShowScreen();
                    break;
                case "quit":
                    if (words.Length == 1)
                    {
                        Application.Quit();
                        return string.Empty;
                    }
                    break;
            }
            return "unknown command: " + line + " (commands: tap NAME [N], type NAME TEXT, key escape, touch X Y SECONDS, swipe left|right, wait SECONDS, screen, quit)";
        }

        // With nth, the nth of the shown buttons of that name, in the order the screen lists them
        // (pooled list items share one name).
        private static string Tap(string name, int nth = 0)
        {
            var candidates = Live().OfType<Selectable>().Where(s => (s is Button || s is Toggle) && s.gameObject.name == name).ToList();
            if (nth > 0)
                candidates = candidates.Where(s => Hidden(s) == null).OrderBy(s => Path(s.transform), PathOrder.Instance).Skip(nth - 1).Take(1).ToList();
            if (candidates.Count == 0)
                return "nothing named " + name + " to tap";
            var target = Pick(candidates, out var refusal);
            if (target == null)
                return name + " not tapped: " + refusal;

            Select(target);
            try
            {
                var toggle = target as Toggle;
                if (toggle != null)
                {
                    toggle.Press();
                    return "tapped " + name + ": " + (toggle.isOn ? "on" : "off");
                }
                ((Button)target).Press();
                return "tapped " + name;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return "tapped " + name + "; it threw " + e.GetType().Name + ": " + e.Message;
            }
        }

        private static string Type(string name, string text)
        {
            var candidates = Live().OfType<InputField>().Where(f => f.gameObject.name == name).ToList();
            if (candidates.Count == 0)
                return "no input field named " + name;
            var field = (InputField)Pick(candidates.Cast<Selectable>().ToList(), out var refusal);
            if (field == null)
                return name + " not typed into: " + refusal;

            Select(field);
            try
            {
                field.text = text;
                // onValueChanged fired at most once, for the whole text, when it was set. Unity's
                // typing raises it for each character and raises onEndEdit only when editing ends.
                // Here onEndEdit follows at once, even when the text was unchanged.
                field.onEndEdit.Invoke(field.text);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return "typed into " + name + "; it threw " + e.GetType().Name + ": " + e.Message;
            }
            return "typed into " + name + ": " + field.text;
        }

        private static string Key(KeyCode key)
        {
            Input.keyDown = key;
            try
            {
                Frames(FrameTime);
            }
            finally
            {
                Input.keyDown = null;
            }
            return string.Empty;
        }

        private static string Touch(Vector2 position, float seconds)
        {
            var finger = new LeanFinger { Index = 0, StartScreenPosition = position, LastScreenPosition = position, ScreenPosition = position };
            Input.touchCount = 1;
            try
            {
                Raise(LeanTouch.OnFingerDown, finger);
                var frames = FrameCount(seconds);
                var clock = Stopwatch.StartNew();
                for (var i = 0; i < frames; i++)
                {
                    Raise(LeanTouch.OnFingerSet, finger);
                    Frame(clock, i);
                    finger.Age += FrameTime;
                    finger.LastScreenPosition = finger.ScreenPosition;
                }
            }
            finally
            {
                Input.touchCount = 0;
            }
            Raise(LeanTouch.OnFingerUp, finger);
            return LeanTouch.Instance != null ? string.Empty : "(no LeanTouch in the scene: only Input.touchCount saw the finger)";
        }

        private static string Swipe(float direction)
        {
            var start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            var end = new Vector2(start.x + direction * SwipeLength, start.y);
            var finger = new LeanFinger { Index = 0, Age = 0.1f, StartScreenPosition = start, LastScreenPosition = end, ScreenPosition = end };
            // Only OnFingerSwipe is raised, with no down, set or up event and no frame run; Lean
            // Touch raises a swipe as the finger goes up, after those events.
            Raise(LeanTouch.OnFingerSwipe, finger);
            return LeanTouch.Instance != null ? string.Empty : "(no LeanTouch in the scene: nothing saw the swipe)";
        }

        // Lean Touch raises its events from its own Update, so only while one is in the scene; a
        // handler that throws is logged, as the engine does.
        private static void Raise(Action<LeanFinger> handlers, LeanFinger finger)
        {
            if (handlers == null || LeanTouch.Instance == null)
                return;
            try
            {
                handlers(finger);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Frames(float seconds)
        {
            var frames = FrameCount(seconds);
            var clock = Stopwatch.StartNew();
            for (var i = 0; i < frames; i++)
                Frame(clock, i);
        }

        private static int FrameCount(float seconds)
        {
            return Math.Max(1, (int)Math.Round(seconds / FrameTime));
        }

        // Waits until frame i is due, then runs it.
        private static void Frame(Stopwatch clock, int i)
        {
            var due = (int)(i * FrameTime * 1000f - clock.ElapsedMilliseconds);
            if (due > 0)
                Thread.Sleep(due);
            EngineLoop.Step(FrameTime);
        }

        private static void Select(Selectable target)
        {
            if (EventSystem.current != null)
                EventSystem.current.currentSelectedGameObject = target.gameObject;
        }

        private static string ShowScreen()
        {
            var sb = new StringBuilder();
            foreach (var canvas in Canvases())
            {
                var shown = Live().Where(c => ReferenceEquals(CanvasOf(c.transform, out _), canvas) && Hidden(c) == null).ToList();
                foreach (var view in shown.GroupBy(c => { CanvasOf(c.transform, out var top); return top; }, ReferenceEqualityComparer.Instance)
                             .OrderBy(g => ((Transform)g.Key).GetSiblingIndex()))
                {
                    var lines = new List<string>();
                    foreach (var c in view.OrderBy(c => Path(c.transform), PathOrder.Instance))
                    {
                        var line = Describe(c);
                        if (line != null)
                            lines.Add("  " + line);
                    }
                    if (lines.Count == 0)
                        continue;
                    sb.AppendLine("[" + ((Transform)view.Key).name + "]");
                    foreach (var l in lines)
                        sb.AppendLine(l);
                }
            }
            return sb.Length == 0 ? "(nothing shown)" : sb.ToString().TrimEnd();
        }

        private static string Describe(UIBehaviour c)
        {
            var text = c as Text;
            if (text != null)
                return string.IsNullOrEmpty(text.text) ? null : "\"" + text.text + "\"";
            var tmp = c as TextMeshProUGUI;
            if (tmp != null)
                return string.IsNullOrEmpty(tmp.text) ? null : "\"" + tmp.text + "\"";
            var field = c as InputField;
            if (field != null)
                return "input " + c.gameObject.name + ": \"" + field.text + "\"" + Note(field);
            var toggle = c as Toggle;
            if (toggle != null)
                return "toggle " + c.gameObject.name + " (" + (toggle.isOn ? "on" : "off") + ")" + Note(toggle);
            if (c is Button)
                return "button " + c.gameObject.name + Note((Selectable)c);
            return null;
        }

        private static string Note(Selectable s)
        {
            var refusal = Refusal(s);
            return refusal == null ? string.Empty : " [" + refusal + "]";
        }

        // The topmost candidate that can be touched, or null with the reason the topmost one can't.
        private static Selectable Pick(List<Selectable> candidates, out string refusal)
        {
            refusal = null;
            // The canvas index here is the canvas's place in the order its components were first
            // enabled, not its sortingOrder as in Unity. The first candidate that isn't refused
            // wins, so a refused button gives way to a lower one of the same name, whereas a Unity
            // tap reaches only the topmost target under the finger.
            var ordered = candidates.OrderBy(DrawOrder, PathOrder.Instance).Reverse().ToList();
            foreach (var s in ordered)
            {
                if (Refusal(s) == null)
                    return s;
            }
            refusal = Refusal(ordered[0]);
            return null;
        }

        private static string Refusal(Selectable s)
        {
            var hidden = Hidden(s);
            if (hidden != null)
                return hidden;
            if (!s.interactable)
                return "not interactable";
            for (var p = s.transform; p != null; p = p.parent)
            {
                var group = p.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && (!group.interactable || !group.blocksRaycasts))
                    return "not interactable (" + p.name + ")";
            }
            if (EventSystem.current != null && !EventSystem.current.isActiveAndEnabled)
                return "the EventSystem is disabled";
            var canvas = CanvasOf(s.transform, out var top);
            if (canvas == null)
                return "not on a canvas";
            var cover = Cover(canvas, top);
            if (cover != null)
                return "covered by " + cover.name;
            return null;
        }

        // Why the component is not seen: an inactive object, a disabled component, or a CanvasGroup
        // at alpha 0 or a disabled Canvas on it or above it; null when it is seen.
        private static string Hidden(UIBehaviour c)
        {
            if (!c.gameObject.activeInHierarchy)
                return "inactive";
            if (!c.enabled)
                return "disabled";
            for (var p = c.transform; p != null; p = p.parent)
            {
                var group = p.GetComponent<CanvasGroup>();
                // Alpha 0 counts as hidden, so Tap refuses what is under it, while Unity still
                // delivers clicks there as long as blocksRaycasts is on.
                if (group != null && group.enabled && group.alpha <= 0f)
                    return "hidden (" + p.name + ")";
                var canvas = p.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                    return "hidden (" + p.name + ")";
            }
            return null;
        }

        // Popups are the views whose name holds "Popup" (as UIManager.Init tells them apart). A shown
        // popup that takes touches covers every object under the same canvas drawn before it.
        private static Transform Cover(Transform canvas, Transform top)
        {
            if (ReferenceEquals(top, canvas))
                return null;
            var index = top.GetSiblingIndex();
            Transform cover = null;
            foreach (var popup in Popups())
            {
                // Covering goes by name and sibling order rather than by raycasting the popup's
                // graphics as Unity does, so a popup blocks earlier siblings even where they don't
                // overlap.
                if (!ReferenceEquals(popup.parent, canvas) || ReferenceEquals(popup, top) || popup.GetSiblingIndex() <= index)
                    continue;
                if (cover == null || popup.GetSiblingIndex() > cover.GetSiblingIndex())
                    cover = popup;
            }
            return cover;
        }

        // The shown popups that take touches, found once per command.
        private static List<Transform> Popups()
        {
            if (s_Popups == null)
            {
                s_Popups = new List<Transform>();
                foreach (var c in Live())
                {
                    var canvas = CanvasOf(c.transform, out var top);
                    if (canvas != null && !ReferenceEquals(top, canvas) && top.name.Contains("Popup") && !s_Popups.Contains(top) && TakesTouches(top))
                        s_Popups.Add(top);
                }
            }
            return s_Popups;
        }

        private static bool TakesTouches(Transform view)
        {
            if (!view.gameObject.activeInHierarchy)
                return false;
            for (var p = view; p != null; p = p.parent)
            {
                var group = p.GetComponent<CanvasGroup>();
                // An alpha-0 popup covers nothing here, though in Unity it still blocks raycasts
                // while blocksRaycasts is on.
                if (group != null && group.enabled && (group.alpha <= 0f || !group.blocksRaycasts))
                    return false;
            }
            return true;
        }

        // The outermost Canvas above t (or t itself), and the object under it that holds t.
        private static Transform CanvasOf(Transform t, out Transform top)
        {
            Transform canvas = null;
            top = null;
            Transform below = null;
            for (var p = t; p != null; below = p, p = p.parent)
            {
                if (p.GetComponent<Canvas>() != null)
                {
                    canvas = p;
                    top = below ?? p;
                }
            }
            return canvas;
        }

        private static List<int> DrawOrder(Selectable s)
        {
            var canvas = CanvasOf(s.transform, out _);
            var order = new List<int> { canvas == null ? -1 : Canvases().IndexOf(canvas) };
            order.AddRange(Path(s.transform));
            return order;
        }

        private static List<Transform> Canvases()
        {
            return Live().Select(c => CanvasOf(c.transform, out _)).Where(c => c != null).Distinct(ReferenceEqualityComparer.Instance).Cast<Transform>().ToList();
        }

        // Sibling indices from the root down to t.
        private static List<int> Path(Transform t)
        {
            var path = new List<int>();
            for (var p = t; p != null; p = p.parent)
                path.Insert(0, p.GetSiblingIndex());
            return path;
        }

        private static List<UIBehaviour> Live()
        {
            s_Components.RemoveAll(c =>
            {
                if (c != null) return false;
                s_Known.Remove(c);
                return true;
            });
            return s_Components.ToList();
        }

        private static bool TryFloat(string s, out float value)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private class PathOrder : IComparer<List<int>>
        {
            public static readonly PathOrder Instance = new PathOrder();

            public int Compare(List<int> a, List<int> b)
            {
                for (var i = 0; i < Math.Min(a.Count, b.Count); i++)
                {
                    if (a[i] != b[i])
                        return a[i].CompareTo(b[i]);
                }
                return a.Count.CompareTo(b.Count);
            }
        }
    }
}
