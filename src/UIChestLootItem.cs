/*
 * Fills one loot row in a chest result with either an ability fragment reward or a credit reward.
 * SetFragmentInfo reads the remote ability library and the menu's boost item list to choose the
 * rarity background, icon and title. SetCreditInfo uses the two credit sprites assigned in the
 * inspector. Both show the amount as "x" followed by the number.
 */
using UnityEngine;
using UnityEngine.UI;

using Game.Network;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;
using Game.Managers;


using Garmerel.Utils;
using Game.UI;
using Utils.Optimizations;
using Game.User;

using Garmerel;

public class UIChestLootItem : MonoBehaviour
{
    [SerializeField] private Image _backgroundIcon;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _titleLabel;
    [SerializeField] private Text _valLabel;

    [Header("Credits Assets")]
    [SerializeField] private Sprite _creditBackground;
    [SerializeField] private Sprite _creditIco;

    #region Public Methods
    public void SetFragmentInfo(string abilityName, int amount)
    {
        // The ability is found by name in the remote ability library, and its rarity and title
        // drive the background sprite and the label, while the name alone picks the icon.
        AbilitiesLibData[] abilitiesLib = RemoteMutableData.abilitiesData.response.abilities;
        AbilitiesLibData abilityInfo = AbilitiesLibData.GetByName(abilityName, abilitiesLib);

        _backgroundIcon.sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(abilityInfo.rarity);
        _icon.sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(abilityName);
        _titleLabel.text = abilityInfo.title;
        // String concatenation gives a label such as "x5" for amount 5.
        _valLabel.text = "x" + amount;
    }

    public void SetCreditInfo(int amount)
    {
        _backgroundIcon.sprite = _creditBackground;
        _icon.sprite = _creditIco;

        // Moves the credit icon to a fixed anchored offset of (-8, 12) from its anchor.
        // SetFragmentInfo does not set this position.
        _icon.rectTransform.anchoredPosition = new Vector2(-8f, 12f);

        _titleLabel.text = "Credits";
        _valLabel.text = "x" + amount;
    }
    #endregion
}
