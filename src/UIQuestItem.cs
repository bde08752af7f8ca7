/*
 * Shows one active quest row with its reward, a localized description and a progress fraction, all
 * chosen by the quest type string. SetType must be called before SetInfo. Mass quests show their
 * scores multiplied by 100, while count quests show them rounded as they are.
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


public class UIQuestItem : MonoBehaviour
{
    [SerializeField] private Text _descriptionLabel;
    [SerializeField] private Text _amountLabel;
    [SerializeField] private Text _conditionLabel;

    private string _type;

    private QuestPanel _questPanel;

    #region Unity lifecycle
    #endregion

    #region Private Methobs
    #endregion

    #region Public Methods
    public void SetRootController(QuestPanel rootController)
    {
        _questPanel = rootController;
    }

    public void SetType(string type)
    {
        _type = type;
    }

    public void SetInfo(int amount, float currentScore, float targetScore)
    {
        _descriptionLabel.text = string.Empty;
        // The reward is shown with a leading plus, such as "+25".
        _amountLabel.text = "+" + amount;

        switch (_type)
        {
            case "mass":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questItemDescription;
                // Mass values are scaled by 100 before rounding. For example, a current score of
                // 0.456 and a target of 1.5 give "46/150".
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore * 100), Mathf.RoundToInt(targetScore * 100));
                break;

            case "massOnce":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questMassOnce;
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore * 100), Mathf.RoundToInt(targetScore * 100));
                break;

            case "meals":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questMeals;
                // Counts are rounded with Mathf.RoundToInt, which rounds halves to the even
                // number: 2.5 shows as 2 and 3.5 shows as 4.
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore), Mathf.RoundToInt(targetScore));
                break;

            case "kills":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questKills;
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore), Mathf.RoundToInt(targetScore));
                break;

            case "boosts":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questBoosts;
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore), Mathf.RoundToInt(targetScore));
                break;

            case "rocks":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questRocks;
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore), Mathf.RoundToInt(targetScore));
                break;

            case "magnets":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questMagnets;
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore), Mathf.RoundToInt(targetScore));
                break;

            case "shields":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questShields;
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore), Mathf.RoundToInt(targetScore));
                break;

            case "stealthes":
                _descriptionLabel.text = RemoteMutableData.localeData.response.locale.questStealthes;
                _conditionLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(currentScore), Mathf.RoundToInt(targetScore));
                break;
        }
    }
    #endregion
}
