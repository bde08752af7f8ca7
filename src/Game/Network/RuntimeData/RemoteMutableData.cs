/*
 * Holds the parsed library sections as static fields shared across the client, one typed wrapper
 * per section. LobbyServer's library handler replaces most of them from a single JSON payload each
 * time a library response arrives. Until then they hold their default values, so code that reads
 * the reconnect delay, locale strings or bank data depends on that response having been handled
 * first.
 */
using Game.Network.SerializableData;

namespace Game.Network.RuntimeData {
    /// <summary>
    /// Содержит информацию из библиотеки
    /// Mutable - не гарантируется неприкосновенность данных
    /// ( потому что делают пакеты с обновлением библиотеки)
    /// Exposed
    /// </summary>
    public class RemoteMutableData {
        /// <summary>
        /// controlData supplies LobbyServer's reconnect delay and the language dictionary built by
        /// CollectLangDictionary.
        /// </summary>
        public static MasterResponseData<ControlResponse> controlData;
        public static MasterResponseData<SceneResponse> sceneData;
        public static MasterResponseData<SkinResponse> skinData;
        public static MasterResponseData<CurrencyResponse> currencyData;
        public static MasterResponseData<BankResponse> bankData;
        public static MasterResponseData<MarketResponse> marketData;
        public static MasterResponseData<MarketSectionResponse> marketSectionData;
        public static MasterResponseData<LocaleResponse> localeData;
        public static MasterResponseData<AdResponse> adData;
        public static MasterResponseData<AbilitiesResponse> abilitiesData;
        public static MasterResponseData<ChestResponse> chestData;
        public static MasterResponseData<ChestTypeResponse> chestTypeData;
        public static MasterResponseData<RarityResponse> rarityData;
        public static MasterResponseData<RankResponse> rankData;
        public static MasterResponseData<UserLevelResponse> userLevelData;
        public static MasterResponseData<BattleChestResponse> battleChestData;
        public static MasterResponseData<StagesResponse> stagesData;
        public static MasterResponseData<ParamsResponse> paramsData;
        public static MasterResponseData<TutorialResponse> tutorialData;
        public static MasterResponseData<NotificationResponse> notificationsData;
        /// <summary>
        /// canvasData is a bare CanvasResponse rather than a MasterResponseData wrapper, and it is
        /// not among the fields the library handler assigns.
        /// </summary>
        public static CanvasResponse canvasData;
        public static MasterResponseData<KillChestResponse> killChestData;
        public static MasterResponseData<GestureResponse> gestureData;
    }
}
