/*
 * A central hub of static events that game code raises through this singleton's Call methods. The
 * events carry raw JSON server responses, changes to currency, rating, XP and nickname, player and
 * ability notices, and tutorial and UI clicks. Each Call method checks for subscribers and then
 * invokes the event directly. Handlers therefore run before the call returns, and with no
 * subscribers nothing happens. The events are static, so subscriptions belong to the class rather
 * than to an instance, and they stay until each subscriber removes itself.
 */
using System;
using Garmerel.Utils;
using UnityEngine;
using Utils.Delegates.Shared;

namespace Game.Managers
{
    public class EventManager : Singleton<EventManager>
    {
        /// <summary>
        /// Response events receive the server's JSON text unparsed; each subscriber does its own
        /// parsing.
        /// </summary>
        public static event StringDelegate OnAuthorizeResponse;
        public static event StringDelegate OnStatsResponse;
        public static event StringDelegate OnBattleEndDropResponse;
        public static event StringDelegate OnPurchaseResponse;
        public static event StringDelegate OnMarketBuyResponse;

        public static event StringDelegate OnTopHundredResponse;

        public static event StringDelegate OnDailyQuestCompleteResponse;

        public static event StringDelegate OnAbilityUpgradeResponse;

        /// <summary>
        /// Carries an integer amount from CallOnEnemyJoinHandler.
        /// </summary>
        public static event IntDelegate OnEnemyJoinResponse;

        public static event BoolDelegate OnInGameChanged;

        public static event IntDelegate OnSoftCurrencyChanged;
        public static event IntDelegate OnHardCurrencyChanged;
        public static event FloatDelegate OnRatingChanged;
        public static event FloatDelegate OnXpChanged;
        public static event StringDelegate OnNicknameChanged;
        public static event IntDelegate OnUIHandAssign;
        public static event TransformDelegate OnPlayerCreated;
        public static event IntDelegate OnHandAbilityReady;

        public static event VoidDelegate OnEscapeDown;

        /// <summary>
        /// Uses OneSignal's own callback type, which carries the user id and the push token.
        /// </summary>
        public static event OneSignal.IdsAvailableCallback OnOneSignalIdsAvailable;
        public static event BoolDelegate OnConnectivityChanged;
        public static event VoidDelegate OnBillingInitialized;
        public static event VoidDelegate OnPingReceived;
        /// <summary>
        /// One event covers both tick and sync messages.
        /// </summary>
        public static event VoidDelegate OnTickOrSyncReceived;

        public static event VoidDelegate OnTutorialStartExecute;

        public static event StringDelegate OnTutorialCompleteResponse;

        public static event VoidDelegate OnPlayerUseAbility;

        public static event VoidDelegate OnLeftTurnCompleted;
        public static event VoidDelegate OnRightTurnCompleted;

        public static event VoidDelegate OnClickAbilitiesButton;
        public static event VoidDelegate OnClickConcreteAbility;
        public static event VoidDelegate OnClickUpdateButton;
        public static event VoidDelegate OnClickHandAssignButton;
        public static event VoidDelegate OnClickBackButton;

        /// <summary>
        /// Raised by CallCurrencyHackHandler.
        /// </summary>
        public static event StringDelegate OnHackCurrencyResponse;

        /// <summary>
        /// Passes the stats JSON to subscribers as received.
        /// </summary>
        public void CallStatsHandler(string json)
        {
            if (OnStatsResponse != null)
            {
                OnStatsResponse(json);
            }
        }

        public void CallBattleEndDropHandler(string json)
        {
            if (OnBattleEndDropResponse != null)
            {
                OnBattleEndDropResponse(json);
            }
        }
        public void CallDailyQuestCompleteHandler(string json)
         {
             if (OnDailyQuestCompleteResponse != null)
             {
                 OnDailyQuestCompleteResponse(json);
             } 
         }

        /// <summary>
        /// Raises OnAbilityUpgradeResponse with the upgrade response JSON.
        /// </summary>
        public void CallAbilityUpgradeHanlder(string json)
        {
            if (OnAbilityUpgradeResponse != null)
            {
                OnAbilityUpgradeResponse(json);
            }
        }

        public void CallTutorialCompleteHandler(string json)
        {
            if (OnTutorialCompleteResponse != null)
            {
                OnTutorialCompleteResponse(json);
            }
        }

        /// <summary>
        /// Raises OnHackCurrencyResponse; the method and event names differ.
        /// </summary>
        public void CallCurrencyHackHandler(string json)
        {
            if (OnHackCurrencyResponse != null)
            {
                OnHackCurrencyResponse(json);
            }
        }

        /// <summary>
        /// Tutorial and UI click events carry no data; subscribers only learn that the step
        /// happened.
        /// </summary>
        public void CallOnTutorialStartExecute()
        {
            if (OnTutorialStartExecute != null)
            {
                OnTutorialStartExecute();
            }
        }

        public void CallOnPlayerUseAbility()
        {
            if (OnPlayerUseAbility != null)
            {
                OnPlayerUseAbility();
            }
        }

        public void CallOnLeftTurnCompleted()
        {
            if (OnLeftTurnCompleted != null)
            {
                OnLeftTurnCompleted();
            }
        }

        public void CallOnRightTurnCompleted()
        {
            if (OnRightTurnCompleted != null)
            {
                OnRightTurnCompleted();
            }
        }

        /// <summary>
        /// Raises OnClickAbilitiesButton, despite the Completed suffix in the method name.
        /// </summary>
        public void CallOnClickAbilitiesButtonCompleted()
        {
            if (OnClickAbilitiesButton != null)
            {
                OnClickAbilitiesButton();
            }
        }

        /// <summary>
        /// Raises OnClickConcreteAbility.
        /// </summary>
        public void CallOnClickConcreteAbilityCompleted()
        {
            if (OnClickConcreteAbility != null)
            {
                OnClickConcreteAbility();
            }
        }

        /// <summary>
        /// Raises OnClickUpdateButton, so an ability upgrade click is reported under the update
        /// button event.
        /// </summary>
        public void CallOnUpgradeAbilityCompleted()
        {
            if (OnClickUpdateButton != null)
            {
                OnClickUpdateButton();
            }
        }

        /// <summary>
        /// Raises OnClickHandAssignButton.
        /// </summary>
        public void CallOnHandAssignCompleted()
        {
            if (OnClickHandAssignButton != null)
            {
                OnClickHandAssignButton();
            }
        }

        /// <summary>
        /// Raises OnClickBackButton.
        /// </summary>
        public void CallOnClickBackButtonCompleted()
        {
            if (OnClickBackButton != null)
            {
                OnClickBackButton();
            }
        }
        public void CallTopHundredHandler(string json)
        {
            if (OnTopHundredResponse != null)
            {
                OnTopHundredResponse(json);
            } 
        }

        public void CallOnAuthorizeHandler(string json)
        {
            if (OnAuthorizeResponse != null)
            {
                OnAuthorizeResponse(json);
            }
        }

        public void CallOnPurchaseHandler(string json)
        {
            if (OnPurchaseResponse != null)
            {
                OnPurchaseResponse(json);
            }
        }

        public void CallOnMarketBuyHandler(string json)
        {
            if (OnMarketBuyResponse != null)
            {
                OnMarketBuyResponse(json);
            }
        }

        /// <summary>
        /// Forwards the enemy join amount as an integer.
        /// </summary>
        public void CallOnEnemyJoinHandler(int amount)
        {
            if (OnEnemyJoinResponse != null)
            {
                OnEnemyJoinResponse(amount);
            }
        }

        /// <summary>
        /// Soft and hard currency changes arrive as whole numbers, while rating and XP changes
        /// arrive as floats.
        /// </summary>
        public void CallOnSoftCurrencyChanged(int val)
        {
            if (OnSoftCurrencyChanged != null)
            {
                OnSoftCurrencyChanged(val);
            }
        }

        public void CallOnHardCurrencyChanged(int val)
        {
            if (OnHardCurrencyChanged != null)
            {
                OnHardCurrencyChanged(val);
            }
        }

        public void CallOnXpChanged(float val)
        {
            if (OnXpChanged != null)
            {
                OnXpChanged(val);
            }
        }

        public void CallOnNicknameChanged(string val)
        {
            if (OnNicknameChanged != null)
            {
                OnNicknameChanged(val);
            }
        }

        public void CallOnInGameChanged(bool flag)
        {
            if (OnInGameChanged != null)
            {
                OnInGameChanged(flag);
            }
        }

        public void CallOnRatingChanged(float val)
        {
            if (OnRatingChanged != null)
            {
                OnRatingChanged(val);
            }
        }

        public void CallOnEscapeDown()
        {
            if (OnEscapeDown != null)
            {
                OnEscapeDown();
            }
        }

        /// <summary>
        /// Passes both OneSignal ids to subscribers in the same order as received.
        /// </summary>
        public void CallOneSignalIdsAvailable(string userId, string pushToken)
        {
            if (OnOneSignalIdsAvailable != null)
            {
                OnOneSignalIdsAvailable(userId, pushToken);
            }
        }

        /// <summary>
        /// Takes the connectivity state as text. Convert.ToBoolean is used because the input is a
        /// string.
        /// </summary>
        public void CallOnConnectivityChanged(string flag)
        {
            // Parsing happens before the subscriber check. "true" and "False" parse
            // case-insensitively, and null gives false. Any other text throws FormatException, so
            // no subscriber is called.
            var isConnected = Convert.ToBoolean(flag);
            if (OnConnectivityChanged != null)
            {
                OnConnectivityChanged(isConnected);
            }
        }

        public void CallOnBillingInitialized()
        {
            if (OnBillingInitialized != null)
            {
                OnBillingInitialized();
            }
        }

        public void CallOnPingReceived()
        {
            if (OnPingReceived != null)
            {
                OnPingReceived();
            }
        }

        public void CallOnTickOrSyncReceived()
        {
            if (OnTickOrSyncReceived != null)
            {
                OnTickOrSyncReceived();
            }
        }

        /// <summary>
        /// MultiplayerLevelBehaviour.CreateBall calls this with the local player's transform after
        /// its skin and trails are set.
        /// </summary>
        public void CallOnPlayerCreated(Transform playerTransform)
        {
            if (OnPlayerCreated != null)
            {
                OnPlayerCreated(playerTransform);
            }
        }

        /// <summary>
        /// Passes the ability code as a plain integer.
        /// </summary>
        public void CallOnHandAbilityReady(int abilityCode)
        {
            if (OnHandAbilityReady != null)
            {
                OnHandAbilityReady(abilityCode);
            }
        }

        /// <summary>
        /// Raises OnUIHandAssign with the hand index.
        /// </summary>
        public void CallOnUIHandAbilitilyAssigned(int hand)
        {
            if (OnUIHandAssign != null)
            {
                OnUIHandAssign(hand);
            }
        }
    }
}
