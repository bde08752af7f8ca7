/*
 * Runs the login in order: Initialize, then the canvas request, whose callback connects to the
 * lobby.
 */
using Game.Fsms;
using Game.Managers;
using Game.Match;

namespace Game.Handlers
{
    /// <summary>
    /// The login: canvas request, lobby connect, then authorize, library and session.
    /// </summary>
    public class NetworkHandler : Handler
    {
        public override void Handle(bool isEnabled)
        {
            var network = NetworkClientManager.Instance;
            network.Initialize();
            network.CanvasOnMasterServer(() =>
            {
                // This handler is added before Connect is called, so it is in place when the
                // connect ends; authorize, library and session requests then go out together.
                network.OnLobbyConnectEnd += () =>
                {
                    network.AuthorizeOnMasterServer();
                    network.LoadGameLibrary();
                    network.SessionOnMasterServer();
                };
                network.LobbyServer.Connect(GameFsm.API_URL, GMatch.Instance.backendSettings.SocketPort);
            });
            // Passes on at once, without waiting for the canvas reply or the lobby connect.
            PassOn(isEnabled);
        }
    }
}
