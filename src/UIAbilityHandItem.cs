/*
 * Drives one in-match ability button for the Left, Right or Ulta slot. SetupItem reads the
 * assigned ability, hides the item when the slot is empty, and otherwise sets art, icon, the mass
 * needed to unlock it and the click action. Mass updates fill the foreground until that mass is
 * reached; a click sends a GPUse packet, drains the foreground over the action time, then refills
 * it over the cooldown while a countdown runs. The OnHandAbilityReady event carrying this
 * ability's code re-enables the button.
 */
using System;
using System.Collections;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;
using Game.User;
using Game.Network.SerializableData;
using Game.Match;
using Game.Managers;
using DG.Tweening;

public class UIAbilityHandItem : MonoBehaviour
{
    [SerializeField]
    private EHandType _handType;

    [SerializeField]
    private LiteButton _btn;

    [SerializeField]
    private Image _foregroundImage;

    [SerializeField]
    private Image _backgroundImage;

    [SerializeField]
    private Image _dynamicImage;

    [SerializeField]
    private Image _icon;
    
    [SerializeField]
    private RectTransform _dynamicDecor;

    [SerializeField]
    private Animator _readyFxAnimator;

    [SerializeField]
    private Text _countLabel;
    
    [SerializeField]
    private BoostItemList _boostItemSettings;        

    private GPUse _gpUse;
    
    /// <summary>
    /// Total mass at which the ability unlocks: the start mass plus the ability's unlock value.
    /// </summary>
    private float _requiredMass;

    private bool _isAvailable;

    private int _abilityCode;

    private string _abilityName;
 
    private void Awake()
    {
        _gpUse = new GPUse();

        // Subscribed before SetupItem, so the handlers stay attached even when SetupItem
        // deactivates the object; OnPlayerCreated checks _isAvailable for that case.
        EventManager.OnPlayerCreated += OnPlayerCreated;
        EventManager.OnHandAbilityReady += OnHandAbilityReady;

        SetupItem();
    }

    private void Start()
    {
        if (LocalData.Instance.Tutor.gameTutorialFinished)
        {
            _btn.SetAvailableFlag(false);
        }

        if (!Singleton<TutorialManager>.Instance.IsGameTutorialAvailible())
            _btn.SetAvailableFlag(false);
    }

    private void OnDestroy()
    {
        _btn.RemoveListeners();

        EventManager.OnPlayerCreated -= OnPlayerCreated;
        EventManager.OnHandAbilityReady -= OnHandAbilityReady;

        // The level controller or local player may already be gone when the item is destroyed,
        // hence the checks before unsubscribing.
        if(FastSingleton<GMatch>.Instance.levelController != null && FastSingleton<GMatch>.Instance.levelController.LocalPlayer != null)
            FastSingleton<GMatch>.Instance.levelController.LocalPlayer.data.OnMassChanged -= OnPlayerMassChanged;
    }

    private void OnPlayerCreated(Transform playerTransform)
    {
        if (!_isAvailable)
        {
            return;
        }

        FastSingleton<GMatch>.Instance.levelController.LocalPlayer.data.OnMassChanged += OnPlayerMassChanged;
    }

    public void SetupItem()
    {
        _isAvailable = false;

        switch (_handType)
        {
            case EHandType.Ulta:
                _isAvailable = !string.IsNullOrEmpty(LocalData.Instance.UltaAbility);
                break;

            case EHandType.Left:
                _isAvailable = !string.IsNullOrEmpty(LocalData.Instance.LeftHandAbility);
                break;

            case EHandType.Right:
                _isAvailable = !string.IsNullOrEmpty(LocalData.Instance.RightHandAbility);
                break;
        }

        // An empty slot hides the whole item and skips the lookups below.
        if (!_isAvailable)
        {
            gameObject.SetActive(false);
            return;
        }

        var abilities = Game.Network.RuntimeData.RemoteMutableData.abilitiesData.response.abilities;
        var ability = new AbilitiesLibData();

        switch (_handType)
        {
            case EHandType.Ulta:
                ability = AbilitiesLibData.GetByName(LocalData.Instance.UltaAbility, abilities);
                break;
         
            case EHandType.Left:
                ability = AbilitiesLibData.GetByName(LocalData.Instance.LeftHandAbility, abilities);
                break;
   
            case EHandType.Right:
                ability = AbilitiesLibData.GetByName(LocalData.Instance.RightHandAbility, abilities);
                break;
        }

        var abilityGameImg = _boostItemSettings.GetGameImageByRarity(ability.rarity);
        _foregroundImage.sprite = abilityGameImg.foreground;
        _backgroundImage.sprite = abilityGameImg.background;
        _dynamicImage.sprite = abilityGameImg.dynamicDecor;

        _icon.sprite = _boostItemSettings.GetImageByUniqueId(ability.name);

        _abilityCode = ability.code;
        _abilityName = ability.name;

        // Start mass from the server control data; in debug builds a positive HackJoinData.mass
        // replaces it.
        var mass = Game.Network.RuntimeData.RemoteMutableData.controlData.response.control.client.start.mass;

        if (Debug.isDebugBuild)
        {
            if (Singleton<NetworkClientManager>.Instance.HackJoinData.mass > 0)
            {
                mass = Singleton<NetworkClientManager>.Instance.HackJoinData.mass;
            }
        }
        
        var receivedCooldown = GetCooldown(ability);
        var receivedActionDuration = GetActionDuration(ability);

        _btn.OnClick += () => ApplyAbility(ability.code, receivedActionDuration, receivedCooldown);

        // Example: start mass 1.0 and unlock value 0.5 give 1.5, and SetMassRequired then shows
        // (1.5 - 1.0) * 100 = 50 E still needed.
        _requiredMass = ability.unlock.value + mass;     

        Debug.Log("Required mass : " + _requiredMass);
        SetMassRequired(mass);
    }

    private void ApplyAbility(int uniqueCode,float actionDuration, float cooldownDuration)
    {
        // Disabled at once; it is enabled again by OnHandAbilityReady through OnCooldownComplete,
        // not by the local tweens or countdown.
        _btn.SetAvailableFlag(false);
        // Half a second is added to both timings before they drive the animations.
        actionDuration += 0.5f;
        cooldownDuration += 0.5f;

        _gpUse.boostId =(byte) uniqueCode;
        Singleton<NetworkClientManager>.Instance.GameServer.Send(_gpUse.ToPacket());        

        // One full decor turn per rounded second: 2.3 s becomes 2.8 s, rounds to 3 and gives 1080
        // degrees.
        var duration = Mathf.RoundToInt(actionDuration);
        float value = duration * 360f;

        // A duration rounding to 0 would leave the decor still, so at least one full turn is used.
        if (Math.Abs(value) < 0.001f)
            value = 360f;

        // Right and Ulta slots spin the opposite way to the Left slot.
        if (_handType == EHandType.Right || _handType == EHandType.Ulta)
            value = -value;  

        _dynamicDecor.DORotate(new Vector3(0, 0, value), actionDuration, RotateMode.FastBeyond360).Play();

        // The foreground drains to empty over the action time; only when that tween completes does
        // the cooldown refill start.
        _foregroundImage.DOFillAmount(0, actionDuration).Play().OnComplete(() => OnAbilityCooldown(cooldownDuration));
    }

    private void OnAbilityCooldown(float duration)
    {
        _foregroundImage.DOFillAmount(1, duration).SetEase(Ease.Linear).Play();

        // Unity cannot start a coroutine on an inactive GameObject, so the countdown is skipped
        // then.
        if (gameObject.activeSelf)
        {
            StartCoroutine(CountdownAbility(duration));
        }
    }

    private void OnHandAbilityReady(int readyAbilityCode)
    {
        // The event is shared by all hand items; each reacts only to its own ability code.
        if (_abilityCode != readyAbilityCode)
        {
            return;
        }

        OnCooldownComplete();
    }

    private void OnCooldownComplete()
    {
        Debug.LogFormat("OnCooldownComplete");

        _btn.SetAvailableFlag(true);
        _readyFxAnimator.Play("open_boost");
    }

    private void OnPlayerMassChanged(float val)
    {
        const float TIME_TO_AVAILABLE_ABILITY = 0.25f;
   
        // Once reached, the handler unsubscribes itself, so the unlock runs a single time.
        if (val >= _requiredMass)
        {
            FastSingleton<GMatch>.Instance.levelController.LocalPlayer.data.OnMassChanged -= OnPlayerMassChanged;

            // While the tutorial is running, the acceleration ability is left unchanged here;
            // FillForegroundImageInTutor performs the same fill and enable for it.
            if(!Singleton<TutorialManager>.Instance.TutorialAvailable || _abilityName != "acceleration")
            {
                _foregroundImage.DOFillAmount(1, TIME_TO_AVAILABLE_ABILITY).SetEase(Ease.Linear).Play();
                _countLabel.text = string.Empty;
                SetAbilityVisibility(true);
                _btn.SetAvailableFlag(true);
                _readyFxAnimator.Play("open_boost");
            }
        }
        else
        {
            if (!Singleton<TutorialManager>.Instance.TutorialAvailable || _abilityName != "acceleration")
            {
                // Partial fill is the share of required mass reached, e.g. 1.2 of 1.5 gives 0.8.
                _foregroundImage.DOFillAmount(val / _requiredMass, TIME_TO_AVAILABLE_ABILITY).SetEase(Ease.Linear).Play();
                SetMassRequired(val);
            }
        }
    }

    private float GetCooldown(AbilitiesLibData currentAbility)
    {
        // Base cooldown scaled by the modifier for the player's level of this ability,
        // options[level - 1]: base 10, level 2, options [1, 0.8, 0.6] gives 8. With no owned entry
        // of this name the base is returned; a disabled modifier scales by 1.
        var cooldown = currentAbility.cooldown.duration.value;
        var coef = 0f;

        for (var i = 0; i < LocalData.Instance.Abilities.Count; i++)
        {
            if (currentAbility.name != LocalData.Instance.Abilities[i].name)
            {
                continue;
            }

            var level = LocalData.Instance.Abilities[i].level;
            var levelIndex = level - 1;

            if (currentAbility.cooldown.duration.modificator.enable)
            {
                coef = currentAbility.cooldown.duration.modificator.options[levelIndex];
            }
            else
            {
                coef = 1;
            }

            cooldown *= coef;

            break;
        }

        return cooldown;
    }

    private float GetActionDuration(AbilitiesLibData currentAbility)
    {
        // Same scaling as GetCooldown, applied to the action duration and its own modifier
        // options.
        var duration = currentAbility.action.duration.value;
        var coef = 0f;

        for (var i = 0; i < LocalData.Instance.Abilities.Count; i++)
        {
            if (currentAbility.name != LocalData.Instance.Abilities[i].name)
            {
                continue;
            }

            var level = LocalData.Instance.Abilities[i].level;
            var levelIndex = level - 1;

            if (currentAbility.action.duration.modificator.enable)
            {
                coef = currentAbility.action.duration.modificator.options[levelIndex];
            }
            else
            {
                coef = 1;
            }

            duration *= coef;

            break;
        }

        return duration;
    }

    public void FillForegroundImageInTutor()
    {
        // Same fill and enable as the mass unlock, but over 0.5 seconds and without touching the
        // label or visibility.
        _foregroundImage.DOFillAmount(1, 0.5f).SetEase(Ease.Linear).Play();

        Debug.LogFormat("FillForegroundImageInTutor");

        _btn.SetAvailableFlag(true);
        _readyFxAnimator.Play("open_boost");
    }

    private IEnumerator CountdownAbility(float duration)
    {
        var startTime = Time.time;

        SetAbilityVisibility(false);

        // Shows rounded remaining seconds and waits at most one second, so the last wait ends on
        // time: 2.7 s shows 3, then 2, then 1, and the final wait of 0.7 s precedes clearing the
        // label.
        while (Time.time < startTime + duration)
        {
            var dtime = (startTime + duration) - Time.time;
            _countLabel.text = string.Format("{0} <color=\"lime\">sec</color>", Mathf.RoundToInt(dtime));
            yield return new WaitForSeconds(Mathf.Min(1.0f, dtime));
        }

        _countLabel.text = string.Empty;

        SetAbilityVisibility(true);
    }

    private void SetMassRequired(float currentMass)
    {
        // Shows the missing mass times 100, rounded, and dims the item.
        _countLabel.text = string.Format("{0} <color=\"lime\">E</color>", Mathf.RoundToInt((_requiredMass - currentMass) * 100f));
        SetAbilityVisibility(false);
    }

    private void SetAbilityVisibility(bool isFullyVisible)
    {
        if (isFullyVisible)
        {
            _backgroundImage.color = new Color32(255, 255, 255, 255);
            _icon.color = new Color32(255, 255, 255, 255);
            return;
        }

        _backgroundImage.color = new Color32(255, 255, 255, 125);
        _icon.color = new Color32(255, 255, 255, 125);
    }
}
