/*
 * Holds each localized UI string as its own string field, so adding a label means adding a field
 * here. LocaleResponse wraps the single LocaleLibItem under a field named locale, and LibResponse
 * includes that wrapper. In a default LocaleLibItem every field is null, so UI code that reads a
 * label before a locale is filled gets null.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{

	[Serializable]
	public struct LocaleLibItem
	{
		/// <summary>
		/// Generic back button label, then the leaderboard and settings screen titles.
		/// </summary>
		public string backBtn;
		public string leaderboardTitle;
		public string settingsTitle;
		/// <summary>
		/// Settings button labels; a separate settings label set with Label suffixes appears
		/// further down.
		/// </summary>
		public string settingsSoundBtn;
		public string settingsMusicBtn;
		public string settingsControlsTypeBtn;
		public string settingsQualityBtn;
		public string settingsExitBtn;
		public string settingsPlayBtn;
		/// <summary>
		/// Lobby labels, including name input placeholders for names that are too short or too
		/// long.
		/// </summary>
		public string lobbySelectSkinTitle; 
		public string lobbySelectColorTitle;
		public string lobbyNameTitle;
		public string lobbyNamePlaceholder;
		public string lobbyNameTooShortPlaceholder;
		public string lobbyNameTooLongPlaceholder;
		public string lobbyCurrentSkinLabel;
		public string lobbySelectSkinBtn;
		public string lobbyBuySkinBtn;
		/// <summary>
		/// Title and body text for the skin purchase confirmation.
		/// </summary>
		public string lobbyBuySkinConfirmTitle;
		public string lobbyBuySkinConfirmLabel;
		public string lobbyMarketBtn;
		public string lobbyStatisticBtn;
		public string lobbyQuestBtn;
		/// <summary>
		/// Summary screen labels: one per total, then one per boost kind (magnet, rock, fat,
		/// shield, stealth).
		/// </summary>
		public string summaryTitle;
		public string summaryGames;
		public string summaryKills;
		public string summaryMaxMass;
		public string summaryMeals;
		public string summaryTotalBoosts;
		public string summaryBoostMagnet;
		public string summaryBoostRock;
		public string summaryBoostFat;
		public string summaryBoostShield;
		public string summaryBoostStealth;
		/// <summary>
		/// End-of-round result labels for meals, mass, rate, boosts, kills and credits.
		/// </summary>
		public string resultTitle;
		public string resultMeals;
		public string resultMaxMass;
		public string resultGainedMass;
		public string resultGainedRate;
		public string resultBoosts;
		public string resultKills;
		public string resultCredits;
		public string bankBuyBtn;
		/// <summary>
		/// Quest panel texts; questItemTitle1 to questItemTitle3 are three numbered title slots.
		/// </summary>
		public string questCompleteTitle;
		public string questAllCompleted;
		public string questNextTime;
		public string questItemDescription;
		public string questItemTitle1;
		public string questItemTitle2;
		public string questItemTitle3;
		/// <summary>
		/// Captions for loading steps, from joining a game through reconnecting.
		/// </summary>
		public string confirmQuitGame;
		public string joinToGameLoader;
		public string levelBundleLoader;
		public string joinToGameError;
		public string authorizeLoader;
		public string registerLoader;
		public string libraryLoader;
		public string statsLoader;
		public string purchaseLoader;
		public string connectLoader;
		public string gameServerLoader;
		public string lobbyServerLoader;
		public string reconnectLoader;
		/// <summary>
		/// Error popup title and texts for connectivity and server response failures.
		/// </summary>
		public string errorPopupTitle;
		public string connectivityError;
		public string serverResponseError;
		/// <summary>
		/// Rate and update popup texts.
		/// </summary>
		public string ratePopupTitle;
		public string ratePopupLinkBtn;
		public string ratePopupCancelBtn;
		public string updatePopupTitle;
		public string updatePopupDescription;
		/// <summary>
		/// Stats and market tab buttons and their labels.
		/// </summary>
		public string topStatsBtn;
		public string userStatsBtn;
		public string marketSkinBtn;
		public string marketChestsBtn;
		public string statsNicknameLabel;
		public string statsRateLabel;
		public string statsMaxWeightLabel;
		public string marketCurrentLabel;
		public string marketBoughtLabel;
		/// <summary>
		/// Quest type names, one per tracked action.
		/// </summary>
		public string questMassOnce;
		public string questMeals;
		public string questKills;
		public string questBoosts;
		public string questRocks;
		public string questMagnets;
		public string questShields;
		public string questStealthes;
		/// <summary>
		/// Round complete screen texts.
		/// </summary>
		public string roundCompleteContinueBtn;
		public string roundCompleteTitle;
		public string roundCompleteDescription;
		/// <summary>
		/// Killed-by screen: statistic titles plus exit, quest and play buttons.
		/// </summary>
		public string killedByTitle;
		public string killedByStatisticTitle;
		public string killedByPositionTitle;
		public string killedByMassTitle;
		public string killedByKillsTitle;
		public string killedByExitBtn;
		public string killedByQuestBtn;
		public string killedByPlayBtn;
		/// <summary>
		/// Round over screen titles for rating, currency and leaderboard.
		/// </summary>
		public string roundOverTitle;
		public string roundOverRatingTitle;
		public string roundOverСurrencyTitle;
		public string roundOverLeaderboardTitle;
		public string leaderboardRatingTitle;
		/// <summary>
		/// Tutorial task texts for turning left, turning right and accelerating, plus completion
		/// titles.
		/// </summary>
		public string turnLeftTutorialTask;
		public string turnRightTutorialTask;
		public string accelerationTutorialTask;
		public string tutorialCompletedTitle;
		public string tutorialComplementTitle;
		/// <summary>
		/// Main menu tab captions.
		/// </summary>
		public string mainMenuMarketTab;
		public string mainMenuAbilitiesTab;
		public string mainMenuInGameTab;
		public string mainMenuMainTab;
		public string comingSoonLabel;
		public string dailyTitleLabel;
		public string dailyDescriptionLabel;
		public string dailyNextLabel;
		public string gameModeLabel;
		public string lobbyPlayBtn;
		public string killChestDescriptionLabel;
		public string resetBtnTitle;
		public string clickToOpenLable;
		public string boostItemLevelLabel;
		public string boostItemRankLabel;
		public string activeAbilitiesBtn;
		public string passiveAbilitiesBtn;
		public string abilityAssignLabel;
		public string emptySlotLabel;
		/// <summary>
		/// Boost info panel: back and upgrade buttons, one toggle per hand slot, and the max level
		/// label.
		/// </summary>
		public string boostInfoBackBtn;
		public string boostInfoUpgradeBtn;
		public string boostInfoLeftHandToggle;
		public string boostInfoRightHandToggle;
		public string boostInfoUltaHandToggle;
		public string boostInfoMaxLevelLabel;
		public string timeCountLabel;
		public string boostUpgradeAcceptBtn;
		public string marketItemRankLabel;
		/// <summary>
		/// Confirmation dialog for buying with credits.
		/// </summary>
		public string marketCreditsConfirmTitle;
		public string marketCreditsConfirmDescription;
		public string marketCreditsConfirmCancelBtn;
		public string marketCreditsConfirmBuyBtn;
		/// <summary>
		/// Chest info panel labels by contents and rarity, plus back and open buttons.
		/// </summary>
		public string chestInfoCreditsLabel;
		public string chestInfoUsualLabel;
		public string chestInfoContainsLabel;
		public string chestInfoRareLabel;
		public string chestInfoUniqueLabel;
		public string chestInfoBackBtn;
		public string chestInfoOpenBtn;
		public string chestDropTitleLabel;
		public string rankUpTitleLable;
		public string chestDropAcceptBtn;
		public string killChestLabel;
		public string dailyPanelRankLabel;
		/// <summary>
		/// Player info panel labels for averages and maxima, plus the change skin button.
		/// </summary>
		public string playerInfoRewardLabel;
		public string playerInfoGamesAmountLabel;
		public string playerInfoAverageDamageLabel;
		public string playerInfoAverageKillsLabel;
		public string playerInfoMaxMassLabel;
		public string playerInfoMaxDamageLabel;
		public string playerInfoAverageDeathsLabel;
		public string playerInfoChangeSkinBtn;
		public string skinTitleLabel;
		public string skinSelectedLabel;
		public string rankItemPanelBackBtn;
		public string rankDropLabel;
		public string ratingDropLabel;
		public string rankUpNewAbilitiesTitle;
		/// <summary>
		/// Settings panel labels and the shared on and off toggle captions.
		/// </summary>
		public string settingsTitleLabel;
		public string settingsMusicLabel;
		public string settingsSoundLabel;
		public string settingsQualityLabel;
		public string settingsQualityLow;
		public string settingsQualityHigh;
		public string settingsNotificationLabel;
		public string settingsSocialLabel;
		public string settingsToggleOff;
		public string settingsToggleOn;
		public string settingsLanguageLable;
		public string chooseLangTitle;
		public string settingsControlModeLabel;
		public string settingsControlModeOff;
		public string settingsControlModeOn;
		/// <summary>
		/// Exit confirmation dialog texts.
		/// </summary>
		public string exitConfirmTitle;
		public string exitConfirmDescription;
		public string exitConfirmCancelBtn;
		public string exitConfirmApplyBtn;
		/// <summary>
		/// Battle end screen labels and buttons.
		/// </summary>
		public string battleEndTitleLabel;
		public string battleEndPlaceLabel;
		public string battleEndRatingLabel;
		public string battleEndXpLabel;
		public string battleEndContinueBtn;
		public string battleEndStatisticsBtn;
		public string battleEndScoreLabel;
		/// <summary>
		/// Standby screen; advice titles and descriptions come in four numbered pairs, so a fifth
		/// piece of advice needs two new fields.
		/// </summary>
		public string standbyTitleLabel;
		public string standbyDescriptionLabel;
		public string standbyCloseBtn;
		public string standbyAdviceLabel;
		public string standbyAdviceTitle1;
		public string standbyAdviceDescription1;
		public string standbyAdviceTitle2;
		public string standbyAdviceDescription2;
		public string standbyAdviceTitle3;
		public string standbyAdviceDescription3;
		public string standbyAdviceTitle4;
		public string standbyAdviceDescription4;
		/// <summary>
		/// Short generic words: player, scores, energy, deaths.
		/// </summary>
		public string player;
		public string scores;
		public string energy;
		public string deaths;
	}
	
	/// <summary>
	/// Wraps the single LocaleLibItem in a field named locale; LibResponse holds this wrapper.
	/// </summary>
	[Serializable]
	public struct LocaleResponse
	{
		public LocaleLibItem locale;
	}
	
}
