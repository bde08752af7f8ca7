namespace Game.Handlers
{
    /// <summary>
    /// The native plug-in (DeviceInfo, SharedPrefs) needs no start here.
    /// </summary>
    public class GarmerelNativeHandler : Handler
    {
        public override void Handle(bool isEnabled)
        {
            PassOn(isEnabled);
        }
    }
}
