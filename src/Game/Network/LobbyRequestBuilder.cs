/*
 * Gathers the parameters of a lobby server request through chained setters, each of which stores a
 * value in a private field and returns the same builder, and then turns them into either a
 * LobbyRequest object or a serialized network packet. Some setters read current state from the
 * LocalData and RemoteMutableData singletons, so the values are fixed at the moment the setter
 * runs. ConvertToNetPacket switches on the api chosen with API(), builds the matching payload
 * object with its own api name, turns it into JSON with JsonUtility and writes that text into a
 * packet from NetPool. The api and every field that payload reads must be set before conversion,
 * because unset fields go out with their default values. Nothing clears the fields, so a reused
 * builder carries earlier values into later requests.
 */
using System;
using System.Collections.Generic;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.User;
using Garmerel.Network;
using Garmerel.Utils;
using UnityEngine;
using ForceData = Game.Network.SerializableData.ForceData;

namespace Game.Network
{
	/// <summary>
	/// Holds the values the builder copies in through its implicit conversion; outside code can
	/// only read them, while the protected setters let subclasses change them.
	/// </summary>
	public class LobbyRequest
	{
		public EServerApi Api { get; protected set; }

		public string PlatformId { get; protected set; }

		public int ProcessId { get; protected set; }

		public string OneSignalId { get; protected set; }

		public bool IsDebugBuild { get; protected set; }

		public string Nickname { get; protected set; }

		public int SkinId { get; protected set; }

		public uint SkinColor { get; protected set; }

		public string BankId { get; protected set; }

		public string BankSku { get; protected set; }

		public string PurchaseToken { get; protected set; }

		public int MarketId { get; protected set; }

		public int AdId { get; protected set; }

		public string AdAction { get; protected set; }

		public string UserAbility { get; protected set; }

		public int AbilityFragmentsAmount { get; protected set; }

		public string[] HandAbilities { get; protected set; }

		public string HackCurrencyType { get; protected set; }

		public int HackCurrencyAmount { get; protected set; }

		public int HackXpAmount { get; protected set; }

		public JoinHackData HackJoinData { get; protected set; }

		public LobbyRequest(EServerApi api, string platformId, int processId, string nickname, int skinId, uint skinColor, string bankId, string bankSku, string purchaseToken, int marketId, string oneSignalId, bool isDebugBuild,
			int adId, string adAction, string userAbility, int abilityFragmentsAmount, string[] handAbilities, string hackCurrencyType, int hackCurrencyAmount, int hackXpAmount, JoinHackData hackJoinData)
		{
			Api = api;
			PlatformId = platformId;
			ProcessId = processId;
			Nickname = nickname;
			SkinId = skinId;
			SkinColor = skinColor;
			BankId = bankId;
			BankSku = bankSku;
			PurchaseToken = purchaseToken;
			MarketId = marketId;
			OneSignalId = oneSignalId;
			IsDebugBuild = isDebugBuild;
			AdId = adId;
			AdAction = adAction;
			UserAbility = userAbility;
			AbilityFragmentsAmount = abilityFragmentsAmount;
			HandAbilities = handAbilities;
			HackCurrencyType = hackCurrencyType;
			HackCurrencyAmount = hackCurrencyAmount;
			HackXpAmount = hackXpAmount;
			HackJoinData = hackJoinData;
		}
	}

	/// <summary>
	/// Fluent builder: every setter returns this, so calls chain, and the result comes from either
	/// the implicit cast to LobbyRequest or ConvertToNetPacket.
	/// </summary>
	public class LobbyRequestBuilder
	{
		/// <summary>
		/// Read only by the Purchase case, where it becomes the packageName of the billing callback
		/// payload.
		/// </summary>
		const string PACKAGE_NAME = "com.garmerel.balls";

		EServerApi _api;
		string _platformId;
		int _processId;
		string _oneSignalId;
		bool _isDebugBuild;
		string _nickname;
		int _skinId;
		uint _skinColor;
		string _bankId;
		string _bankSku;
		string _purchaseToken;
		int _marketId;
		string _language;
		string _deviceModel;
		string _os;
		string _resolution;
		string _clientBuild;
		int _adId;
		string _adAction;
		string _userAbility;
		int _abilityFragmentsAmount;
		string[] _handAbilities;
		string _hackCurrencyType;
		int _hackCurrencyAmount;
		int _hackXpAmount;
		JoinHackData _hackJoinData;
		string _stage;
		int _step;
		string _locale;
		ForceData _forceData;

		int _pingMin;
		int _pingAvg;
		int _pingMax;

		List<PingData> _pingLog;

		/// <summary>
		/// Default used when SetProjectName is not called; ConvertToNetPacket appends "-and", so
		/// the server sees "balls-and".
		/// </summary>
		string _projectName = "balls";
		string _networkType;

		int _leftAbilityId;
		int _rightAbilityId;
		int _ultraAbilityId;
		int _gestureId;

		public LobbyRequestBuilder()
		{

		}

		public LobbyRequestBuilder API(EServerApi type)
		{
			_api = type;

			return this;
		}

		public LobbyRequestBuilder WithPlatformId(string id)
		{
			_platformId = id;

			return this;
		}

		public LobbyRequestBuilder SetProcessId(int id)
		{
			_processId = id;

			return this;
		}

		public LobbyRequestBuilder SetProjectName(string projectName)
		{
			_projectName = projectName;

			return this;
		}

		/// <summary>
		/// Takes a snapshot of the local player profile at call time; later changes to LocalData
		/// are not seen until this is called again.
		/// </summary>
		public LobbyRequestBuilder SetPlayerInfo()
		{
			_nickname = LocalData.Instance.Nickname;
			_skinId = LocalData.Instance.CurrentSkin;
			// Casts the stored color to Color32, takes its hex text from ToHex and parses it as a
			// base-16 unsigned integer; if that text were FF0000FF the result would be 4278190335.
			// Text with non-hex characters or more than eight digits makes Convert throw.
			_skinColor = Convert.ToUInt32(((Color32)LocalData.Instance.SkinColor).ToHex(), 16);
			_gestureId = LocalData.Instance.ControlsCode;

			return this;
		}

		public LobbyRequestBuilder SetAnalyticsInfo(string lang, string deviceModel, string os, string resolution, string clientBuild)
		{
			_language = lang;
			_deviceModel = deviceModel;
			_os = os;
			_resolution = resolution;
			_clientBuild = clientBuild;

			return this;
		}

		public LobbyRequestBuilder SetAdInfo(int adId, string action)
		{
			_adId = adId;
			_adAction = action;

			return this;
		}

		public LobbyRequestBuilder SetOneSignalId(string id)
		{
			_oneSignalId = id;

			return this;
		}

		/// <summary>
		/// Builds the hand slots in the order left, right, ultra. A slot with no saved ability, and
		/// no tutorial entry for it, gets an empty string so the later slots keep their positions.
		/// </summary>
		public LobbyRequestBuilder SetHandAbilities()
		{
			// Always ends with exactly three entries, one per slot, because every branch below
			// adds one string.
			List<string> abilites = new List<string>(3);

			if (!string.IsNullOrEmpty(LocalData.Instance.LeftHandAbility))
			{
				abilites.Add(LocalData.Instance.LeftHandAbility);
			}
			else
			{
				//Tutorial - use the tutorial ability when the Left hand ability is empty
				if (RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand != null && Singleton<TutorialManager>.Instance.IsGameTutorialAvailible())
				{
					// Indexes 0 and 1 of the tutorial hand list, so a non-null list needs at least
					// two entries or indexing throws.
					if (!string.IsNullOrEmpty(RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand[0]))
					{
						abilites.Add(RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand[0]);
						// Writes the tutorial ability back to LocalData, so the next call finds
						// the slot filled and skips the tutorial branch.
						LocalData.Instance.LeftHandAbility = RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand[0];
                    }
					else
						abilites.Add(string.Empty);
				}
				else
					abilites.Add(string.Empty);
			}
            if (!string.IsNullOrEmpty(LocalData.Instance.RightHandAbility))
			{
				abilites.Add(LocalData.Instance.RightHandAbility);
			}
			else
			{
                //Tutorial - use the tutorial ability when the Right hand ability is empty
                if (RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand != null && Singleton<TutorialManager>.Instance.IsGameTutorialAvailible())
				{
					// Same fallback as the left slot, using the second tutorial entry.
					if (!string.IsNullOrEmpty(RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand[1]))
					{
						abilites.Add(RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand[1]);
						LocalData.Instance.RightHandAbility = RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand[1];
                    }
					else
						abilites.Add(string.Empty);
				}
				else
					abilites.Add(string.Empty);
			}
            // The ultra slot has no tutorial fallback. Example: left empty, right "dash", ultra
            // empty and the tutorial not available gives ["", "dash", ""].
            if (!string.IsNullOrEmpty(LocalData.Instance.UltaAbility))
			{
				abilites.Add(LocalData.Instance.UltaAbility);
			}
			else
			{
				abilites.Add(string.Empty);
			}

			_handAbilities = abilites.ToArray();

			return this;
		}

		/// <summary>
		/// This flag reaches the server only as devBuild in the Authorize payload that is built
		/// when Unity reports a development build.
		/// </summary>
		public LobbyRequestBuilder SetDebugBuildFlag(bool flag)
		{
			_isDebugBuild = flag;

			return this;
		}

		public LobbyRequestBuilder SetHackCurrency(string type, int amount)
		{
			_hackCurrencyType = type;
			_hackCurrencyAmount = amount;

			return this;
		}

		public LobbyRequestBuilder SetHackJoin(JoinHackData data)
		{
			_hackJoinData = data;

			return this;
		}

		public LobbyRequestBuilder SetForceData(ForceData data)
		{
			_forceData = data;

			return this;
		}

		public LobbyRequestBuilder ReportBankInfo(string bankId, string sku, string purchaseToken)
		{
			_bankId = bankId;
			_bankSku = sku;
			_purchaseToken = purchaseToken;

			return this;
		}

		public LobbyRequestBuilder ReportMarketInfo(int marketId)
		{
			_marketId = marketId;

			return this;
		}

		/// <summary>
		/// ReportUpgradeAbility and ReportAddAbility both write _userAbility, so the last call
		/// before conversion decides the name that is sent.
		/// </summary>
		public LobbyRequestBuilder ReportUpgradeAbility(string ability)
		{
			_userAbility = ability;

			return this;
		}

		public LobbyRequestBuilder ReportAddAbility(string ability, int fragmentsAmount)
		{
			_userAbility = ability;
			_abilityFragmentsAmount = fragmentsAmount;

			return this;
		}

		/// <summary>
		/// Shares _abilityFragmentsAmount with ReportAddAbility; AddAbilities sends it as count
		/// without a name.
		/// </summary>
		public LobbyRequestBuilder ReportAddAbilities(int fragmentsAmount)
		{
			_abilityFragmentsAmount = fragmentsAmount;

			return this;
		}

		public LobbyRequestBuilder ReportSetXp(int amount)
		{
			_hackXpAmount = amount;

			return this;
		}

		/// <summary>
		/// The stage is read by both the TutorialComplete and the SetLobbyTutorialStep payloads.
		/// </summary>
		public LobbyRequestBuilder setTutorialStage(string stage)
		{
			_stage = stage;
			return this;
		}

		public LobbyRequestBuilder setLobbyTutorialStep(int step)
		{
			_step = step;
			return this;
		}

		/// <summary>
		/// Logs the three summary values before storing them; the list is kept by reference, so
		/// later changes to it by the caller show through.
		/// </summary>
		public LobbyRequestBuilder SetPingStats(int minPing, int avgPing, int maxPing, List<PingData> pingList)
		{
			Debug.LogFormat("ping stats: {0} / {1} / {2}", minPing, avgPing, maxPing);
			_pingMin = minPing;
			_pingAvg = avgPing;
			_pingMax = maxPing;
			_pingLog = pingList;

			return this;
		}

		public LobbyRequestBuilder SetNetworkType(string type)
		{
			_networkType = type;

			return this;
		}

        //L10n
        public LobbyRequestBuilder SetLocale()
		{
			// The locale is sent only in the authvars of the Library request.
			_locale = Extensions.GetLocale();
			return this;
		}

		/// <summary>
		/// Copies the constructor arguments field by field; the hand array and the join data are
		/// passed as references, not cloned.
		/// </summary>
		public static implicit operator LobbyRequest(LobbyRequestBuilder builder)
		{
			return new LobbyRequest(builder._api, builder._platformId, builder._processId, builder._nickname, builder._skinId, builder._skinColor, builder._bankId,
				builder._bankSku, builder._purchaseToken, builder._marketId, builder._oneSignalId, builder._isDebugBuild,
				builder._adId, builder._adAction, builder._userAbility,
				builder._abilityFragmentsAmount, builder._handAbilities, builder._hackCurrencyType, builder._hackCurrencyAmount,
				builder._hackXpAmount, builder._hackJoinData);
		
		}

		/// <summary>
		/// Convert to Net Packet Message
		/// </summary>
		/// <returns>Net packet</returns>
		public NetPacket ConvertToNetPacket()
		{
			string requestData = string.Empty;
			// One shared authvars object carrying only the platform id is reused by most payloads
			// below; Library builds its own so it can add the locale.
			Authvars authvars = new Authvars() { platformId = _platformId };
			bool IsPing = false;
			object data = null;

			// Appends the suffix to whatever SetProjectName stored, e.g. "balls" becomes
			// "balls-and".
			string projectName = _projectName + "-and";
			// Read fresh on each conversion, so two packets built at different times can carry
			// different ids.
			int uniqueId = Singleton<ApiManager>.Instance.UniqueId;

			// Each case sets requestId to the enum's integer value; PingLobby and Canvas leave
			// uniqueId out, and Canvas also leaves out requestId.
			switch (_api)
			{
				case EServerApi.Library:
					data = new MasterLibData()
					{
						api = "lib",
						project = projectName,
						requestId = (int)_api,
						uniqueId = uniqueId,
						authvars = new Authvars()
						{
							locale = _locale,		//L10n
							platformId = _platformId
						},
						filter = new MasterLibsFilter()
						{
							control = "[]",     //Details of control table logic on server
							scene = "[]",
							skin = "[]",
							currency = "[]",
							bank = "[]",
							market = "[]",
							marketSection = "[]",
							locale = "[]",
							ad = "[]",
							rarity = "[]",
							abilities = "[]",
							chest = "[]",
							chestType = "[]",
							rank = "[]",
							battleChest = "[]",
							stages = "[]",
							level = "[]",
							@params = "[]",
							vfx = "[]",
							radius = "[]",
							tutorial = "[]",
							notifications = "[]",
							killChest = "[]"
						}
					};
					break;

				case EServerApi.Register:
					data = new MasterJoinData()
					{
						api = "register",
						project = projectName,
						pid = _processId,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.Authorize:
					// Unity's Debug.isDebugBuild decides the payload type, while _isDebugBuild
					// only fills the devBuild field of the debug variant.
					if (!Debug.isDebugBuild)
					{
						data = new MasterAuthorizeData()
						{
							api = "authorize",
							project = projectName,
							authvars = authvars,
							pid = _processId,
							requestId = (int)_api,
							uniqueId = uniqueId
						};
					}
					else
					{
						data = new MasterAuthorizeDataDebug()
						{
							api = "authorize",
							project = projectName,
							authvars = authvars,
							pid = _processId,
							requestId = (int)_api,
							uniqueId = uniqueId,
							devBuild = _isDebugBuild
						};
					}
					break;

				case EServerApi.Session:
					MasterSessionCapsData caps = new MasterSessionCapsData()
					{
						lang = _language,
						device = _deviceModel,                  //Samsung Galaxy S6
						os = _os,                               //6.0
						resolution = _resolution,               //1920*1080
						client = _clientBuild                   //app-api-v12
					};

					data = new MasterSessionData()
					{
						api = "session",
						project = projectName,
						authvars = authvars,
						caps = caps,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.Stats:
					data = new MasterStatsData()
					{
						api = "stats",
						project = projectName,
						authvars = authvars,
						pid = _processId,
						requestId = (int)_api,
						uniqueId = uniqueId,
						networkType = _networkType
					};
					break;

				case EServerApi.Ad:
					data = new MasterAdData()
					{
						api = "ad",
						project = projectName,
						authvars = authvars,
						id = _adId,
						action = _adAction,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.TopHundred:
					data = new MasterTopHunderData()
					{
						api = "top",
						project = projectName,
						authvars = authvars,
						pid = _processId,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.Join:
					// Array.Resize below swaps only this local reference for a shorter copy, so
					// _handAbilities keeps all three slots for later requests.
					string[] handAbilities = _handAbilities;

					if (string.IsNullOrEmpty(LocalData.Instance.UltaAbility))
					{
						// Drops the last slot when no ultra ability is saved; ["fire", "ice", ""]
						// becomes ["fire", "ice"]. This needs SetHandAbilities to have run first,
						// since it reads the array's length.
						Array.Resize(ref handAbilities, handAbilities.Length - 1);
					}
					// Development builds send the variant that also carries the data given to
					// SetHackJoin.
					if (!Debug.isDebugBuild)
					{
						data = new MasterJoinData()
						{
							api = "join",
							project = projectName,
							authvars = authvars,
							pid = _processId,
							nickname = _nickname,
							skin = _skinId,
							color = _skinColor,
							requestId = (int)_api,
							uniqueId = uniqueId,
							oneSignalId = _oneSignalId,
							hand = handAbilities,
							force = _forceData
						};
					}
					else
					{
						data = new MasterJoinHackData()
						{
							api = "join",
							project = projectName,
							authvars = authvars,
							pid = _processId,
							nickname = _nickname,
							skin = _skinId,
							color = _skinColor,
							requestId = (int)_api,
							uniqueId = uniqueId,
							oneSignalId = _oneSignalId,
							hand = handAbilities,
							hack = _hackJoinData,
							force = _forceData
						};
					}
					break;

				case EServerApi.Purchase:
					// Unlike most requests, the platform id goes in its own field instead of
					// authvars.
					data = new MasterPurchaseData()
					{
						api = "billing.callback",
						project = projectName,
						platformId = _platformId,
						requestId = (int)_api,
						uniqueId = uniqueId,
						bankId = _bankId,
						sku = _bankSku,
						packageName = PACKAGE_NAME,
						purchaseToken = _purchaseToken
					};
					break;

				case EServerApi.MarketBuy:
					data = new MasterMarketBuyData()
					{
						api = "market.buy",
						project = projectName,
						requestId = (int)_api,
						uniqueId = uniqueId,
						authvars = authvars,
						marketId = _marketId
					};
					break;

				case EServerApi.Connect:
					data = new MasterConnectData()
					{
						api = "connect",
						project = projectName,
						platformId = _platformId,
						pid = _processId,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.DailyQuestComplete:
					data = new MasterDailyQuestData()
					{
						api = "dailyQuests.complete",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.TutorialComplete:
					data = new MasterTutorialData()
					{
						api = "tutorial.done",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId,
						stage = _stage
					};
					break;

				case EServerApi.UpgradeAbility:
					data = new MasterUpgradeAbilityData()
					{
						api = "ability.upgrade",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId,
						name = _userAbility
					};
					break;

				case EServerApi.PingLobby:
					// Marking this as a ping keeps it from being counted through AddSended at the
					// end.
					IsPing = true;
					data = new MasterPingData()
					{
						api = "touch",
						project = projectName,
						authvars = authvars,
						pid = _processId,
						requestId = (int)_api
					};
					break;

				case EServerApi.AddAbility:
					data = new MasterAddAbilityData()
					{
						api = "ability.add",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId,
						name = _userAbility,
						count = _abilityFragmentsAmount
					};
					break;

				case EServerApi.AddAbilities:
					data = new MasterAddAbilitiesData()
					{
						api = "hack.abilities",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId,
						count = _abilityFragmentsAmount
					};
					break;

				case EServerApi.SetXp:
					data = new MasterSetXpData()
					{
						api = "hack.xp",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId,
						value = _hackXpAmount
					};
					break;

				case EServerApi.ClearAbilities:
					data = new MasterClearAbilitiesData()
					{
						api = "ability.clear",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.AddCurrency:
					data = new MasterAddCurrencyData()
					{
						api = "hack.currency",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId,
						type = _hackCurrencyType,
						value = _hackCurrencyAmount
					};
					break;

				case EServerApi.SetLobbyTutorialStep:
					data = new MasterTutorialData()
					{
						api = "tutorial.step",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId,
						stage = _stage,
						step = _step
					};
					break;

				case EServerApi.Canvas:
					// Also treated like a ping, so AddSended is not called for it.
					IsPing = true;
                    data = new MasterCanvasData()
					{
                        api = "canvas",
                        viewer_id = _platformId,
                        external_token = Social.localUser.authenticated ? GooglePlayGames.PlayGamesPlatform.Instance.GetIdToken() : string.Empty,
                        project = projectName,
						pf_output = "flashvars"
                    };
					break;

				case EServerApi.ResetDailyQuest:
					data = new MasterChestResetData()
					{
						api = "chest.reset",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				// Sends all three slots, including an empty ultra entry, because nothing trims the
				// array here as the Join case does.
				case EServerApi.SetHandAbilities:
					data = new MasterHandAbilitiesData()
					{
						hand = _handAbilities,
						api = "settings.setAbilities",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.SetNickName:
					data = new MasterNickNameData()
					{
						nickname = _nickname,
						api = "settings.setNickname",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.SetSkin:
					data = new MasterSkinData()
					{
						id = _skinId,
						color = _skinColor,
						api = "settings.setSkin",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				case EServerApi.SetGesture:
					data = new MasterGestureData()
					{
						id = _gestureId,
						api = "settings.setGesture",
						project = projectName,
						authvars = authvars,
						requestId = (int)_api,
						uniqueId = uniqueId
					};
					break;

				// An unknown api leaves data null and still goes on to serialization and packet
				// creation; setting IsPing keeps it out of AddSended.
				default:
					IsPing = true;
					Debug.LogErrorFormat("Can't find api {0}", _api);
					break;
			}

			// JsonUtility serializes the public fields of the runtime payload type, so each case's
			// fields define the JSON that is sent.
			requestData = JsonUtility.ToJson(data);

			Debug.Log("----> " + requestData);

			// The packet comes from the shared pool, and the serialized JSON is its only content.
			NetPacket packet = NetPool.Instance.CreatePacket();
			packet.WriteString(requestData);

			// Every request except pings, Canvas and unknown apis calls AddSended once per
			// conversion, so converting the same builder twice calls it twice.
			if (!IsPing)
				Singleton<ApiManager>.Instance.AddSended();

			return packet;
		}
	}
}
