/*
 * Owns the lobby and game server connections and turns each lobby call into a packet built by
 * LobbyRequestBuilder, mostly tagged with the stored unique id and pid. Initialize must run before
 * Update starts pumping both servers. A lobby disconnect reconnects straight to GameFsm.API_URL,
 * and a game server connect switches the game to GameScene. CanvasOnMasterServer goes through
 * Garmerel.Server.GameServer.Instance rather than the lobby, and its response sets the unique id,
 * pid and API URL that later requests read. API maps an enum value to the sender for that request,
 * where one exists.
 */
using System;
using Game.Network.SerializableData;
using Utils.Delegates.Shared;
using UnityEngine;
using Game.Network;
using Garmerel.Server;
using Game.User;
using Game.Network.RuntimeData;
using Garmerel.Utils;
using Game.Fsms;
using GooglePlayGames;
using Garmerel.Native.Crossplatform;
using GameServer = Game.Network.GameServer;

namespace Game.Managers
{
    public class NetworkClientManager : Singleton<NetworkClientManager>
    {
        /// <summary>
        /// Filled from the canvas response; stays 0 until CanvasOnMasterServer succeeds, and is
        /// sent with most lobby requests.
        /// </summary>
        public int pid = 0;
        public bool isExitByDisconnect = false;
        public string exitReason = string.Empty;
        /// <summary>
        /// A one-shot hook: it is invoked on the next lobby connect and then cleared, so each
        /// subscriber has to subscribe again for later connects.
        /// </summary>
        public event VoidDelegate OnLobbyConnectEnd;

        /// <summary>
        /// Used only by ConnectToGameServer, which puts this prefix in front of the unique id.
        /// </summary>
        public string Platform
        {
            get { return "and."; }
        }

        public LobbyServer LobbyServer
        {
            get { return _lobbyServer; }
        }

        public GameServer GameServer
        {
            get { return _gameServer; }
        }

        public bool IsMasterConnected
        {
            private set;
            get;
        }

        public bool IsGameConnected
        {
            private set;
            get;
        }

        public JoinHackData HackJoinData
        {
            get { 
                return _hackJoinData; 
            }
        }

        private LobbyServer _lobbyServer;
        private GameServer _gameServer;
        private bool _isInited;
        /// <summary>
        /// Stays null until OnOneSignalIdsAvailable fires; Authorize and Join send whatever value
        /// is here at the time.
        /// </summary>
        private string _oneSignalId;
        private AlertPopup _connectivityAlert;
        private JoinHackData _hackJoinData;
        private ForceData _forceData;

        protected override void OnAwake()
        {
            base.OnAwake();
            EventManager.OnOneSignalIdsAvailable += OnOneSignalIdsAvailable;
            EventManager.OnConnectivityChanged += OnConnectivityChanged;
        }

        /// <summary>
        /// Update does nothing until this has run. After it, both server objects exist and the
        /// lobby reports connects and disconnects back here.
        /// </summary>
        public void Initialize()
        {
            _lobbyServer = new LobbyServer {onConnect = OnLobbyServerConnect, onDisconnect = OnLobbyServerDisconnect};
            _gameServer = new GameServer { onConnect = OnGameServerConnect };
            _isInited = true;            
        }       

        /// <summary>
        /// Removes the event subscriptions and disconnects whichever servers were created.
        /// </summary>
        void OnDestroy()
        {
            EventManager.OnOneSignalIdsAvailable -= OnOneSignalIdsAvailable;
            EventManager.OnConnectivityChanged -= OnConnectivityChanged;

            if (_gameServer != null)
                _gameServer.Disconnect();

            if (_lobbyServer != null)
                _lobbyServer.Disconnect();
        }

        /// <summary>
        /// Pumps the lobby first and then the game server, once per frame.
        /// </summary>
        private void Update()
        {
            if (!_isInited)
                return;

            if (_lobbyServer != null)
                _lobbyServer.Update();

            _gameServer.Update();
        }

        /// <summary>
        /// Clears the hook after invoking it, so the callback does not fire again on a reconnect.
        /// </summary>
        private void OnLobbyServerConnect()
        {
            IsMasterConnected = true;
            if (OnLobbyConnectEnd != null)
            {
                OnLobbyConnectEnd.Invoke();
                OnLobbyConnectEnd = null;
            }
        }

        /// <summary>
        /// Reconnects at once to the API URL taken from the canvas response, on port 80 with the
        /// third argument true.
        /// </summary>
        private void OnLobbyServerDisconnect()
        {
            IsMasterConnected = false;
            _lobbyServer.Connect(GameFsm.API_URL, 80, true);
        }

        /// <summary>
        /// Passes true for the showSplash argument of ChangeState.
        /// </summary>
        private void OnGameServerConnect()
        {            
            IsGameConnected = true;
            GameThreadManager.Instance.ChangeState("GameScene", true);
        }

        /// <summary>
        /// viewer_id falls back to "unknown" when no unique id is stored. external_token carries
        /// the Google ID token only while the local user is signed in, and is empty otherwise.
        /// </summary>
        public void CanvasOnMasterServer(Action callback)
        {
            var request = new Query
            {
                platform = DeviceInfo.Platform,
                method = "canvas"
            };
            request.Add("viewer_id", string.IsNullOrEmpty(SharedPrefs.UniqueId) ? "unknown" : SharedPrefs.UniqueId);
            request.Add("external_token", Social.localUser.authenticated ? PlayGamesPlatform.Instance.GetIdToken() : string.Empty);
            request.Add("pf_output", "flashvars");
            Debug.LogFormat("send canvas {0}", request.method);
            Garmerel.Server.GameServer.Instance.TrySendRequest<CanvasResponse>(request, (status, respose) =>
            {
                if (status == Garmerel.Server.GameServer.ResponseStatus.Success)
                {
                    // Stores the whole response and overwrites the unique id, pid and API URL that
                    // every later lobby and connect request reads.
                    RemoteMutableData.canvasData = respose;
                    SharedPrefs.UniqueId = respose._game.game.authvars.platformId;
                    pid = respose._game.game.pid;
                    GameFsm.API_URL = respose._game.game.apiUrl;
                    Debug.LogFormat("get canvas UniqueId {0} pid {1} HOST_PROD {2}", respose._game.game.authvars.platformId, pid, GameFsm.API_URL);
                    // Saves the new unique id to local storage so it is reused on the next launch.
                    SharedPrefs.Save("/Garmerel", "Balls_100.id", SharedPrefs.UniqueId);
                    AppsFlyerManager.Instance.SendUniqueIdGenerated();
                }
                else
                {
                    Debug.LogError("canvas send error, response status : " + status + " query : " + request.method);
                }
                // The callback runs after both success and failure, so callers continue even when
                // the canvas data was not updated.
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Shows a loader splash with no time limit before sending; the request carries the pid,
        /// the OneSignal id and whether this is a debug build.
        /// </summary>
        public void AuthorizeOnMasterServer()
        {
            SplashPanelManager.Instance.ShowInfinitely(ApiManager.Instance.UniqueId,
                RemoteMutableData.localeData.response.locale.authorizeLoader, ESplashType.Loader);
            
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.Authorize)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid)
                      .SetOneSignalId(_oneSignalId)
                      .SetDebugBuildFlag(Debug.isDebugBuild);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        public void LoadGameLibrary()
        {
            SplashPanelManager.Instance.ShowInfinitely(ApiManager.Instance.UniqueId,
                RemoteMutableData.localeData.response.locale.libraryLoader, ESplashType.Loader);

            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.Library).SetLocale().WithPlatformId(SharedPrefs.UniqueId);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        public void SessionOnMasterServer()
        {
            // For example, "1080x1920" on a 1080-by-1920 portrait screen.
            var resolution = Screen.width + "x" + Screen.height;
            var osVersion = DeviceInfo.Platform + " " + DeviceInfo.OSVersion;
            var versionName = string.Empty;


            // With BundleVersion "1.2.3" and VersionCode "45", the joined string is "1.2.345", and
            // removing the dots gives "12345". The dot-free string is what gets sent as analytics
            // info.
            versionName = (DeviceInfo.BundleVersion + DeviceInfo.VersionCode);
            versionName = versionName.Replace(".", string.Empty);
            // A joined string that is not all digits or is too long for an int leaves it at 0.
            int.TryParse(versionName, out var buildVersion);
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.Session)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetAnalyticsInfo(DeviceInfo.SystemLanguage, SystemInfo.deviceModel, osVersion, resolution, versionName);            
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// networkType is passed through to the request unchanged.
        /// </summary>
        public void StatsOnMasterServer(string networkType)
        {
            SplashPanelManager.Instance.ShowInfinitely(ApiManager.Instance.UniqueId,
                RemoteMutableData.localeData.response.locale.statsLoader, ESplashType.Loader);

            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.Stats)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid)
                      .SetNetworkType(networkType);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// Sends only the hand abilities that SetHandAbilities adds, tagged with the unique id and
        /// pid.
        /// </summary>
        public void HandOnMasterServer()
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.SetHandAbilities)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid)
                      .SetHandAbilities();            
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// This method, SkinOnMasterServer and GestureOnMasterServer build the same player-info
        /// payload and differ only in the API value.
        /// </summary>
        public void NicknameOnMasterServer()
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.SetNickName)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid)
                      .SetPlayerInfo();            
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        public void SkinOnMasterServer()
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.SetSkin)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid)
                      .SetPlayerInfo();            
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        public void GestureOnMasterServer()
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.SetGesture)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid)
                      .SetPlayerInfo();            
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// Carries no pid, unlike most requests.
        /// </summary>
        public void AdOnMasterServer(int adId, string adAction)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.Ad)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetAdInfo(adId, adAction);            
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// Shows the stats loader text while the request is pending.
        /// </summary>
        public void TopHundredOnMasterServer()
        {            
            SplashPanelManager.Instance.ShowInfinitely(ApiManager.Instance.UniqueId,
                RemoteMutableData.localeData.response.locale.statsLoader, ESplashType.Loader);
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.TopHundred)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// A minimal request that carries only the unique id and pid.
        /// </summary>
        public void PingLobbyServer()
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.PingLobby)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// In debug builds, a hack mass of 0 or less, for example when SetJoinHack was never
        /// called, is replaced with the start mass from remote control data, and hand unlock is
        /// turned off.
        /// </summary>
        public void JoinToGameServer()
        {
            var requestBuilder = new LobbyRequestBuilder();
            if (Debug.isDebugBuild && _hackJoinData.mass <= 0)
            {
                _hackJoinData.mass = (int)RemoteMutableData.controlData.response.control.client.start.mass;
                _hackJoinData.unlock = false;
            }

            // The forced unlock is on while the game tutorial is unfinished. Local data is saved
            // before the join packet is sent.
            _forceData.unlock = !LocalData.Instance.Tutor.gameTutorialFinished;
            LocalData.Instance.Save();
            SplashPanelManager.Instance.ShowInfinitely(ApiManager.Instance.UniqueId,
                RemoteMutableData.localeData.response.locale.joinToGameLoader, ESplashType.Loader);
            requestBuilder.API(EServerApi.Join)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetProcessId(pid)
                      .SetPlayerInfo()
                      .SetOneSignalId(_oneSignalId)
                      .SetHandAbilities()
                      .SetHackJoin(_hackJoinData)
                      .SetForceData(_forceData);

            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// The bank id, SKU and purchase token are passed through to the request unchanged.
        /// </summary>
        public void ReportPurchase(string bankId, string sku, string purchaseToken)
        {
            SplashPanelManager.Instance.ShowInfinitely(ApiManager.Instance.UniqueId,
                RemoteMutableData.localeData.response.locale.purchaseLoader, ESplashType.Loader);
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.Purchase)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .ReportBankInfo(bankId, sku, purchaseToken);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// Sends the market item id with only the unique id and no pid.
        /// </summary>
        public void ReportMarketBuy(int id)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.MarketBuy)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .ReportMarketInfo(id);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// This and ResetDailyQuest send only the API value and the unique id.
        /// </summary>
        public void ReportDailyQuestComplete()
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.DailyQuestComplete)
                      .WithPlatformId(SharedPrefs.UniqueId);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        public void ResetDailyQuest()
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.ResetDailyQuest)
                      .WithPlatformId(SharedPrefs.UniqueId);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// stage is sent as given; ReportLobbyTutorialStep sends the same stage field plus a step
        /// number.
        /// </summary>
        public void ReportTutorialComplete(string stage)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.TutorialComplete)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .setTutorialStage(stage);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        public void ReportLobbyTutorialStep(string stage, int step)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.SetLobbyTutorialStep)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .setTutorialStage(stage)
                      .setLobbyTutorialStep(step);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// The ability name is sent as given; AddAbility also sends a fragment count, and
        /// AddAbilities sends only a count.
        /// </summary>
        public void ReportAbilityUpgrade(string ability)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.UpgradeAbility)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .ReportUpgradeAbility(ability);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        public void AddAbility(string ability, int fragmentsAmount)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.AddAbility)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .ReportAddAbility(ability, fragmentsAmount);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        public void AddAbilities(int fragmentsAmount)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.AddAbilities)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .ReportAddAbilities(fragmentsAmount);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// amount is sent as given, with no range check here.
        /// </summary>
        public void SetXp(int amount)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.SetXp)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .ReportSetXp(amount);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// Only stores the values; they take effect on the next JoinToGameServer. In debug builds,
        /// a startMass of 0 or less is replaced there with the remote start mass.
        /// </summary>
        public void SetJoinHack(int startMass, bool handAbilityOnStart)
        {
            _hackJoinData = new JoinHackData
            {
                mass = startMass,
                unlock = handAbilityOnStart
            };
        }

        public void ClearAbilities()
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.ClearAbilities)
                      .WithPlatformId(SharedPrefs.UniqueId);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// Sends the currency type and amount as given, without a pid.
        /// </summary>
        public void AddCurrency(string type, int amount)
        {
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder.API(EServerApi.AddCurrency)
                      .WithPlatformId(SharedPrefs.UniqueId)
                      .SetHackCurrency(type, amount);
            _lobbyServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// The only request sent to the game server instead of the lobby. Its platform id is the
        /// prefix plus the unique id, and its process id comes from LobbyServer.PID, not from the
        /// pid field.
        /// </summary>
        public void ConnectToGameServer()
        {
            SplashPanelManager.Instance.ShowInfinitely(ApiManager.Instance.UniqueId, RemoteMutableData.localeData.response.locale.connectLoader, ESplashType.Loader);
            var requestBuilder = new LobbyRequestBuilder();
            requestBuilder
                .API(EServerApi.Connect)
                .SetProjectName("ballsgame")
                .WithPlatformId(Platform + SharedPrefs.UniqueId)
                .SetProcessId(LobbyServer.PID);
            _gameServer.Send(requestBuilder.ConvertToNetPacket());
        }

        /// <summary>
        /// Returns the sender for the given request, or null when there is none. For example,
        /// API(EServerApi.Join) returns JoinToGameServer, while Register and Stats only log and
        /// return null. Callers must check the result for null before invoking it.
        /// </summary>
        public Action API(EServerApi api)
        {
            Action result = null;
            switch (api)
            {
                case EServerApi.Unknown:
                    break;
                case EServerApi.Library:
                    result = LoadGameLibrary;
                    break;
                case EServerApi.Authorize:
                    result = AuthorizeOnMasterServer;
                    break;
                case EServerApi.Connect:
                    result = ConnectToGameServer;
                    break;
                case EServerApi.DailyQuestComplete:
                    result = ReportDailyQuestComplete;
                    break;
                case EServerApi.Join:
                    result = JoinToGameServer;
                    break;
                case EServerApi.MarketBuy:
                    break;
                case EServerApi.Purchase:
                    break;
                case EServerApi.Register:
                    Debug.LogFormat("RegisterOnMasterServer");
                    break;
                case EServerApi.Session:
                    result = SessionOnMasterServer;
                    break;
                case EServerApi.Stats:

                    Debug.LogFormat("StatsOnMasterServer");
                    break;
                case EServerApi.TopHundred:
                    result = TopHundredOnMasterServer;
                    break;
                case EServerApi.Ad:
                    break;
                case EServerApi.TutorialComplete:
                    break;
                case EServerApi.UpgradeAbility:
                    break;
                case EServerApi.SetLobbyTutorialStep:
                    break;
                case EServerApi.Canvas:
                    break;
                case EServerApi.ResetDailyQuest:
                    result = ResetDailyQuest;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Keeps only the user id; the push token is logged nowhere and is not stored.
        /// </summary>
        private void OnOneSignalIdsAvailable(string userId, string pushToken)
        {
            Debug.Log("One signal id : " + userId);
            _oneSignalId = userId;
        }

		private void OnConnectivityChanged(bool isConnected)
		{
			
		}
    }
}
