/*
 * Keeps an in-game top-ten list and a collapsed summary for the local player. Start builds ten
 * empty rows and sets the title. RefreshLeaderboard fills the rows from the given players and
 * records the local player's rank and score. The collapse button toggles the list, and UpdateTitle
 * switches the title between the player summary and the locale titles.
 */
using System.Collections.Generic;
using DG.Tweening;
using Game.Actors;
using Game.Network.RuntimeData;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPanel : MonoBehaviour {
	const int _maxAmount = 10;
	private readonly List<UILeaderboardItem> _itemList = new List<UILeaderboardItem>(_maxAmount);
	public Text Title, SubTitle;
    public GameObject Content;
    public LiteButton CollapseBtn;
    [SerializeField] private Transform _itemPrefab;

    [SerializeField] private Text _playerLabel;
    [SerializeField] private Text _scoreLabel;

	/// <summary>
	/// Shown in the collapsed title until a refresh includes the local player.
	/// </summary>
	int _playerRanking = 1;
	float _playerMass = 100.0f;
	public string playerNickname;

	private void Start()
	{
		_playerLabel.text = RemoteMutableData.localeData.response.locale.player;
		_scoreLabel.text = RemoteMutableData.localeData.response.locale.scores;

		CollapseBtn.OnClick += OnLeaderboardClick;

		_itemList.Clear();
		// Ten fixed rows are made up front and only their text changes later.
		for (int i = 0; i < _maxAmount; ++i)
		{
			var itemTransform = Instantiate(_itemPrefab);
			itemTransform.SetParent(Content.transform, false);

			var item = itemTransform.GetComponent<UILeaderboardItem>();
			item.SetInfo(i + 1, string.Empty, 0, false);

			_itemList.Add(item);
		}
		UpdateTitle();
	}

	public void RefreshLeaderboard(Player[] topTenPlayers)
	{
		for (int i = 0; i < _itemList.Count; ++i)
		{
			// Rows with no player (past the array, null or destroyed) are cleared.
			if (i >= topTenPlayers.Length || !topTenPlayers[i])
			{
				_itemList[i].SetInfo(i + 1, string.Empty, 0, false);
				continue;
			}

			string nickname = topTenPlayers[i].data.nickname;
			// Scores are scaled by 10 and rounded, e.g. 12.34 becomes 123.
			int mass = Mathf.RoundToInt(topTenPlayers[i].data.Scores * 10);
			bool isPlayer = topTenPlayers[i].data.isLocal;
			_itemList[i].SetInfo(i + 1, nickname, mass, isPlayer);
			if (isPlayer)
			{
				_playerRanking = i + 1;
				_playerMass = mass;
				// While the list is open the title shows locale text, so the summary is rebuilt
				// only when collapsed.
				if (!Content.activeInHierarchy)
				{
					UpdateTitle();
				}
			}
		}
	}

	void OnLeaderboardClick()
	{
		Content.SetActive(!Content.activeInHierarchy);
		UpdateTitle();
	}

	void UpdateTitle()
	{
		// Collapsed means Content is inactive; activeInHierarchy also counts an inactive parent as
		// collapsed.
		if (!Content.activeInHierarchy)
		{
			Title.text = string.Format("<color=\"lime\">{0}.</color> {1}", _playerRanking, playerNickname);
			SubTitle.text = string.Format("<color=\"lime\">score</color> {0}", _playerMass);
		}
		else
		{
			Title.text = RemoteMutableData.localeData.response.locale.leaderboardTitle;
			SubTitle.text = RemoteMutableData.localeData.response.locale.standbyTitleLabel;
		}
	}
}
