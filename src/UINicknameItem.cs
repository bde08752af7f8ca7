/*
 * Sets the text and the colour of a single nickname label.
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

public class UINicknameItem : MonoBehaviour 
{
    [SerializeField] private Text _nicknameLabel;

    #region Public Methods
    public void SetName(string input)
    {
        _nicknameLabel.text = input;
    }

    public void SetColor(Color color)
    {
        _nicknameLabel.color = color;
    }
    #endregion
}
