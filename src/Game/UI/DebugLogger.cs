using UnityEngine;

namespace Game.Ui
{
    /// <summary>
    /// Remote debug console, loaded once the player is authorized. The console service is not
    /// rebuilt here, so Load is kept and does nothing.
    /// </summary>
    public class DebugLogger : MonoBehaviour
    {
        public void Load()
        {
        }
    }
}
