using UnityEngine;

/// <summary>
/// A hand slot of the abilities tab: the hand it stands for, whether it can take the chosen
/// ability now, and its "empty" label.
/// </summary>
public class EmptyAbilitySlot : MonoBehaviour
{
    [SerializeField] private EHandType _hand;
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private GameObject _label;

    public int GetHand()
    {
        return (int)_hand;
    }

    public void SetAvailibility(bool isAvailable)
    {
        _canvasGroup.alpha = isAvailable ? 1f : 0.5f;
        _canvasGroup.interactable = isAvailable;
    }

    public void SetLableState(bool isShown)
    {
        _label.SetActive(isShown);
    }
}
