/*
 * Fills one row of a leaderboard with a position, a nickname and a score. A row whose nickname is
 * null or empty is hidden. The local player's name is wrapped in a lime rich-text colour tag, and
 * the local player's score uses a matching lime colour. Odd positions turn the background image
 * on, which stripes alternating rows.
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
using System;

public class UILeaderboardItem : MonoBehaviour
{
    [SerializeField] private Text _nicknameLabel;
    [SerializeField] private Text _scoreLabel;
    [SerializeField] private Image _bg;

    #region Unity lifecycle
    #endregion

    #region Private Methobs
    #endregion

    #region Public Methods
    public void SetInfo(int index, string nickname, int score, bool isLocal)
    {
        // Hides the row when there is no nickname and returns before any label is touched, so a
        // hidden row keeps its old text.
        gameObject.SetActive(!String.IsNullOrEmpty(nickname));

        if (String.IsNullOrEmpty(nickname))
            return;

        _nicknameLabel.text = string.Format(isLocal ? "{0} <color=\"lime\">{1}</color>" : "{0} {1}", index, nickname);

        // Only odd indices show the background. For example, index 3 gives 3 % 2 == 1 and the
        // background is on, while index 4 is off. A negative odd index gives -1, so it stays off.
        _bg.enabled = 1 == index % 2;

        _scoreLabel.text = score.ToString();
        _scoreLabel.color = isLocal ? limeColor : Color.white;
    }
    #endregion

    /// <summary>
    /// A static colour parsed once from a hex string and shared by every row for the local player's
    /// score.
    /// </summary>
    private static Color limeColor = Garmerel.Utils.Extensions.ToColor("80FD7FFF");
}
