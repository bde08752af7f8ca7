namespace Game.Handlers
{
    /// <summary>
    /// The scene-state side of the chain; it passes on to the network handler.
    /// </summary>
    public class GameFsmHandler : Handler
    {
        public override void Handle(bool isEnabled)
        {
            PassOn(isEnabled);
        }
    }
}
