using Game.Managers;

namespace Game.Handlers
{
    /// <summary>
    /// Starts the services once the network is there: Google Play sign-in, whose answer (signed in
    /// or not) lets the login go on. Without network it shows the no-connection splash that
    /// GameThreadManager hides when the connection comes back.
    /// </summary>
    public class ServicesHandler : Handler
    {
        public const int NoNetworkSplashId = 3000;

        public override void Handle(bool isNetworkAvailable)
        {
            if (!isNetworkAvailable)
            {
                SplashPanelManager.Instance.ShowInfinitely(NoNetworkSplashId, string.Empty, ESplashType.BadConnection);
                return;
            }
            GPGSManager.Instance.Initialize(success =>
            {
                GameThreadManager.Instance.IsServicesInited = true;
                PassOn(true);
            });
        }
    }
}
