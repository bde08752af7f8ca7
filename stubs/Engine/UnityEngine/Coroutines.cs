// Stand-in for the Unity engine's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, WWW).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>
    /// Has only isDone, unlike Unity's AsyncOperation, which also offers progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { Frame, Seconds, EndOfFrame, Other }

        readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        Wait m_Wait;
        int m_Frame;
        float m_Until;
        object m_Other;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
            EngineLoop.s_Coroutines.Remove(this);
        }

        bool Ready(bool endOfFrame)
        {
            switch (m_Wait)
            {
                // Nothing is rendered here, so the end of the frame comes right after LateUpdate,
                // within the same EngineLoop.Step.
                case Wait.EndOfFrame: return endOfFrame;
                case Wait.Frame: return !endOfFrame && Time.frameCount > m_Frame;
                case Wait.Seconds: return !endOfFrame && Time.frameCount > m_Frame && Time.time >= m_Until;
                default: return !endOfFrame && (m_Other is Coroutine c ? c.m_Done : ((AsyncOperation)m_Other).isDone);
            }
        }

        internal static void RunAll(bool endOfFrame)
        {
            foreach (var co in EngineLoop.s_Coroutines.ToArray())
                if (!co.m_Done && co.Ready(endOfFrame)) co.Advance();
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Advance()
        {
            while (!m_Done)
            {
                var e = m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                m_Frame = Time.frameCount;
                switch (e.Current)
                {
                    case WaitForSeconds w: m_Wait = Wait.Seconds; m_Until = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; return;
                    case Coroutine c when !c.m_Done: m_Wait = Wait.Other; m_Other = c; return;
                    case AsyncOperation a when !a.isDone: m_Wait = Wait.Other; m_Other = a; return;
                    case Coroutine _: continue;
                    case AsyncOperation _: continue;
                    case IEnumerator nested: m_Stack.Push(nested); continue;
                    default: m_Wait = Wait.Frame; return;
                }
            }
        }
    }

    // Reads local (file://) addresses at once; other addresses report an error.
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        public string text { get; }
        public string error { get; }
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (!uri.IsFile) error = "Only local addresses can be read here: " + url;
                else text = File.ReadAllText(uri.LocalPath);
            }
            catch (Exception e) { error = e.Message; }
        }

        public void Dispose() { }
    }
}
