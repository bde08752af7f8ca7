/*
 * Drives one clickable chest slot in the lobby's daily bonus strip. The lobby sets the root panel,
 * the slot index or kill chest index, and the available state. On click, the slot's position
 * (index plus one) is matched against the remote battle chest table, and the chest with the
 * highest weight is chosen. The result goes to LobbyPanel.ShowChestDaily together with the display
 * model id and a rank caption.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

using Game.Network;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;
using Game.Managers;


using Garmerel.Utils;
using Game.UI;
using Utils.Optimizations;
using Game.User;

using Garmerel;

public class UIDailyBonusItem : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private Color _pastColor;
    [SerializeField] private Color _futureColor;
    [SerializeField] private LiteButton _btn;

    private LobbyPanel _lobbyPanel;

    private int _rewardIndex;
    private int _currentProgress;
    private int _targetProgress;
    private bool _isCurrent;

    /// <summary>
    /// Which chest model the lobby shows. SetRewardIndex sets it to 1 or 2, and SetKillChestIndex
    /// sets it to the value it is given.
    /// </summary>
    private int _modelId;

    private bool _isKillChest;

    #region Unity lifecycle
    private void Awake()
    {
        _btn.OnClick += OnSelectBtnClick;
    }

    private void OnDestroy()
    {
        _btn.OnClick -= OnSelectBtnClick;
    }

    #endregion

    #region Private Methobs
    /// <summary>
    /// Finds the battle chest entry whose number equals the slot position, then keeps the chest id
    /// with the largest weight. The test is strictly greater, so with equal weights the first chest
    /// wins. If no entry matches, or no weight is above zero, the id stays 0. For example, index 2
    /// looks for number 3, and weights 10, 40, 40 pick the second chest.
    /// </summary>
    private void OnSelectBtnClick()
    {
        int requestValue = _rewardIndex + 1;
        BattleChestLibData[] battleChest = RemoteMutableData.battleChestData.response.battleChest;
        int resultChestId = 0;
        for (int i = 0; i < battleChest.Length; i++)
        {
            if (requestValue == battleChest[i].number)
            {
                BattleChestItemData[] chests = battleChest[i].chests;
                int maxWeight = 0;
                for (int j = 0; j < chests.Length; j++)
                {
                    if (chests[j].weight > maxWeight)
                    {
                        maxWeight = chests[j].weight;
                        resultChestId = chests[j].chest;
                    }
                }
                break;
            }
        }

        // A slot marked by SetKillChest ignores the table result and always requests the same
        // fixed chest id.
        if (_isKillChest)
            resultChestId = 17;

        // The caption is the localized rank label followed by a space and the player's current
        // rank.
        _lobbyPanel.ShowChestDaily(resultChestId, _modelId, RemoteMutableData.localeData.response.locale.dailyPanelRankLabel + " " + LocalData.Instance.Rank);
    }

    #endregion

    #region Public Methods
    public void SetRootController(LobbyPanel rootController)
    {
        _lobbyPanel = rootController;
    }

    public void SetAvailableState(bool flag)
    {
        _isCurrent = flag;
        // The material lookup takes the inverted flag, so an available slot asks for the
        // non-dropped material.
        _icon.material = UIMenuController.Instance.rewardItemList.GetDropMaterial(!flag);
    }

    public void SetRewardIndex(int val)
    {
        _rewardIndex = val;

        // Positions 1 to 4 (indices 0 to 3) use chest model and icon 1, and every later position
        // uses 2. For example, index 3 gives position 4 and model 1, while index 4 gives position
        // 5 and model 2.
        int position = val + 1;
        if (position < 5)
        {
            _modelId = 1;
            _icon.sprite = UIMenuController.Instance.marketItemList.GetChestIcon(1);
        }
        else
        {
            _modelId = 2;
            _icon.sprite = UIMenuController.Instance.marketItemList.GetChestIcon(2);
        }
    }

    /// <summary>
    /// Unlike SetRewardIndex, the raw value serves as the reward index, the model id and the icon
    /// id.
    /// </summary>
    public void SetKillChestIndex(int val)
    {
        _rewardIndex = val;

        _modelId = val;

        _icon.sprite = UIMenuController.Instance.marketItemList.GetChestIcon(val);
    }

    public void SetProgress(int current, int target)
    {
        _currentProgress = current;
        _targetProgress = target;
    }

    public void SetKillChest()
    {
        _isKillChest = true;
    }

    #endregion

}
