/*
 * Shows the reward for a battle-end drop, which is either a soft-currency amount, a hard-currency
 * amount or a chest. OnLoad reads the drop kind from its options and picks the stored drop JSON
 * from LocalData by battle-end type. Show then parses that JSON, adds currency to LocalData,
 * spawns a pooled model under the model area and sets the title. The apply button or escape pops
 * the panel and hooks a menu-controller handler to OnPopComplete. For chests it first plays the
 * chest animation for 0.4 seconds. OnHide restores a chest model's animation state, recycles the
 * model and shows the tab bar again.
 */
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.User;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils.Optimizations;

public class LevelUpDropPanel : Game.UI.Panel
{
	[SerializeField]
	private Transform _modelArea;
	[SerializeField]
	private LiteButton _applyBtn;
	[SerializeField]
	private Text _titleLabel;
	[SerializeField]
	private Text _amountLabel;
	private GameObject _modelRef;
	private Animation _chestAnimation;
	private EDrop _dropType;
	private EBattleEndDrop _battleEndDropType;
	/// <summary>
	/// Holds drop JSON from LocalData. OnLoad resets it to empty on each load, so a chest with an
	/// unmatched battle-end type leaves it empty.
	/// </summary>
	private string _chestData;
	/// <summary>
	/// Only chest loads set this, so credits and hard loads keep the previous value. Show still
	/// uses it to look up a chest, whose title is shown for Daily drops.
	/// </summary>
	private int _chestId;

	public override void OnRegister()
	{
		base.OnRegister();
		this._applyBtn.OnClick += this.OnApplyBtnClick;
		// Escape does the same as pressing apply.
		this.CustomHandleEscape = new Action(this.OnApplyBtnClick);
		base.UiTransition.Initialize();
	}

	protected override void OnLoad(params object[] options)
	{
		base.OnLoad(options);
		this._chestData = string.Empty;
		// options[0] is the drop kind and options[1] the battle-end type. options[2] is the chest
		// id and is read only for "chest". Each is cast directly, so a wrong boxed type throws.
		string text = (string)options[0];
		Debug.LogFormat("Drop name : {0}", new object[]
		{
			text
		});
		if (text == "credits")
		{
			this._dropType = EDrop.Credits;
			this._battleEndDropType = (EBattleEndDrop)options[1];
			// Daily maps to DailyDrop and KillChest to KillDrop. Every other type, LevelUp
			// included, falls through to LevelUpDrop.
			this._chestData = this._battleEndDropType == EBattleEndDrop.Daily ? LocalData.Instance.DailyDrop : this._battleEndDropType == EBattleEndDrop.KillChest ? LocalData.Instance.KillDrop : LocalData.Instance.LevelUpDrop;
		}
		else if (text == "hard")
		{
			this._dropType = EDrop.Hard;
			this._battleEndDropType = (EBattleEndDrop)options[1];
			this._chestData = this._battleEndDropType == EBattleEndDrop.Daily ? LocalData.Instance.DailyDrop : this._battleEndDropType == EBattleEndDrop.KillChest ? LocalData.Instance.KillDrop : LocalData.Instance.LevelUpDrop;
		}
		else if (text == "chest")
		{
			this._dropType = EDrop.Chest;
			this._chestId = (int)options[2];
			this._battleEndDropType = (EBattleEndDrop)options[1];
			if (this._battleEndDropType == EBattleEndDrop.Daily)
			{
				this._chestData = LocalData.Instance.DailyDrop;
				// The daily quest step advances when the panel loads, not when the reward is
				// claimed, so each daily chest load adds one.
				LocalData.Instance.DailyQuestStep++;
				Debug.LogFormat("local battleChests.step: {0}", new object[]
				{
					LocalData.Instance.DailyQuestStep
				});
			}
			else if (this._battleEndDropType == EBattleEndDrop.LevelUp)
			{
				this._chestData = LocalData.Instance.LevelUpDrop;
			}
			else if (this._battleEndDropType == EBattleEndDrop.KillChest)
			{
				this._chestData = LocalData.Instance.KillDrop;
			}
			Game.UI.UIMenuController.Instance.LoadLevelUpChestData(new object[]
			{
				this._chestData
			});
		}
	}

	public override void OnUnregister()
	{
		base.OnUnregister();
		this._applyBtn.OnClick -= this.OnApplyBtnClick;
		this.CustomHandleEscape = null;
	}

	protected override void OnHide()
	{
		base.OnHide();
		if (this._modelRef == null)
		{
			return;
		}
		// Rewinds the chest clip to its first frame and turns the Animation off. It then
		// re-enables the Animator that Show disabled, so the pooled model goes back in its spawned
		// state.
		if (this._dropType == EDrop.Chest)
		{
			this._chestAnimation["chests_fr_export"].normalizedTime = 0f;
			this._chestAnimation.Play();
			this._chestAnimation.Sample();
			this._chestAnimation.Stop();
			this._chestAnimation.enabled = false;
			Animator component = this._modelRef.GetComponent<Animator>();
			component.enabled = true;
		}
		// Nulling _modelRef lets the next Show spawn a model again.
		ObjectPool.Recycle(this._modelRef.gameObject);
		this._modelRef = null;
		base.UiTransition.AdditionalPopEffect = EUIAnimationEffect.ZoomBack;
		Game.UI.UIMenuController.Instance.MenuTabBar.Show();
	}

	public override void Show(bool silent = false)
	{
		// The silent argument is ignored; the base is always shown non-silently.
		base.Show(false);
		// The root stack may show it twice on one push; the drop is added once.
		if (this._modelRef != null) return;
		ChestLibData[] chest = Game.Network.RuntimeData.RemoteMutableData.chestData.response.chest;
		Debug.LogFormat("Show battle end drop {0}", new object[]
		{
			chest.Length
		});
		// If no chest id matches, a new default ChestLibData is used, so its type and title keep
		// their default values.
		ChestLibData chestLibData = new ChestLibData();
		for (int i = 0; i < chest.Length; i++)
		{
			if (this._chestId == chest[i].id)
			{
				chestLibData = chest[i];
				break;
			}
		}
		int num = 0;
		if (this._dropType == EDrop.Credits)
		{
			// Only the first drop entry is used; an empty drop array throws. The amount is added
			// on each Show that spawns a model.
			MasterResponseData<CurrencyDropData> masterResponseData = JsonUtility.FromJson<MasterResponseData<CurrencyDropData>>(this._chestData);
			CurrencyLibDropData currencyLibDropData = masterResponseData.response.drop[0];
			LocalData.Instance.SoftCurrency += currencyLibDropData.amount;
			num = currencyLibDropData.amount;
			this._amountLabel.text = "x" + num;
			this._modelRef = ObjectPool.Spawn(Game.UI.UIMenuController.Instance.marketItemList.GetSoftPrefab(1), this._modelArea.transform);
			this._modelRef.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			this._modelRef.transform.localPosition = Vector3.zero;
			this._modelRef.transform.localRotation = Quaternion.identity;
		}
		else if (this._dropType == EDrop.Hard)
		{
			MasterResponseData<CurrencyDropData> masterResponseData2 = JsonUtility.FromJson<MasterResponseData<CurrencyDropData>>(this._chestData);
			CurrencyLibDropData currencyLibDropData2 = masterResponseData2.response.drop[0];
			LocalData.Instance.HardCurrency += currencyLibDropData2.amount;
			num = currencyLibDropData2.amount;
			this._amountLabel.text = "x" + num;
			this._modelRef = ObjectPool.Spawn(Game.UI.UIMenuController.Instance.marketItemList.GetHardPrefab(3), this._modelArea.transform);
			this._modelRef.transform.localScale = Vector3.one;
			this._modelRef.transform.localPosition = Vector3.zero;
			this._modelRef.transform.localRotation = Quaternion.identity;
		}
		else if (this._dropType == EDrop.Chest)
		{
			// The chest type picks the prefab index: type 2 gives 1, and type 3 or any other type
			// gives 2. KillChest then forces 4 and LevelUp forces 1, so only Daily depends on the
			// type. For example, a Daily chest of type 2 uses GetChestPrefab(1).
			int num2 = 2;
			switch (chestLibData.type)
			{
			case 2:
				num2 = 1;
				break;
			case 3:
				num2 = 2;
				break;
			}
			if (this._battleEndDropType == EBattleEndDrop.KillChest)
			{
				num2 = 4;
			}
			else if (this._battleEndDropType == EBattleEndDrop.LevelUp)
			{
				num2 = 1;
			}
			this._modelRef = ObjectPool.Spawn(Game.UI.UIMenuController.Instance.marketItemList.GetChestPrefab(num2), this._modelArea.transform);
			this._modelRef.transform.localScale = Vector3.one;
			this._modelRef.transform.localPosition = Vector3.zero;
			this._modelRef.transform.localRotation = Quaternion.identity;
			// The Animator is turned off so the legacy Animation drives the model. Rewinding,
			// sampling and stopping the clip poses the chest at its first frame until apply plays
			// it.
			Animator component = this._modelRef.GetComponent<Animator>();
			component.enabled = false;
			this._chestAnimation = this._modelRef.GetComponentInChildren<Animation>();
			this._chestAnimation.enabled = true;
			this._chestAnimation["chests_fr_export"].normalizedTime = 0f;
			this._chestAnimation.Play();
			this._chestAnimation.Sample();
			this._chestAnimation.Stop();
		}
		// Daily titles append the chest title, LevelUp titles the current level, and KillChest
		// titles the kill-chest label.
		if (this._battleEndDropType == EBattleEndDrop.Daily)
		{
			string text = string.Empty;
			text = chestLibData.title;
			this._titleLabel.text = Game.Network.RuntimeData.RemoteMutableData.localeData.response.locale.chestDropTitleLabel + " " + text;
		}
		else if (this._battleEndDropType == EBattleEndDrop.LevelUp)
		{
			this._titleLabel.text = Game.Network.RuntimeData.RemoteMutableData.localeData.response.locale.rankUpTitleLable + " " + LocalData.Instance.Level;
		}
		else if (this._battleEndDropType == EBattleEndDrop.KillChest)
		{
			string text2 = string.Empty;
			text2 = Game.Network.RuntimeData.RemoteMutableData.localeData.response.locale.killChestLabel;
			this._titleLabel.text = Game.Network.RuntimeData.RemoteMutableData.localeData.response.locale.chestDropTitleLabel + " " + text2;
		}
	}

	private void OnApplyBtnClick()
	{
		if (this._dropType != EDrop.Chest)
		{
			// Removing before adding keeps the handler registered at most once across repeated
			// clicks.
			this.OnPopComplete -= Game.UI.UIMenuController.Instance.LevelUpDropPanelOnPopComplete;
			this.OnPopComplete += Game.UI.UIMenuController.Instance.LevelUpDropPanelOnPopComplete;
			Root.NavigationController.Pop(false, false);
		}
		else
		{
			base.StartCoroutine(this.OnVfxPlay());
		}
	}

	private IEnumerator OnVfxPlay()
	{
		// Plays the clip from the frame Show sampled. After 0.4 seconds the pop hands off to
		// ShowBattleEndChestDrop.
		this._chestAnimation.Play();
		yield return new WaitForSeconds(0.4f);
		this.OnPopComplete -= Game.UI.UIMenuController.Instance.ShowBattleEndChestDrop;
		this.OnPopComplete += Game.UI.UIMenuController.Instance.ShowBattleEndChestDrop;
		Root.NavigationController.Pop(false, false);
		yield break;
	}
}
