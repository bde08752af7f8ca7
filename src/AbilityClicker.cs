/*
 * UI hook for one ability: on enable it shows the ability's code number, and check_GO recenters
 * that text and replays the animation.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AbilityClicker : MonoBehaviour {
    public DOTweenAnimation action;
    public ClickAbilityContoller master;
    public TextMeshProUGUI debug_text;

    void OnEnable()
    {
        // Both methods do nothing until master reports the tutorial finished.
        if (master.TutorialFinished == false)
            return;
        debug_text.text = string.Format("Ability {0}", (int)master.assetAbility.Code);
    }

	public void check_GO()
    {
        if (master.TutorialFinished == false)
            return;
        debug_text.transform.localPosition = Vector3.zero;
        action.DORestart();
    }

}
