using Game.Managers;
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
			NetworkClientManager.Instance.ReportDailyQuestComplete();
		}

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

		if (_totalDrop > 0)
		{
			LocalData.Instance.SoftCurrency += _totalDrop;
			_totalDrop = 0;
		}
	}
}
