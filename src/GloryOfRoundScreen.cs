/*
 * Panel that, when shown, sets RankImage from GameManager.GetRankUi, ignoring the position and
 * rotation arguments and leaving PlaceText unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class GloryOfRoundScreen : UIPanel
{
    public Image RankImage;
    public Text PlaceText;

    public override void OnShow(Vector3 position, Vector3 rotation)
    {
        RankImage.sprite = GameManager.GetRankUi();
    }
}
