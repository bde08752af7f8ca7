/*
 * Runs the top-level game loop. On wake it builds a set of handlers and chains the services and
 * FSM handlers to the network handler. Start runs the handlers once and builds a three-state scene
 * FSM. Each frame, Update advances the FSM and raises an event when Escape is pressed.
 * Connectivity changes are acted on only before the FSM exists, to retry services setup. The first
 * authorize response after setup triggers the debug loader, and CloseGame tears the app down and
 * kills its process.
 */
using System.Collections;
using Game.Fsms;
using Game.Handlers;
using Garmerel.Utils;
using Utils.Delegates.Shared;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Ui;
using Garmerel.Native.Crossplatform;
using Game.User;
using GooglePlayGames;

namespace Game.Managers
{
    public class GameThreadManager : Singleton<GameThreadManager>
    {
        public DebugLogger DebugLoad;

        private GameFsm _gameFsm;
        private string _nextState;
        private EventSystem _eventSystem;
        private RemoteDebugHandler _remoteDebugHandler;
        private RenderHandler _renderHandler;
        private GarmerelNativeHandler _garmerelNativeHandler;
        private ServicesHandler _servicesHandler;
        private GameFsmHandler _gameFsmHandler;
        private NetworkHandler _networkHandler;

        private bool _isGameHandlersInited;
        private readonly WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();

        /// <summary>
        /// Valid only after SetupGameFsm; until then _gameFsm is null and reading this throws.
        /// </summary>
        public string CurrentState
        {
            get { return _gameFsm.CurrentState.Name; }
        }

        /// <summary>
        /// Returns an empty string both before the FSM exists and while it has no previous state,
        /// such as right after entering LoadScene.
        /// </summary>
        public string PrevState
        {
            get
            {
                if (_gameFsm != null && _gameFsm.PreviousState != null)
                    return _gameFsm.PreviousState.Name;

                return string.Empty;
            }
        }

        /// <summary>
        /// Caches EventSystem.current on the first read that finds one; if it was null, the next
        /// read queries it again.
        /// </summary>
        public EventSystem EventSystem
        {
            get
            {
                if (_eventSystem == null)
                    _eventSystem = EventSystem.current;
                return _eventSystem;
            }
        }

        public bool IsGameFsmInited
        {
            set;
            get;
        }

        public bool IsServicesInited
        {
            set;
            get;
        }

        public bool IsAlive
        {
            set;
            get;
        }

        public RemoteDebugHandler RemoteDebugHandler
        {
            get { return _remoteDebugHandler; }
        }

        public GameFsmHandler GameFsmHandler
        {
            get { return _gameFsmHandler; }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            IsAlive = true;
            EventManager.ForceInitialize();
            EventManager.OnConnectivityChanged += OnConnectivityChanged;
            _remoteDebugHandler = new RemoteDebugHandler();
            _renderHandler = new RenderHandler();
            _garmerelNativeHandler = new GarmerelNativeHandler();
            _servicesHandler = new ServicesHandler();
            _gameFsmHandler = new GameFsmHandler();
            _networkHandler = new NetworkHandler();
            // Both handlers share the network handler as successor, wired here before Start calls
            // Handle on the services handler.
            _servicesHandler.Successor = _networkHandler;
            _gameFsmHandler.Successor = _networkHandler;
            // Passes true in non-debug builds and false in debug builds.
            RemoteDebugHandler.Handle(Debug.isDebugBuild == false);
        }

        private void Start()
        {
            InitializeGameHandlers();
            SetupGameFsm();
        }

        /// <summary>
        /// Does nothing until SetupGameFsm, called from Start, has set the flag; InternalCloseGame
        /// clears it again to stop the loop.
        /// </summary>
        private void Update()
        {
            if (!IsGameFsmInited)
                return;
            _gameFsm.Update();
            InputUpdate();
        }

        /// <summary>
        /// Runs on every resume (pauseStatus false), so the Facebook manager is initialized again
        /// each time the app returns to the foreground.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                FacebookManager.Instance.Initialize();
            }
        }

        private void OnDestroy()
        {
            EventManager.OnConnectivityChanged -= OnConnectivityChanged;
        }

        /// <summary>
        /// The flag makes repeat calls no-ops. Services receive the network availability as it is
        /// at this moment; OnConnectivityChanged retries them later if they were not inited.
        /// </summary>
        public void InitializeGameHandlers()
        {
            if (_isGameHandlersInited)
            {
                return;
            }
            _renderHandler.Handle(true);
            _garmerelNativeHandler.Handle(true);
            bool isNetworkAvailable = DeviceInfo.IsNetworkAvailable();
            _servicesHandler.Handle(isNetworkAvailable);
            _isGameHandlersInited = true;
        }

        /// <summary>
        /// Each call builds a new FSM that starts in LoadScene and subscribes OnAuthorize again.
        /// </summary>
        public void SetupGameFsm()
        {
            _gameFsm = new GameFsm();
            _gameFsm.AddState("LoadScene");
            _gameFsm.AddState("MenuScene");
            _gameFsm.AddState("GameScene");
            _gameFsm.EnterState("LoadScene");
            IsGameFsmInited = true;

            EventManager.OnAuthorizeResponse += OnAuthorize;
        }

        /// <summary>
        /// Unsubscribes itself, so the debug loader runs only on the first authorize response after
        /// each SetupGameFsm.
        /// </summary>
        void OnAuthorize(string data)
        {
            DebugLoad.Load();            
            EventManager.OnAuthorizeResponse -= OnAuthorize;
        }

        /// <summary>
        /// Asking for the current state returns early without clearing the splash history;
        /// otherwise the state changes at once and the history is cleared afterwards.
        /// </summary>
        public void ChangeState(string state, bool showSplash = false)
        {
            if (_gameFsm.CurrentState.Name == state)
                return;

            _nextState = state;

            ChangeStateManually();

            SplashPanelManager.Instance.CleanHistory();
        }

        public void CloseGame()
        {
            StartCoroutine(InteralCloseGame());
        }

        /// <summary>
        /// Clearing the flags first stops Update from driving the FSM. The coroutine then waits for
        /// unused assets to unload, collects garbage, freezes time and waits for the end of the
        /// frame before killing the process.
        /// </summary>
        IEnumerator InteralCloseGame()
        {
            IsGameFsmInited = false;
            IsAlive = false;
            yield return Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Time.timeScale = 0;
            yield return _waitFrame;
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        void ChangeStateManually()
        {
            _gameFsm.EnterState(_nextState);
            _nextState = null;
        }

        private void InputUpdate()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                EventManager.Instance.CallOnEscapeDown();
            }
        }

        /// <summary>
        /// Ignored once the FSM is set up. Before that, a reconnect retries services setup if they
        /// are not yet inited, then hides the splash, passing 3000.
        /// </summary>
        private void OnConnectivityChanged(bool isConnected)
        {
            if(IsGameFsmInited)
            {
                return;
            }

            if(isConnected)
            {
                bool isNetworkAvailable = DeviceInfo.IsNetworkAvailable();
                if(!IsServicesInited)                
                {
                    _servicesHandler.Handle(isNetworkAvailable);

                }

                SplashPanelManager.Instance.HideImmediately(3000);
            }
        }
    }
}
