/*
 * Daily quest screen. On load it creates the countdown coroutine, subscribes to page and stats
 * events, arms the push animation, creates the quest complete panel and builds one page of quest
 * items from LocalData. When no quests remain, it shows the done label and runs a one-second
 * countdown on the game thread manager. When some quests are complete, it loads the quest complete
 * panel and pushes it once this panel's push finishes. Paging slides page rects sideways.
 */
using System;
using System.Collections;
using System.Text;
using DG.Tweening;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;

public class QuestPanel : global::Game.UI.Panel
{
	public UIQuestItem[] Items
	{
		get
		{
			return _items;
		}
	}

	[SerializeField] private RectTransform _contentRoot;
	[SerializeField] private Transform _contentPrefab;
	[SerializeField] private Transform _itemPrefab;
	[SerializeField] private Transition _uiTransition;
	[SerializeField] UIPageControl _pageControl;

	private UIQuestItem[] _items;
	private Panel _questCompletePanel;
	[SerializeField] Text _nextQuestLabel;
	[SerializeField] Text _nextQuestDoneLabel;

	private DateTime _nextQuestTime;
	private StringBuilder _sb;
	private IEnumerator _countdownTimer;
	private Text _countdownLabel;
	private string _countdownStartText;

	private readonly WaitForSeconds _waitOneSeconds = new WaitForSeconds(1);

	protected override void OnLoad (params object[] options)
	{
		base.OnLoad(options);

		_sb = new StringBuilder();
		// Created once and reused, so OnDestroy stops the same enumerator that StartCountdownTimer
		// started.
		_countdownTimer = ShowCountdownTimer();
		_nextQuestLabel.gameObject.SetActive(false);
		_nextQuestDoneLabel.gameObject.SetActive(false);

		EventManager.OnStatsResponse += OnStatsResponse;

		_pageControl.OnPreviousPage += OnPreviousPage;
		_pageControl.OnNextPage += OnNextPage;

		_uiTransition.Initialize();

		OnShow += InitPushAnimation;

		_questCompletePanel = Singleton<UIManager>.Instance.Init("QuestCompletePanel", 0, "Canvas") as Panel;
		_questCompletePanel.Root = this;
		_questCompletePanel.BlockHandleEscape = true;
		CreateItems(LocalData.Instance.DailyQuests);
	}

	/// <summary>
	/// The day's quests on one page; with none left, the done label and the countdown to the next
	/// ones. Completed quests go to the quest complete panel, pushed once this panel is up, whose
	/// apply claims them and takes them off the local list.
	/// </summary>
	private void CreateItems(QuestData[] quests)
	{
		_pageControl.CreatePages(1, 1);
		_pageControl.Rects[0] = (RectTransform)Instantiate(_contentPrefab);
		_pageControl.Rects[0].SetParent(_contentRoot, false);
		// Pages are 1-based while Rects is 0-based, so page n is Rects[n - 1].
		_pageControl.SetCurrentPage(1);

		_items = new UIQuestItem[quests.Length];
		for (int i = 0; i < quests.Length; i++)
		{
			Transform item = Instantiate(_itemPrefab);
			item.SetParent(_pageControl.Rects[0], false);
			_items[i] = item.GetComponent<UIQuestItem>();
			_items[i].SetRootController(this);
			_items[i].SetType(quests[i].type);
			_items[i].SetInfo(quests[i].data.drop, quests[i].data.current, quests[i].data.target);
		}

		if (quests.Length == 0)
		{
			_nextQuestDoneLabel.text = RemoteMutableData.localeData.response.locale.questAllCompleted;
			_nextQuestDoneLabel.gameObject.SetActive(true);
			_nextQuestLabel.gameObject.SetActive(true);
			_countdownLabel = _nextQuestLabel;
			_countdownStartText = RemoteMutableData.localeData.response.locale.questNextTime;
			StartCountdownTimer(Garmerel.Utils.Extensions.GetTimestampInMilliseconds());
		}

		if (Array.Exists(quests, q => q.data.current >= q.data.target))
		{
			_questCompletePanel.Load(quests);
			// The handler removes itself on its first call, so the complete panel is pushed once,
			// after this panel finishes appearing.
			OnPushComplete += ShowQuestComplete;
		}
	}

	private void ShowQuestComplete()
	{
		OnPushComplete -= ShowQuestComplete;
		NavigationController.Push(_questCompletePanel, true);
	}

	public override void Show(bool silent = false)
	{
		base.Show(silent);

		for(int i = 0; i < _pageControl.Rects.Length; i++)
		{
			_pageControl.Rects[i].gameObject.SetActive(true);
		}
	}

	void OnDestroy() {
		GameThreadManager.Instance.StopCoroutine(_countdownTimer);

		_pageControl.OnPreviousPage -= OnPreviousPage;
		_pageControl.OnNextPage -= OnNextPage;

		EventManager.OnStatsResponse -= OnStatsResponse;
	}

	private void InitPushAnimation()
	{
		_uiTransition.PreInitPush();
		PushAnimation = _uiTransition.Push;
	}

	public override void Hide()
	{
		if (_pageControl.Rects != null)
		{
			for(int i = 0; i < _pageControl.Rects.Length; i++)
			{
				// Every page except the current one is hidden; Show turns them all back on.
				if (_pageControl.CurrentPage-1 != i)
				{
        			_pageControl.Rects[i].gameObject.SetActive(false);
				}
			}
		}


		PopAnimation = _uiTransition.Pop;
		base.Hide();
	}

	private void OnStatsResponse(string data)
	{
	}

	private void OnPreviousPage()
	{

		if (_pageControl.CurrentPage - 1  > 0)
		{
			// The current page slides right to x 2200 while the previous one slides to 0 over 0.4
			// s; on page 2, Rects[1] moves out and Rects[0] moves in.
			_pageControl.Rects[_pageControl.CurrentPage - 1].DOAnchorPosX(2200, 0.4f);
			_pageControl.Rects[_pageControl.CurrentPage - 2].DOAnchorPosX(0, 0.4f);
			_pageControl.SetCurrentPage(_pageControl.CurrentPage - 1);

		}
	}

	private void OnNextPage()
	{

		// Runs only if a later page exists; with one page on page 1, the check 1 >= 2 fails and
		// nothing moves.
		if (_pageControl.NumberOfPages >= _pageControl.CurrentPage + 1)
		{
			_pageControl.Rects[_pageControl.CurrentPage - 1].DOAnchorPosX(-2200, 0.4f);
			_pageControl.Rects[_pageControl.CurrentPage].DOAnchorPosX(0, 0.4f);
			_pageControl.SetCurrentPage(_pageControl.CurrentPage + 1);

		}
	}

	private void StartCountdownTimer(double serverTimestamp)
	{
		try
		{
			DateTime serverTime = Garmerel.Utils.Extensions.JavaTimeStampToDateTime(serverTimestamp);

			// The remaining time is stored as a DateTime counted from DateTime.MinValue, so its
			// clock reads as the time left: 2 h 5 min left gives 02:05:00.
			_nextQuestTime = new DateTime() + (LocalData.Instance.NextQuestTime - serverTime);
			GameThreadManager.Instance.StartCoroutine(_countdownTimer);
		}
		catch (Exception)
		{
			Debug.LogWarning("Please update local quest time");
		}
	}

	private IEnumerator ShowCountdownTimer()
	{
		while(true)
		{
			_sb.Clear();
			_sb.Append(_countdownStartText);
			// Hours come from the total span, so values over 24 show whole, while minutes and
			// seconds come from the DateTime; 26 h 3 min 9 s reads 26:03:09.
			_sb.AppendFormat(" <color=#08d808ff>{0:00}:{1:mm:ss}</color>", (int)(_nextQuestTime - DateTime.MinValue).TotalHours, _nextQuestTime);
			_countdownLabel.text =   _sb.ToString();

			// Counting stops at DateTime.MinValue, so the display holds at 00:00:00 instead of
			// going negative.
			if (_nextQuestTime > DateTime.MinValue)
			{
				_nextQuestTime = _nextQuestTime.AddSeconds(-1);
			}
			yield return _waitOneSeconds;
		}
	}
}
