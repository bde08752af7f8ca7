/*
 * Panel listing completed daily quests. Load must receive the quest array as its first option; it
 * subscribes to stats and quest completion events, wires apply, and arms the push animation on
 * each show. Apply sends one completion report per shown item, removes completed quests from the
 * local list and pops the panel. The first successful completion response credits the summed drops
 * as soft currency.
 */
using System;
using System.Collections.Generic;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using UnityEngine;
using UnityEngine.UI;

public class QuestCompletePanel : global::Game.UI.Panel
{
	public UIQuestCompleteItem[] Items
	{
		get
		{
			return _items;
		}
	}

	[SerializeField] private GameObject _content;
	[SerializeField] private Transform _itemPrefab;
	[SerializeField] private Text _titleLabel;
	[SerializeField] private LiteButton _applyBtn;
	[SerializeField] private Transition _uiTransition;

	private UIQuestCompleteItem[] _items;
	private int _totalDrop;

	protected override void OnLoad (params object[] options)
	{
		base.OnLoad(options);

		EventManager.OnStatsResponse += OnStatsResponse;
		EventManager.OnDailyQuestCompleteResponse += OnDailyQuestCompleteResponse;

		_applyBtn.OnClick += OnApplyBtnClick;

		_uiTransition.Initialize();

		OnShow += InitPushAnimation;

		// The cast throws if the options are empty or the first option is not a QuestData array.
		CreateItems((QuestData[])options[0]);
	}

	/// <summary>
	/// One item per completed quest of the day's list, titled by its place in the list; their
	/// drops make the total credited once the claim is answered.
	/// </summary>
	private void CreateItems(QuestData[] quests)
	{
		var locale = RemoteMutableData.localeData.response.locale;
		var titles = new[] { locale.questItemTitle1, locale.questItemTitle2, locale.questItemTitle3 };
		var items = new List<UIQuestCompleteItem>();
		_titleLabel.text = locale.questCompleteTitle;
		for (int i = 0; i < quests.Length; i++)
		{
			if (quests[i].data.current < quests[i].data.target)
			{
				continue;
			}

			Transform item = Instantiate(_itemPrefab);
			item.SetParent(_content.transform, false);
			var questItem = item.GetComponent<UIQuestCompleteItem>();
			questItem.SetRootController(this);
			questItem.SetType(quests[i].type);
			// The title is chosen by the quest's position in the full list and wraps over three
			// titles, so the fourth quest gets the first title again.
			questItem.SetInfo(titles[i % titles.Length], quests[i].data.drop);
			_totalDrop += quests[i].data.drop;
			items.Add(questItem);
		}
		_items = items.ToArray();
	}

	void OnDestroy() {
		EventManager.OnStatsResponse -= OnStatsResponse;
		EventManager.OnDailyQuestCompleteResponse -= OnDailyQuestCompleteResponse;

		_applyBtn.OnClick -= OnApplyBtnClick;
	}

	private void OnApplyBtnClick()
	{
		for (int i = 0; i < _items.Length; i++)
		{
			// One report per completed item; the call itself takes no argument.
			NetworkClientManager.Instance.ReportDailyQuestComplete();
		}
		LocalData.Instance.DailyQuests = Array.FindAll(LocalData.Instance.DailyQuests, q => q.data.current < q.data.target);

		Root.NavigationController.Pop(false, false);
	}

	private void InitPushAnimation()
	{
		_uiTransition.PreInitPush();
		PushAnimation = _uiTransition.Push;
	}

	public override void Hide()
	{
		PopAnimation = _uiTransition.Pop;
		base.Hide();
	}

	private void OnStatsResponse(string data)
	{
		if (_items != null)
		{
			return;
		}

		MasterResponseData<StatsResponse> stats = JsonUtility.FromJson<MasterResponseData<StatsResponse>>(data);
	}

	private void OnDailyQuestCompleteResponse(string data)
	{
		if (data.Contains("error"))
		{
			return;
		}

		// The total is zeroed after crediting, so later responses add nothing; drops of 20 and 30
		// raise soft currency by 50 once.
		if (_totalDrop > 0)
		{
			LocalData.Instance.SoftCurrency += _totalDrop;
			_totalDrop = 0;
		}
	}
}
