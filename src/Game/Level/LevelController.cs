/*
 * Runs the client side of a networked match. At start it builds object pools. ExecuteCmd then
 * decodes each server packet by its first byte and applies it to two id-keyed dictionaries of live
 * players and meals, handing pooled objects back when entities leave or are eaten. Two coroutines
 * run alongside: one re-ranks players by score every two seconds for the leaderboard panel, and
 * one, started by the first TCP packet, pings or disconnects when the server goes quiet.
 * LeaveMatch sets a flag that makes ExecuteCmd drop all later packets, stops both loops and calls
 * StatsOnMasterServer. The stats and drop replies arrive through EventManager events. Server
 * coordinates swap y and z relative to Unity's axes, and each converter here swaps them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BulletSharp;
using BulletSharp.Math;
using DG.Tweening;
using DPUtils;
using Game.Actors;
using Game.Components;
using Game.Network.RuntimeData;
using Game.UI;
using Game.User;
using Game.Vfx;
using UnityEngine;
using Facebook.Unity;
using Game.Entity;
using Game.Fsms;
using Game.Managers;
using Game.Network.SerializableData;
using Game.Pawns;
using Garmerel.Network;
using Garmerel.Native.Crossplatform;
using Garmerel.Utils;
using UnityStandardAssets.ImageEffects;
using Utils.Optimizations;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;
using EServerCmd = EServerCommand;
using DefaultCollisionConfiguration = BulletSharp.DefaultCollisionConfiguration;
using Game.Match;

namespace Game.Level
{
    public class LevelController : MonoBehaviour
    {
        [HideInInspector] public GameObject reflectionBox;

        [Header("--UI--")]
        public UIGameController uiGameController;

        [Header("--Camera--")]
        public OrbitCamera camController;
        public Transform additionalCamGo;

        [Header("--Post effects--")]
        public BloomOptimized bloom;
        public Bloom bloomApple;

        [Header("--Scene--")]
        public Transform mealsParent;

        [Header("--Settings--")]
        [SerializeField]
        private SkinItemList _skinSettings;

        [SerializeField]
        private LevelItemList _levelSettings;

        [SerializeField]
        private BuffItemList _buffSettings;

        public SkinItemList SkinSettings { get { return _skinSettings; } }
        public LevelItemList LevelSettings { get { return _levelSettings; } }
        public BuffItemList BuffSettings { get { return _buffSettings; } }
        public bool IsLevelLoaded { get { return _isLevelLoaded; } }
        public Player LocalPlayer { get { return _localPlayer; } }

        [Header("--Debug--")]
        public DentedPixelPerformance.FPSGraphC fpsCounter;

        /// <summary>
        /// Live players keyed by server player id. Entries are added only in CreateBall and removed
        /// only in LeaveRoom. Every per-player packet is looked up here and silently ignored when
        /// the id is absent.
        /// </summary>
        private readonly Dictionary<int, Player> _availablePlayers = new Dictionary<int, Player>();
        /// <summary>
        /// Live meals keyed by meal id. Entries are added in CreateMeal and removed only after the
        /// eat animation finishes, or at once in HideMeal when the eater is unknown.
        /// </summary>
        private readonly Dictionary<int, Meal> _availableMeals = new Dictionary<int, Meal>();
        /// <summary>
        /// Ten ranking slots refilled by UpdateLeaderboard in descending score order. Trailing null
        /// slots mean fewer than ten players, and GetPlayerLeaderboardPosition skips them.
        /// </summary>
        private readonly Player[] _topPlayers = new Player[10];
        /// <summary>
        /// Yield instructions are cached so every wait reuses one object instead of allocating a
        /// new one each time.
        /// </summary>
        private readonly WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();
        /// <summary>
        /// How long a spark effect stays on screen before HideSparksFx recycles it.
        /// </summary>
        private readonly WaitForSeconds _waitZSixSeconds = new WaitForSeconds(.6f);
        private readonly WaitForSeconds _waitTwoSeconds = new WaitForSeconds(2f);
        private LevelFsm _levelFsm;
        private bool _isLevelLoaded;
        private Player _localPlayer;
        /// <summary>
        /// Decode buffers reused for every packet of their type. FromPacket fills them by ref, so
        /// their contents hold only until the next packet of the same type is decoded. _gpPing and
        /// _gpDropServer are never filled; they are only turned into outgoing packets.
        /// </summary>
        private GPSync _gpSync;
        private GPTick _gpTick;
        private GPPlayer _gpPlayer;
        private GPMeal _gpMeal;
        private GPState _gpState;
        private GPBoost _gpBoost;
        private GPCollide _gpCollide;
        private GPEffectInfate _gpEffectInfate;
        private GPEffectCollapse _gpEffectCollapse;
        private GPAbility _gpAbility;
        private GPDie _gpDie;
        private GPResurrect _gpResurrect;
        private GPStage _gpStage;
        private GPDropServer _gpDropServer;
        private GPPing _gpPing;
        /// <summary>
        /// Highest sequence number accepted so far, shared by SyncPlatforms and TickPlatforms. A
        /// packet of either kind whose counter is not strictly greater is skipped, so after tick
        /// 120 a sync stamped 118 is dropped. Because it starts at 0, a first packet stamped 0 is
        /// also dropped.
        /// </summary>
        private uint _counter;
        /// <summary>
        /// Set by the first accepted sync, so CheckRemainingTime runs at most once per match.
        /// </summary>
        private bool _isShowedWelcomeStage;
        /// <summary>
        /// The enumerators are kept so LeaveMatch can pass the same instances to StopCoroutine.
        /// </summary>
        private IEnumerator _leaderboardLoop;
        private IEnumerator _tcpCheckerLoop;
        /// <summary>
        /// Set by LeaveSession. It only suppresses the lose sound in LeaveMatch.
        /// </summary>
        private bool _isForceLeaveRoom;
        /// <summary>
        /// Makes sure the TCP checker coroutine is started only once, on the first TCP packet.
        /// </summary>
        private bool _isFirstTcpCmdReceived;
        /// <summary>
        /// Time.time of the last TCP packet, read by CheckTcpConnection. The checker starts only
        /// after this has been set, so the initial 0 never causes a timeout.
        /// </summary>
        private float _lastReceivedCmdTime;
        private float _lastReceivedSyncTime;
        private bool _isGameEnded;
        private BattleEndPopup _battleEndPopup;
        private BattleStatsPopup _battleStatsPopup;
        /// <summary>
        /// Extended stats from the last stats reply, kept for OpenStats. It is null until a reply
        /// arrives.
        /// </summary>
        private ExtMatchStatsData[] _lastGameExt;

        /// <summary>
        /// Chosen from the match's game mode in Awake. It builds the ball and meal objects, so it
        /// must exist before any packet reaches CreateBall or CreateMeal.
        /// </summary>
        private ILevelBehaviour _behaviour;

        public DiscreteDynamicsWorld DynamicsWorld { get; set; }

        private bool _isPlayerInited;
        private DefaultCollisionConfiguration _collisionConf;
        private CollisionDispatcher _dispatcher;
        private DbvtBroadphase _broadphase;
        private SequentialImpulseConstraintSolver _solver;

        private void Awake()
        {
            // Every subscription made here is removed in OnDestroy. Without that, the events would
            // keep calling handlers on a controller whose scene is gone.
            EventManager.OnStatsResponse += OnStatsResponse;
            EventManager.OnBattleEndDropResponse += OnBattleEndDropResponse;
            _behaviour = LevelBehaviourFactory.Create(FastSingleton<GMatch>.Instance.gameMode);
            EventManager.OnPlayerCreated += OnPlayerCreated;
        }

        private void Start()
        {
            bloom.enabled = LocalData.Instance.HighQuality;
            // The state machine is built and put in Initialization before anything else, because
            // Update ticks it every frame.
            _levelFsm = new LevelFsm();
            _levelFsm.AddState("Initialization");
            _levelFsm.AddState("Loading");
            _levelFsm.AddState("Preparation");
            _levelFsm.AddState("Ready");
            _levelFsm.EnterState("Initialization");
            _battleEndPopup = null;
            _gpSync = default(GPSync);
            _gpTick = default(GPTick);
            _gpPlayer = default(GPPlayer);
            _gpMeal = default(GPMeal);
            _gpState = default(GPState);
            _gpBoost = default(GPBoost);
            _gpCollide = default(GPCollide);
            _gpEffectInfate = default(GPEffectInfate);
            _gpEffectCollapse = default(GPEffectCollapse);
            _gpAbility = default(GPAbility);
            _gpDie = default(GPDie);
            _gpResurrect = default(GPResurrect);
            _gpStage = default(GPStage);
            _gpDropServer = default(GPDropServer);
            _gpPing = default(GPPing);
            // Pools are created before any packet is handled. PreparePool also marks the level as
            // loaded.
            PreparePool();
            // Both end-of-match popups are created once here and reused. Escape handling is
            // blocked on them so they cannot be dismissed with the back key.
            _battleEndPopup = (BattleEndPopup)Singleton<UIManager>.Instance.Init(nameof(BattleEndPopup));
            _battleEndPopup.BlockHandleEscape = true;
            _battleStatsPopup = (BattleStatsPopup)Singleton<UIManager>.Instance.Init(nameof(BattleStatsPopup));
            _battleStatsPopup.BlockHandleEscape = true;
            // Cleared so an exit reason left over from a previous match cannot select the
            // menu-only branch in OnStatsResponse.
            Singleton<NetworkClientManager>.Instance.exitReason = string.Empty;
            // The leaderboard loop starts now. The TCP checker is only created here; ExecuteCmd
            // starts it when the first TCP packet arrives.
            _leaderboardLoop = UpdateLeaderboard();
            _tcpCheckerLoop = CheckTcpConnection();
            StartCoroutine(_leaderboardLoop);
        }

        private void Update()
        {
            _levelFsm.Update();
            // Meals are turned toward the camera after the state machine has run, every frame.
            RotateMealToCamera();
        }

        private void OnDestroy()
        {
            EventManager.OnStatsResponse -= OnStatsResponse;
            EventManager.OnBattleEndDropResponse -= OnBattleEndDropResponse;
            EventManager.OnPlayerCreated -= OnPlayerCreated;
            DisposePhysics();
        }

        private void DisposePhysics()
        {
        }

        public void InitPhysics()
        {
            Debug.Log("Initialize physics");
        }

        private void InitTerrain(PhysicsData physicsData)
        {
            Debug.Log("Terrain inited");
        }

        public IEnumerator ReadPhysicsJson()
        {
            var jsonPath = new Uri(Application.streamingAssetsPath + "/arena_4_collider.json").AbsoluteUri;
            Debug.Log("Json path: " + jsonPath);
            if (string.IsNullOrEmpty(jsonPath))
            {
                Debug.Log("Url is null");
                yield break;
            }

            using (var www = new WWW(jsonPath))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    var phys = JsonUtility.FromJson<PhysicsData>(www.text);
                    InitTerrain(phys);
                }
                else
                {
                    Debug.Log(www.error);
                }
            }
        }

        public void SetLocalPlayer(Player player)
        {
            _localPlayer = player;
        }

        /// <summary>
        /// Sets the local player's ground normal from a contact, depending on which body carries
        /// the EChunk.World index. If a is the world, the normal is negated. If b is the world, Y
        /// is forced non-negative, so (0, -1, 0) becomes (0, 1, 0). When both bodies are world, the
        /// b branch runs last and wins.
        /// </summary>
        private void HandleWorldCollision(CollisionObject a, CollisionObject b, BulletSharp.Math.Vector3 normal)
        {
            if (a.UserIndex == (int)EChunk.World)
            {
                _localPlayer.GroundNormal = -normal;
            }

            if (b.UserIndex == (int)EChunk.World)
            {
                var x = normal.X;
                var y = Mathf.Abs(normal.Y);
                var z = normal.Z;
                _localPlayer.GroundNormal = new BulletSharp.Math.Vector3(x, y, z);
            }
        }

        private void SimulateInput()
        {
            LocalPlayer.InputUpdate();
        }

        private void OnPlayerCreated(Transform playerTransform)
        {
            _isPlayerInited = true;
        }

        /// <summary>
        /// Parses the master server's stats reply and stores lifetime statistics and kill-chest
        /// data. The 1-based rank is computed before the branch, from _topPlayers as it stands;
        /// once LeaveMatch has stopped the leaderboard loop, that array no longer changes.
        /// </summary>
        private void OnStatsResponse(string data)
        {
            var response = JsonUtility.FromJson<MasterResponseData<StatsResponse>>(data);
            var matchStats = response.response.lastGame;
            _lastGameExt = response.response.lastGameExtend;
            var playerStats = response.response.stats;
            var killChests = response.response.userData.killChests;
            LocalData.Instance.SetStatistics(playerStats.games, playerStats.damage, playerStats.kills,
                playerStats.maxdamage, playerStats.maxmass, playerStats.deaths);
            LocalData.Instance.SetKillChestData(killChests.dropStamp, killChests.counter, killChests.progress);
            var lbPos = GetPlayerLeaderboardPosition(_localPlayer.data.id);

            // An exit reason of "wish" goes straight to MenuScene with no popup and no rating or
            // XP change. Any other reason, including the "unknown" set on timeout, shows the
            // battle-end popup.
            switch (Singleton<NetworkClientManager>.Instance.exitReason)
            {
                case "wish":
                    Singleton<GameThreadManager>.Instance.ChangeState("MenuScene", true);
                    break;
                default:
                    FastSingleton<GMatch>.Instance.levelController.uiGameController.tutorialLabel.text = string.Empty;
                    LocalData.Instance.InGame = false;
                    // The match's rating and XP are deltas added to the stored totals, not
                    // replacements.
                    LocalData.Instance.Rating += matchStats.rating;
                    LocalData.Instance.Xp += matchStats.xp;
                    uiGameController.leaderboardPanel.gameObject.SetActive(false);
                    _battleEndPopup.Load(matchStats, lbPos);
                    Singleton<UIManager>.Instance.PopupNavigationController.Push(_battleEndPopup, true);
                    break;
            }
        }

        /// <summary>
        /// Swaps the end popup for the detailed stats popup, which is loaded from the extended data
        /// saved by the last stats reply.
        /// </summary>
        public void OpenStats()
        {
            _battleEndPopup.Hide();
            _battleStatsPopup.Load(_lastGameExt);
            Singleton<UIManager>.Instance.PopupNavigationController.Push(_battleStatsPopup, true);
        }

        /// <summary>
        /// Stores the raw JSON string, not the parsed object, in one of three LocalData slots
        /// chosen by the reply's name field. Names other than the three listed are ignored.
        /// </summary>
        private void OnBattleEndDropResponse(string data)
        {
            Debug.LogFormat("OnBattleEndDropResponse: {0}", data);
            var responseData= JsonUtility.FromJson<MasterResponseData<ChestDropResponse>>(data);
            if (responseData.response.name == "level")
                LocalData.Instance.LevelUpDrop = data;
            else if (responseData.response.name == "game")
                LocalData.Instance.DailyDrop = data;
            else if (responseData.response.name == "kill")
                LocalData.Instance.KillDrop = data;
        }

        /// <summary>
        /// Returns the player's 1-based rank. The top-ten snapshot is searched first and re-sorted
        /// by current scores, since scores may have changed since the last refresh. If the id is
        /// not there, every live player is ranked instead. For example, slots holding A with 50 and
        /// B with 30 give B rank 2. An id found nowhere gives FindIndex -1, so the result is 0.
        /// OrderByDescending is stable, so tied players keep their earlier order.
        /// </summary>
        private int GetPlayerLeaderboardPosition(int id)
        {
            var currentPosition = 0;
            var isInTop10 = true;
            var playersInTop = new List<Player>();
            for (var i = 0; i < _topPlayers.Length; i++)
            {
                if (_topPlayers[i] != null)
                {
                    playersInTop.Add(_topPlayers[i]);
                }
            }

            var leaderboard = playersInTop.ToList().OrderByDescending(key => key.data.Scores);
            var indexInTop = leaderboard.ToList().FindIndex(x => x.data.id == id);
            if (indexInTop < 0)
            {
                isInTop10 = false;
            }

            currentPosition = indexInTop + 1;

            if (!isInTop10)
            {
                Debug.Log("Player not in top 10 leaderboard");
                var newLeaderboard = _availablePlayers.OrderByDescending(key => key.Value.data.Scores);
                currentPosition = newLeaderboard.ToList().FindIndex(x => x.Key == id) + 1;
            }

            return currentPosition;
        }

        /// <summary>
        /// Refreshes the ranking every two seconds until LeaveMatch stops it. With no players,
        /// neither the array nor the panel is touched, so the previous ranking stays on screen.
        /// </summary>
        private IEnumerator UpdateLeaderboard()
        {
            while (true)
            {
                if (_availablePlayers.Count > 0)
                {
                    var index = 0;
                    // Players are ranked by Scores. If fewer than 10 are present, the slots past
                    // the count are emptied, so players who have left are not kept.
                    Array.Clear(_topPlayers, 0, _topPlayers.Length);
                    foreach (var player in _availablePlayers.OrderByDescending(key => key.Value.data.Scores))
                    {
                        // Stops after ten players; any others appear only in the full ranking in
                        // GetPlayerLeaderboardPosition.
                        if (index > _topPlayers.Length - 1) break;
                        _topPlayers[index] = player.Value;
                        ++index;
                    }

                    uiGameController.leaderboardPanel.RefreshLeaderboard(_topPlayers);
                }

                yield return _waitTwoSeconds;
            }
        }

        /// <summary>
        /// Example with the last TCP packet at time 10 and checks at 12, 14, 16, 18 and 20. At 12
        /// and 14 nothing happens, because a gap of 4 is not above 4. At 16 and 18 a ping is sent,
        /// because 8 is not above 8. At 20 the gap is 10, so the match is abandoned.
        /// </summary>
        private IEnumerator CheckTcpConnection()
        {
            while (true)
            {
                yield return _waitTwoSeconds;
                // Checked every 2 s. After 4 s of silence a ping is sent to provoke traffic. After
                // 8 s the match is abandoned and the loop ends.
                var deltaTime = Time.time - _lastReceivedCmdTime;
                if (deltaTime > 8)
                {
                    Debug.Log("Level controller tcp timeout");
                    // Both the game and lobby connections are dropped. The alert goes on the
                    // splash canvas, so it can outlive the level's own UI.
                    Singleton<NetworkClientManager>.Instance.exitReason = "unknown";
                    Singleton<NetworkClientManager>.Instance.isExitByDisconnect = true;
                    Singleton<NetworkClientManager>.Instance.GameServer.Disconnect();
                    Singleton<NetworkClientManager>.Instance.LobbyServer.Disconnect();
                    var alertPopup = (AlertPopup)Singleton<UIManager>.Instance.Init(nameof(AlertPopup), 0, "SplashScreenCanvas");
                    var title = RemoteMutableData.localeData.response.locale.errorPopupTitle;
                    var body = RemoteMutableData.localeData.response.locale.serverResponseError;
                    alertPopup.Load(title, body);
                    Singleton<UIManager>.Instance.PopupNavigationController.Push(alertPopup, true);
                    // Ends the loop, so the timeout alert is shown only once.
                    yield break;
                }

                if (deltaTime > 4)
                {
                    Singleton<NetworkClientManager>.Instance.GameServer.Send(_gpPing.ToPacket());
                }
            }
        }

        /// <summary>
        /// The player and energy-meal pool sizes come from server-sent client settings plus one.
        /// The other pools are sized from the level settings asset. LeaveRoom, HideMeal and
        /// HideSparksFx later hand objects back with ObjectPool.Recycle.
        /// </summary>
        private void PreparePool()
        {
            var clientData = RemoteMutableData.controlData.response.control.client;
            ObjectPool.CreatePool(_levelSettings.player.prefab, clientData.poolPlayers + 1);
            ObjectPool.CreatePool(_levelSettings.meals.energy, clientData.poolMeals + 1);
            ObjectPool.CreatePool(_levelSettings.player.nickname.prefab, _levelSettings.player.nickname.amount);
            ObjectPool.CreatePool(_levelSettings.player.enemyIndicator.prefab, _levelSettings.player.enemyIndicator.amount);
            ObjectPool.CreatePool(_levelSettings.vfx.groundBoom.prefab, _levelSettings.vfx.groundBoom.amount);
            ObjectPool.CreatePool(_levelSettings.vfx.magnetBeam.prefab, _levelSettings.vfx.magnetBeam.amount);
            ObjectPool.CreatePool(_levelSettings.vfx.sparks.prefab, _levelSettings.vfx.sparks.amount);
            ObjectPool.CreatePool(_levelSettings.vfx.sparksFloor.prefab, _levelSettings.vfx.sparksFloor.amount);
            ObjectPool.CreatePool(_levelSettings.vfx.die.prefab, _levelSettings.vfx.die.amount);
            _buffSettings.InitializePool();
            _isLevelLoaded = true;
        }

        public void ExecuteCmd(NetPacket packet, EPacketType packetType)
        {
            // After LeaveMatch nothing more is applied; the packet goes back to the pool.
            if (_isGameEnded)
            {
                NetPool.Instance.ReleasePacket(packet);
                return;
            }
            
            // Only TCP traffic resets the timeout clock, so UDP packets alone cannot keep the
            // match alive in CheckTcpConnection.
            if (packetType == EPacketType.Tcp)
            {
                _lastReceivedCmdTime = Time.time;
                if (!_isFirstTcpCmdReceived)
                {
                    _isFirstTcpCmdReceived = true;
                    StartCoroutine(_tcpCheckerLoop);
                }
            }

            // The first byte selects the command. Each case must then read the remaining fields in
            // exactly the order the server wrote them, because the packet has no other framing.
            var cmd = packet.ReadUInt8();
            switch (cmd)
            {
                case (byte)EServerCmd.Authorize:
                    Authorize(packet);
                    NetLogger.Instance.StartGame();
                    break;
                case (byte)EServerCmd.AcceptJoining:
                    GPPlayer.FromPacket(packet, ref _gpPlayer);
                    CreateBall(ConvertToPlayerData(_gpPlayer));
                    break;
                case (byte)EServerCmd.LeaveRoom:
                    var playerId = packet.ReadUInt8();
                    LeaveRoom(playerId);
                    break;
                case (byte)EServerCmd.CreateMeal:
                    GPMeal.FromPacket(packet, ref _gpMeal);
                    CreateMeal(ConvertToMealData(_gpMeal));
                    break;
                case (byte)EServerCmd.MealIsEaten:
                    // The meal id is read as 16 bits and the eater id as 8 bits, in that order.
                    var mealId = packet.ReadUInt16();
                    var eaterId = packet.ReadUInt8();
                    RemoveMeal(mealId, eaterId);
                    break;
                case (byte)EServerCmd.UpdatePlayer:
                    GPState.FromPacket(packet, ref _gpState);
                    UpdatePlayerState(ConvertToPlayerStateData(_gpState));
                    break;
                case (byte)EServerCmd.SyncPlatforms:
                    // When the counter is stale, the rest of the packet is left unread. That is
                    // harmless, because the packet is released at the end anyway.
                    var counter1 = packet.ReadUInt32();
                    if (counter1 > _counter)
                    {
                        _counter = counter1;
                        var arenaLifeTime = packet.ReadUInt32();
                        // The remaining arena time in milliseconds is stored as an offset from
                        // DateTime's zero value. For example, 90000 becomes 90 seconds past that
                        // zero, which CheckRemainingTime and ShowStagePopup measure against.
                        LocalData.Instance.ArenaLifeTime = new DateTime();
                        LocalData.Instance.ArenaLifeTime = LocalData.Instance.ArenaLifeTime.AddMilliseconds(arenaLifeTime);
                        var playersCount = packet.ReadUInt8();
                        for (int i = 0; i < playersCount; ++i)
                        {
                            GPSync.FromPacket(packet, ref _gpSync);
                            UpdatePlayerSync(_gpSync);
                        }

                        // The welcome check runs once, after the first accepted sync has set
                        // ArenaLifeTime.
                        if (!_isShowedWelcomeStage)
                        {
                            _isShowedWelcomeStage = true;
                            CheckRemainingTime();
                        }
                    }

                    break;
                case (byte)EServerCmd.TickPlatforms:
                    var counter2 = packet.ReadUInt32();
                    if (counter2 > _counter)
                    {
                        _counter = counter2;
                        // A tick carries only deltas for the players listed in it; see
                        // UpdatePlayerTick.
                        var tickPlayersCount = packet.ReadUInt8();
                        for (int i = 0; i < tickPlayersCount; ++i)
                        {
                            GPTick.FromPacket(packet, ref _gpTick);
                            UpdatePlayerTick(_gpTick);
                        }
                    }

                    break;
                case (byte)EServerCmd.LeaveMatch:
                    LeaveMatch();
                    break;
                case (byte)EServerCmd.CollideCmd:
                    GPCollide.FromPacket(packet, ref _gpCollide);
                    ShowPlayerCollide(_gpCollide);
                    break;
                case (byte)EServerCmd.PingUdp:
                    Debug.Log("Ping ok");
                    Singleton<EventManager>.Instance.CallOnPingReceived();
                    break;
                case (byte)EServerCmd.EffectInfate:
                    GPEffectInfate.FromPacket(packet, ref _gpEffectInfate);
                    NetLogger.Instance.LogEffectInfate(_gpEffectInfate);
                    break;
                case (byte)EServerCmd.EffectCollapse:
                    GPEffectCollapse.FromPacket(packet, ref _gpEffectCollapse);
                    NetLogger.Instance.LogEffectCollapse(_gpEffectCollapse);
                    break;
                case (byte)EServerCmd.Ability:
                    GPAbility.FromPacket(packet, ref _gpAbility);
                    // Abilities for unknown player ids are neither applied nor logged.
                    if (_availablePlayers.ContainsKey(_gpAbility.playerId))
                    {
                        _availablePlayers[_gpAbility.playerId].ApplyBuff((EAbilityState)_gpAbility.state,
                            (EAbilityCode)_gpAbility.ability);
                        // The tutorial event fires only when the local player activates Spikes
                        // while the TutorialGameTask preference equals 8.
                        if (_availablePlayers[_gpAbility.playerId] == LocalPlayer &&
                            _gpAbility.ability == (byte)EAbilityCode.Spikes &&
                            PlayerPrefs.GetInt("TutorialGameTask") == 8)
                        {
                            Singleton<EventManager>.Instance.CallOnPlayerUseAbility();
                        }

                        NetLogger.Instance.LogAbility(_gpAbility);
                    }

                    break;
                case (byte)EServerCmd.BallDie:
                    GPDie.FromPacket(packet, ref _gpDie);
                    NotifyAboutDie(_gpDie);
                    break;
                case (byte)EServerCmd.BallResurrect:
                    GPResurrect.FromPacket(packet, ref _gpResurrect);
                    NotifyAboutResurrect(_gpResurrect);
                    break;
                case (byte)EServerCmd.Stage:
                    GPStage.FromPacket(packet, ref _gpStage);
                    ShowStagePopup(_gpStage);
                    break;
                default:
                    // Unknown commands are only logged; the packet is still released below.
                    Debug.LogError("Unknown buffer, cmd : " + cmd);
                    break;
            }

            // Every path through the switch ends here, so each packet is released exactly once.
            // The early return above also releases it.
            NetPool.Instance.ReleasePacket(packet);
        }

        /// <summary>
        /// The authorize packet holds the local player first, then a signed 8-bit count of other
        /// players, then an unsigned 16-bit meal count, each followed by its records. The local
        /// player is created with isLocal set, and a UDP connection is attempted before the other
        /// records are read.
        /// </summary>
        private void Authorize(NetPacket packet)
        {
            GPPlayer.FromPacket(packet, ref _gpPlayer);
            CreateBall(ConvertToPlayerData(_gpPlayer, true));
            Singleton<NetworkClientManager>.Instance.GameServer.TryUdpConnect();
            var playersCount = packet.ReadInt8();
            for (int i = 0; i < playersCount; i++)
            {
                GPPlayer.FromPacket(packet, ref _gpPlayer);
                CreateBall(ConvertToPlayerData(_gpPlayer));
            }

            var rawMealData = packet.ReadUInt16();
            for (int i = 0; i < rawMealData; i++)
            {
                GPMeal.FromPacket(packet, ref _gpMeal);
                CreateMeal(ConvertToMealData(_gpMeal));
            }
        }

        /// <summary>
        /// A second create for an id already present is ignored. Each new ball plays its die effect
        /// once right after it is created.
        /// </summary>
        public void CreateBall(PlayerData data)
        {
            if (_availablePlayers.ContainsKey(data.id))
            {
                return;
            }

            var player = _behaviour.CreateBall(data, _levelSettings.player.prefab);
            _availablePlayers.Add(data.id, player);
            player.PlayDieEffect();
        }

        /// <summary>
        /// Example: with a room lifetime of 300 s and 295 s left, diff is 5 and the welcome stage
        /// is shown; with 280 s left, diff is 20 and it is not.
        /// </summary>
        private void CheckRemainingTime()
        {
            DateTime stop;
            var d = new DateTime();
            // Both values are measured from DateTime's zero value, and ArenaLifeTime is the time
            // left, so diff is the elapsed arena time in seconds. It is under 10 only when the
            // local player joins in the first moments of the room's lifetime.
            stop = d.AddSeconds(RemoteMutableData.controlData.response.control.client.roomLifetime);
            var localTime = LocalData.Instance.ArenaLifeTime;
            var diff = (stop - localTime).TotalSeconds;
            if (diff < 10d)
                ShowWelcomeStage();
        }

        /// <summary>
        /// appear equal to 1 marks a meal that animates in, and boost is cast directly to EMeal.
        /// Both the target and the animation positions swap y and z into Unity's axes.
        /// </summary>
        private MealData ConvertToMealData(GPMeal gpMeal)
        {
            var data = new MealData
            {
                isAnimated = gpMeal.appear == 1,
                id = gpMeal.id,
                mass = gpMeal.mass,
                radius = gpMeal.radius,
                type = (EMeal)gpMeal.boost,
                targetPos = new Vector3(gpMeal.x, gpMeal.z, gpMeal.y),
                animatedPos = new Vector3(gpMeal.ax, gpMeal.az, gpMeal.ay),
            };
            return data;
        }

        /// <summary>
        /// The packed colour integer is formatted as at least six hex digits, so 0xFF8000 becomes
        /// "FF8000", and then parsed with ToColor.
        /// </summary>
        private PlayerData ConvertToPlayerData(GPPlayer gpPlayer, bool isLocal = false)
        {
            var data = new PlayerData
            {
                isLocal = isLocal,
                id = gpPlayer.id,
                skinId = gpPlayer.skinId,
                radius = gpPlayer.radius,
                isNoob = gpPlayer.isNoob,
                targetPos = new Vector3(gpPlayer.x, gpPlayer.z, gpPlayer.y),
                skinColor = gpPlayer.color.ToString("X6").ToColor(),
                nickname = gpPlayer.nickname,
                Mass = gpPlayer.mass,
                IsGround = gpPlayer.isGround
            };
            return data;
        }

        private PlayerStateData ConvertToPlayerStateData(GPState gpState)
        {
            var data = new PlayerStateData
            {
                id = gpState.playerId,
                radius = gpState.radius,
                mass = gpState.mass,
            };
            return data;
        }

        /// <summary>
        /// Unknown ids are ignored. The object is recycled before its dictionary entry is removed.
        /// </summary>
        private void LeaveRoom(int playerId)
        {
            if (_availablePlayers.ContainsKey(playerId))
            {
                ObjectPool.Recycle(_availablePlayers[playerId].gameObject);
                _availablePlayers.Remove(playerId);
            }
        }

        /// <summary>
        /// Returns without creating anything for a duplicate id, for any NaN coordinate, and for a
        /// type with no mapped or assigned prefab. Mass uses the giria prefab and Spikes uses the
        /// fire prefab.
        /// </summary>
        private void CreateMeal(MealData data)
        {
            if (_availableMeals.ContainsKey(data.id))
            {
                return;
            }

            if (float.IsNaN(data.targetPos.x))
            {
                return;
            }

            if (float.IsNaN(data.targetPos.y))
            {
                return;
            }

            if (float.IsNaN(data.targetPos.z))
            {
                return;
            }

            GameObject prefab = null;
            switch (data.type)
            {
                case EMeal.Energy:
                    prefab = _levelSettings.meals.energy;
                    break;
                case EMeal.Mass:
                    prefab = _levelSettings.meals.giria;
                    break;
                case EMeal.Magnet:
                    prefab = _levelSettings.meals.magnet;
                    break;
                case EMeal.Spikes:
                    prefab = _levelSettings.meals.fire;
                    break;
                case EMeal.Shield:
                    prefab = _levelSettings.meals.shield;
                    break;
                case EMeal.Stealth:
                    prefab = _levelSettings.meals.stealth;
                    break;
            }

            if (prefab == null)
            {
                return;
            }

            var meal = _behaviour.CreateMeal(data, prefab);
            // The meal is keyed by the id on the object the behaviour returns, which RemoveMeal
            // later looks up.
            _availableMeals.Add(meal.data.id, meal);
        }

        /// <summary>
        /// A sync carries an absolute position and the score. The score is what both leaderboard
        /// rankings sort on.
        /// </summary>
        private void UpdatePlayerSync(GPSync sync)
        {
            if (_availablePlayers.ContainsKey(sync.playerId))
            {
                var player = _availablePlayers[sync.playerId];
                var syncPos = new Vector3(sync.x, sync.z, sync.y);
                player.SetPosition(syncPos, true);
                player.data.IsGround = sync.isGround;
                player.data.Scores = sync.Scores;
            }
        }

        /// <summary>
        /// A tick carries byte-sized deltas. They are added to SyncEndPos, the player's last sync
        /// target, not to its rendered position. SetPosition is called with false here and with
        /// true in UpdatePlayerSync.
        /// </summary>
        private void UpdatePlayerTick(GPTick tick)
        {
            if (_availablePlayers.ContainsKey(tick.playerId))
            {
                var player = _availablePlayers[tick.playerId];
                var endPos = player.SyncEndPos;
                endPos = CalculateAbsolutePos(tick.dx, tick.dy, tick.dz, endPos);
                player.SetPosition(endPos, false);
                player.data.IsGround = tick.isGround;
            }
        }

        private void UpdatePlayerState(PlayerStateData data)
        {
            if (_availablePlayers.ContainsKey(data.id))
            {
                var player = _availablePlayers[data.id];
                player.SetMass(data.mass, data.radius);
            }
        }

        /// <summary>
        /// A meal id that is not present is ignored.
        /// </summary>
        private void RemoveMeal(int id, int playerId)
        {
            if (_availableMeals.ContainsKey(id))
            {
                var meal = _availableMeals[id];
                StartCoroutine(HideMeal(meal, playerId));
            }
        }

        /// <summary>
        /// Waits until the end of the frame. If the eater is known, the meal is tweened to the
        /// eater's visual over 0.05 s after a 0.1 s delay. It stays in _availableMeals until
        /// OnMealEatAnimComplete removes it. If the eater is unknown, the meal is recycled and
        /// removed at once.
        /// </summary>
        private IEnumerator HideMeal(Meal meal, int playerId)
        {
            yield return _waitFrame;
            if (_availablePlayers.ContainsKey(playerId))
            {
                var player = _availablePlayers[playerId];
                MagnetBeamFx fx = null;
                var tweener = meal.gameObject.transform.
                    DOMove(player.visualContainer.transform.position, 0.05f).
                    OnComplete(() => { OnMealEatAnimComplete(meal, playerId, fx); }).SetDelay(.1f);
                tweener.Play();
            }
            else
            {
                if (_localPlayer.data.id == playerId)
                {
                    Singleton<AudioManager>.Instance.PlaySfx("take_sphere", false, null, 0.75f);
                }
                ObjectPool.Recycle(meal.gameObject);
                _availableMeals.Remove(meal.data.id);
            }
        }

        /// <summary>
        /// The pickup sound plays only for the local player. The eater's rim animation is skipped
        /// if that player left during the tween.
        /// </summary>
        private void OnMealEatAnimComplete(Meal meal, int playerId, MagnetBeamFx fx = null)
        {
            if (_localPlayer.data.id == playerId)
            {
                Singleton<AudioManager>.Instance.PlaySfx("take_sphere", false, null, 0.75f);
            }
            ObjectPool.Recycle(meal.gameObject);
            _availableMeals.Remove(meal.data.id);
            if (fx != null)
            {
                fx.Stop();
            }

            if (_availablePlayers.ContainsKey(playerId))
            {
                _availablePlayers[playerId].PlayRimAnimation();
            }
        }

        /// <summary>
        /// The ended flag is set first, so ExecuteCmd discards everything that arrives after this
        /// point. Both coroutines are stopped through the stored enumerator instances. The network
        /// type sent with the stats call is "WiFi" or the name of the device's network type.
        /// </summary>
        private void LeaveMatch()
        {
            _isGameEnded = true;
            _localPlayer.GestureController.enabled = false;
            Singleton<NetworkClientManager>.Instance.GameServer.Disconnect();
            StopCoroutine(_tcpCheckerLoop);
            StopCoroutine(_leaderboardLoop);
            if (!_isForceLeaveRoom)
            {
                Singleton<AudioManager>.Instance.PlaySfx("lose", false, null, 1f);
            }
            var netType = String.Empty;
            
            netType = DeviceInfo.IsWiFiConnected ? "WiFi" : ((DeviceInfo.NETWORK_TYPE)DeviceInfo.NetworkType).ToString();
            Singleton<NetworkClientManager>.Instance.StatsOnMasterServer(netType);
            
            NetLogger.Instance.FinishGame();
        }

        /// <summary>
        /// Only sends the drop request and marks the exit as forced. The teardown itself waits for
        /// the server's LeaveMatch command, which then skips the lose sound.
        /// </summary>
        public void LeaveSession()
        {
            _localPlayer.GestureController.enabled = false;
            Singleton<NetworkClientManager>.Instance.GameServer.Send(_gpDropServer.ToPacket());
            _isForceLeaveRoom = true;
        }

        /// <summary>
        /// Sparks appear only when both players are present and their visual spheres touch within
        /// Intersect's threshold. Whether the local player was involved decides if a clash sound
        /// plays.
        /// </summary>
        private void ShowPlayerCollide(GPCollide collide)
        {
            var containsLocal = _localPlayer.data.id == collide.playerId1 || _localPlayer.data.id == collide.playerId2;
            if (_availablePlayers.ContainsKey(collide.playerId1) &&
                _availablePlayers.ContainsKey(collide.playerId2) &&
                Intersect(out var contactPoint, _availablePlayers[collide.playerId1].visualContainer.gameObject,
                    _availablePlayers[collide.playerId2].visualContainer.gameObject))
            {
                StartCoroutine(HideSparksFx(contactPoint, containsLocal));
            }
        }

        /// <summary>
        /// Always shows the first message of the first stage list, for 2 seconds.
        /// </summary>
        private void ShowWelcomeStage()
        {
            var message = RemoteMutableData.stagesData.response.stages[0].list[0].message;
            var stagesPopup = (StagesPopup)Singleton<UIManager>.Instance.Init(nameof(StagesPopup));
            const float idleDuration = 2f;
            stagesPopup.Load(message, idleDuration);
            Singleton<UIManager>.Instance.PopupNavigationController.Push(stagesPopup, true);
        }

        /// <summary>
        /// The stage number from the server indexes the message list of the first stage group.
        /// </summary>
        private void ShowStagePopup(GPStage gpStage)
        {
            // Stage popups are suppressed during the last 3 s of arena time, which is measured
            // from DateTime's zero value.
            if ((LocalData.Instance.ArenaLifeTime - new DateTime()).TotalSeconds <= 3)
            {
                return;
            }

            var message = RemoteMutableData.stagesData.response.stages[0].list[gpStage.stage].message;
            var stagesPopup = (StagesPopup)Singleton<UIManager>.Instance.Init(nameof(StagesPopup));
            const float idleDuration = 2f;
            stagesPopup.Load(message, idleDuration);
            Singleton<UIManager>.Instance.PopupNavigationController.Push(stagesPopup, true);
        }

        /// <summary>
        /// Die and resurrect notices for unknown ids are ignored.
        /// </summary>
        private void NotifyAboutDie(GPDie gpDie)
        {
            var id = gpDie.playerId;
            if (_availablePlayers.ContainsKey(id))
            {
                _availablePlayers[id].ShowDieEffect();
            }
        }
        
        private void NotifyAboutResurrect(GPResurrect gpResurrect)
        {
            var id = gpResurrect.playerId;
            if (_availablePlayers.ContainsKey(id))
            {
                _availablePlayers[id].ShowResurrectEffect();
            }
        }

        /// <summary>
        /// The spikes clash sound is chosen when the local player's current buff is Spikes. The
        /// spark object comes from the sparks pool and goes back to it after 0.6 s.
        /// </summary>
        private IEnumerator HideSparksFx(Vector3 contactPoint, bool withLocalPlayer)
        {
            if (withLocalPlayer)
            {
                Singleton<AudioManager>.Instance.PlaySfx(_localPlayer.CurrentBuff == EAbilityCode.Spikes
                    ? "clash_spikes"
                    : "clash_balls", false, null, 0.75f);
            }

            var sparkObj = ObjectPool.Spawn(_levelSettings.vfx.sparks.prefab, contactPoint, Quaternion.identity);
            yield return _waitZSixSeconds;
            ObjectPool.Recycle(sparkObj);
        }

        /// <summary>
        /// Treats localScale.x as each sphere's diameter. The spheres count as touching when the
        /// sum of the radii differs from the centre distance by less than the threshold, whether
        /// they overlap or have a small gap. Example: centres 3 apart with scales 2 and 4 give
        /// radii 1 and 2, so diff is 0 and the contact point is 1 unit from go1 toward go2.
        /// </summary>
        private bool Intersect(out Vector3 contactPoint, GameObject go1, GameObject go2, float threshold = 1f)
        {
            var centerDif = go2.transform.position - go1.transform.position;
            var rad1 = go1.transform.localScale.x / 2;
            var rad2 = go2.transform.localScale.x / 2;
            var diff = Mathf.Abs(rad2 + rad1 - (centerDif).magnitude);
            if (diff >= threshold)
            {
                contactPoint = Vector3.zero;
                return false;
            }
            else
            {
                contactPoint = go1.transform.position + centerDif * rad1 / centerDif.magnitude;
                return true;
            }
        }

        /// <summary>
        /// Only meals whose renderer is visible are turned, and each copies the camera's rotation
        /// so it faces the view.
        /// </summary>
        private void RotateMealToCamera()
        {
            foreach (var meal in _availableMeals)
            {
                var m = meal.Value;
                if (m.BodyRenderer.isVisible)
                {
                    var rot = camController.cam.transform.rotation;
                    m.body.rotation = rot;
                }
            }
        }

        /// <summary>
        /// Follows the local player, so SetLocalPlayer must have been called first.
        /// </summary>
        public void LoadCameraSettings()
        {
            camController.SetTarget(_localPlayer.gameObject);
            camController.enabled = true;
        }

        public void LoadCameraSettings(GameObject target)
        {
            camController.SetTarget(target);
            camController.enabled = true;
        }

        /// <summary>
        /// Decodes each delta with GetAbsoluteValue and swaps the server's y and z into Unity's
        /// axes before adding them.
        /// </summary>
        private Vector3 CalculateAbsolutePos(sbyte dx, sbyte dy, sbyte dz, Vector3 currentPos)
        {
            var diff = new Vector3(GetAbsoluteValue(dx), GetAbsoluteValue(dz), GetAbsoluteValue(dy));
            currentPos += diff;
            return currentPos;
        }

        /// <summary>
        /// Maps a signed byte to a distance on a squared curve, so small values get finer steps.
        /// Example: 63 gives (63/126)² × 1.1 = 0.275, 126 gives 1.1, and -127 gives about -1.117.
        /// Zero gives 0 because the squared term is zero.
        /// </summary>
        float GetAbsoluteValue(sbyte val)
        {
            var diff = (Mathf.Sign(val) * Mathf.Pow(Mathf.Abs(val) / 126f, 2)) * 1.1f;
            return diff;
        }
    }
}
