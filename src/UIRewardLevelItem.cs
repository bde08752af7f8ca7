/*
 * Displays one level-reward entry with its level number, drop icon and progress text. The level
 * label is white for the current level; for any other level, its color shows whether progress has
 * reached the target. SetAvailableState must come before SetProgress because the coloring reads
 * _isCurrent.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.UI;
using Game.User;



public class UIRewardLevelItem : MonoBehaviour
{
    [SerializeField]
    private Transform _progress;

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private Text _valueLabel;

    [SerializeField]
    private Text _levelLabel;

    [SerializeField]
    private Color _pastColor;

    [SerializeField]
    private Color _futureColor;


    private PlayerInfoPanel _playerInfoPanel;

    private int _level;
    private float _currentProgress;
    private float _targetProgress;
    private int _dropId;

    private bool _isCurrent;


    public void SetRootController(PlayerInfoPanel rootController)
    {
        _playerInfoPanel = rootController;
    }

    /// <summary>
    /// The current entry shows its progress bar and gets the material for true; any other entry
    /// gets the opposite material.
    /// </summary>
    public void SetAvailableState(bool flag)
    {
        _isCurrent = flag;
        _progress.gameObject.SetActive(flag);
        _icon.material = UIMenuController.Instance.rewardItemList.GetDropMaterial(!flag);
    }

    public void SetLevel(int level)
    {
        _level = level;
        _levelLabel.text = level.ToString();
    }

    public void SetProgress(float current, float target)
    {
        _currentProgress = current;
        _targetProgress = target;

        _valueLabel.text = current + "/" + target;
        if (!_isCurrent)
        {
            // For example, 3/5 gets the future color and 5/5 gets the past color.
            _levelLabel.color = (current < target) ? _futureColor : _pastColor;
        }
        else
        {
            _levelLabel.color = Color.white;
        }
    }

    public void SetDrop(int dropId)
    {
        _dropId = dropId;
        _icon.sprite = UIMenuController.Instance.rewardItemList.GetDropIcon(dropId);
    }
}
