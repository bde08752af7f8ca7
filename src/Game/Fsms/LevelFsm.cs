namespace Game.Fsms
{
    /// <summary>
    /// The match's states (Initialization, Loading, Preparation, Ready). The match is run by the
    /// game server's commands, so the states only record where the level is.
    /// </summary>
    public class LevelFsm : Fsm
    {
        protected override FsmState CreateState(string name)
        {
            return null;
        }
    }
}
