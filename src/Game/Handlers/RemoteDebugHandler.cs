namespace Game.Handlers
{
    /// <summary>
    /// Remote debugging: there is no remote debug service, so only the request is kept.
    /// </summary>
    public class RemoteDebugHandler : Handler
    {
        public bool IsEnabled { get; private set; }

        public override void Handle(bool isEnabled)
        {
            IsEnabled = isEnabled;
            PassOn(isEnabled);
        }
    }
}
