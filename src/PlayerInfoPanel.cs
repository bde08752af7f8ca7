/*
 * Player profile screen. Registration wires the skin button, creates the skin panel as a child
 * with Root set here, and spawns ten pooled reward level items; each load also loads the skin
 * panel. Show fills the current skin image and the stats labels from LocalData, then marks the
 * reward levels against the player's XP.
 */
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Utils.Optimizations;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoPanel : global::Game.UI.Panel
{
    [SerializeField] private RectTransform _rewardContentRoot;
    [SerializeField] private Transform _itemPrefab;
    [SerializeField] private Image _rewardProgressbar;
    [SerializeField] private Image _currentSkinImage;
	[SerializeField] private LiteButton _selectSkinBtn;

    [Header("Stats values")]
    [SerializeField] private Text _gamesAmount;
    [SerializeField] private Text _averageDamage;
    [SerializeField] private Text _averageKills;
    [SerializeField] private Text _maxMass;
    [SerializeField] private Text _maxDamage;
    [SerializeField] private Text _averageDeaths;

    private UIRewardLevelItem[] _items;

	private global::Game.UI.Panel _skinPanel;

    public override void OnRegister()
    {
        base.OnRegister();

		_selectSkinBtn.OnClick += OnSelectSkinBtnClick;

        UiTransition.Initialize();

		_skinPanel = UIManager.Instance.Init("SkinPanel", 0, "Canvas") as global::Game.UI.Panel;
		_skinPanel.OnShow += () => { };
		_skinPanel.Root = this;

        // Fixed at ten items; Show reads the first ten entries of the remote level list, so that
        // list needs at least ten entries.
        _items = new UIRewardLevelItem[10];
        ObjectPool.CreatePool(_itemPrefab, _items.Length + 1);

        for (int i = 0; i < _items.Length; i++)
        {
            Transform tr = ObjectPool.Spawn(_itemPrefab);
            tr.SetParent(_rewardContentRoot, false);
            tr.localScale = Vector3.one;
            _items[i] = tr.GetComponent<UIRewardLevelItem>();
        }
    }

	protected override void OnLoad (params object[] options)
	{
		base.OnLoad(options);

		_skinPanel.Load();
	}

	public override void OnUnregister()
    {
        base.OnUnregister();

		_selectSkinBtn.OnClick -= OnSelectSkinBtnClick;
    }

    public override void Show(bool silent = false)
    {
        // The silent flag is not passed on; base Show always receives false.
        base.Show(false);

		Debug.Log("Current skin : " + LocalData.Instance.CurrentSkin);

		_currentSkinImage.sprite = UIMenuController.Instance.skinItemList.GetImageById(LocalData.Instance.CurrentSkin);

		LocalData.Stats playerStats = LocalData.Instance.Statistics;

        _gamesAmount.text = playerStats.gamesAmount.ToString();
        _averageDamage.text = playerStats.averageDamage.ToString();
        _averageKills.text = playerStats.averageKills.ToString();
        _maxMass.text = Mathf.RoundToInt(playerStats.maxMass * 100.0f).ToString();
        _maxDamage.text = playerStats.maxDamage.ToString();
        _averageDeaths.text = playerStats.averageDeaths.ToString();

        UserLevelLibData[] statsLevelData = RemoteMutableData.userLevelData.response.level;
        Debug.Log("User available levels : " + statsLevelData.Length);
        bool isCurrentLevel = false;
        for (int i = 0; i < _items.Length; i++) {

            // The first level whose XP threshold is above the player's XP is the current one; only
            // it is marked available, and it sets the bar to its index times 0.1. With thresholds
            // 100, 250, 500 and 300 XP, index 2 is current and the bar reads 0.2. If XP reaches
            // every threshold, no item is available and the bar keeps its previous fill.
            if (!isCurrentLevel && LocalData.Instance.Xp < statsLevelData[i].xp) {
                _rewardProgressbar.fillAmount = i * 0.1f;
                _items[i].SetAvailableState(true);
                isCurrentLevel = true;
            }
            else {
                _items[i].SetAvailableState(false);
            }

            _items[i].SetRootController(this);
            _items[i].SetLevel(statsLevelData[i].id);
            _items[i].SetProgress(LocalData.Instance.Xp, statsLevelData[i].xp);
            // Only the first drop of each level is shown.
            _items[i].SetDrop(statsLevelData[i].drop[0].id);
        }
    }

	private void OnSelectSkinBtnClick()
	{
		NavigationController.Push(_skinPanel);
	}
}
