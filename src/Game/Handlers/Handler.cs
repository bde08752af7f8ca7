namespace Game.Handlers
{
    /// <summary>
    /// A link of the start-up chain: does its own part in Handle and passes on to Successor.
    /// </summary>
    public abstract class Handler
    {
        public Handler Successor { get; set; }

        public abstract void Handle(bool isEnabled);

        protected void PassOn(bool isEnabled)
        {
            if (Successor != null)
                Successor.Handle(isEnabled);
        }
    }
}
