/*
 * Runs the client side of the lobby socket. It owns one TCP connection set to big-endian, wires
 * that connection's callbacks in the constructor, and pumps it through Update. Each received
 * packet is read as one JSON string and sent through ExecuteApi. ExecuteApi checks for a redirect
 * while in the menu scene, shows an alert for an error payload, stamps the server time, drops
 * overdue replies, then dispatches first on requestId and then on the event name. Handlers write
 * their results into shared state: the static RemoteMutableData fields, LocalData, and the
 * Hostname and PID kept here. A socket error starts a delayed reconnect coroutine on the game
 * thread manager.
 */
using System;
using System.Collections;
using System.Timers;
using Game.Fsms;
using Game.Managers;
using Game.Match;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Garmerel.Native.Crossplatform;
using Utils.Delegates.Shared;
using Garmerel.Network;
using Garmerel.Utils;
using UnityEngine;
using CanvasAPIResponse = Game.Network.SerializableData.CanvasResponse;
using EventManager = Game.Managers.EventManager;
using NetConnection = Garmerel.Network.NetConnection;
using VoidDelegate = Utils.Delegates.Shared.VoidDelegate;

namespace Game.Network
{
    public class LobbyServer {
        /// <summary>
        /// Raised from OnConnected before the reconnect flag is cleared and the splashes are
        /// hidden; onDisconnect is raised from OnDisconnected before any scene change.
        /// </summary>
        public Utils.Delegates.Shared.VoidDelegate onConnect;
        public Utils.Delegates.Shared.VoidDelegate onDisconnect;

        /// <summary>
        /// Readonly and created once, so the callbacks subscribed in the constructor stay attached
        /// for the lifetime of this server, across reconnects.
        /// </summary>
        private readonly NetLobbyConnection _connection;
        /// <summary>
        /// Both _pid and _hostname are written only by HandleJoinResponse and keep their last
        /// values until the next join.
        /// </summary>
        private int _pid;
        private string _hostname;
        /// <summary>
        /// Set true when TryReconnect starts and cleared only by OnConnected, so it stays true
        /// through the reconnect delay and the connect attempt.
        /// </summary>
        public bool IsReconnecting;

        public LobbyServer() {
            _connection = new NetLobbyConnection(System.Net.Sockets.ProtocolType.Tcp) {
                LittleEndian = false
            };

            _connection.OnConnect += OnConnected;
            _connection.OnDisсonnect += OnDisconnected;
            _connection.OnError += OnError;
            _connection.OnPacket += OnReceived;
        }

        /// <summary>
        /// Becomes true only when a library response carries a non-null scene; nothing here sets it
        /// back to false.
        /// </summary>
        public bool IsGameLibraryLoaded { get; private set; }
        /// <summary>
        /// Set only by a register response with a non-empty platformId.
        /// </summary>
        public bool IsRegisterComplete { get; private set; }
        public int PID {
            get { return _pid; }
        }
        public string Hostname {
            get { return _hostname; }
        }

        /// <summary>
        /// Forwards to the connection's InvokeEvents, the only point where this class pumps the
        /// connection.
        /// </summary>
        public void Update() {
            _connection.InvokeEvents();
        }

        /// <summary>
        /// Splash 800 is the one Connect shows, so a successful connect closes the loader that
        /// Connect opened, along with splash 802.
        /// </summary>
        private void OnConnected() {
            if (onConnect != null)
                onConnect();

            IsReconnecting = false;
            SplashPanelManager.Instance.HideImmediately(800);
            SplashPanelManager.Instance.HideImmediately(802);
        }

        /// <summary>
        /// A disconnect sends the client back to MenuScene only when the previous state was
        /// GameScene; in any other state the scene is left alone.
        /// </summary>
        private void OnDisconnected() {
            Debug.Log("Lobby. OnDisconnected.");
            if (onDisconnect != null)
                onDisconnect();

            if (GameThreadManager.Instance.PrevState == "GameScene") {
                GameThreadManager.Instance.ChangeState("MenuScene", true);
            }
        }

        /// <summary>
        /// Only SocketException starts a reconnect; other exceptions are only logged. Each socket
        /// error starts its own TryReconnect coroutine.
        /// </summary>
        private void OnError(Exception exception) {
            Debug.Log("Handle lobby server exception : " + exception);
            if (exception is System.Net.Sockets.SocketException) {
                Debug.Log("Handle unknown host exception");
                GameThreadManager.Instance.StartCoroutine(TryReconnect());
            }
        }

        /// <summary>
        /// ExecuteApi has to finish before the packet goes back to the pool, because it reads the
        /// packet's string; the packet goes back even when it throws.
        /// </summary>
        private void OnReceived(NetPacket packet) {
            try {
                ExecuteApi(packet);
            }
            finally {
                NetPool.Instance.ReleasePacket(packet);
            }
        }

        /// <summary>
        /// Reads the delay from controlData, so a library response must have filled it before a
        /// socket error arrives. The reconnect targets GameFsm.API_URL, which a redirect may have
        /// changed, rather than the host first given to Connect. No splash is shown here, unlike
        /// Connect.
        /// </summary>
        private IEnumerator TryReconnect() {
            IsReconnecting = true;

            yield return new WaitForSeconds(RemoteMutableData.controlData.response.control.client.lobbyReconnectTime);
            Debug.LogFormat("Lobby server reconnect Host {0} Port {1}", GameFsm.API_URL, FastSingleton<GMatch>.Instance.backendSettings.SocketPort);
            _connection.Connect(GameFsm.API_URL, FastSingleton<GMatch>.Instance.backendSettings.SocketPort, true);
        }

        /// <summary>
        /// isReconnect only chooses the BadConnection splash style instead of Loader; it is not
        /// passed on to the connection. The splash stays up until OnConnected hides id 800.
        /// </summary>
        public void Connect(string host, int port, bool isReconnect = false) {
            ESplashType splash = ESplashType.Loader;

            if (isReconnect) {
                splash = ESplashType.BadConnection;
            }

            SplashPanelManager.Instance.ShowInfinitely(800, RemoteMutableData.localeData.response.locale.lobbyServerLoader, splash);
            _connection.Connect(host, port);
        }

        public void Send(NetPacket packet) {
            _connection.Send(packet);
        }

        public void Disconnect() {
            _connection.Disconnect();
        }

        /// <summary>
        /// An empty or missing platformId changes nothing and leaves IsRegisterComplete false.
        /// Otherwise the id becomes SharedPrefs.UniqueId, is saved to a file, the analytics manager
        /// is notified, and the flag is set.
        /// </summary>
        private void HandleRegisterResponse(string json) {
            var result = JsonUtility.FromJson<MasterResponseData<RegisterResponse>>(json);

            if (!string.IsNullOrEmpty(result.response.platformId)) {
                SharedPrefs.UniqueId = result.response.platformId;
                SharedPrefs.Save("/Garmerel", "Balls_100.id", SharedPrefs.UniqueId);
                AppsFlyerManager.Instance.SendUniqueIdGenerated();
                IsRegisterComplete = true;
            }
        }

        /// <summary>
        /// The response is expected as "host/pid", for example "eu1/42" gives host eu1 and pid 42;
        /// a join with no response (an error) leaves the host empty and the pid 0.
        /// </summary>
        private void HandleJoinResponse(string json) {
            var result = JsonUtility.FromJson<SerializableData.JoinResponse>(json);

            // A null response is turned into an empty string, so Split returns one empty element
            // and split[0] always exists.
            var split = (result.response ?? string.Empty).Split('/');
            _hostname = split[0];
            // Convert.ToInt32 throws when the part after the slash is not a number.
            _pid = split.Length > 1 ? Convert.ToInt32(split[1]) : 0;

            if (!string.IsNullOrEmpty(_hostname)) {
                // new DateTime() is DateTime.MinValue, which resets the arena lifetime before the
                // game server connect starts.
                LocalData.Instance.ArenaLifeTime = new DateTime();
                // The game server is reached on port 80 at the join hostname with a fixed domain
                // suffix appended; an empty hostname skips the connect.
                NetworkClientManager.Instance.GameServer.Connect(_hostname + ".garmerel.com", 80);
            }
            else if (json.Contains("error")) {
            }
        }

        private void HandleConnectResponse(string json) {
        }

        private void HandleEnemyJoinResponse(string json) {
            var result = JsonUtility.FromJson<MasterResponseData<EnemyJoinResponse>>(json);
            // Only the size field of the payload is passed on.
            EventManager.Instance.CallOnEnemyJoinHandler(result.response.size);
        }

        /// <summary>
        /// The same JSON is parsed once per section type; each MasterResponseData&lt;T&gt; picks up
        /// its own fields by name, and each result replaces the matching static field. After
        /// parsing, the order matters: bankData feeds PurchaserManager, controlData feeds
        /// CollectLangDictionary, and the notifications are built last.
        /// </summary>
        private void HandleLibraryResponse(string json) {
            RemoteMutableData.sceneData = JsonUtility.FromJson<MasterResponseData<SceneResponse>>(json);

            if (RemoteMutableData.sceneData.response.scene != null) {
                IsGameLibraryLoaded = true;
            }

            RemoteMutableData.controlData = JsonUtility.FromJson<MasterResponseData<ControlResponse>>(json);
            RemoteMutableData.skinData = JsonUtility.FromJson<MasterResponseData<SkinResponse>>(json);
            RemoteMutableData.currencyData = JsonUtility.FromJson<MasterResponseData<CurrencyResponse>>(json);
            RemoteMutableData.bankData = JsonUtility.FromJson<MasterResponseData<BankResponse>>(json);
            RemoteMutableData.marketData = JsonUtility.FromJson<MasterResponseData<MarketResponse>>(json);
            RemoteMutableData.marketSectionData = JsonUtility.FromJson<MasterResponseData<MarketSectionResponse>>(json);
            RemoteMutableData.localeData = JsonUtility.FromJson<MasterResponseData<LocaleResponse>>(json);
            RemoteMutableData.adData = JsonUtility.FromJson<MasterResponseData<AdResponse>>(json);
            RemoteMutableData.abilitiesData = JsonUtility.FromJson<MasterResponseData<AbilitiesResponse>>(json);
            RemoteMutableData.chestData = JsonUtility.FromJson<MasterResponseData<ChestResponse>>(json);
            RemoteMutableData.chestTypeData = JsonUtility.FromJson<MasterResponseData<ChestTypeResponse>>(json);
            RemoteMutableData.rarityData = JsonUtility.FromJson<MasterResponseData<RarityResponse>>(json);
            RemoteMutableData.rankData = JsonUtility.FromJson<MasterResponseData<RankResponse>>(json);
            RemoteMutableData.userLevelData = JsonUtility.FromJson<MasterResponseData<UserLevelResponse>>(json);
            RemoteMutableData.battleChestData = JsonUtility.FromJson<MasterResponseData<BattleChestResponse>>(json);
            RemoteMutableData.stagesData = JsonUtility.FromJson<MasterResponseData<StagesResponse>>(json);
            RemoteMutableData.paramsData = JsonUtility.FromJson<MasterResponseData<ParamsResponse>>(json);
            RemoteMutableData.tutorialData = JsonUtility.FromJson<MasterResponseData<TutorialResponse>>(json);
            RemoteMutableData.stagesData = JsonUtility.FromJson<MasterResponseData<StagesResponse>>(json);
            RemoteMutableData.notificationsData = JsonUtility.FromJson<MasterResponseData<NotificationResponse>>(json);
            RemoteMutableData.killChestData = JsonUtility.FromJson<MasterResponseData<KillChestResponse>>(json);
            RemoteMutableData.gestureData = JsonUtility.FromJson<MasterResponseData<GestureResponse>>(json);

            Singleton<PurchaserManager>.Instance.Init(RemoteMutableData.bankData.response.bank);

            CollectLangDictionary();

            // Only a user flagged as just registered in LocalData's tutorial state triggers
            // HandOnMasterServer.
            if (LocalData.Instance.Tutor.justReg) {
                Singleton<NetworkClientManager>.Instance.HandOnMasterServer();
            }


            Garmerel.Notifications.LocalNotificationManager.CreateAllNotifications();
            Garmerel.Notifications.LocalNotification.GetApplyNotification();

        }

        /// <summary>
        /// Each entry has the form "key:value", split at the first ':' only; an entry with no ':'
        /// throws on arrStr[1], and a repeated key throws on Add.
        /// </summary>
        void CollectLangDictionary() {
            char splitNutrals = ':';
            // A fresh dictionary replaces the old one on every library response, so keys from an
            // earlier load do not remain.
            LocalData.Instance.LanguageDictionary = new System.Collections.Generic.Dictionary<string, string>();

            for (int i = 0; i < RemoteMutableData.controlData.response.control.client.languageDictionary.Length; i++) {
                // The limit of two parts keeps later colons in the value: "title:Hi: there" gives
                // the key "title" and the value "Hi: there".
                string[] arrStr = RemoteMutableData.controlData.response.control.client.languageDictionary[i].Split(new[] { splitNutrals }, 2);
                LocalData.Instance.LanguageDictionary.Add(arrStr[0], arrStr[1]);
            }
        }

        private void HandleSessionResponse(string json) {
        }

        private void HandleTutorialStepAndTutorialDoneResponse(string json) {
            // Copies the shared justReg flag and the started, finished and steps values for both
            // the game and lobby tutorials into LocalData in one call.
            var result = JsonUtility.FromJson<MasterResponseData<TutorialAPIResponse>>(json);
            LocalData.Instance.SetTutorial(result.response.tutorial.justReg, result.response.tutorial.game.started, result.response.tutorial.game.finished, result.response.tutorial.game.steps,
                result.response.tutorial.lobby.started, result.response.tutorial.lobby.finished, result.response.tutorial.lobby.steps);
        }

        /// <summary>
        /// Parses the same string several times into different views: redirect, error, and common
        /// data. The steps run in this order: redirect check, error popup, server time, overdue
        /// filter, requestId dispatch, event dispatch, splash hide. A redirect or an overdue
        /// message returns before the splash is hidden.
        /// </summary>
        private void ExecuteApi(NetPacket packet) {
            var response = packet.ReadString();
            Debug.Log("<---- " + response);

            // JsonUtility leaves fields that are missing from the JSON at their defaults, so a
            // message without a redirect compares equal to default(RedirectData).
            var data = JsonUtility.FromJson<MasterRedirectData<RedirectData>>(response);
            // A redirect is acted on only in MenuScene; in any other state it is ignored and
            // processing continues.
            if (GameThreadManager.Instance.CurrentState == "MenuScene") {
                if (!data.redirect.Equals(default(RedirectData))) {
                    // если мы на сцене трамплина и пришел редирект, значит мы должны подключиться к следующему лобби
                    Debug.Log("REDIRECT Lobby server");
                    // Stores the redirect's pid and host, then builds the call for the original
                    // requestId and adds it to OnLobbyConnectEnd, so the request is sent again
                    // once the lobby connect completes; the rest of this message is skipped.
                    Singleton<NetworkClientManager>.Instance.pid = data.redirect.pid;
                    GameFsm.API_URL = data.redirect.host;
                    var apiCall = Singleton<NetworkClientManager>.Instance.API((EServerApi)data.requestId);
                    Singleton<NetworkClientManager>.Instance.OnLobbyConnectEnd += () => apiCall();
                    return;
                }
            }

            var errorData = JsonUtility.FromJson<MasterErrorData<ErrorResponse>>(response);
            // An error payload shows a popup but does not stop processing; the same message still
            // goes through time stamping and dispatch below.
            if (!errorData.error.Equals(default(ErrorResponse))) {
                var popup = (AlertPopup)UIManager.Instance.Init("AlertPopup", 0, "Canvas");

                // Only Join replaces this title and description with locale strings; every other
                // request id keeps the generic title and an empty description.
                var title = "Error";
                var description = string.Empty;

                switch ((EServerApi)errorData.requestId) {
                    case EServerApi.Join:
                        description = RemoteMutableData.localeData.response.locale.joinToGameError;
                        title = RemoteMutableData.localeData.response.locale.errorPopupTitle;
                        break;

                    case EServerApi.Unknown:
                        break;

                    case EServerApi.Register:
                        break;

                    case EServerApi.Authorize:
                        break;

                    case EServerApi.Connect:
                        break;

                    case EServerApi.Library:
                        break;

                    case EServerApi.Purchase:
                        break;

                    case EServerApi.MarketBuy:
                        break;

                    case EServerApi.Session:
                        break;

                    case EServerApi.Stats:
                        break;

                    case EServerApi.TopHundred:
                        break;

                    case EServerApi.DailyQuestComplete:
                        break;

                    case EServerApi.Ad:
                        break;

                    case EServerApi.TutorialComplete:
                        break;

                    case EServerApi.SetLobbyTutorialStep:
                        break;

                    case EServerApi.UpgradeAbility:
                        break;

                    case EServerApi.AddCurrency:
                        break;

                    case EServerApi.AddAbility:
                        break;

                    case EServerApi.ClearAbilities:
                        break;

                    case EServerApi.PingLobby:
                        break;

                    case EServerApi.AddAbilities:
                        break;

                    case EServerApi.SetXp:
                        break;

                    case EServerApi.Canvas:
                        break;

                    case EServerApi.ResetDailyQuest:
                        break;

                    case EServerApi.SetHandAbilities:
                        break;
                    case EServerApi.SetNickName:
                        break;
                    case EServerApi.SetSkin:
                        break;
                    case EServerApi.SetGesture:
                        break;
                }

                popup.Load(title, description);
                UIManager.Instance.PopupNavigationController.Push(popup, true);
            }

            var commonData = JsonUtility.FromJson<MasterCommonData>(response);
            // The server time is updated from every message that reaches this point, including
            // ones dropped as overdue on the next line.
            LocalData.Instance.ServerTime = commonData.system.time.JavaTimeStampToDateTime();

            // если сообщение устарело то его не обрабатываем - новее еще что-то придет
            if (ApiManager.Instance.IsOverdue(commonData.uniqueId)) return;

            // Only messages that are not overdue are reported back to ApiManager.
            ApiManager.Instance.NotifyAboutReceive(commonData.uniqueId);


            // A requestId with no case here throws ArgumentOutOfRangeException, which skips the
            // event switch and the splash hide; OnReceived still releases the packet.
            switch ((EServerApi)commonData.requestId)
            {
                case EServerApi.Unknown:
                    break;

                case EServerApi.Register:
                    HandleRegisterResponse(response);
                    break;

                case EServerApi.Authorize:
                    EventManager.Instance.CallOnAuthorizeHandler(response);
                    break;

                // A join reply is handled through the "join" event below, not through its
                // requestId.
                case EServerApi.Join:
                    break;

                case EServerApi.Connect:
                    HandleConnectResponse(response);
                    break;

                case EServerApi.Library:
                    HandleLibraryResponse(response);
                    break;

                case EServerApi.Purchase:
                    EventManager.Instance.CallOnPurchaseHandler(response);
                    break;

                case EServerApi.MarketBuy:
                    EventManager.Instance.CallOnMarketBuyHandler(response);
                    break;

                case EServerApi.Session:
                    HandleSessionResponse(response);
                    break;

                case EServerApi.Stats:
                    EventManager.Instance.CallStatsHandler(response);
                    break;

                case EServerApi.TopHundred:
                    EventManager.Instance.CallTopHundredHandler(response);
                    break;

                case EServerApi.DailyQuestComplete:
                    EventManager.Instance.CallDailyQuestCompleteHandler(response);
                    break;

                case EServerApi.Ad:
                    break;

                case EServerApi.TutorialComplete:
                case EServerApi.SetLobbyTutorialStep:
                    HandleTutorialStepAndTutorialDoneResponse(response);
                    break;

                case EServerApi.UpgradeAbility:
                    EventManager.Instance.CallAbilityUpgradeHanlder(response);
                    break;

                case EServerApi.AddCurrency:
                    EventManager.Instance.CallCurrencyHackHandler(response);
                    break;

                case EServerApi.AddAbility:
                    break;

                case EServerApi.ClearAbilities:
                    break;

                case EServerApi.PingLobby:
                    break;

                case EServerApi.AddAbilities:
                    break;

                case EServerApi.SetXp:
                    break;

                case EServerApi.Canvas:
                    break;

                case EServerApi.ResetDailyQuest:
                    break;

                case EServerApi.SetHandAbilities:
                    break;
                case EServerApi.SetNickName:
                    break;
                case EServerApi.SetSkin:
                    break;
                case EServerApi.SetGesture:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Runs after the requestId switch, so one message can trigger both a request handler
            // and an event handler; an unknown or missing event does nothing.
            switch (commonData.@event) {
                case "join":
                    HandleJoinResponse(response);
                    break;

                case "abort":
                    break;

                case "enemyJoin":
                    HandleEnemyJoinResponse(response);
                    break;
                case "drop":
                    EventManager.Instance.CallBattleEndDropHandler(response);
                    break;
            }

            Debug.Log("Hide splash with id : " + commonData.uniqueId);
            // Closes the splash registered under this message's uniqueId, which pairs each reply
            // with the splash shown for its request.
            SplashPanelManager.Instance.HideImmediately(commonData.uniqueId);
        }
    }
}
