/*
 * Holds one ball's state. The mass and ground flag sit behind setters that drop unchanged writes,
 * so their listeners fire once per real change and not on every state update that repeats the old
 * value.
 */
using System;
using UnityEngine;

namespace Game.Entity
{
    /// <summary>
    /// A ball's state in the match. Mass and IsGround raise their events only when the value
    /// changes.
    /// </summary>
    public class PlayerData
    {
        public int id;
        public bool isLocal;
        public bool isNoob;
        public string nickname;
        public ushort skinId;
        public Color skinColor;
        public float radius;
        public Vector3 targetPos;
        public float Scores;

        public event Action<float> OnMassChanged;
        public event Action<bool> OnGroundPropertyChanged;

        private float _mass;
        private bool _isGround;

        public float Mass
        {
            get { return _mass; }
            set
            {
                // Exact float comparison: a mass of 10 written again as 10 raises nothing, while
                // 10.0001 raises the event.
                if (_mass == value)
                {
                    return;
                }

                _mass = value;
                // The null check skips raising when nobody subscribed; the new value is stored
                // first, so a handler that reads Mass sees it.
                if (OnMassChanged != null)
                {
                    OnMassChanged(value);
                }
            }
        }

        public bool IsGround
        {
            get { return _isGround; }
            set
            {
                if (_isGround == value)
                {
                    return;
                }

                _isGround = value;
                if (OnGroundPropertyChanged != null)
                {
                    OnGroundPropertyChanged(value);
                }
            }
        }
    }
}
