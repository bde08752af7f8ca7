/*
 * Shows a waiting screen while the client joins a game server, with a player count, the chosen
 * abilities and rotating advice. OnRegister subscribes to join and connectivity events, starts the
 * advice loop, and runs JoinToGame on GameThreadManager after 1 s; that coroutine saves player
 * data, requests the join, then pings the lobby every 3 s. Load fills the texts and an optional
 * confirm action. OnUnregister stops both GameThreadManager coroutines and removes the handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StandbyPopup : Popup {
    [SerializeField] private Text _title;
    [SerializeField] private Text _description;
    [SerializeField] private Text _amountLabel;
    [SerializeField] private LiteButton _okBtn;

    [SerializeField] private Text _adviceTitle;
    [SerializeField] private Text _adviceSubTitle;
    [SerializeField] private Text _adviceDescription;
    [SerializeField] private Image _adviceImage;
    [SerializeField] private Sprite[] _adviceSpriteList;

    [Header("Abilities grid")] 
    [SerializeField] private Image _rightPanelUltaAbility;

    [SerializeField] private Image _rightPanelRightHandAbility;
    [SerializeField] private Image _rightPanelLeftHandAbility;

    /// <summary>
    /// When set, CloseFlag runs this action and returns false instead of true.
    /// </summary>
    private Action _confirmAction;
    /// <summary>
    /// The iterators are kept so OnUnregister can pass the same objects to StopCoroutine.
    /// </summary>
    private IEnumerator _lobbyPingLoop;
    private IEnumerator _joinToGame;
    private readonly WaitForSeconds _waitThreeSeconds = new WaitForSeconds(3f);

    private AbilitiesLibData[] _allAbilities;

    /// <summary>
    /// The number of seconds each advice stays up, read from remote control data on every access;
    /// ShowAdvice reads it once per run.
    /// </summary>
    private int Duration  => RemoteMutableData.controlData.response.control.client.adviceDuration;

    public override void OnRegister() {
        base.OnRegister();

        EventManager.OnEnemyJoinResponse += OnEnemyJoinResponse;
        EventManager.OnConnectivityChanged += OnConnectivityChanged; 

        // Creating the iterator does not start it; JoinToGame starts it after the join request.
        _lobbyPingLoop = LobbyPingLoop();

        // Runs on GameThreadManager rather than this object, so the join still happens if this
        // popup is deactivated; closing it first stops the join.
        _joinToGame = JoinToGame(1f);
        GameThreadManager.Instance.StartCoroutine(_joinToGame);

        if (LocalData.Instance.InGame) {
            // Already in a game, the label shows the full pool, for example 10/10 when the pool is
            // 10.
            int amountValue = RemoteMutableData.controlData.response.control.client.poolPlayers;
            _amountLabel.text = amountValue + "/" + amountValue;
        } else {
            // Out of a game, the count starts at 1/pool, such as 1/10, and join events update it.
            OnEnemyJoinResponse(1);
        }

        // Load reads _allAbilities through UpdateRightPanelAbilities, so it expects OnRegister to
        // have run first.
        _allAbilities = RemoteMutableData.abilitiesData.response.abilities;
        // Unlike the join, this runs on the popup itself and stops if the popup is deactivated.
        StartCoroutine(ShowAdvice());
    }

    public override void OnUnregister() {
        base.OnUnregister();
        // Stops the join if it is still waiting, and the ping loop it started on GameThreadManager.
        GameThreadManager.Instance.StopCoroutine(_joinToGame);
        GameThreadManager.Instance.StopCoroutine(_lobbyPingLoop);
        EventManager.OnEnemyJoinResponse -= OnEnemyJoinResponse;
        EventManager.OnConnectivityChanged -= OnConnectivityChanged;
    }

    public override void Load(params object[] options) {
        base.Load();

        // options[0] and options[1] must be strings, and a third option, when present, must be an
        // Action.
        _title.text = (string) options[0];
        _description.text = (string) options[1];
        if (options.Length > 2) {
            _confirmAction = (Action) options[2];
        }

        // Removed first, so loading twice keeps one Close handler.
        _okBtn.OnClick -= Close;
        _okBtn.OnClick += Close;

        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;

        UpdateRightPanelAbilities();
    }

    /// <summary>
    /// With a confirm action, each call runs the action and returns false; without one, it returns
    /// true.
    /// </summary>
    public override bool CloseFlag() {
        if (_confirmAction != null) {
            _confirmAction.Invoke();
            return false;
        }

        return true;
    }

    /// <summary>
    /// val is the joined count; in a game, the label keeps the full-pool text.
    /// </summary>
    private void OnEnemyJoinResponse(int val) {
        if (LocalData.Instance.InGame) return;
        _amountLabel.text = val + "/" + RemoteMutableData.controlData.response.control.client.poolPlayers;
    }

    /// <summary>
    /// Waits showTime seconds, stores the nickname and the skin color, requests the join, and only
    /// then starts the ping loop. The loop also runs on GameThreadManager, where OnUnregister stops
    /// it.
    /// </summary>
    private IEnumerator JoinToGame(float showTime) {
        yield return new WaitForSeconds(showTime);

        PlayerPrefs.SetString("nickname", LocalData.Instance.Nickname);
        LocalData.Instance.Save();
        LocalData.Instance.SkinColor = SkinItemList.GetColorById(LocalData.Instance.CurrentSkin);
        NetworkClientManager.Instance.JoinToGameServer();

        GameThreadManager.Instance.StartCoroutine(_lobbyPingLoop);
    }

    /// <summary>
    /// Never ends on its own: it pings 3 s after it starts and every 3 s after that, until stopped.
    /// </summary>
    private IEnumerator LobbyPingLoop() {
        while (true) {
            yield return _waitThreeSeconds;
            Debug.Log("Ping lobby - alife state");
            NetworkClientManager.Instance.PingLobbyServer();
        }
    }

    private void OnConnectivityChanged(bool isConnected) {
        if (isConnected) return;
        Close();
    }

    /// <summary>
    /// Fills each of the three slots that has an ability name: the background sprite by rarity, the
    /// child "ico" sprite by name, then shows the slot. Slots with no ability keep whatever state
    /// they had.
    /// </summary>
    private void UpdateRightPanelAbilities() {
        if (!(string.IsNullOrEmpty(LocalData.Instance.UltaAbility))) {
            AbilitiesLibData abilityData = AbilitiesLibData.GetByName(LocalData.Instance.UltaAbility, _allAbilities);
            _rightPanelUltaAbility.GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(abilityData.rarity);
            _rightPanelUltaAbility.transform.Find("ico").GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(abilityData.name);
            _rightPanelUltaAbility.gameObject.SetActive(true);
        }
        
        if (!(string.IsNullOrEmpty(LocalData.Instance.RightHandAbility))) {
            AbilitiesLibData abilityData = AbilitiesLibData.GetByName(LocalData.Instance.RightHandAbility, _allAbilities);
            _rightPanelRightHandAbility.GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(abilityData.rarity);
            _rightPanelRightHandAbility.transform.Find("ico").GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(abilityData.name);
            _rightPanelRightHandAbility.gameObject.SetActive(true);
        }

        if (!(string.IsNullOrEmpty(LocalData.Instance.LeftHandAbility))) {
            AbilitiesLibData abilityData = AbilitiesLibData.GetByName(LocalData.Instance.LeftHandAbility, _allAbilities);
            _rightPanelLeftHandAbility.GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(abilityData.rarity);
            _rightPanelLeftHandAbility.transform.Find("ico").GetComponent<Image>().sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(abilityData.name);
            _rightPanelLeftHandAbility.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Indices of advice not yet shown in this run; the capacity of 4 matches the four text cases,
    /// and the list grows if there are more sprites.
    /// </summary>
    private readonly List<int> adviceShowList = new List<int>(4);
    
    private IEnumerator ShowAdvice() {
        _adviceTitle.text = RemoteMutableData.localeData.response.locale.standbyAdviceLabel;
        
        adviceShowList.Clear();
        for (int i = 0; i < _adviceSpriteList.Length; i++) {
            adviceShowList.Add(i);
        }
        
        WaitForSeconds advDuration = new WaitForSeconds(Duration);
        
        // Shows each advice once, in random order with no repeats, and leaves the last one on
        // screen; four sprites at a Duration of 5 take 20 s.
        while (adviceShowList.Count > 0) {
            // The int Random.Range excludes its upper bound, so any remaining entry can be picked.
            int index = UnityEngine.Random.Range(0, adviceShowList.Count);
            int advIndex = adviceShowList[index];
            // Removing by value drops exactly the picked entry, since each index appears once.
            adviceShowList.Remove(advIndex);

            _adviceImage.sprite = _adviceSpriteList[advIndex];
            // Indices 0 and 1 set a subtitle, and 2 and 3 clear it; any higher index changes only
            // the image and keeps the previous texts.
            switch (advIndex) {
                case 0:
                    _adviceSubTitle.text = RemoteMutableData.localeData.response.locale.standbyAdviceTitle1;
                    _adviceDescription.text = RemoteMutableData.localeData.response.locale.standbyAdviceDescription1;
                    break;
                case 1:
                    _adviceSubTitle.text = RemoteMutableData.localeData.response.locale.standbyAdviceTitle2;
                    _adviceDescription.text = RemoteMutableData.localeData.response.locale.standbyAdviceDescription2;
                    break;
                case 2:
                    _adviceSubTitle.text = string.Empty;
                    _adviceDescription.text = RemoteMutableData.localeData.response.locale.standbyAdviceDescription3;
                    break;
                case 3:
                    _adviceSubTitle.text = string.Empty;
                    _adviceDescription.text = RemoteMutableData.localeData.response.locale.standbyAdviceDescription4;
                    break;
            }

            yield return advDuration; 
        }
    }
}
