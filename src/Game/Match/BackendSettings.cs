using UnityEngine;

namespace Game.Match
{
    /// <summary>
    /// Where the servers are: the canvas HTTP endpoint and the lobby's TCP port
    /// (Resources/Settings/BackendSettings).
    /// </summary>
    [CreateAssetMenu(fileName = "BackendSettings", menuName = "Game/Settings/Backend", order = 1)]
    public class BackendSettings : ScriptableObject
    {
        public string CanvasUrl;
        public int SocketPort;
    }
}
