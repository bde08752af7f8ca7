/*
 * Shows one parameter line of an ability in the boost info view: a title, a value text and the
 * parameter's icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.UI;
using Game.Network.SerializableData;

public class UIBoostInfoItem : MonoBehaviour
{
    [SerializeField]
    private Text _titleLabel;

    [SerializeField]
    private Text _descriptionLabel;

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private BoostInfoPanel _boostInfoPanel;

    private int _id;

    private int _level;

    private float _startCooldown;

    private float[] _cooldownModificators;

    private AbilitiesLibData _currentAbility;

    public void SetRootController(BoostInfoPanel rootController)
    {
        _boostInfoPanel = rootController;
    }

    /// <summary>
    /// When byLevel is set, SetLevel must have been called first with a level of at least 1, since
    /// value[_level - 1] is read; otherwise only value[0] is used.
    /// </summary>
    public void SetInfo(int id, string title, AbilitiesLibData.AbilitiesValueData[] value, string measure, string sign, bool byLevel)
    {
        _id = id;
        _titleLabel.text = title;

        if (byLevel)
        {
            var param = value[_level - 1];

            // A nonzero delta is appended in a coloured span: current 10, sign +, delta 2 and
            // measure % give 10 followed by + 2% in colour.
            if (param.delta != 0)
            {
                _descriptionLabel.text = string.Format("{0} <color=#08d808ff> {1} {2}{3}</color>", param.current, sign, param.delta, measure);
            }
            else
            {
                _descriptionLabel.text = param.current + measure;
            }
        }
        else
        {
            _descriptionLabel.text = value[0].current + measure;
        }

        _icon.sprite = UIMenuController.Instance.boostItemList.GetParamIcon(id);
    }

    public void SetLevel(int level)
    {
        _level = level;
    }

    public void SetAbilitiesData(AbilitiesLibData currentAbility)
    {
        _currentAbility = currentAbility;
    }
}
