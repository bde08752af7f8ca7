/*
 * Builds the market screen. On registration it subscribes to billing and purchase events, creates
 * the chest info child panel and spawns one pooled section item per market section in the remote
 * data. Show fills each item with that section's id and title, then restores the scroll position
 * two frames later. Server responses to purchases and market buys change local hard and soft
 * currency by LastRequestPrice, which callers must set before the request is answered.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

using Utils.Optimizations;

using Game.Managers;
using Game.Network;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;

public class MarketPanel : global::Game.UI.Panel
{
	public UIMarketSectionItem[] Items
	{
		get
		{
			return _items;
		}
	}

	/// <summary>
	/// Price of the most recent request; the response handlers subtract or add it, so it has to be
	/// set before the matching response arrives.
	/// </summary>
	public int LastRequestPrice { get; set; }

	public float ScrollNormalizedPosition { get; set; }

	[SerializeField] private ScrollRect _scrollRect;
	[SerializeField] private RectTransform _contentRoot;
	[SerializeField] private Transform _contentPrefab;
	[SerializeField] private Transform _itemPrefab;

	[Header("Items images")]
	[SerializeField] private Sprite[] _ballImages;

	private UIMarketSectionItem[] _items;

	private global::Game.UI.Panel _chestInfoPanel;

	private readonly WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();

	public override void OnRegister ()
	{
		base.OnRegister();

		EventManager.OnBillingInitialized += OnBillingInitialized;
		EventManager.OnMarketBuyResponse += OnMarketBuyResponse;
		EventManager.OnPurchaseResponse += OnPurchaseResponse;

		UiTransition.Initialize();

		// The chest info panel is created once and reused; Root points back here so it can
		// navigate relative to this panel.
		_chestInfoPanel = UIManager.Instance.Init("ChestInfoPanel", 0, "Canvas") as global::Game.UI.Panel;
		_chestInfoPanel.OnShow += () => { };
		_chestInfoPanel.Root = this;

		// The item count is fixed at registration from the market section list; Show indexes the
		// section data by the same positions, so that list must not shrink afterwards.
		_items = new UIMarketSectionItem[RemoteMutableData.marketSectionData.response.marketSection.Length];
		// The pool holds one spare beyond the items spawned below.
		ObjectPool.CreatePool(_itemPrefab, _items.Length + 1);

		for (int i = 0; i < _items.Length; i++)
		{
			Transform tr = ObjectPool.Spawn(_itemPrefab);
			tr.SetParent(_contentRoot, false);
			tr.localScale = Vector3.one;
			_items[i] = tr.GetComponent<UIMarketSectionItem>();
			_items[i].SetRootController(this);
		}
	}

	public override void OnUnregister ()
	{
		base.OnUnregister();

		EventManager.OnBillingInitialized -= OnBillingInitialized;
		EventManager.OnMarketBuyResponse -= OnMarketBuyResponse;
		EventManager.OnPurchaseResponse -= OnPurchaseResponse;
	}

	public override void Hide()
	{
		base.Hide();

		for (int i = 0; i < _items.Length; i++)
		{
			_items[i].Hide();
		}
	}

	private void OnPurchaseResponse(string data)
	{
		if (data.Contains("response"))
		{
			// A purchase answer containing "response" anywhere in its text counts as success and
			// credits LastRequestPrice as hard currency.
			LocalData.Instance.HardCurrency += LastRequestPrice;

			Debug.Log("Add hard currency to user");
		}
		else if (data.Contains("error"))
		{
			Debug.Log("Server purchase rejected");
		}
	}

	private void OnBillingInitialized()
	{
		// The store is initialized from the bank data only once; later billing events are ignored
		// while a store controller exists.
		if (PurchaserManager.Instance.StoreController == null)
		{
			PurchaserManager.Instance.Init(RemoteMutableData.bankData.response.bank);
		}
	}

	public override void Show (bool silent = false)
	{
		base.Show(silent);

		MarketSectionLibData[] sectionData = RemoteMutableData.marketSectionData.response.marketSection;

		for (int i = 0; i < _items.Length; i++)
		{
			_items[i].SetInfo(sectionData[i].id, sectionData[i].title);
		}

		RecalculateScroll(ScrollNormalizedPosition);
	}

	private void OnMarketBuyResponse(string data)
	{
		if (data.Contains("response"))
		{
			var drops = JsonUtility.FromJson<MasterResponseData<MarketDropData>>(data);

			for (int i = 0; i < drops.response.drop.Length; i++)
			{
				// Each drop is dispatched by name. For a "hard" drop the price is paid in soft
				// currency: a price of 50 with an amount of 10 turns soft 200 and hard 5 into soft
				// 150 and hard 15. "credits" is the reverse, and "chest" only charges hard
				// currency. The data is parsed again as currency drops to read the amount at the
				// same index.
				if (drops.response.drop[i].name == "hard")
				{
					var hardDrop = JsonUtility.FromJson<MasterResponseData<MarketCurrencyDropData>>(data);
					LocalData.Instance.SoftCurrency -= LastRequestPrice;
					LocalData.Instance.HardCurrency += hardDrop.response.drop[i].amount;
				}
				else if (drops.response.drop[i].name == "credits")
				{
					var coinDrop = JsonUtility.FromJson<MasterResponseData<MarketCurrencyDropData>>(data);
					LocalData.Instance.HardCurrency -= LastRequestPrice;
					LocalData.Instance.SoftCurrency += coinDrop.response.drop[i].amount;
				}
				else if (drops.response.drop[i].name == "chest")
				{
					LocalData.Instance.HardCurrency -= LastRequestPrice;
				}
			}
		}
		else if (data.Contains("error"))
		{
			Debug.Log("Server market buy rejected");
		}
	}

	public void ShowChestInfo(int modelId, int marketId, string title, string rankLabel, int price, int currencyId)
	{
		_chestInfoPanel.Load(modelId, marketId, title, rankLabel, price, currencyId, this);
		NavigationController.Push(_chestInfoPanel);
	}

	public void RecalculateScroll(float normalizedPosition)
	{
		StartCoroutine(RecalculateScrollInternal(normalizedPosition));
	}

	private IEnumerator RecalculateScrollInternal(float normalizedPosition)
	{
		// Two end-of-frame waits give the content layout time to settle before the normalized
		// position is applied.
		yield return _waitFrame;
		yield return _waitFrame;

		// For a vertical ScrollRect, 0 is the bottom and 1 is the top.
		_scrollRect.verticalNormalizedPosition = normalizedPosition;
	}
}
