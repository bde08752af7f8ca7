// Stand-in for the Unity engine's Animation, Animator and ParticleSystem: they keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public float normalizedTime { get; set; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }
        public AnimationState this[string name] => m_States.TryGetValue(name, out var s) ? s : m_States[name] = new AnimationState();

        /// <summary>
        /// Always returns true and stays playing until Stop, unlike Unity, which returns false when
        /// there is no default clip to play.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
        public void Sample() { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        string m_State;

        public void Play(string stateName) => m_State = stateName;
        public void SetBool(string name, bool value) => m_Bools[name] = value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
