/*
 * Shows a market chest before purchase and runs the buy. OnLoad takes the offer's model, market
 * id, texts, price and currency. It finds the chest type the market entry drops and fills the
 * fragment and credit labels from the chest library entry of that type for the user's rank. Show
 * poses a pooled chest model on its first animation frame. Opening plays the chest, sends a buy
 * request and pushes a drop panel, which receives the reply through the buy response event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using UnityEngine;
using UnityEngine.UI;
using Game.UI;
using Garmerel.Utils;

public class ChestInfoPanel : Panel {
	[SerializeField] private Transform _modelArea;
	[SerializeField] private LiteButton _backBtn;

	[SerializeField] private LiteButton _openBtn;
	[SerializeField] private Text _openBtnLabel;

	[SerializeField] private Text _rankLabel;
	[SerializeField] private Text _descriptionLabel;
	[SerializeField] private Text _creditsLabel;

	[SerializeField] private Text _usualAbilitiesLabel;
	[SerializeField] private Text _rareAbilitiesLabel;
	[SerializeField] private Text _uniqueAbilitiesLabel;


	[SerializeField] private Image _priceIcon;

	private Animation _chestAnimation;
	/// <summary>
	/// Created once at registration with this panel as its Root, so its apply button pops this
	/// panel's stack.
	/// </summary>
	private Panel _chestDropPanel;

	private int _marketId;
	private GameObject _chestModel;
	private int _modelId;
	private int _price;
	private int _currencyId;
	private MarketPanel _marketPanel;


	public override void OnRegister() {
		base.OnRegister();
		EventManager.OnMarketBuyResponse += OnMarketBuyResponse;
		_backBtn.OnClick += OnBackBtnClick;
		CustomHandleEscape = OnBackBtnClick;
		_openBtn.OnClick += OnOpenBtnClick;

		UiTransition.Initialize();


		_chestDropPanel = UIManager.Instance.Init("ChestDropPanel", 0, "Canvas") as Panel;
		_chestDropPanel.OnShow += () => { };
		_chestDropPanel.Root = this;
	}

	private void CheckAvailableState() {
		// E.g. a price of 50 with 40 hard currency shows a red 50; with 50 or more it shows a
		// plain 50.
		bool canBuy = _price <= Game.User.LocalData.Instance.HardCurrency;
		if (!canBuy) {
			_openBtnLabel.text = "<color=#FF3A3AFF>" + _price + "</color>";
		} else {
			_openBtnLabel.text = _price.ToString();
		}
	}

	protected override void OnLoad(params object[] options) {
		base.OnLoad(options);
		// Option order: model id, market id, rank text, description, price, currency id, market
		// panel. Each value is cast, so a wrong type or a shorter array throws.
		_modelId = (int)options[0];
		_marketId = (int)options[1];
		string rank = (string)options[2];
		string description = (string)options[3];
		_price = (int)options[4];
		_currencyId = (int)options[5];
		_marketPanel = (MarketPanel)options[6];

		_rankLabel.text = rank;
		_descriptionLabel.text = description;

		// Reset first so a chest with no matching entry or drop shows zeros, not the previous
		// chest's values.
		_usualAbilitiesLabel.text = "x0";
		_rareAbilitiesLabel.text = "x0";
		_uniqueAbilitiesLabel.text = "x0";
		_creditsLabel.text = "0";

		_priceIcon.sprite = UIMenuController.Instance.marketItemList.GetCurrencyIcon(_currencyId);

		MarketLibData[] marketLibData = RemoteMutableData.marketData.response.market;
		int chestIndex = -1;
		for (int j = 0; j < marketLibData.Length; j++)
		{
			if (marketLibData[j].id == _marketId)
			{
				// Only the entry's first drop is read. If no entry has this market id, chestIndex
				// stays -1.
				chestIndex = marketLibData[j].drop[0].data.chest;
				break;
			}
		}

		ChestLibData[] chestLibData = RemoteMutableData.chestData.response.chest;

		List<ChestLibData> filteredLibData = new List<ChestLibData>();

		for (int i = 0; i < chestLibData.Length; i++)
		{
			if(chestLibData[i].rank == Game.User.LocalData.Instance.Rank) filteredLibData.Add(chestLibData[i]);
		}

		for (int i = 0; i < filteredLibData.Count; i++)
		{
			if (filteredLibData[i].type == chestIndex)
			{
				for (int j = 0; j < filteredLibData[i].drop.Length; j++)
				{
					if (filteredLibData[i].drop[j].id == 6)//fragments
					{
						var layers = filteredLibData[i].drop[j].data.items;


						// Rarities 1, 2 and 3 fill the usual, rare and unique labels; any other
						// rarity is ignored, and a repeated rarity overwrites the earlier count.
						for (int k = 0; k < layers.Length; k++)
						{
							int rarityt = layers[k].rarity;

							if (rarityt == 1)
							{
								_usualAbilitiesLabel.text = "x" + layers[k].count;
							}
							else if (rarityt == 2)
							{
								_rareAbilitiesLabel.text = "x" + layers[k].count;
							}
							else if (rarityt == 3)
							{
								_uniqueAbilitiesLabel.text = "x" + layers[k].count;
							}
						}
					}
					else if (filteredLibData[i].drop[j].id == 2)//credits
					{
						// Shown as a range, e.g. min 100 and max 250 give "100-250".
						_creditsLabel.text = filteredLibData[i].drop[j].data.min + "-" + filteredLibData[i].drop[j].data.max;
					}
				}

				break;
			}
		}
	}

	public override void OnUnregister() {
		base.OnUnregister();
		EventManager.OnMarketBuyResponse -= OnMarketBuyResponse;
		_backBtn.OnClick -= OnBackBtnClick;
		CustomHandleEscape = null;
		_openBtn.OnClick -= OnOpenBtnClick;
	}


	public override void Show(bool silent = false) {
		base.Show(false);
		CheckAvailableState();
		_chestModel = Utils.Optimizations.ObjectPool.Spawn(UIMenuController.Instance.marketItemList.GetChestPrefab(_modelId), _modelArea.transform);
		_chestModel.transform.localScale = Vector3.one;
		_chestModel.transform.localPosition = Vector3.zero;
		_chestModel.transform.localRotation = Quaternion.identity;

		// The Animator is turned off so the legacy clip drives the model. Playing, sampling and
		// stopping at normalized time 0 poses the model on the clip's first frame without running
		// it.
		var animator = _chestModel.GetComponent<Animator>();
		animator.enabled = false;

		_chestAnimation = _chestModel.GetComponentInChildren<Animation>();
		_chestAnimation.enabled = true;
		_chestAnimation["chests_fr_export"].normalizedTime = 0;
		_chestAnimation.Play();
		_chestAnimation.Sample();
		_chestAnimation.Stop();
	}

	private void OnBackBtnClick() {
		Root.NavigationController.Pop(false, false);
	}

	protected override void OnHide() {
		base.OnHide();

		// The model is returned to its first frame and its Animator re-enabled before recycling,
		// so the next spawn from the pool starts in the same state.
		_chestAnimation["chests_fr_export"].normalizedTime = 0;
		_chestAnimation.Play();
		_chestAnimation.Sample();
		_chestAnimation.Stop();
		_chestAnimation.enabled = false;

		Animator animator = _chestModel.GetComponent<Animator>();
		animator.enabled = true;

		Utils.Optimizations.ObjectPool.Recycle(_chestModel);

		// Persists local user data, which the drop panel changes when it adds fragments and soft
		// currency.
		Game.User.LocalData.Instance.Save();

		UiTransition.AdditionalPopEffect = EUIAnimationEffect.ZoomBack;
	}


	private void OnOpenBtnClick() {
		bool canBuy = _price <= Game.User.LocalData.Instance.HardCurrency;

		if (canBuy) {
			// The drop panel's OnHide shows the tab bar again.
			UIMenuController.Instance.MenuTabBar.Hide();
			StartCoroutine(OnVfxPlay());
			// The request and the 0.4 s animation run side by side. The drop panel lists loot only
			// if the reply was loaded into it before it shows.
			Garmerel.Utils.Singleton<NetworkClientManager>.Instance.ReportMarketBuy(_marketId);
		}
		else {
			OnBackBtnClick();
			_marketPanel.ScrollNormalizedPosition = 0.63f;
		}
	}

	private IEnumerator OnVfxPlay() {
		_chestAnimation.Play();
		yield return new WaitForSeconds(0.4f);
		Root.NavigationController.Push(_chestDropPanel, true);
	}

	private void OnMarketBuyResponse(string data) {
		// A response containing "error" anywhere is ignored, so the drop panel has no reply to show.
		if (!data.Contains("error")) {
			_chestDropPanel.Load(data);
		}
	}
}
