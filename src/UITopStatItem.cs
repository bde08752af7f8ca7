/*
 * Fills one leaderboard row: the index is shown one-based, the rate is rounded, and the weighted
 * score is scaled by 100 and rounded. For example, rateIndex 0 and weighScore 0.456 show 1 and 46.
 */
using UnityEngine;
using UnityEngine.UI;



public class UITopStatItem : MonoBehaviour
{
    [SerializeField]
    private Text _rateIndexLabel;

    [SerializeField]
    private Text _nicknameLabel;

    [SerializeField]
    private Text _rateLabel;

    [SerializeField]
    private Text _weighScoreLabel;


    public void SetInfo(int rateIndex, string nickname, float rate, float weighScore)
    {
        _rateIndexLabel.text = (rateIndex + 1).ToString();
        _nicknameLabel.text = nickname;
        _rateLabel.text = Mathf.RoundToInt(rate).ToString();
        _weighScoreLabel.text = Mathf.RoundToInt(weighScore * 100f).ToString();
    } 
}
