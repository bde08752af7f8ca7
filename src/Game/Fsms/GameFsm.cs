using Game.Managers;
using UnityEngine.SceneManagement;

namespace Game.Fsms
{
    /// <summary>
    /// The scene states: LoadScene waits for the profile and the library, MenuScene shows the menu,
    /// GameScene shows the match (its level greets the game server).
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
                    return new SceneState(name, "Game");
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
                // The popups of the scene being left go with it.
                Game.UI.UIManager.Instance.PopupNavigationController.UnloadAll();
                SceneManager.LoadScene(_scene);
            }
        }
    }
}
