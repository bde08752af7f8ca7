/*
 * Runs the lobby screen: five daily-bonus items with a 24-hour countdown and a paid reset, a
 * kill-chest progress bar with its own cooldown countdown, three equipped-ability icons and the
 * player's rank. OnRegister must run first: it wires the buttons, builds the daily items and the
 * kill chest item, and creates both timer enumerators. OnLoad then routes into the tutorial or the
 * play flow and fills the rank and kill chest data, and Show chooses which daily and kill chest
 * blocks are visible. The countdowns run as coroutines on GameThreadManager. They share their
 * remaining-time fields with OnApplicationPause, which subtracts the time spent paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.User;
using Garmerel.Utils;
using Utils.Optimizations;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0420
namespace Game.UI
{
    public class LobbyPanel : Panel
    {
        [SerializeField] private RectTransform _dailyContentRoot;
        [SerializeField] private Transform _itemPrefab;
        [SerializeField] private LiteButton _playerBtn;
        [SerializeField] private LiteButton _dailyResetBtn;
        [SerializeField] private Transform _dailyProgress;
        [SerializeField] private Text _nextDailyLabel;
        [SerializeField] private Text _resetPriceLabel;

        [SerializeField] private GameObject _centralPanel;

        [Header("Right panel abilities")] 
        [SerializeField] private Image _rightPanelUltaAbility;
        [SerializeField] private Image _rightPanelRightHandAbility;
        [SerializeField] private Image _rightPanelLeftHandAbility;

        [Header("Kill Chest")]
        [SerializeField] private Slider _killChestProgressSlider;
        [SerializeField] private Text _killChestInfoText;
        [SerializeField] private ParticleSystem _killChestParticle;
        [SerializeField] private Transform _killChestTransform;
        [SerializeField] private Text _nextKillChestLabel;
        [SerializeField] private GameObject _killChestProgress;
        [SerializeField] private Button _openKillChestButton;
        
        public GameObject CentralPanel { get { return _centralPanel.gameObject; } }

        /// <summary>
        /// One cached wait object is yielded by both countdown coroutines on every tick, so no new
        /// one is allocated each second.
        /// </summary>
        private readonly WaitForSeconds _waitOneSeconds = new WaitForSeconds(1f);

        private UIDailyBonusItem[] _items;
        private Panel _chestDailyPanel;
        private StringBuilder _sb;
        /// <summary>
        /// Time left until the next daily, kept as DateTime.MinValue plus the remaining span so it
        /// can be formatted as HH:mm:ss; DateTime.MinValue itself means no time left.
        /// </summary>
        private DateTime _nextDailyTime;
        private TimeSpan _nextKillChestTime;
        private IEnumerator _countdownTimer;
        private IEnumerator _killChestCountDownTimer;
        private AbilitiesLibData[] _allAbilities;

        private UIDailyBonusItem _killChest;
        /// <summary>
        /// Wall-clock moment of the last pause, read back on resume to get _timePassed.
        /// </summary>
        private DateTime _timeStart;
        private TimeSpan _timePassed;
        /// <summary>
        /// Remaining kill chest cooldown: one second is taken off on each coroutine tick, and the
        /// paused span is taken off on resume.
        /// </summary>
        private TimeSpan _timeToShowKillChest;

        public override void OnRegister()
        {
            base.OnRegister();
            _playerBtn.OnClick += OnPlayBtnClick;
            _dailyResetBtn.OnClick += OnResetDailyTimer;
            _rightPanelUltaAbility.GetComponent<LiteButton>().OnClick += OnRightPanelButtonClick;
            _rightPanelRightHandAbility.GetComponent<LiteButton>().OnClick += OnRightPanelButtonClick;
            _rightPanelLeftHandAbility.GetComponent<LiteButton>().OnClick += OnRightPanelButtonClick;
            // The rank icon opens tab bar item 6; this lambda is removed again by
            // RemoveAllListeners in OnUnregister.
            _centralPanel.transform.Find("playerRankIcon").GetComponent<Button>().onClick
                .AddListener(() => { UIMenuController.Instance.MenuTabBar.GetItem(6).SimulateClick(false); });
            // Opening a ready chest shows its drop, puts the kills text back in place of the
            // button, and resets the slider to current progress; with zero progress the fill is
            // hidden, so the bar shows as empty.
            _openKillChestButton.onClick.AddListener(() =>
            {
                UIMenuController.Instance.ShowKillChestDrop();
                _killChestInfoText.gameObject.SetActive(true);
                _openKillChestButton.gameObject.SetActive(false);
                _killChestProgressSlider.value = LocalData.Instance.KillChestData.progress;
                if (LocalData.Instance.KillChestData.progress == 0)
                {
                    _killChestProgressSlider.fillRect.gameObject.SetActive(false);
                }
            });
            

            UiTransition.Initialize();
            _chestDailyPanel = Singleton<UIManager>.Instance.Init("ChestDailyPanel", 0, "Canvas") as Panel;
            // On every show, the tutorial cursor is pointed at tab item 3 when the lobby tutorial
            // pref equals 1 and the player is not in a game; the ability icons are refreshed
            // either way.
            OnShow += () =>
            {
                if (PlayerPrefs.GetInt("TutorialLobbyTask") == 1 && !LocalData.Instance.InGame)
                {
                    Singleton<TutorialManager>.Instance.SetTutorialCursor(UIMenuController.Instance.MenuTabBar.Items[3]
                        .transform, 135f);
                }
                UpdateRightPanelAbilities();
            };
            _chestDailyPanel.Root = this;
            // Five items, matching the DailyQuestStep < 5 test in Show.
            _items = new UIDailyBonusItem[5];
            
            ObjectPool.CreatePool(_itemPrefab, _items.Length + 1);
            for (int i = 0; i < _items.Length; i++)
            {
                Transform item = _itemPrefab.Spawn();
                item.SetParent(_dailyContentRoot, false);
                item.localScale = Vector3.one;
                _items[i] = item.GetComponent<UIDailyBonusItem>();
            }
            _sb = new StringBuilder();
            _countdownTimer = ShowCountdownTimer();
            // The daily enumerator is created once and reused, so a restarted coroutine continues
            // the same iterator; the kill chest one is made anew at each start, as its loop ends.
            _killChestCountDownTimer = ShowKillChestCoolDown();
            // The daily enumerator runs on GameThreadManager, not on this component, so
            // OnUnregister stops it there with the same instance.
            StartCountdownTimer(LocalData.Instance.ServerTime);
            _allAbilities = RemoteMutableData.abilitiesData.response.abilities;
            // The kill chest item is instantiated directly under its own transform rather than
            // spawned from the pool.
            _killChest = Instantiate(_itemPrefab, _killChestTransform).GetComponent<UIDailyBonusItem>();
            _killChest.SetKillChest();
        }

        protected override void OnLoad(params object[] options)
        {
            base.OnLoad(options);
            // If the game tutorial is available and unfinished and no daily drop is pending, the
            // lobby is skipped and play starts at once; otherwise the lobby tutorial runs if it is
            // available.
            if (Singleton<TutorialManager>.Instance.IsGameTutorialAvailible() &&
                LocalData.Instance.Tutor.gameTutorialFinished == false && string.IsNullOrEmpty(LocalData.Instance.DailyDrop))
            {
                OnPlayBtnClick();
            }
            else if (Singleton<TutorialManager>.Instance.IsLobbyTutorialAvailible())
            {
                Singleton<TutorialManager>.Instance.TutorialAvailable = true;
                // Resumes the lobby tutorial at the step after the last recorded one: with steps
                // [0, 1], CurrentLobbyTask becomes task 2. With no steps, or five or more,
                // CurrentLobbyTask is left unchanged.
                if (LocalData.Instance.Tutor.lobbyTutorialSteps.Length > 0)
                {
                    if (LocalData.Instance.Tutor.lobbyTutorialSteps.Length < 5)
                        Singleton<TutorialManager>.Instance.CurrentLobbyTask = (ELobbyTutorialTask) (LocalData.Instance.Tutor
                            .lobbyTutorialSteps[LocalData.Instance.Tutor.lobbyTutorialSteps.Length - 1] + 1);
                }

                Singleton<TutorialManager>.Instance.StartExecute(RemoteMutableData.controlData.response.control.client.tutorialDelay);
            }

            // Rank and kill chest data are refreshed on each load. The flashing text coroutine
            // runs on this component and has no exit of its own.
            SetCentralPanelData();
            SetKillChestData();
            StartCoroutine(StartFlashingText());
        }

        public override void OnUnregister()
        {
            base.OnUnregister();
            // StopCoroutine needs the same enumerator instance that was started, which is why
            // _countdownTimer is kept in a field.
            Singleton<GameThreadManager>.Instance.StopCoroutine(_countdownTimer);
            _playerBtn.OnClick -= OnPlayBtnClick;
            _dailyResetBtn.OnClick -= OnResetDailyTimer;
            _rightPanelUltaAbility.GetComponent<LiteButton>().OnClick -= OnRightPanelButtonClick;
            _rightPanelRightHandAbility.GetComponent<LiteButton>().OnClick -= OnRightPanelButtonClick;
            _rightPanelLeftHandAbility.GetComponent<LiteButton>().OnClick -= OnRightPanelButtonClick;
           
            // RemoveAllListeners also drops any other listeners on these two buttons, not only the
            // lambdas added in OnRegister.
            _openKillChestButton.onClick.RemoveAllListeners();
            _centralPanel.transform.Find("playerRankIcon").GetComponent<Button>().onClick.RemoveAllListeners();
            
        }

        public override void Show(bool silent = false)
        {
            // The silent argument is not used; base.Show is always called with false.
            base.Show(false);
            // Any running kill chest countdown is stopped before ShowKillChestBlock may start a
            // new one.
            Singleton<GameThreadManager>.Instance.StopCoroutine(_killChestCountDownTimer);
            _centralPanel.transform.Find("playerRankIcon").gameObject.SetActive(true);

            // Steps 0 to 4 mean a daily is still to be claimed. Each item gets its index, and only
            // the item at the current step is marked available, so step 2 makes item 2 available.
            // Step 5 or more means all five are done, so the countdown and the reset button with
            // its price are shown.
            if (LocalData.Instance.DailyQuestStep < 5)
            {
                _nextDailyLabel.gameObject.SetActive(false);
                _dailyResetBtn.gameObject.SetActive(false);
                _dailyProgress.gameObject.SetActive(true);
                for (int i = 0; i < _items.Length; i++)
                {
                    _items[i].SetRootController(this);
                    _items[i].SetRewardIndex(i);
                    _items[i].SetAvailableState(LocalData.Instance.DailyQuestStep == i);
                }
            }
            else
            {
                _dailyProgress.gameObject.SetActive(false);
                _nextDailyLabel.gameObject.SetActive(true);
                _dailyResetBtn.gameObject.SetActive(true);
                _resetPriceLabel.text = CostDailyReset.ToString();
            }
            ShowKillChestBlock();
        }

        public override void Hide()
        {
            base.Hide();
            _centralPanel.transform.Find("playerRankIcon").gameObject.SetActive(false);
        }

        private void OnPlayBtnClick()
        {
            // After the tutorial is completed in this session, Play leads to the nickname canvas
            // and clears that flag, so the next click goes on to the checks below.
            if (Singleton<TutorialManager>.Instance.IsTutorialCompleteInSession)
            {
                _centralPanel.gameObject.SetActive(false);
                Singleton<TutorialManager>.Instance.IsTutorialCompleteInSession = false;
                Singleton<TutorialManager>.Instance.ShowNicknameCanvas();
                return;
            }

            // The pattern accepts one or more letters, digits or underscores and nothing else; for
            // example, "my name" fails because of the space.
            string nicknamePattern = @"^\w+$";
            Regex r = new Regex(nicknamePattern);
            
            if (string.IsNullOrEmpty(LocalData.Instance.Nickname) || !r.IsMatch(LocalData.Instance.Nickname))
            {
                // A player who is not newly registered and has an invalid nickname is sent to tab
                // item 9 and the settings popup instead of into play.
                if (!LocalData.Instance.Tutor.justReg)
                {
                    UIMenuController.Instance.MenuTabBar.GetItem(9).SimulateClick(false);
                    SettingsPopup settingsPopup = (SettingsPopup) Singleton<UIManager>.Instance.Init("SettingsPopup", 0, "Canvas");
                    settingsPopup.Load();
                    return;
                }
            }

            // A just-registered player skips the nickname check above and gets "Player", which is
            // saved locally and in PlayerPrefs and sent to the master server before the standby
            // popup opens.
            if (LocalData.Instance.Tutor.justReg)
            {
                LocalData.Instance.Nickname = "Player";
                PlayerPrefs.SetString("nickname", "Player");
                LocalData.Instance.Save();
                Singleton<NetworkClientManager>.Instance.NicknameOnMasterServer();
            }
            StandbyPopup standbyPopup = (StandbyPopup) Singleton<UIManager>.Instance.Init("StandByPopup", 0, "Canvas");
            string title =RemoteMutableData.localeData.response.locale.standbyTitleLabel;
            string desc = RemoteMutableData.localeData.response.locale.standbyDescriptionLabel;
            standbyPopup.Load(title, desc);
            Singleton<UIManager>.Instance.PopupNavigationController.Push(standbyPopup, true);
        }

        public void ShowChestDaily(int targetChestType, int modelId, string rankLabel)
        {
            // Loads the chest daily panel created in OnRegister with the given chest data and
            // pushes it onto this panel's navigation controller.
            _chestDailyPanel.Load(targetChestType, modelId, rankLabel);
            NavigationController.Push(_chestDailyPanel, true);
        }
        
        private void OnResetDailyTimer()
        {
            int cost = CostDailyReset;
            // When the price exceeds the player's hard currency, tab item 8 is opened. This
            // includes the int.MaxValue price returned once no resets are left.
            if (cost > LocalData.Instance.HardCurrency)
            {
                UIMenuController.Instance.MenuTabBar.Items[8].SimulateClick(false);
            }
            else
            {
                LocalData.Instance.HardCurrency -= cost;
                // The higher reset count makes the next reset dearer, and step 0 makes Show bring
                // back the five daily items before the server is told.
                LocalData.Instance.DailyQuestResetCount++;
                LocalData.Instance.DailyQuestStep = 0;
                Show(false);
                Singleton<NetworkClientManager>.Instance.ResetDailyQuest();
            }
        }

        private int CostDailyReset
        {
            get
            {
                ClientData data = RemoteMutableData.controlData.response.control.client;
                
                // Once the reset limit is reached, int.MaxValue marks the reset as unaffordable;
                // Show also prints this value as the price.
                if (LocalData.Instance.DailyQuestResetCount >= data.chest.resetCount)
                {
                    return int.MaxValue;
                }
                // The rank is clamped to the price table length, and the table is then read at
                // rank minus one. Example: rank 7 with 5 prices uses resetPrice[4]; with a base of
                // 100, resetMultiplier 20 and 2 earlier resets, 100 * 140 / 100 = 140. Integer
                // division drops any fraction.
                int rank = Mathf.Min(LocalData.Instance.Rank, data.chest.resetPrice.Length);
                int multiplier = data.chest.resetMultiplier * LocalData.Instance.DailyQuestResetCount;
                int baseValue = data.chest.resetPrice[rank - 1];
                int result = baseValue * (100 + multiplier) / 100;

                return result;
            }
        }

        private void UpdateRightPanelAbilities()
        {
            // Each of the three slots is filled only when its ability name is set: rarity frame,
            // "ico" child sprite, then shown. An empty name leaves that slot as it was.
            if (!string.IsNullOrEmpty(LocalData.Instance.UltaAbility))
            {
                AbilitiesLibData ultaAbilitiesLibData = AbilitiesLibData.GetByName(LocalData.Instance.UltaAbility, _allAbilities);
                _rightPanelUltaAbility.GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(ultaAbilitiesLibData.rarity);
                _rightPanelUltaAbility.transform.Find("ico").GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(ultaAbilitiesLibData.name);
                _rightPanelUltaAbility.gameObject.SetActive(true);
                // While the game tutorial is available, the icon is shown but its button cannot be
                // pressed.
                if (Singleton<TutorialManager>.Instance.IsGameTutorialAvailible())
                {
                    _rightPanelUltaAbility.GetComponent<Button>().interactable = false;
                }
            }
            if (!string.IsNullOrEmpty(LocalData.Instance.RightHandAbility))
            {
                AbilitiesLibData rightHandAbilitiesLibData = AbilitiesLibData.GetByName(LocalData.Instance.RightHandAbility, _allAbilities);
                _rightPanelRightHandAbility.GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(rightHandAbilitiesLibData.rarity);
                _rightPanelRightHandAbility.transform.Find("ico").GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(rightHandAbilitiesLibData.name);
                _rightPanelRightHandAbility.gameObject.SetActive(true);
                if (Singleton<TutorialManager>.Instance.IsGameTutorialAvailible())
                {
                    _rightPanelRightHandAbility.GetComponent<Button>().interactable = false;
                }
            }
            if (!string.IsNullOrEmpty(LocalData.Instance.LeftHandAbility))
            {
                AbilitiesLibData leftHandAbilitiesLibData = AbilitiesLibData.GetByName(LocalData.Instance.LeftHandAbility, _allAbilities);
                _rightPanelLeftHandAbility.GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(leftHandAbilitiesLibData.rarity);
                _rightPanelLeftHandAbility.transform.Find("ico").GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(leftHandAbilitiesLibData.name);
                _rightPanelLeftHandAbility.gameObject.SetActive(true);
                if (Singleton<TutorialManager>.Instance.IsGameTutorialAvailible())
                {
                    _rightPanelLeftHandAbility.GetComponent<Button>().interactable = false;
                }
            }
        }

        private void SetCentralPanelData()
        {
            // The label reads the locale rank label, a space, then the rank number, and a rank
            // icon is instantiated under playerRankIcon on every load.
            _centralPanel.GetComponentInChildren<Text>().text = RemoteMutableData.localeData.response.locale.boostItemRankLabel + " " + LocalData.Instance.Rank;
            UIMenuController.Instance.rankItemList.InstantiateIconPrefab(LocalData.Instance.Rank, _centralPanel.transform.Find("playerRankIcon").transform);
        }

        private void ShowKillChestBlock()
        {
            // A positive counter or a pending kill drop shows the progress bar with kill chest
            // index 4; otherwise the cooldown label is shown and its countdown is started.
            if (LocalData.Instance.KillChestData.counter > 0 || !string.IsNullOrEmpty(LocalData.Instance.KillDrop))
            {
                _killChestProgress.SetActive(true);
                _nextKillChestLabel.gameObject.SetActive(false);
                _killChest.SetRootController(this);
                _killChest.SetKillChestIndex(4);
            }
            else
            {
                _killChestProgress.SetActive(false);
                _nextKillChestLabel.gameObject.SetActive(true);
                StartKillChestCountDownTimer();
            }
         
        }

        private void SetKillChestData()
        {
            if (LocalData.Instance.KillChestData.progress == 0)
            {
                _killChestProgressSlider.fillRect.gameObject.SetActive(false);
            }
            else
            {
                _killChestProgressSlider.fillRect.gameObject.SetActive(true);
            }
            // Only the first kill chest entry sets the target. Example: with progress 5 and
            // countKills 10, the text reads 5/10.
            _killChestInfoText.text =
                $"{RemoteMutableData.localeData.response.locale.resultKills} {LocalData.Instance.KillChestData.progress}/<color=#00ff00ff>{RemoteMutableData.killChestData.response.killChest[0].countKills}</color>";
            // The slider starts from the progress shown last time and is animated only when
            // progress rose (previous 3, now 5 gives 3 to 5) or when a drop is pending.
            _killChestProgressSlider.value = LocalData.Instance.PreviousProgress;
            _killChestProgressSlider.maxValue = RemoteMutableData.killChestData.response.killChest[0].countKills;
            if (LocalData.Instance.KillChestData.progress > LocalData.Instance.PreviousProgress ||
                (LocalData.Instance.KillChestData.progress <= LocalData.Instance.PreviousProgress &&
                 !string.IsNullOrEmpty(LocalData.Instance.KillDrop)))
            {
                SetNewKillChestValue(LocalData.Instance.KillChestData.progress);
            }
        }

        private void SetNewKillChestValue(int value)
        {
            
            // With a pending drop the bar animates to a full countKills, whatever the progress
            // value.
            if (!string.IsNullOrEmpty(LocalData.Instance.KillDrop))
            {
                value = RemoteMutableData.killChestData.response.killChest[0].countKills;
            }
            _killChestProgressSlider.fillRect.gameObject.SetActive(true);
            _killChestProgressSlider.handleRect.gameObject.SetActive(true);
            Sequence sequence = DOTween.Sequence();
            // A one-second InQuart tween; OnKillChestAnimationComplete runs when it ends.
            sequence.Append(_killChestProgressSlider.DOValue(value, 1))
                .SetEase(Ease.InQuart).OnComplete(OnKillChestAnimationComplete);
            sequence.Play();
        }
        
        private void StartCountdownTimer(DateTime serverTime)
        {
            try
            {
                // The next daily is 24 hours after StartServerTime. Example: start at 10:00 and
                // server time 20:30 the same day give 13:30:00 left.
                DateTime startDate = LocalData.Instance.StartServerTime.AddHours(24);

                // If the daily is already overdue, the span is negative and adding it to
                // DateTime.MinValue throws; the catch logs a warning, and the coroutine is not
                // started.
                _nextDailyTime = DateTime.MinValue + (startDate - serverTime);
                Singleton<GameThreadManager>.Instance.StartCoroutine(_countdownTimer);
            }
            catch (Exception)
            {
                Debug.LogWarning(@"Please update local next daily time");
            }
        }

        private void StartKillChestCountDownTimer()
        {
            try
            {
                // Remaining seconds = cooldown in ms minus (now minus dropStamp), truncated to
                // whole seconds. Example: a 30-minute cooldown is 1,800,000 ms; a drop 600,000 ms
                // ago leaves 1,200,000 ms, which is 1200 s.
                double validValueTimeMs = TimeSpan.FromMinutes(RemoteMutableData.killChestData.response.killChest[0].cooldown).TotalMilliseconds;
                double timeFromLastGetKillChestMs = TimeSpan.FromMilliseconds(LocalData.Instance.KillChestData.dropStamp).TotalMilliseconds;

                _timeToShowKillChest = TimeSpan.FromSeconds((int)((validValueTimeMs - (Extensions.GetTimestampInMilliseconds() - timeFromLastGetKillChestMs)) / 1000.0));
                // A fresh enumerator is needed because the previous one has ended with yield
                // break.
                _killChestCountDownTimer = ShowKillChestCoolDown();
                Singleton<GameThreadManager>.Instance.StartCoroutine(_killChestCountDownTimer);
            }
            catch (Exception)
            {
                Debug.LogWarning(@"Please update local next daily time");
            }
        }

        IEnumerator StartFlashingText()
        {
            float timer = Time.deltaTime;
            Text btnText = _openKillChestButton.GetComponentInChildren<Text>();
            while (true)
            {
                // Each resume adds one frame's deltaTime. From 0.15 on, a tween to green starts on
                // every step; above 0.3, a tween back to white starts and the timer restarts at
                // zero.
                timer += Time.deltaTime;
                if(timer >= 0.15f)
                    btnText.DOColor(Color.green, 0.2f).Play();
                if(timer > 0.3)
                {
                    btnText.DOColor(Color.white, 0.2f).Play();
                    timer = 0;
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        IEnumerator ShowKillChestCoolDown()
        {
            // The loop also ends without a further update if the label is hidden or destroyed.
            while (_nextKillChestLabel != null && _nextKillChestLabel.isActiveAndEnabled)
            {
                // One second is taken off before the value is shown. Only the Hours, Minutes and
                // Seconds components are printed, so whole days do not appear.
                _nextKillChestTime = _timeToShowKillChest - TimeSpan.FromSeconds(1);
                _timeToShowKillChest = _nextKillChestTime;
                _nextKillChestLabel.text = string.Format(RemoteMutableData.localeData.response.locale.dailyNextLabel + " <color=#08d808ff>{0:D2}:{1:D2}:{2:D2}</color>",
                    _nextKillChestTime.Hours, _nextKillChestTime.Minutes, _nextKillChestTime.Seconds);
                yield return _waitOneSeconds;
                // At zero or below, a new kill chest state is recorded from the current timestamp,
                // and ShowKillChestBlock switches to the progress view.
                if (_nextKillChestTime <= TimeSpan.FromSeconds(0))
                {
                    LocalData.Instance.SetKillChestData(Extensions.GetTimestampInMilliseconds(), 1, 0);
                    ShowKillChestBlock();
                    yield break;
                }
            }
        }
        
        IEnumerator ShowCountdownTimer()
        {
            while (true)
            {
                _sb.Clear();
                _sb.Append(RemoteMutableData.localeData.response.locale.dailyNextLabel);
                // At DateTime.MinValue this prints 00:00:00. The countdown stops there, but the
                // loop keeps refreshing the label until OnUnregister stops it.
                _sb.AppendFormat(" <color=#08d808ff>{0:HH:mm:ss}</color>", _nextDailyTime);
                _nextDailyLabel.text = _sb.ToString();
                if (_nextDailyTime > DateTime.MinValue)
                {
                    _nextDailyTime = _nextDailyTime.AddSeconds(-1);
                }
                yield return _waitOneSeconds;
            }
        }

        void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                // Unity calls this on pause and on resume, so this span is the time the app spent
                // paused.
                _timePassed = DateTime.Now - _timeStart;
                if (_nextDailyTime > DateTime.MinValue)
                {
                    // A pause longer than the time left stops the countdown at DateTime.MinValue.
                    _nextDailyTime = _nextDailyTime - DateTime.MinValue > _timePassed ? _nextDailyTime - _timePassed : DateTime.MinValue;
                }

                // The kill chest time is not clamped. A negative value meets the coroutine's check
                // for zero or below after its next tick.
                _timeToShowKillChest = _timeToShowKillChest - _timePassed;
                _nextKillChestTime = _nextKillChestTime - _timePassed;
                
            }
            else
            {
                _timeStart = DateTime.Now;
            }
        }

        private void OnKillChestAnimationComplete()
        {
            // With a pending drop, the open button replaces the kills text.
            if (!string.IsNullOrEmpty(LocalData.Instance.KillDrop))
            {
                _killChestInfoText.gameObject.SetActive(false);
                _openKillChestButton.gameObject.SetActive(true);
            }
            Vector3 threadCursorThumb = _killChestProgressSlider.handleRect.GetComponent<RectTransform>().localPosition;
            // The particle is moved to the slider handle's position with z set to -1 and played
            // there.
            _killChestParticle.GetComponent<RectTransform>().localPosition = new Vector3(threadCursorThumb.x, threadCursorThumb.y, -1f);
            _killChestParticle.Play();
            _killChestProgressSlider.handleRect.gameObject.SetActive(false);
            // Storing progress here makes the next SetKillChestData start from this value and skip
            // the animation unless progress rises again or a drop is pending.
            LocalData.Instance.PreviousProgress = LocalData.Instance.KillChestData.progress;
        }

        void OnRightPanelButtonClick()
        {
            // All three ability icons open tab item 3, the same item the tutorial cursor points at
            // in OnShow.
            UIMenuController.Instance.MenuTabBar.GetItem(3).SimulateClick(false);
        }
    }
}
