namespace Game.Handlers
{
    /// <summary>
    /// Rendering set-up; the quality itself is applied by the level from LocalData.
    /// </summary>
    public class RenderHandler : Handler
    {
        public override void Handle(bool isEnabled)
        {
            PassOn(isEnabled);
        }
    }
}
