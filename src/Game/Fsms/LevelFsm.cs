using Game.Managers;

namespace Game.Fsms
{
    /// <summary>
    /// The match's states (Initialization, Loading, Preparation, Ready). The match is run by the
    /// game server's commands: Initialization greets the game server the level has connected to,
    /// the other states only record where the level is.
    /// </summary>
    public class LevelFsm : Fsm
    {
        protected override FsmState CreateState(string name)
        {
            return name == "Initialization" ? new InitializationState(name) : null;
        }

        class InitializationState : FsmState
        {
            public InitializationState(string name) : base(name) { }

            public override void Enter()
            {
                NetworkClientManager.Instance.ConnectToGameServer();
            }
        }
    }
}
