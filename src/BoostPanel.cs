/*
 * Drives the abilities screen. It builds one pooled list item per ability from remote data and
 * fills each with the user's level, fragment progress and upgrade price. It also shows the
 * abilities equipped in the left, right and ulta hand slots. ShowUseAbilityBlock stores a chosen
 * ability, and the next Show opens a slot-picking mode that hides the list and enables only the
 * slots that fit the ability's rarity. A slot click raises a hand-assignment event, and
 * OnUIHadnAssing writes the ability into LocalData, saves, refreshes the list and syncs the hands.
 * OnRegister must run before Show, because it loads the ability arrays and creates the items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Garmerel.Utils;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.Managers;
using Game.UI;
using Game.User;
using Utils.Optimizations;
using EAbilityHand = EHandType;

public class BoostPanel : Panel {
    [SerializeField]
    private RectTransform _contentRoot;
    [SerializeField]
    private Transform _itemPrefab;
    [SerializeField]
    private RectTransform _slotsBlock;
    [SerializeField]
    private ScrollRect _scrollRect;
    [SerializeField]
    private Button _activeAbilitiesBtn;
    [SerializeField]
    private ParticleSystem _activeAbilitiesBlink;
    [SerializeField]
    private Button _passiveAbilitiesBtn;
    [SerializeField]
    private Sprite _selectedState;
    [SerializeField]
    private Sprite _unselectedState;
    [SerializeField]
    private RectTransform _useAbilitiesBlock;
    [SerializeField]
    private LiteButton _useAbilitiesBlockCancelBtn;
    [SerializeField]
    private UIBoostItem _draggableBoostItemPrefab;
    [SerializeField]
    private EmptyAbilitySlot _leftSlot;
    [SerializeField]
    private EmptyAbilitySlot _rightSlot;
    [SerializeField]
    private EmptyAbilitySlot _ultaSlot;

    /// <summary>
    /// Cached and yielded twice by RecalculateScroll, so a new wait object is not made on each
    /// Show.
    /// </summary>
    private readonly WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();
    /// <summary>
    /// Parallel to _allAbilities: _items[i] always shows _allAbilities[i], so both arrays keep the
    /// same order and length.
    /// </summary>
    private UIBoostItem[] _items;
    private Panel _boostInfoPanel;
    private List<UserAbilitiesLibData> _userAbilities = new List<UserAbilitiesLibData>();
    /// <summary>
    /// List item of the ability named as the tutorial upgrade ability in control data; stays null
    /// if no ability has that name.
    /// </summary>
    private Transform _tutorialAbility;
    /// <summary>
    /// Set by ShowUseAbilityBlock and consumed by the next Show, which opens the slot-picking block
    /// once and clears it.
    /// </summary>
    private bool _isShowUseAbilityBlock;
    /// <summary>
    /// Name of the ability waiting to be placed in a hand; OnUIHadnAssing writes it into LocalData
    /// for the chosen hand.
    /// </summary>
    private string _currentAbility;
    /// <summary>
    /// Rarity of the waiting ability; SetUseAbilitiesBlockState uses it to pick which slots are
    /// enabled.
    /// </summary>
    private int _currentAbilityRarity;
    private AbilitiesLibData[] _allAbilities;
    /// <summary>
    /// True only while the slot-picking block is open; OnUseAbilityBtnClick ignores slot clicks
    /// otherwise.
    /// </summary>
    private bool _isCanChooseAbility;

    public UIBoostItem[] Items {
        get { return _items; }
    }

    public Transform TutorialAblility {
        get { return _tutorialAbility; }
    }

    public override void OnRegister() {
        base.OnRegister();

        UiTransition.Initialize();

        _activeAbilitiesBtn.onClick.AddListener(OnActiveAblitiesClick);
        _passiveAbilitiesBtn.onClick.AddListener(OnPassiveAbilitiesClick);
        _useAbilitiesBlockCancelBtn.OnClick += CancelUseAbility;
        EventManager.OnUIHandAssign += OnUIHadnAssing;
        _leftSlot.GetComponent<Button>().onClick.AddListener(OnUseAbilityBtnClick);
        _rightSlot.GetComponent<Button>().onClick.AddListener(OnUseAbilityBtnClick);
        _ultaSlot.GetComponent<Button>().onClick.AddListener(OnUseAbilityBtnClick);
        // The info panel is created once and reused by every ShowInfo call; its Root points back
        // to this panel.
        _boostInfoPanel = UIManager.Instance.Init("BoostInfoPanel", 0, "Canvas") as Panel;
        _boostInfoPanel.Root = this;

        // Ability definitions come from remote data and the owned abilities from LocalData;
        // UpdateItemsData and SetAbilityAtAbilitySlot read these references.
        _allAbilities = RemoteMutableData.abilitiesData.response.abilities;
        _userAbilities = LocalData.Instance.Abilities;

        OnShow += () => {
            // During lobby tutorial step 2, each show points the tutorial cursor at the tutorial
            // ability's list item.
            if(PlayerPrefs.GetInt("TutorialLobbyTask") == 2) {
                TutorialManager.Instance.SetTutorialCursor(TutorialAblility, 45f);
            }
        };

        // One item per ability, spawned in remote data order; the pool is sized for that count
        // plus one.
        _items = new UIBoostItem[_allAbilities.Length];
        ObjectPool.CreatePool(_itemPrefab, _allAbilities.Length + 1);

        for(int i = 0; i < _items.Length; i++) {
            Transform item = ObjectPool.Spawn(_itemPrefab);
            item.SetParent(_contentRoot, false);
            item.localScale = Vector3.one;
            _items[i] = item.GetComponent<UIBoostItem>();

            if(_allAbilities[i].name == RemoteMutableData.controlData.response.control.client.tutorial.abilities.upgrade) {
                _tutorialAbility = item;
            }
        }

        // Places the currently equipped hand abilities. The active tab then starts selected and
        // its particles hidden.
        SetSlotsBlock();

        _activeAbilitiesBtn.image.sprite = _selectedState;
        _passiveAbilitiesBtn.image.sprite = _unselectedState;

        HideParticles();
    }

    public override void OnUnregister() {
        base.OnUnregister();

        _activeAbilitiesBtn.onClick.RemoveListener(OnActiveAblitiesClick);
        _passiveAbilitiesBtn.onClick.RemoveListener(OnPassiveAbilitiesClick);
        _useAbilitiesBlockCancelBtn.OnClick -= CancelUseAbility;
        EventManager.OnUIHandAssign -= OnUIHadnAssing;
        _leftSlot.GetComponent<Button>().onClick.RemoveListener(OnUseAbilityBtnClick);
        _rightSlot.GetComponent<Button>().onClick.RemoveListener(OnUseAbilityBtnClick);
        _ultaSlot.GetComponent<Button>().onClick.RemoveListener(OnUseAbilityBtnClick);
    }

    /// <summary>
    /// Loads the shared info panel with one ability's details, passing this panel along, and pushes
    /// it onto the navigation stack.
    /// </summary>
    public void ShowInfo(string id,
                         string title,
                         string description,
                         int currentProgress,
                         int targetProgress,
                         int level,
                         bool isAvailable,
                         int price,
                         int rarity) {
        _boostInfoPanel.Load(id, title, description, currentProgress, targetProgress, level, isAvailable, price, this, rarity);
        NavigationController.Push(_boostInfoPanel, true);
    }

    /// <summary>
    /// Each show refreshes every item before resetting the scroll. It then opens the slot-picking
    /// block if ShowUseAbilityBlock requested it, and clears both the tab blink and menu tab item
    /// 3's blink.
    /// </summary>
    public override void Show(bool silent = false) {
        base.Show(false);

        UpdateItemsData();
        StartCoroutine(RecalculateScroll());

        if(_isShowUseAbilityBlock) {
            SetUseAbilitiesBlockState(true);
            _isShowUseAbilityBlock = false;
        }

        BlinkAbilityButton(false);
        UIMenuController.Instance.MenuTabBar.GetItem(3).IsBlink = false;
    }

    /// <summary>
    /// Rewrites every item from _allAbilities and the owned list; each item starts at level 1 with
    /// zero progress and zero price.
    /// </summary>
    private void UpdateItemsData() {
        RarityLibData[] rarities = RemoteMutableData.rarityData.response.rarity;

        for(int i = 0; i < _items.Length; i++) {
            _items[i].SetRootController(this);
            _items[i].SetInfo(_allAbilities[i].title, _allAbilities[i].name, _allAbilities[i].description, _allAbilities[i].rarity);

            int currentProgress = 0;
            int level = 1;
            int targetProgress = 0;
            int price = 0;

            // With no owned abilities, every item shows zero progress toward its rarity's level-1
            // fragments, price 0, and is unavailable.
            if(_userAbilities.Count == 0) {
                RarityLibData rarity = RarityLibData.GetById(_allAbilities[i].rarity, rarities);
                targetProgress = RarityLevelData.GetByLevel(1, rarity.levels).fragments;
                _items[i].SetLevel(level);
                _items[i].SetProgress(currentProgress, targetProgress);
                _items[i].SetPrice(price);
                _items[i].SetAvailableState(false);
            }
            else {
                // A name match takes the owned level and fragments plus that level's fragment
                // target and credit price, then breaks. Each non-match writes the level-1 target
                // and price and marks the item unavailable, so the last write counts. Example:
                // owning only B at level 3 with 7 fragments, item B shows level 3, 7 of level 3's
                // fragments, available. Item A ends at level 1, 0 of level-1 fragments,
                // unavailable.
                for(int j = 0; j < _userAbilities.Count; j++) {
                    bool isAvailable = _allAbilities[i].name == _userAbilities[j].name;

                    if(isAvailable) {
                        AbilitiesLibData ability = AbilitiesLibData.GetByName(_userAbilities[j].name, _allAbilities);
                        RarityLibData rarity = RarityLibData.GetById(ability.rarity, rarities);
                        RarityLevelData level0 = RarityLevelData.GetByLevel(_userAbilities[j].level, rarity.levels);
                        currentProgress = _userAbilities[j].fragments;
                        targetProgress = level0.fragments;
                        price = level0.credits;
                        level = _userAbilities[j].level;
                    }
                    else {
                        RarityLibData rarity = RarityLibData.GetById(_allAbilities[i].rarity, rarities);
                        RarityLevelData level0 = RarityLevelData.GetByLevel(1, rarity.levels);
                        targetProgress = level0.fragments;
                        price = level0.credits;
                    }

                    _items[i].SetLevel(level);
                    _items[i].SetProgress(currentProgress, targetProgress);
                    _items[i].SetPrice(price);
                    _items[i].SetAvailableState(isAvailable);

                    if(isAvailable) {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only records the chosen ability and builds its draggable copy; the block itself opens on the
    /// next Show through _isShowUseAbilityBlock.
    /// </summary>
    public void ShowUseAbilityBlock(string title, string name, string description, int rarity, int currentProgress, int targetProgress, int level) {
        // In tutorial step 4 the left slot is hidden and the cursor points at the right slot.
        // OnUIHadnAssing shows the left slot again once the tutorial ability lands in the right
        // hand.
        if(PlayerPrefs.GetInt("TutorialLobbyTask") == 4) {
            _leftSlot.gameObject.SetActive(false);
            TutorialManager.Instance.SetTutorialCursor(_rightSlot.transform, 45f);
        }

        _isShowUseAbilityBlock = true;

        _currentAbility = name;
        _currentAbilityRarity = rarity;

        // An earlier copy is destroyed so the block shows only the current ability.
        if(_useAbilitiesBlock.GetComponentInChildren<UIBoostItem>() != null) {
            Destroy(_useAbilitiesBlock.GetComponentInChildren<UIBoostItem>().gameObject);
        }

        UIBoostItem boostItem = Instantiate(_draggableBoostItemPrefab, _useAbilitiesBlock).GetComponent<UIBoostItem>();
        boostItem.SetInfo(title, name, description, rarity);
        boostItem.SetProgress(currentProgress, targetProgress);
        boostItem.SetLevel(level);
    }

    /// <summary>
    /// Opening shows and enables the block through its CanvasGroup, hides the item list's parent
    /// and blocks menu swipes. Closing reverses this, re-enables all three slots and lifts the
    /// swipe block after a half-second delay.
    /// </summary>
    private void SetUseAbilitiesBlockState(bool state) {
        if(state) {
            _isCanChooseAbility = true;
            _useAbilitiesBlock.GetComponent<CanvasGroup>().alpha = 1;
            _useAbilitiesBlock.GetComponent<CanvasGroup>().interactable = true;
            _useAbilitiesBlock.GetComponent<CanvasGroup>().blocksRaycasts = true;
            _contentRoot.transform.parent.gameObject.SetActive(false);
            UIMenuController.Instance.BlockSwipeHandle = true;

            // Rarity 3 abilities can go only into the ulta slot; any other rarity only into the
            // left or right slot.
            if(_currentAbilityRarity != 3) {
                _ultaSlot.SetAvailibility(false);
                _leftSlot.SetAvailibility(true);
                _rightSlot.SetAvailibility(true);
            }
            else {
                _ultaSlot.SetAvailibility(true);
                _leftSlot.SetAvailibility(false);
                _rightSlot.SetAvailibility(false);
            }
        }
        else {
            _isCanChooseAbility = false;
            _useAbilitiesBlock.GetComponent<CanvasGroup>().alpha = 0;
            _useAbilitiesBlock.GetComponent<CanvasGroup>().interactable = false;
            _useAbilitiesBlock.GetComponent<CanvasGroup>().blocksRaycasts = false;
            _contentRoot.transform.parent.gameObject.SetActive(true);
            _ultaSlot.SetAvailibility(true);
            _leftSlot.SetAvailibility(true);
            _rightSlot.SetAvailibility(true);
            StartCoroutine(EnableSwipe());
        }
    }

    /// <summary>
    /// For each hand with a non-empty stored ability name, replaces the item under the slot's
    /// "recievingObject" child with a fresh one and hides the slot label. A hand with an empty name
    /// keeps whatever its slot shows.
    /// </summary>
    public void SetSlotsBlock() {
        if(!string.IsNullOrEmpty(LocalData.Instance.RightHandAbility)) {
            AbilitiesLibData ability = AbilitiesLibData.GetByName(LocalData.Instance.RightHandAbility, _allAbilities);
            Transform parent = _rightSlot.transform.Find("recievingObject");

            if(parent.GetComponentInChildren<UIBoostItem>() != null) {
                Destroy(parent.GetComponentInChildren<UIBoostItem>().gameObject);
            }

            SetAbilityAtAbilitySlot(parent, ability);
            _rightSlot.SetLableState(false);
        }

        if(!string.IsNullOrEmpty(LocalData.Instance.LeftHandAbility)) {
            AbilitiesLibData ability = AbilitiesLibData.GetByName(LocalData.Instance.LeftHandAbility, _allAbilities);
            Transform parent = _leftSlot.transform.Find("recievingObject");

            if(parent.GetComponentInChildren<UIBoostItem>() != null) {
                Destroy(parent.GetComponentInChildren<UIBoostItem>().gameObject);
            }

            SetAbilityAtAbilitySlot(parent, ability);
            _leftSlot.SetLableState(false);
        }

        if(!string.IsNullOrEmpty(LocalData.Instance.UltaAbility)) {
            AbilitiesLibData ability = AbilitiesLibData.GetByName(LocalData.Instance.UltaAbility, _allAbilities);
            Transform parent = _ultaSlot.transform.Find("recievingObject");

            if(parent.GetComponentInChildren<UIBoostItem>() != null) {
                Destroy(parent.GetComponentInChildren<UIBoostItem>().gameObject);
            }

            SetAbilityAtAbilitySlot(parent, ability);
            _ultaSlot.SetLableState(false);
        }
    }

    /// <summary>
    /// Builds a non-interactive item inside a slot; the added CanvasGroup stops it from catching
    /// raycasts, so clicks reach the slot's Button.
    /// </summary>
    private void SetAbilityAtAbilitySlot(Transform parent, AbilitiesLibData ability) {
        UIBoostItem item = Instantiate(_itemPrefab, parent).GetComponent<UIBoostItem>();
        item.SetAvailableState(true);
        item.SetInteractable(false);
        item.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;

        RarityLibData[] rarities = RemoteMutableData.rarityData.response.rarity;
        RarityLibData rarity = RarityLibData.GetById(ability.rarity, rarities);

        // Negates the parent's local position. With the parent at (20, -10), the item sits at
        // (-20, 10), which is the origin of the parent's own parent when the parent is neither
        // rotated nor scaled.
        item.GetComponent<RectTransform>().localPosition = -parent.GetComponent<RectTransform>().localPosition;

        // Title, progress and level are filled only when the ability is in the owned list;
        // otherwise the item keeps the prefab's content.
        for(int i = 0; i < _userAbilities.Count; i++) {
            if(_userAbilities[i].name == ability.name) {
                RarityLevelData level = RarityLevelData.GetByLevel(_userAbilities[i].level, rarity.levels);
                item.SetInfo(ability.title, ability.name, ability.description, ability.rarity);
                item.SetProgress(_userAbilities[i].fragments, level.fragments);
                item.SetLevel(_userAbilities[i].level);
                break;
            }
        }
    }

    private void HideParticles() {
        if(_activeAbilitiesBlink != null) {
            _activeAbilitiesBlink.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the particle effect, if assigned, and the "Blink" bool on the tab button's Animator,
    /// if it has one.
    /// </summary>
    private void BlinkAbilityButton(bool isBlink) {
        if(_activeAbilitiesBlink != null) {
            _activeAbilitiesBlink.gameObject.SetActive(isBlink);
        }

        Animator anim = _activeAbilitiesBtn.GetComponent<Animator>();
        if(anim != null) anim.SetBool("Blink", isBlink);
    }

    private IEnumerator EnableSwipe() {
        yield return new WaitForSeconds(0.5f);
        UIMenuController.Instance.BlockSwipeHandle = false;
    }

    /// <summary>
    /// Waits two frame ends after the list refresh, then scrolls to the top; a vertical normalized
    /// position of 1 is the top of a ScrollRect.
    /// </summary>
    private IEnumerator RecalculateScroll() {
        yield return _waitFrame;
        yield return _waitFrame;
        _scrollRect.verticalNormalizedPosition = 1f;
    }

    private void CancelUseAbility() {
        SetUseAbilitiesBlockState(false);
    }

    /// <summary>
    /// Selecting the active tab stops its blink, clears the stored new-ability name and clears the
    /// blink on menu tab item 3.
    /// </summary>
    private void OnActiveAblitiesClick() {
        _activeAbilitiesBtn.image.sprite = _selectedState;
        _passiveAbilitiesBtn.image.sprite = _unselectedState;

        BlinkAbilityButton(false);

        bool checkBlink = !string.IsNullOrEmpty(LocalData.Instance.HasNewAbility);
        if(checkBlink) {
            LocalData.Instance.HasNewAbility = string.Empty;
        }

        UIMenuController.Instance.MenuTabBar.GetItem(3).IsBlink = false;
    }

    private void OnPassiveAbilitiesClick() {
        _passiveAbilitiesBtn.image.sprite = _selectedState;
        _activeAbilitiesBtn.image.sprite = _unselectedState;
    }

    /// <summary>
    /// Closes the picking block and stores _currentAbility for the given hand, then saves,
    /// refreshes the list and syncs hands with the master server. A hand value matching no case
    /// changes no hand but still saves and syncs.
    /// </summary>
    private void OnUIHadnAssing(int hand) {
        SetUseAbilitiesBlockState(false);

        switch((EAbilityHand) hand) {
            case EAbilityHand.Right:
                LocalData.Instance.RightHandAbility = _currentAbility;

                // Placing the tutorial upgrade ability in the right hand brings back the left slot
                // hidden during tutorial step 4 and reports completion.
                if(RemoteMutableData.controlData.response.control.client.tutorial.abilities.upgrade == _currentAbility) {
                    _leftSlot.gameObject.SetActive(true);
                    EventManager.Instance.CallOnHandAssignCompleted();
                }
                break;
            case EAbilityHand.Left:
                LocalData.Instance.LeftHandAbility = _currentAbility;
                break;
            case EAbilityHand.Ulta:
                LocalData.Instance.UltaAbility = _currentAbility;
                break;
        }

        LocalData.Instance.Save();
        UpdateItemsData();
        NetworkClientManager.Instance.HandOnMasterServer();
    }

    /// <summary>
    /// Clicks count only while the picking block is open. The clicked slot is found through the
    /// EventSystem's selected object, so each slot's Button sits on the same object as its
    /// EmptyAbilitySlot.
    /// </summary>
    private void OnUseAbilityBtnClick() {
        if(_isCanChooseAbility) {
            GameObject sender = EventSystem.current.currentSelectedGameObject;
            int hand = sender.GetComponent<EmptyAbilitySlot>().GetHand();
            EventManager.Instance.CallOnUIHandAbilitilyAssigned(hand);
            // Rebuilds the slot visuals from the hand names stored in LocalData.
            SetSlotsBlock();
        }
    }
}
