using System.Collections.Generic;

namespace Game.Fsms
{
    /// <summary>
    /// A named state of an Fsm. Enter runs when the machine enters it, Update every frame while it
    /// is current, Exit when the machine leaves it.
    /// </summary>
    public class FsmState
    {
        public string Name { get; private set; }

        public FsmState(string name)
        {
            Name = name;
        }

        public virtual void Enter() { }
        public virtual void Update() { }
        public virtual void Exit() { }
    }

    /// <summary>
    /// A state machine over named states. CreateState decides what each name does; a name it does
    /// not know gets a state with no behaviour.
    /// </summary>
    public abstract class Fsm
    {
        private readonly Dictionary<string, FsmState> _states = new Dictionary<string, FsmState>();

        public FsmState CurrentState { get; private set; }
        public FsmState PreviousState { get; private set; }

        public void AddState(string name)
        {
            _states[name] = CreateState(name) ?? new FsmState(name);
        }

        public void EnterState(string name)
        {
            if (CurrentState != null)
                CurrentState.Exit();
            PreviousState = CurrentState;
            CurrentState = _states[name];
            CurrentState.Enter();
        }

        public void Update()
        {
            if (CurrentState != null)
                CurrentState.Update();
        }

        protected abstract FsmState CreateState(string name);
    }
}
