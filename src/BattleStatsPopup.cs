/*
 * Lists per-player results of the finished match, up to eight rows. Each row is created from a
 * prefab, and the row that belongs to the local player is marked. Continue closes the popup, and
 * closing switches the game state to the menu scene.
 */
using System.Collections.Generic;

using Game.Match;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.UI;
using Garmerel.Utils;
using Game.Network.SerializableData;

using UnityEngine;
using UnityEngine.UI;

public class BattleStatsPopup : Popup
{
    [SerializeField]
    private LiteButton      _continueBtn;
    [SerializeField]
    private Transform       _content;
    [SerializeField]
    private Transform       _itemPrefab;

    private const int       _maxAmount = 8;
    private readonly List<UIBattleStatsItem> _itemList = new List<UIBattleStatsItem>(_maxAmount);

    public override void OnRegister()
    {
        base.OnRegister();

        _continueBtn.OnClick += Close;

        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;
    }

    public override void Load(params object[] options)
    {
        base.Load();

        ExtMatchStatsData[] _jsonData = (ExtMatchStatsData[])options[0];
        _itemList.Clear();

        // Stops at whichever is smaller, _maxAmount or the array length: 11 entries give eight
        // rows ranked 1 to 8, while 3 entries give three rows.
        for (int i = 0; i < _maxAmount && i < _jsonData.Length; i++)
        {
            var _item = Instantiate(_itemPrefab, _content);
            var _battleStatsItem = _item.GetComponent<UIBattleStatsItem>();
            var data = _jsonData[i];
            // The last argument is true only for the entry whose id matches the local player's
            // data id; ranks passed in are 1-based.
            _battleStatsItem.SetInfo(i + 1, data.nickname, data.kills, data.deaths, data.gainedmass, data.score, data.rating, data.id == FastSingleton<GMatch>.Instance.levelController.LocalPlayer.data.id);
            _item.gameObject.SetActive(true);

            _itemList.Add(_battleStatsItem);
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
        Singleton<GameThreadManager>.Instance.ChangeState("MenuScene");
    }
}
