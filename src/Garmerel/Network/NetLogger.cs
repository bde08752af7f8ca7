using Game.Network.SerializableData;

namespace Garmerel.Network
{
    /// <summary>
    /// Match log for the remote log service. That service is not rebuilt here, so the calls are
    /// kept and do nothing.
    /// </summary>
    public class NetLogger
    {
        private static readonly NetLogger _instance = new NetLogger();

        public static NetLogger Instance
        {
            get { return _instance; }
        }

        public void StartGame()
        {
        }

        public void LogEffectInfate(GPEffectInfate effect)
        {
        }

        public void LogEffectCollapse(GPEffectCollapse effect)
        {
        }

        public void LogAbility(GPAbility ability)
        {
        }

        public void FinishGame()
        {
        }
    }
}
