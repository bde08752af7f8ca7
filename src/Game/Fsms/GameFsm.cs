using Game.Managers;
using UnityEngine.SceneManagement;

namespace Game.Fsms
{
    /// <summary>
    /// The scene states: LoadScene waits for the profile and the library, MenuScene shows the menu,
    /// GameScene shows the match and greets the game server it has just connected to.
    /// </summary>
    public class GameFsm : Fsm
    {
        /// <summary>The lobby's host, from the canvas response.</summary>
        public static string API_URL;

        protected override FsmState CreateState(string name)
        {
            switch (name)
            {
                case "LoadScene":
                    return new LoadSceneState(name);
                case "MenuScene":
                    return new SceneState(name, "Menu");
                case "GameScene":
                    return new GameSceneState(name);
            }
            return null;
        }

        class LoadSceneState : FsmState
        {
            private bool _isAuthorized;

            public LoadSceneState(string name) : base(name) { }

            public override void Enter()
            {
                EventManager.OnAuthorizeResponse += OnAuthorize;
            }

            public override void Update()
            {
                var lobby = NetworkClientManager.Instance.LobbyServer;
                if (_isAuthorized && lobby != null && lobby.IsGameLibraryLoaded)
                    GameThreadManager.Instance.ChangeState("MenuScene", true);
            }

            public override void Exit()
            {
                EventManager.OnAuthorizeResponse -= OnAuthorize;
            }

            void OnAuthorize(string json)
            {
                _isAuthorized = true;
            }
        }

        class SceneState : FsmState
        {
            private readonly string _scene;

            public SceneState(string name, string scene) : base(name)
            {
                _scene = scene;
            }

            public override void Enter()
            {
                SceneManager.LoadScene(_scene);
            }
        }

        class GameSceneState : SceneState
        {
            public GameSceneState(string name) : base(name, "Game") { }

            public override void Enter()
            {
                base.Enter();
                NetworkClientManager.Instance.ConnectToGameServer();
            }
        }
    }
}
