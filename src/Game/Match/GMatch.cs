using Game.Level;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Match
{
    /// <summary>
    /// The match's shared state. The game scene sets levelController and gameMode; the backend
    /// settings are loaded from Resources on first use.
    /// </summary>
    public class GMatch : FastSingleton<GMatch>
    {
        public LevelController levelController;
        public EGameMode gameMode = EGameMode.Multiplayer;

        private BackendSettings _backendSettings;

        public BackendSettings backendSettings
        {
            get
            {
                if (_backendSettings == null)
                {
                    _backendSettings = Resources.Load<BackendSettings>("Settings/BackendSettings");
                }

                return _backendSettings;
            }
        }
    }
}
