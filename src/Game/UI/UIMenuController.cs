/*
 * Runs the main menu scene. It keeps the currency, rating, rank, xp and nickname widgets in step
 * with EventManager events, builds the tab panels, and moves between them on tab clicks and
 * horizontal swipes. Awake wires the tab bar to click handlers and creates the root panel. Start
 * then creates each tab panel with its own navigation controller, whose OnPopAllComplete pushes
 * the root's extern view, so a tab switch means choosing that extern view and popping the current
 * tab's stack. After startup, reward panels queued in _dropTasks are shown one at a time while
 * swipes are blocked, and OnDestroy removes the subscriptions.
 */
using System.Collections.Generic;
using DG.Tweening;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.User;
using Lean;
using Garmerel.Native.Crossplatform;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class UIMenuController : MonoBehaviour
	{
		#region Editor variables

		[SerializeField]
		private Text _moneyLabel;
		
		[SerializeField]
		private Text _hardCurrencyLabel;

		[SerializeField]
		private Image _rankIcon;
		
		[SerializeField]
		private Text _ratingLabel;

		[SerializeField]
		private Text _nicknameLabel;
		
		[SerializeField]
		private Text _xpLabel;
		
		[SerializeField]
		private Image _xpProgress;
		
		[SerializeField]
		private MenuTabBar _menuTabBar;

		[SerializeField]
		private GameObject _uiBackground;

		[Header("Settings")]
		public BoostItemList boostItemList;
		public SkinItemList skinItemList;
		public RankItemList rankItemList;
		public MarketItemList marketItemList;
		public RewardItemList rewardItemList;
	
		[Header("Tutorial")]
		public GameObject _tutorialCursor;

		[Header("Canvases")]
		public GameObject _nicknameCanvas;
		public GameObject _mainCanvas;

		#endregion

		/// <summary>
		/// Set in Awake, so the most recently awakened menu controller is the one exposed through
		/// Instance.
		/// </summary>
		private static UIMenuController _instance;

		/// <summary>
		/// Its navigation stack holds the open tab panel as its current view, and every tab panel's
		/// OnPopAllComplete calls PushExtern on it.
		/// </summary>
		private Panel _menuRootPanel;
		private LobbyPanel _lobbyPanel;
		private MarketPanel _marketPanel;
		private Panel _boostPanel;
		private Panel _playerInfoPanel;
		private Panel _ratingPanel;
		private Panel _questPanel;
		private Panel _summaryStatsPanel;
		private Panel _rankDropPanel;
		private Panel _levelUpDropPanel;
		private Panel _levelUpChestPanel;

		/// <summary>
		/// Set by CheckActualVersion when the client is outdated; HandleEscape then does nothing.
		/// </summary>
		private bool _isForceUpdate;
		/// <summary>
		/// Computed by OnRatingChanged, which Start runs before CheckDailyDrop reads this flag.
		/// </summary>
		private bool _isNewRank;

		private readonly WaitForSeconds _waitZTwoSeconds = new WaitForSeconds(0.2f);

		/// <summary>
		/// Highest swipe index a left swipe can reach, taken in Start from the main tab's position;
		/// right swipes stop at 0.
		/// </summary>
		private int _swipeBoundIndex;
		
		/// <summary>
		/// Reward tasks waiting to be shown, queued as rank, then daily, then level-up;
		/// ExecuteDropTask runs them one at a time.
		/// </summary>
		private readonly Queue<System.Action> _dropTasks = new Queue<System.Action>();
		
		private UIMenuController()
		{
		}

		/// <summary>
		/// True while a queued reward is being shown; OnFingerSwipe ignores every swipe then.
		/// </summary>
		public bool BlockSwipeHandle { get; set; }

		public MenuTabBar MenuTabBar
		{
			get { return _menuTabBar; }
		}

		public static UIMenuController Instance
		{
			get { return _instance; }
		}

		public LobbyPanel LobbyPanel
		{
			get { return _lobbyPanel; }
		}

		private void Awake()
		{
			_instance = this;
			// The popups of the scene left behind are destroyed; their entries would count as open.
			UIManager.Instance.PopupNavigationController.UnloadAll();
			EventManager.OnEscapeDown += HandleEscape;
		
			EventManager.OnXpChanged += OnXpChanged;

			LeanTouch.OnFingerSwipe += OnFingerSwipe;

			marketItemList.InitializePool();

			// Tags 0 to 9 map each bar item to its handler, and OnDestroy removes the same ten
			// handlers with the same mapping.
			_menuTabBar.GetItem(0).OnClick += OnMarketBtnClick;
			_menuTabBar.GetItem(1).OnClick += OnQuestBtnClick;
			_menuTabBar.GetItem(2).OnClick += OnStatisticBtnClick;
			_menuTabBar.GetItem(3).OnClick += OnAbilitiesBtnClick;
			_menuTabBar.GetItem(4).OnClick += OnMainBtnClick;
			_menuTabBar.GetItem(5).OnClick += OnPlayerInfoBtnClick;
			_menuTabBar.GetItem(6).OnClick += OnRatingBtnClick;
			_menuTabBar.GetItem(7).OnClick += OnSoftCurrencyBtnClick;
			_menuTabBar.GetItem(8).OnClick += OnHardCurrencyBtnClick;
			_menuTabBar.GetItem(9).OnClick += OnSettingBtnClick;

			_menuRootPanel = UIManager.Instance.Init("MenuRootPanel", 0, "Canvas") as Panel;
			var panelNavigationController = new UIPanelNavigationController
			{
				tabBar = _menuTabBar
			};
			_menuRootPanel.SetNavigationController(panelNavigationController);
		}

		private void Start()
		{
			// Item 3 is the abilities tab outside a match; during one it is unavailable,
			// relabelled and flagged, and its swipe order of -1 puts market at 0 and main at 1.
			var supportBarItem = _menuTabBar.GetItem(3);
			if(LocalData.Instance.InGame)
			{
				supportBarItem.SetAvailableFlag(false);
				
				supportBarItem.label.text = RemoteMutableData.localeData.response.locale.mainMenuInGameTab;
				supportBarItem.SetAttentionFlag(true);
				supportBarItem.SwipeOrder = -1;
				_menuTabBar.GetItem(4).SwipeOrder = 1;
				_menuTabBar.GetItem(0).SwipeOrder = 0;
			}
			else
			{
				// A newly registered player can't open the abilities tab until the game tutorial
				// is finished.
				if (LocalData.Instance.Tutor.justReg)
				{
					if(LocalData.Instance.Tutor.gameTutorialFinished  == false)
					{
						supportBarItem.SetAvailableFlag(false);
					}
				}
				
				supportBarItem.label.text = RemoteMutableData.localeData.response.locale.mainMenuAbilitiesTab;
			}
			
			// Initialize must run first: before it the tab bar has no swipe items, so the swipe
			// index can't be set, and the bound is read from that index.
			_menuTabBar.Initialize();
			_menuTabBar.SetCurrentSwipeIndex(_menuTabBar.GetItem(4).SwipeOrder, false, false);
			_swipeBoundIndex = _menuTabBar.CurrentSwipeIndex;
			
			AudioManager.Instance.sfxBoostSource.Stop();
			
			AudioManager.Instance.PlayMusic("game_theme_3");
		
			EventManager.OnHackCurrencyResponse += OnHackCurrencyResponse;
			EventManager.OnSoftCurrencyChanged += OnSoftCurrencyChanged;
			EventManager.OnHardCurrencyChanged += OnHardCurrencyChanged;
			EventManager.OnRatingChanged += OnRatingChanged;
			
			EventManager.OnNicknameChanged += OnNicknameChanged;

			// The handlers were subscribed just above, so firing the change events here paints the
			// labels from stored values.
			EventManager.Instance.CallOnSoftCurrencyChanged(LocalData.Instance.SoftCurrency);
			EventManager.Instance.CallOnHardCurrencyChanged(LocalData.Instance.HardCurrency);
			// The level the level-up reward names comes from this, and the xp gained in a match was
			// added while no menu listened.
			EventManager.Instance.CallOnXpChanged(LocalData.Instance.Xp);

			// Besides the label, this sets LocalData.Instance.Rank and _isNewRank, which
			// CheckDailyDrop reads at the end of Start.
			EventManager.Instance.CallOnRatingChanged(LocalData.Instance.Rating);
			if(!string.IsNullOrEmpty(LocalData.Instance.Nickname))
			{
				RefreshNickname(LocalData.Instance.Nickname);
			}

			// When a tab panel's stack is fully popped, the root pushes the extern view chosen by
			// OnTabClick; that is how every tab switch finishes.
			_lobbyPanel = UIManager.Instance.Init("LobbyPanel", -5, "Canvas") as LobbyPanel;
			var pushLobbynavigationController = new UIPanelNavigationController()
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_lobbyPanel.SetNavigationController(pushLobbynavigationController);
			_lobbyPanel.Root = _menuRootPanel;
			_lobbyPanel.BlockHandleEscape = true;
			_lobbyPanel.Load();

			_marketPanel = UIManager.Instance.Init("MarketPanel", 0, "Canvas") as MarketPanel;
			var pushMarketnavigationController = new UIPanelNavigationController()
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_marketPanel.SetNavigationController(pushMarketnavigationController);
			_marketPanel.Root = _menuRootPanel;
			_marketPanel.BlockHandleEscape = true;
			_marketPanel.Load();

			_boostPanel = UIManager.Instance.Init("BoostPanel", -7, "Canvas") as Panel;
			var pushBoostnavigationController = new UIPanelNavigationController
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_boostPanel.SetNavigationController(pushBoostnavigationController);
			_boostPanel.Root = _menuRootPanel;
			_boostPanel.BlockHandleEscape = true;
			_boostPanel.Load();

			_playerInfoPanel = UIManager.Instance.Init("PlayerInfoPanel", 0, "Canvas") as Panel;
			var playerInfoNavigationController = new UIPanelNavigationController
			{
				OnPopAllComplete = () => _menuRootPanel.NavigationController.PushExtern()
			};
			_playerInfoPanel.SetNavigationController(playerInfoNavigationController);
			_playerInfoPanel.Root = _menuRootPanel;
			_playerInfoPanel.BlockHandleEscape = true;
			_playerInfoPanel.Load();

			_ratingPanel = UIManager.Instance.Init("RatingPanel", -9, "Canvas") as Panel;
			var ratingNavigationController = new UIPanelNavigationController
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_ratingPanel.SetNavigationController(ratingNavigationController);
			_ratingPanel.Root = _menuRootPanel;
			_ratingPanel.BlockHandleEscape = true;
			_ratingPanel.Load();

			_questPanel = UIManager.Instance.Init("QuestPanel", 0, "Canvas") as Panel;
			var questNavigationController = new UIPanelNavigationController
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_questPanel.SetNavigationController(questNavigationController);
			_questPanel.Root = _menuRootPanel;
			_questPanel.BlockHandleEscape = true;
			_questPanel.Load();

			_summaryStatsPanel = UIManager.Instance.Init("SummaryStatsPanel", 0, "Canvas") as Panel;
			var summaryStatsNavigationController = new UIPanelNavigationController
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_summaryStatsPanel.SetNavigationController(summaryStatsNavigationController);
			_summaryStatsPanel.Root = _menuRootPanel;
			_summaryStatsPanel.BlockHandleEscape = true;
			_summaryStatsPanel.Load();
			
			// The three reward panels get no Load here, because the Show methods load them with
			// their data right before pushing them.
			_rankDropPanel = UIManager.Instance.Init("RankDropPanel", 0, "Canvas") as Panel;
			var rankDropNavigationController = new UIPanelNavigationController()
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_rankDropPanel.SetNavigationController(rankDropNavigationController);
			_rankDropPanel.Root = _menuRootPanel;
			_rankDropPanel.BlockHandleEscape = true;

			_levelUpDropPanel = UIManager.Instance.Init("LevelUpDropPanel", 0, "Canvas") as Panel;
			var levelupDropNavigationController = new UIPanelNavigationController
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_levelUpDropPanel.SetNavigationController(levelupDropNavigationController);
			_levelUpDropPanel.Root = _menuRootPanel;
			_levelUpDropPanel.BlockHandleEscape = true;

			_levelUpChestPanel = UIManager.Instance.Init("LevelUpChestPanel", 0, "Canvas") as Panel;
			var levelUpChestNavigationController = new UIPanelNavigationController()
			{
				OnPopAllComplete = () => { _menuRootPanel.NavigationController.PushExtern(); }
			};
			_levelUpChestPanel.SetNavigationController(levelUpChestNavigationController);
			_levelUpChestPanel.Root = _menuRootPanel;
			_levelUpChestPanel.BlockHandleEscape = true;

			// While the lobby server reconnects, a splash with the reconnect text stays up.
			if(NetworkClientManager.Instance.LobbyServer.IsReconnecting)
			{
				SplashPanelManager.Instance.ShowInfinitely(802, RemoteMutableData.localeData.response.locale.reconnectLoader, ESplashType.BadConnection);
			}
			else if(GameThreadManager.Instance.PrevState == "GameScene" && !NetworkClientManager.Instance.isExitByDisconnect)
			{
			}
		
			// The version check runs first: its alert counts as an open popup, so
			// CheckPopupShowTimes then shows neither the rate prompt nor the ad.
			CheckActualVersion();
			CheckPopupShowTimes();

			// The first queued reward waits for the lobby push, and this handler removes itself so
			// later lobby pushes don't start tasks; pops of the rank and chest panels start the
			// next task.
			_lobbyPanel.OnPushComplete += LobbyPanelOnPushComplete;
			
			_rankDropPanel.OnPopComplete += RankDropPanelOnPopComplete;
			_levelUpChestPanel.OnPopComplete += LevelUpChestPanelOnPopComplete;
			
			CheckDailyDrop();

			// Opens the main tab through OnMainBtnClick while the root stack is still empty.
			_menuTabBar.GetItem(4).SimulateClick(false);
		}

		private void LevelUpChestPanelOnPopComplete()
		{
			ExecuteDropTask();
		}

		/// <summary>
		/// Removes itself first, so one subscription advances the queue only once.
		/// </summary>
		public void LevelUpDropPanelOnPopComplete()
		{
			_levelUpDropPanel.OnPopComplete -= LevelUpDropPanelOnPopComplete;
			ExecuteDropTask();
		}

		private void RankDropPanelOnPopComplete()
		{
			_rankDropPanel.OnPopAnimationComplete -= RankDropPanelOnPopComplete;
			ExecuteDropTask();
		}

		private void LobbyPanelOnPushComplete()
		{
			_lobbyPanel.OnPushComplete -= LobbyPanelOnPushComplete;
			ExecuteDropTask();
		}

		/// <summary>
		/// Each task pushes a reward panel whose pop handler calls back here, and an empty queue
		/// unblocks swipes. For example, with rank and daily queued, the lobby push shows the rank
		/// panel, and popping that panel runs the daily task.
		/// </summary>
		public void ExecuteDropTask()
		{
			if(_dropTasks.Count > 0)
			{
				BlockSwipeHandle = true;
				_dropTasks.Dequeue()();
			}
			else
			{
				BlockSwipeHandle = false;
			}
		}

		/// <summary>
		/// Stored JSON is queued only when its drop array is non-empty and its name is "game" for
		/// daily or "level" for level-up; at most three tasks are added.
		/// </summary>
		private void CheckDailyDrop()
		{
			if(_isNewRank)
			{
				_dropTasks.Enqueue(ShowRankDrop);
			}

			if(!string.IsNullOrEmpty(LocalData.Instance.DailyDrop))
			{
				var dailyResponse = JsonUtility.FromJson<MasterResponseData<ChestDropResponse>>(LocalData.Instance.DailyDrop);
				var hasDailyChest = dailyResponse.response.drop != null && dailyResponse.response.drop.Length > 0;
				var isCorrectChest = hasDailyChest && dailyResponse.response.name == "game";
				if (isCorrectChest) 
					_dropTasks.Enqueue(ShowDailyDrop);
			}

			if(!string.IsNullOrEmpty(LocalData.Instance.LevelUpDrop))
			{
				var levelUpResponse = JsonUtility.FromJson<MasterResponseData<ChestDropResponse>>(LocalData.Instance.LevelUpDrop);
				var hasLevelUpChest = levelUpResponse.response.drop != null && levelUpResponse.response.drop.Length > 0;
				var isCorrectChest = hasLevelUpChest && levelUpResponse.response.name == "level";
				if(isCorrectChest)
				{
					_dropTasks.Enqueue(ShowLevelUpDrop);
				}
			}
		}

		/// <summary>
		/// Uses the rank OnRatingChanged stored, hides the tab bar and pushes the panel over the
		/// root stack.
		/// </summary>
		private void ShowRankDrop()
		{
			_rankDropPanel.Load(LocalData.Instance.Rank);
			
			MenuTabBar.Hide();			
			_menuRootPanel.NavigationController.Push(_rankDropPanel, true);
		}

		/// <summary>
		/// Shows the first drop entry with the options id, and clearing DailyDrop afterwards keeps
		/// the next CheckDailyDrop from queuing the same reward again.
		/// </summary>
		private void ShowDailyDrop()
		{
			Debug.LogFormat("ShowDailyDrop: {0}", LocalData.Instance.DailyDrop);
			
			var response = JsonUtility.FromJson<MasterResponseData<ChestDropResponse>>(LocalData.Instance.DailyDrop).response;
			_levelUpDropPanel.Load(response.drop[0].name, EBattleEndDrop.Daily, response.options.id);

			MenuTabBar.Hide();			
			_menuRootPanel.NavigationController.Push(_levelUpDropPanel, true);
			
			LocalData.Instance.DailyDrop = string.Empty;
		}

		/// <summary>
		/// Works like ShowDailyDrop on LevelUpDrop, with the panel marked LevelUp.
		/// </summary>
		private void ShowLevelUpDrop()
		{
			Debug.Log("ShowLevelUpDrop");
			var response = JsonUtility.FromJson<MasterResponseData<ChestDropResponse>>(LocalData.Instance.LevelUpDrop).response;
			
			_levelUpDropPanel.Load(response.drop[0].name, EBattleEndDrop.LevelUp, response.options.id);

			MenuTabBar.Hide();			
			_menuRootPanel.NavigationController.Push(_levelUpDropPanel, true);

			LocalData.Instance.LevelUpDrop = string.Empty;
		}

		/// <summary>
		/// Expects KillDrop to hold a response with at least one drop; it reuses the level-up drop
		/// panel marked KillChest and clears KillDrop afterwards.
		/// </summary>
		public void ShowKillChestDrop()
		{
			Debug.Log("ShowKillChestDrop");
			var response = JsonUtility.FromJson<MasterResponseData<ChestDropResponse>>(LocalData.Instance.KillDrop).response;
			_levelUpDropPanel.Load(response.drop [0].name, EBattleEndDrop.KillChest, response.options.id);
			
			MenuTabBar.Hide();			
			_menuRootPanel.NavigationController.Push(_levelUpDropPanel, true);
			
			LocalData.Instance.KillDrop = string.Empty;
		}

		/// <summary>
		/// Removes itself from the drop panel's pop event, so it opens the chest panel once; the
		/// chest shows whatever LoadLevelUpChestData last loaded.
		/// </summary>
		public void ShowBattleEndChestDrop()
		{
			Debug.Log("ShowBattleEndChestDrop");
			_levelUpDropPanel.OnPopComplete -= ShowBattleEndChestDrop;
			
			MenuTabBar.Hide();			
			_menuRootPanel.NavigationController.Push(_levelUpChestPanel, true);
		}

		public void LoadLevelUpChestData(params object[] options)
		{
			_levelUpChestPanel.Load(options);
		}
		
		/// <summary>
		/// The EventManager and LeanTouch events are static, so without these removals they would
		/// keep calling this controller after it is destroyed.
		/// </summary>
		private void OnDestroy()
		{
			EventManager.OnHackCurrencyResponse -= OnHackCurrencyResponse;
			EventManager.OnSoftCurrencyChanged -= OnSoftCurrencyChanged;
			EventManager.OnHardCurrencyChanged -= OnHardCurrencyChanged;
			
			EventManager.OnXpChanged -= OnXpChanged;
			EventManager.OnRatingChanged -= OnRatingChanged;
			
			EventManager.OnNicknameChanged -= OnNicknameChanged;
			
			EventManager.OnEscapeDown -= HandleEscape;
			NetworkClientManager.Instance.isExitByDisconnect = false;

			LeanTouch.OnFingerSwipe -= OnFingerSwipe;
			
			_menuTabBar.GetItem(0).OnClick -= OnMarketBtnClick;
			_menuTabBar.GetItem(1).OnClick -= OnQuestBtnClick;
			_menuTabBar.GetItem(2).OnClick -= OnStatisticBtnClick;
			_menuTabBar.GetItem(3).OnClick -= OnAbilitiesBtnClick;
			_menuTabBar.GetItem(4).OnClick -= OnMainBtnClick;
			_menuTabBar.GetItem(5).OnClick -= OnPlayerInfoBtnClick;
			_menuTabBar.GetItem(6).OnClick -= OnRatingBtnClick;
			_menuTabBar.GetItem(7).OnClick -= OnSoftCurrencyBtnClick;
			_menuTabBar.GetItem(8).OnClick -= OnHardCurrencyBtnClick;
			_menuTabBar.GetItem(9).OnClick -= OnSettingBtnClick;
		}

		/// <summary>
		/// Swipes count only at the root view. A swipe counts only when its horizontal distance
		/// beats its vertical one: delta (-80, 30) moves the index up by one if it is below
		/// _swipeBoundIndex, (80, 30) moves it down if above 0, and (20, 60) does nothing.
		/// </summary>
		public void OnFingerSwipe(LeanFinger finger)
		{
			if(BlockSwipeHandle)
			{
				return;
			}

			if(!IsRootView())
			{
				return;
			}
			
			
			var delta = finger.SwipeDelta;
			if(delta.x < -Mathf.Abs(delta.y) && _menuTabBar.CurrentSwipeIndex < _swipeBoundIndex)
			{
				var nextIndex = _menuTabBar.CurrentSwipeIndex + 1;
				_menuTabBar.SetCurrentSwipeIndex(nextIndex, true);
			}

			if(delta.x > Mathf.Abs(delta.y) && _menuTabBar.CurrentSwipeIndex > 0)
			{
				var nextIndex = _menuTabBar.CurrentSwipeIndex - 1;
				_menuTabBar.SetCurrentSwipeIndex(nextIndex, true);
			}
		}

		/// <summary>
		/// The bundle version and version code are joined, stripped of dots and parsed, so "1.2.3"
		/// with "45" gives 12345, which is compared with the server's android version.
		/// </summary>
		private void CheckActualVersion()
		{
			var currentVersion = DeviceInfo.BundleVersion + DeviceInfo.VersionCode;
			currentVersion = currentVersion.Replace(".", string.Empty);
			var cv = int.Parse(currentVersion);
			Debug.Log("Current version : " + cv);
			Debug.Log("Server version : " + RemoteMutableData.controlData.response.control.client.androidVersion);
			if(cv < RemoteMutableData.controlData.response.control.client.androidVersion)
			{
				_isForceUpdate = true;
				var uiAlertPopup = (AlertPopup)UIManager.Instance.Init("AlertPopup", 0, "Canvas");

				var title = RemoteMutableData.localeData.response.locale.updatePopupTitle;
				var description = RemoteMutableData.localeData.response.locale.updatePopupDescription;
				uiAlertPopup.BlockHandleEscape = true;
				uiAlertPopup.Load(title, description, new System.Action(() => { Application.OpenURL("market://details?id=com.garmerel.balls"); }));
				UIManager.Instance.PopupNavigationController.Push(uiAlertPopup, true);
				return;
			}
		}

		/// <summary>
		/// At most one prompt a start, and none over a popup already open (the update alert, the
		/// tutorial's match search): the rate popup once its time has come, else the ad.
		/// </summary>
		private void CheckPopupShowTimes()
		{
			// Skips every prompt if any popup is already open.
			if(UIManager.Instance.PopupNavigationController.OpenedViewAmount > 0)
			{
				return;
			}

			if(LocalData.Instance.RatePopupShowTime <= LocalData.Instance.ServerTime)
			{
				var ratePopup = UIManager.Instance.Init("RatePopup", 0, "Canvas");
				ratePopup.Load(RemoteMutableData.localeData.response.locale.ratePopupTitle);
				UIManager.Instance.PopupNavigationController.Push(ratePopup, true);
			}
			else if(RemoteMutableData.adData.response.ad.Length > 0 && LocalData.Instance.AdPopupShowTime <= LocalData.Instance.ServerTime
				&& (!LocalData.Instance.Tutor.justReg || RemoteMutableData.controlData.response.control.client.adPopupForNewUser))
			{
				var adPopup = UIManager.Instance.Init("AdPopup", 0, "Canvas");
				adPopup.Load(Resources.Load<Sprite>(RemoteMutableData.adData.response.ad[0].file));
				UIManager.Instance.PopupNavigationController.Push(adPopup, true);
			}
		}

		/// <summary>
		/// Back does nothing unless the menu is at its root view, no update is forced and no popup
		/// is open; the game closes only when the confirm popup reports true.
		/// </summary>
		private void HandleEscape()
		{
			if(!IsRootView())
			{
				return;
			}

			if(_isForceUpdate)
			{
				return;
			}

			if(UIManager.Instance.PopupNavigationController.OpenedViewAmount > 0)
			{
				return;
			}

			var confirmPopup = (ConfirmPopup)UIManager.Instance.Init("ConfirmPopup", 0, "Canvas");
			confirmPopup.Load(RemoteMutableData.localeData.response.locale.exitConfirmTitle,
				RemoteMutableData.localeData.response.locale.exitConfirmDescription,
			new System.Action<bool>((isQuit) =>
			{
				if(isQuit)
				{
					GameThreadManager.Instance.CloseGame();
				}
			}), RemoteMutableData.localeData.response.locale.exitConfirmCancelBtn,
				RemoteMutableData.localeData.response.locale.exitConfirmApplyBtn);

			UIManager.Instance.PopupNavigationController.Push(confirmPopup, true);
		}

		/// <summary>
		/// True when none of these six tab panels has views pushed on its own stack; the stats and
		/// reward panels are not checked.
		/// </summary>
		private bool IsRootView()
		{
			var isRoot = _lobbyPanel.NavigationController.Views.Count == 0 &&
				_boostPanel.NavigationController.Views.Count == 0 &&
				_marketPanel.NavigationController.Views.Count == 0 &&
				_playerInfoPanel.NavigationController.Views.Count == 0 &&
				_ratingPanel.NavigationController.Views.Count == 0 &&
				_questPanel.NavigationController.Views.Count == 0;

			return isRoot;
		}

		private void OnSoftCurrencyChanged(int val)
		{
			RefreshMoneyLabel(val);
		}

		private void OnHardCurrencyChanged(int val)
		{
			RefreshHardLabel(val);
		}

		/// <summary>
		/// The rank counts thresholds the stored LocalData rating reaches, in array order, and
		/// stops at the first one missed. With thresholds 0, 100 and 300, a rating of 150 gives
		/// rank 2. The label shows val, rounded.
		/// </summary>
		private void OnRatingChanged(float val)
		{
			var ranks = RemoteMutableData.rankData.response.rank;
			var rank = 0;
			for(var i = 0; i < ranks.Length; i++)
			{
				if(LocalData.Instance.Rating >= ranks[i].at)
				{
					rank++;
				}
				else
				{
					break;
				}
			}

			// A rating below the first threshold still yields rank 1.
			if(rank == 0)
			{
				rank++;
			}
			// LocalData.Instance.Rank must be loaded from server before checking _isNewRank
			_isNewRank = LocalData.Instance.Rank < rank && rank > 1 && LocalData.Instance.Rank > 0;
			LocalData.Instance.Rank = rank;

			RefreshRatingLabel(Mathf.RoundToInt(val));
			_rankIcon.sprite = rankItemList.GetRankIcon(rank).small;
		}

		/// <summary>
		/// Finds the first level whose xp threshold exceeds val. With thresholds 100 and 250, val
		/// 180 gives level 1 and a fill of 0.72. If val reaches every threshold, the fill and the
		/// level stay as they were.
		/// </summary>
		private void OnXpChanged(float val)
		{
			var levelSpec = RemoteMutableData.userLevelData.response.level;
			for(var i = 0; i < levelSpec.Length; i++)
			{
				if(val < levelSpec[i].xp)
				{
					_xpProgress.fillAmount = val / levelSpec[i].xp;
					LocalData.Instance.Level = i;
					break;
				}
			}

			RefreshXpLabel(val);
		}

		private void OnNicknameChanged(string nickname)
		{
			RefreshNickname(nickname);
		}

		/// <summary>
		/// Shows the response's real credit and hard values on the labels only; LocalData is not
		/// changed here.
		/// </summary>
		private void OnHackCurrencyResponse(string data)
		{
			var response = JsonUtility.FromJson<MasterResponseData<HackCurrencyResponse>>(data);
			RefreshMoneyLabel(response.response.currency.credits.real);
			RefreshHardLabel(response.response.currency.hard.real);
		}
			
		private void OnMarketBtnClick(int tabTag)
		{
			// Each market entry point sets the scroll position before switching, so the market
			// opens at that point.
			_marketPanel.ScrollNormalizedPosition = 1f;
			OnTabClick(_menuRootPanel, _marketPanel);
		}

		private void OnAbilitiesBtnClick(int tabTag)
		{
			EventManager.Instance.CallOnClickAbilitiesButtonCompleted();
			
			OnTabClick(_menuRootPanel, _boostPanel);
		}

		private void OnMainBtnClick(int tabTag)
		{
			OnTabClick(_menuRootPanel, _lobbyPanel);
		}

		private void OnPlayerInfoBtnClick(int tabTag)
		{
			OnTabClick(_menuRootPanel, _playerInfoPanel);
		}

		private void OnRatingBtnClick(int tabTag)
		{
			OnTabClick(_menuRootPanel, _ratingPanel);
		}

		private void OnSoftCurrencyBtnClick(int tabTag)
		{
			_marketPanel.ScrollNormalizedPosition = 0f;
			OnTabClick(_menuRootPanel, _marketPanel);
		}

		private void OnHardCurrencyBtnClick(int tabTag)
		{
			_marketPanel.ScrollNormalizedPosition = 0.63f;
			OnTabClick(_menuRootPanel, _marketPanel);
		}

		private void OnQuestBtnClick(int tabTag)
		{	
			OnTabClick(_menuRootPanel, _questPanel);
		}

		private void OnStatisticBtnClick(int tabTag)
		{		
			// The lifetime figures and the top hundred are asked for on each visit.
			NetworkClientManager.Instance.StatsOnMasterServer(DeviceInfo.IsWiFiConnected ? "WiFi" : ((DeviceInfo.NETWORK_TYPE)DeviceInfo.NetworkType).ToString());
			NetworkClientManager.Instance.TopHundredOnMasterServer();
			OnTabClick(_menuRootPanel, _summaryStatsPanel);
		}

		/// <summary>
		/// With no open tab, the panel is pushed directly. If the target has nothing stacked on it
		/// and isn't already open, the current tab pops with the bar's switch effect and the target
		/// pushes with it centered. If the target has views, the current tab's stack is popped
		/// without animation.
		/// </summary>
		private void OnTabClick(Panel rootPanel, Panel currentPanel)
		{
			if(rootPanel.NavigationController.CurrentView == null)
			{
				rootPanel.NavigationController.Push(currentPanel, true);
				return;
			}

			if (currentPanel.NavigationController.Views.Count == 0)
			{
				if(rootPanel.NavigationController.CurrentView != currentPanel)
				{
					rootPanel.NavigationController.CurrentView.UiTransition.AdditionalPopEffect = _menuTabBar.SwitchBarEffect;
					rootPanel.NavigationController.externView = currentPanel;
					rootPanel.NavigationController.externView.UiTransition.AdditionalPushEffect = _menuTabBar.SwitchBarEffect.ConvertToCenter();
					// Popping the current tab's whole stack fires its OnPopAllComplete, which
					// pushes externView onto the root.
					rootPanel.NavigationController.CurrentView.NavigationController.PopAll(true);
				}		
			}
			else
			{
				rootPanel.NavigationController.externView = currentPanel;
				rootPanel.NavigationController.CurrentView.NavigationController.PopAll(false);
			}
		}

		private void OnSettingBtnClick(int tabTag)
		{
			var settingsPopup = UIManager.Instance.Init("SettingsPopup", 0, "Canvas");
			settingsPopup.Load();
			UIManager.Instance.PopupNavigationController.Push(settingsPopup, true);
		}

		public void RefreshMoneyLabel(int val)
		{
			_moneyLabel.text =val.ToString();
		}

		public void RefreshHardLabel(int val)
		{
			_hardCurrencyLabel.text = val.ToString();
		}
		
		public void RefreshXpLabel(float val)
		{
			// Xp is a float, so the label rounds it to the nearest whole number.
			_xpLabel.text = Mathf.RoundToInt(val).ToString();
		}

		public void RefreshRatingLabel(int val)
		{
			_ratingLabel.text = val.ToString();
		}

		public void RefreshNickname(string val)
		{
			_nicknameLabel.text = val;
		}
	}
}
