using System.Collections.Generic;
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

/// <summary>
/// Shows one ability reward icon on a rating screen or a rank drop screen. On click, it works out
/// the player's level, owned fragments and fragments needed for that ability. It reads the remote
/// ability and rarity tables and the user's owned abilities, then passes the result to whichever
/// root panel was set. SetInfo stores the ability name and rarity, and chooses the background by
/// rarity and the icon by name.
/// </summary>
public class UIRatingBoostItem : MonoBehaviour
{
    [SerializeField] private Image _backgroundIcon;
    [SerializeField] private Image _icon;
    [SerializeField] private LiteButton _btn;

    private RatingPanel _ratingPanel;
    private RankDropPanel _rankDropPanel;

    private string _id;
    private int _rarity;

    #region Unity lifecycle
    private void Awake()
    {
        _btn.OnClick += OnSelectBtnClick;
    }

    private void OnDestroy()
    {
        _btn.OnClick -= OnSelectBtnClick;
    }
    #endregion

    #region Private Methobs
    private void OnSelectBtnClick()
    {
        AbilitiesLibData[] abilitiesLib = RemoteMutableData.abilitiesData.response.abilities;
        List<UserAbilitiesLibData> userAbilities = LocalData.Instance.Abilities;
        RarityLibData[] rarityLib = RemoteMutableData.rarityData.response.rarity;
        // The ability must exist in the library, because its rarity, title and description are
        // read below.
        AbilitiesLibData abilitiesInfo = AbilitiesLibData.GetByName(_id, abilitiesLib);
        string description = abilitiesInfo.description;
        // The defaults describe an ability that is not owned: level 1 with zero fragments. They
        // stay in place unless an owned entry with the same name is found.
        int currentFragments = 0;
        int currentLevel = 1;
        int requiredFragments = 0;
        // Walks the whole library, and every pass gives the same result: with no owned
        // abilities, the level 1 cost of this ability's rarity.
        for (int i = 0; i < abilitiesLib.Length; i++)
        {
            if (userAbilities.Count == 0)
            {
                RarityLibData rarityLevels = RarityLibData.GetById(abilitiesInfo.rarity, rarityLib);
                RarityLevelData levelData = RarityLevelData.GetByLevel(1, rarityLevels.levels);
                requiredFragments = levelData.fragments;
            }
            else
            {
                // Stops at the first owned match and uses that level's cost and fragments. If no
                // owned ability matches, the level 1 cost of this ability is kept.
                for (int j = 0; j < userAbilities.Count; j++)
                {
                    bool isAvailable = abilitiesInfo.name == userAbilities[j].name;
                    if (isAvailable)
                    {
                        RarityLibData rarityLevels = RarityLibData.GetById(abilitiesInfo.rarity, rarityLib);
                        // The needed fragments come from the rarity's entry for the owned level.
                        // For example, an owned ability at level 3 reads level 3's fragment count
                        // for its rarity.
                        RarityLevelData levelData = RarityLevelData.GetByLevel(userAbilities[j].level, rarityLevels.levels);
                        currentFragments = userAbilities[j].fragments;
                        requiredFragments = levelData.fragments;
                        currentLevel = userAbilities[j].level;
                    }
                    else
                    {
                        RarityLibData rarityLevels = RarityLibData.GetById(abilitiesInfo.rarity, rarityLib);
                        requiredFragments = RarityLevelData.GetByLevel(1, rarityLevels.levels).fragments;
                    }

                    if (isAvailable)
                        break;
                }
            }
        }

        // When both root controllers are set, only the rating panel receives the call.
        if (_ratingPanel != null)
        {
            _ratingPanel.ShowRankItemPanel(_id, abilitiesInfo.title, description, _rarity, currentLevel, currentFragments, requiredFragments);
        }
        else if (_rankDropPanel != null)
        {
            _rankDropPanel.ShowRankItemPanel(_id, abilitiesInfo.title, description, _rarity, currentLevel, currentFragments, requiredFragments);
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The two overloads fill separate fields, so the click handler can tell from which field is
    /// set whether the item sits on the rating panel or the rank drop panel.
    /// </summary>
    public void SetRootController(RatingPanel rootController)
    {
        _ratingPanel = rootController;
    }

    public void SetRootController(RankDropPanel rootController)
    {
        _rankDropPanel = rootController;
    }

    public void SetInfo(int rarity, string abilityName, int rank, bool isAvailable)
    {
        _id = abilityName;
        _rarity = rarity;

        _backgroundIcon.sprite = UIMenuController.Instance.boostItemList.GetSmallImageByRarity(rarity);
        _icon.sprite = UIMenuController.Instance.boostItemList.GetImageByUniqueId(abilityName);

        SetAvailableState(isAvailable);
    }

    public void SetAvailableState(bool flag)
    {
        // The material lookup receives the inverted flag, so an available item asks for the
        // material used when the flag passed is false.
        _backgroundIcon.material = UIMenuController.Instance.boostItemList.GetItemMaterial(!flag);
    }
    #endregion
}
