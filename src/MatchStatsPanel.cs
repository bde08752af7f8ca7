/*
 * Post-match statistics screen. On load it subscribes to stats responses and wires the back and
 * play buttons, and each show arms the push animation from its transition. Stats responses fill
 * the meals, mass and kills labels. Back pops the panel with the pop animation, and play asks to
 * join a game server.
 */
using Game.Managers;
using Game.Network.SerializableData;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class MatchStatsPanel : global::Game.UI.Panel
{
	[SerializeField] LiteButton _backBtn;
	[SerializeField] LiteButton _playBtn;
	[SerializeField] Text _title;

	[Header("Left side")]
	[SerializeField] Text _mealsLabel;
	[SerializeField] Text _maxMassLabel;
	[SerializeField] Text _gainedMassLabel;

	[Header("Right side")]
	[SerializeField] Text _rateLabel;
	[SerializeField] Text _boostsLabel;
	[SerializeField] Text _killsLabel;
	[SerializeField] Transition _uiTransition;

	protected override void OnLoad (params object[] options)
	{
		base.OnLoad(options);

		EventManager.OnStatsResponse += OnStatsResponse;

		_backBtn.OnClick += OnBackBtnClick;
		_playBtn.OnClick += OnPlayBtnClick;

		_uiTransition.Initialize();

		// The push animation is prepared again on every show, so the transition starts from its
		// initial state.
		OnShow += InitPushAnimation;
	}

	void OnDestroy() {
		EventManager.OnStatsResponse -= OnStatsResponse;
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

	private void OnBackBtnClick()
	{
		PopAnimation = _uiTransition.Pop;
		Root.NavigationController.Pop(false, false);
	}

	private void OnPlayBtnClick()
	{
		NetworkClientManager.Instance.JoinToGameServer();
	}

	private void OnStatsResponse(string data)
	{
		MasterResponseData<StatsResponse> statsUserData = JsonUtility.FromJson<MasterResponseData<StatsResponse>>(data);

		_mealsLabel.text = statsUserData.response.lastGame.meals.ToString();
		// Mass arrives as a fraction and is shown scaled by 100 and rounded; 0.456 becomes 46.
		_maxMassLabel.text = Mathf.RoundToInt(statsUserData.response.lastGame.maxmass * 100.0f).ToString();
		_gainedMassLabel.text = Mathf.RoundToInt(statsUserData.response.lastGame.gainedmass * 100.0f).ToString();
		_killsLabel.text = statsUserData.response.lastGame.kills.ToString();
	}
}
