/*
 * Fills one row of the battle results table: rows with an empty or null nickname are hidden, the
 * local player's row is drawn in lime, and odd-numbered rows get a striped background.
 */
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;

public class UIBattleStatsItem : MonoBehaviour
{
    [SerializeField]
    private Text _numberLabel;

    [SerializeField]
    private Text _nicknameLabel;

    [SerializeField]
    private Text _killLabel;

    [SerializeField]
    private Text _deathLabel;

    [SerializeField]
    private Text _energyLabel;

    [SerializeField]
    private Text _scoreLabel;

    [SerializeField]
    private Text _ratingLabel;

    [SerializeField]
    private Image _bg;

    /// <summary>
    /// Shared by all rows and parsed once.
    /// </summary>
    private static Color limeColor = Extensions.ToColor("80FD7FFF");

    public void SetInfo(int index, string nickname, int kill, int death, float energy, float score, int rating, bool isLocal)
    {
        gameObject.SetActive(!string.IsNullOrEmpty(nickname));

        _numberLabel.text = index.ToString();
        _numberLabel.color = isLocal ? limeColor : Color.white;

        _nicknameLabel.text = nickname;
        _nicknameLabel.color = isLocal ? limeColor : Color.cyan;

        _killLabel.text = kill.ToString();
        _killLabel.color = isLocal ? limeColor : Color.white;

        _deathLabel.text = death.ToString();
        _deathLabel.color = isLocal ? limeColor : Color.white;

        // Energy and score are floats rounded to whole numbers for display.
        _energyLabel.text = Mathf.RoundToInt(energy).ToString();
        _energyLabel.color = isLocal ? limeColor : Color.white;

        _scoreLabel.text = Mathf.RoundToInt(score).ToString();
        _scoreLabel.color = isLocal ? limeColor : Color.white;

        // Positive ratings get a plus sign and negatives keep their minus: 5 shows +5, 0 shows 0,
        // -3 shows -3; zero or more is lime and below zero red, local row or not.
        _ratingLabel.text = (rating > 0 ? "+" : string.Empty) + rating;
        _ratingLabel.color = rating >= 0 ? limeColor : Color.red;

        _bg.enabled = 1 == index % 2;
    }
}
