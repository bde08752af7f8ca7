/*
 * Shows one completed quest with its title and reward amount, and a description chosen by quest
 * type from the remote locale. SetType must be called before SetInfo, because SetInfo selects the
 * description text from the stored type.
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


public class UIQuestCompleteItem : MonoBehaviour
{
    [SerializeField] private Text _titleLabel;
    [SerializeField] private Text _descriptionLabel;
    [SerializeField] private Text _amountLabel;

    private QuestCompletePanel _questCompletePanel;

    private string _type;

    #region Private Methobs
    #endregion

    #region Public Methods
    public void SetRootController(QuestCompletePanel rootController)
    {
        _questCompletePanel = rootController;
    }

    public void SetType(string type)
    {
        _type = type;
    }

    public void SetInfo(string title, int amount)
    {
        _titleLabel.text = title;
        // The description is cleared first, so an unknown type or a null type leaves it empty
        // instead of showing an older text.
        _descriptionLabel.text = string.Empty;
        _amountLabel.text = amount.ToString();

        switch (_type)
        {
            case "mass":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questItemDescription;
                break;

            case "massOnce":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questMassOnce;
                break;

            case "meals":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questMeals;
                break;

            case "kills":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questKills;
                break;

            case "boosts":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questBoosts;
                break;

            case "rocks":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questRocks;
                break;

            case "magnets":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questMagnets;
                break;

            case "shields":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questShields;
                break;

            case "stealthes":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questStealthes;
                break;
        }
    }
    #endregion
}
