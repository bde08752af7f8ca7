/*
 * Keeps the player's profile as one lazily created instance. The first read of Instance restores
 * it from a JSON string in PlayerPrefs, or starts a blank one, and hooks it to the authorize
 * reply. That reply overwrites the profile from the server's user record through the same setters
 * the UI listens to, then saves. JsonUtility writes the public and SerializeField fields;
 * auto-properties such as ServerTime and InGame, and the Dictionary, are not written, so they
 * start empty each run.
 */
using System;
using System.Collections.Generic;
using Game.Managers;
using Game.Network.SerializableData;
using Garmerel.Utils;
using UnityEngine;

namespace Game.User
{
    /// <summary>
    /// The player's profile. It fills itself from the lobby's authorize reply and is kept between
    /// runs in PlayerPrefs by Save (serialized fields only). Setting currencies, rating, xp or the
    /// nickname raises the EventManager event the menu labels listen to.
    /// </summary>
    [Serializable]
    public class LocalData
    {
        /// <summary>
        /// The one PlayerPrefs key the whole profile is saved under as a single JSON string; with
        /// another key an existing save would not be found and a blank profile would start.
        /// </summary>
        private const string PrefsKey = "LocalData";

        private static LocalData _instance;

        [SerializeField] private int _softCurrency;
        [SerializeField] private int _hardCurrency;
        [SerializeField] private float _rating;
        [SerializeField] private float _xp;
        [SerializeField] private string _nickname;
        [SerializeField] private KillChestAuthorizeResponse _killChestData;
        [SerializeField] private Stats _statistics = new Stats();
        [SerializeField] private Tutorial _tutor = new Tutorial();
        /// <summary>
        /// DateTime kept as ticks in a long, which JsonUtility can write while it does not write
        /// DateTime; the properties below convert both ways.
        /// </summary>
        [SerializeField] private long _adPopupShowTime;
        [SerializeField] private long _ratePopupShowTime;

        public int Rank;
        public int Level;
        public int CurrentSkin;
        public Color SkinColor = Color.white;
        public int ControlsCode = 1;
        public string LeftHandAbility;
        public string RightHandAbility;
        public string UltaAbility;
        /// <summary>
        /// Replaced by a new list on each authorize reply, so a reference taken before the reply
        /// still points at the old entries.
        /// </summary>
        public List<UserAbilitiesLibData> Abilities = new List<UserAbilitiesLibData>();
        public List<int> Skins = new List<int>();
        public string HasNewAbility;
        public string DailyDrop;
        public string LevelUpDrop;
        public string KillDrop;
        public int DailyQuestStep;
        public int DailyQuestResetCount;
        public QuestData[] DailyQuests = new QuestData[0];
        public int PreviousProgress;
        public bool MusicEnable = true;
        public bool SoundEnable = true;
        public bool HighQuality = true;
        public string Locale;

        /// <summary>
        /// Loaded from PlayerPrefs on first use. It subscribes to the authorize reply then, and
        /// LobbyServer reaches Instance for the server time before it routes any reply.
        /// </summary>
        public static LocalData Instance
        {
            get
            {
                if (_instance == null)
                {
                    // With a saved string the profile is parsed from it; with no key a blank
                    // profile starts with the field defaults.
                    _instance = PlayerPrefs.HasKey(PrefsKey)
                        ? JsonUtility.FromJson<LocalData>(PlayerPrefs.GetString(PrefsKey))
                        : new LocalData();
                    // Subscribed only here, once, when the instance is made; a reply that arrives
                    // before anything reads Instance is not heard by the profile.
                    EventManager.OnAuthorizeResponse += _instance.OnAuthorizeResponse;
                }

                return _instance;
            }
        }

        public int SoftCurrency
        {
            get { return _softCurrency; }
            set
            {
                // The value is stored before the event is raised, so a listener that reads
                // SoftCurrency gets the new amount. Unlike PlayerData, an unchanged value still
                // raises the event, and setting never saves; only Save writes PlayerPrefs.
                _softCurrency = value;
                EventManager.Instance.CallOnSoftCurrencyChanged(value);
            }
        }

        public int HardCurrency
        {
            get { return _hardCurrency; }
            set
            {
                _hardCurrency = value;
                EventManager.Instance.CallOnHardCurrencyChanged(value);
            }
        }

        public float Rating
        {
            get { return _rating; }
            set
            {
                _rating = value;
                EventManager.Instance.CallOnRatingChanged(value);
            }
        }

        public float Xp
        {
            get { return _xp; }
            set
            {
                _xp = value;
                EventManager.Instance.CallOnXpChanged(value);
            }
        }

        public string Nickname
        {
            get { return _nickname; }
            set
            {
                _nickname = value;
                EventManager.Instance.CallOnNicknameChanged(value);
            }
        }

        public Stats Statistics
        {
            // Callers get the same object that SetStatistics fills in place.
            get { return _statistics; }
        }

        public Tutorial Tutor
        {
            get { return _tutor; }
        }

        public KillChestAuthorizeResponse KillChestData
        {
            get { return _killChestData; }
        }

        public DateTime AdPopupShowTime
        {
            // 0 ticks, the value before any set, reads as DateTime.MinValue.
            get { return new DateTime(_adPopupShowTime); }
            set { _adPopupShowTime = value.Ticks; }
        }

        public DateTime RatePopupShowTime
        {
            get { return new DateTime(_ratePopupShowTime); }
            set { _ratePopupShowTime = value.Ticks; }
        }

        /// <summary>
        /// Not written by JsonUtility, so these hold only what this run has set.
        /// </summary>
        public bool InGame { get; set; }
        public int LastGameSessionId { get; set; }
        public int LastGameLeaderboardPosition { get; set; }
        public DateTime ServerTime { get; set; }
        public DateTime StartServerTime { get; set; }
        public DateTime NextQuestTime { get; set; }
        public DateTime ArenaLifeTime { get; set; }
        public Dictionary<string, string> LanguageDictionary { get; set; }

        public void Save()
        {
            // Writes the whole profile, with Abilities, Skins and the nested Stats and Tutorial,
            // then flushes it to disk with PlayerPrefs.Save.
            PlayerPrefs.SetString(PrefsKey, JsonUtility.ToJson(this));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The started flags are not kept: nothing reads them.
        /// </summary>
        public void SetTutorial(bool justReg, bool gameStarted, bool gameFinished, int[] gameSteps,
            bool lobbyStarted, bool lobbyFinished, int[] lobbySteps)
        {
            _tutor.justReg = justReg;
            _tutor.gameTutorialFinished = gameFinished;
            // A null step array from the reply becomes empty, so readers can take Length without a
            // null check.
            _tutor.gameTutorialSteps = gameSteps ?? new int[0];
            _tutor.lobbyTutorialFinished = lobbyFinished;
            _tutor.lobbyTutorialSteps = lobbySteps ?? new int[0];
        }

        /// <summary>
        /// Averages are whole numbers per game; with no games they are 0.
        /// </summary>
        public void SetStatistics(int games, int damage, int kills, int maxdamage, float maxmass, int deaths)
        {
            _statistics.gamesAmount = games;
            // Integer division truncates: 7 kills over 3 games gives 2, not 2.33; with 0 games the
            // result is 0 instead of a divide-by-zero exception.
            _statistics.averageDamage = games > 0 ? damage / games : 0;
            _statistics.averageKills = games > 0 ? kills / games : 0;
            _statistics.averageDeaths = games > 0 ? deaths / games : 0;
            _statistics.maxDamage = maxdamage;
            _statistics.maxMass = maxmass;
        }

        public void SetKillChestData(long dropStamp, int counter, int progress)
        {
            _killChestData.dropStamp = dropStamp;
            _killChestData.counter = counter;
            _killChestData.progress = progress;
        }

        /// <summary>
        /// An error reply leaves the profile as it is. Hands come in the order left, right, ulta;
        /// the skin colour is RRGGBBAA; the daily chest's next time is a day after its last day.
        /// </summary>
        private void OnAuthorizeResponse(string json)
        {
            // An error part that differs from default(ErrorResponse) counts as an error and leaves
            // the whole profile untouched, with nothing saved.
            if (!JsonUtility.FromJson<MasterErrorData<ErrorResponse>>(json).error.Equals(default(ErrorResponse)))
            {
                return;
            }

            // The same JSON is read a second time, as a success envelope, for the user record.
            var user = JsonUtility.FromJson<MasterResponseData<AuthorizeResponse>>(json).response.user;
            InGame = user.ingame;
            LastGameSessionId = user.sessionId;
            LastGameLeaderboardPosition = user.lastGame.rank;
            // Each of these setters raises its EventManager event, so the menu labels update while
            // the profile fills.
            SoftCurrency = user.currency.credits;
            HardCurrency = user.currency.hard;
            // A missing skins array becomes an empty list.
            Skins = new List<int>(user.skins ?? new int[0]);
            Rating = user.rating;
            Xp = user.xp;
            SetStatistics(user.statistics.games, user.statistics.damage, user.statistics.kills,
                user.statistics.maxdamage, user.statistics.maxmass, user.statistics.deaths);
            StartServerTime = user.battleChests.lastDay.JavaTimeStampToDateTime();
            // NextQuestTime is 24 hours after StartServerTime: a last day at 10:00 gives 10:00 on
            // the following day.
            NextQuestTime = StartServerTime.AddHours(24);
            DailyQuestStep = user.battleChests.step;
            DailyQuestResetCount = user.battleChests.resetCount;
            DailyQuests = user.dailyQuests ?? new QuestData[0];
            // A missing list becomes an empty one, so UserAbilitiesLibData.GetByName returns null
            // for every name.
            Abilities = new List<UserAbilitiesLibData>(user.abilities.list ?? new UserAbilitiesLibData[0]);
            var tutorial = user.tutorial;
            SetTutorial(tutorial.justReg, tutorial.game.started, tutorial.game.finished, tutorial.game.steps,
                tutorial.lobby.started, tutorial.lobby.finished, tutorial.lobby.steps);

            var settings = user.settings;
            ControlsCode = settings.gesture;
            Nickname = settings.nickname;
            // Hands are positional: a two-entry array [a, b] gives left a, right b and an empty
            // ulta.
            var hand = settings.hand ?? new string[0];
            LeftHandAbility = hand.Length > 0 ? hand[0] : string.Empty;
            RightHandAbility = hand.Length > 1 ? hand[1] : string.Empty;
            UltaAbility = hand.Length > 2 ? hand[2] : string.Empty;
            CurrentSkin = settings.skin.id;
            var color = settings.skin.color;
            // Each shift brings one byte down and the byte cast keeps its low eight bits:
            // 0xFF8000FF gives R 255, G 128, B 0, A 255, and Color32 then converts to Color as
            // each byte over 255.
            SkinColor = new Color32((byte)(color >> 24), (byte)(color >> 16), (byte)(color >> 8), (byte)color);

            SetKillChestData(user.killChests.dropStamp, user.killChests.counter, user.killChests.progress);
            // Save runs last, after every field has been set from this reply.
            Save();
        }

        [Serializable]
        public class Stats
        {
            public int gamesAmount;
            public int averageDamage;
            public int averageKills;
            public int averageDeaths;
            public int maxDamage;
            public float maxMass;
        }

        [Serializable]
        public class Tutorial
        {
            public bool justReg;
            public bool gameTutorialFinished;
            /// <summary>
            /// Step arrays start empty, so a fresh profile holds no null arrays.
            /// </summary>
            public int[] gameTutorialSteps = new int[0];
            public bool lobbyTutorialFinished;
            public int[] lobbyTutorialSteps = new int[0];
        }
    }
}
