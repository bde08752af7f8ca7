/*
 * Runs the in-match HUD. On Start it turns on the ability group for the saved controls mode, moves
 * the settings button and leaderboard off-screen, and subscribes to escape and settings input.
 * ShowHud later slides those two back and starts a once-per-second arena countdown, which runs on
 * GameThreadManager and is stopped in OnDestroy. Other game code feeds it nickname and mass text,
 * the active boost with a draining fill bar, and edge indicators for off-screen objects. Settings
 * and exit-confirmation popups are built and pushed through UIManager. Start must run before
 * ShowHud, because ShowHud uses the stored target positions and the countdown enumerator.
 */
using DG.Tweening;
using Game.Managers;
using Game.Network.SerializableData;
using Game.User;
using Garmerel.Extension;
using Garmerel.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIGameController : MonoBehaviour
    {
        [Header("--HUD--")]
        public GameObject hudPanel;
        public Text massLabel;
        public Text levelLifetimeLabel;
        [SerializeField]
        private Text _nicknameLabel;
        public Canvas nicknameCanvas;
        public RectTransform enemyIndicatorsRoot;
        public RectTransform touchMarker;
        public Image touchMarkerImage;
        public RectTransform stickjaw;
        public Image stickjawImage;

        [Header("--Leaderboard--")]
        public LeaderboardPanel leaderboardPanel;
        public NetworkLatencyPanel networkPanel;
        private RectTransform _leaderboardTransform;

        [Header("--Settings--")]
        [SerializeField]
        private LiteButton _settingsBtn;

        [Header("--Boosts--")]
        public GameObject boostsPanel;
        public Text boostLabel;
        public Image boostIcon;
        public Image boostTimeImage;

        [Header("--Boost icons--")]
        [SerializeField]
        private Sprite _fireIcon;
        [SerializeField]
        private Sprite _giriaIcon;
        [SerializeField]
        private Sprite _magnetIcon;
        [SerializeField]
        private Sprite _shieldIcon;
        [SerializeField]
        private Sprite _stealthIcon;

        [Header("--Tutorial--")]
        public Image touchMarkerTutorial1;
        public Image touchMarkerTutorial2;
        public Image comicsImageTutorialImage;
        public Button comicsBtn;
        public Text tutorialLabel;
        public RectTransform leftArrowSlider;
        public RectTransform rightArrowSlider;

        [Header("--Abilities__")]
        public GameObject multiTouchGroup;
        public GameObject sliderGroup;

        [Header("Multi touch abilities")]
        [SerializeField]
        public GameObject _abilityRightHand;
        [SerializeField]
        public GameObject _abilityLeftHand;
        [SerializeField]
        public GameObject _abilityUltraHand;
        [Header("Slider abilities")]
        [SerializeField]
        public GameObject _abilitySliderRightHand;
        [SerializeField]
        public GameObject _abilitySliderLeftHand;
        [SerializeField]
        public GameObject _abilitySliderUltraHand;


        private StringBuilder _massSb = new StringBuilder();
        /// <summary>
        /// The running boost fill tween, kept so that the next ShowBoost can kill it before
        /// starting another.
        /// </summary>
        private DG.Tweening.Tweener _boostTweener;

        private float _miniMapTargetX;
        private float _settingBtnTargetX;
        private float _accelerationTargetX;
        private float _leaderboardTargetX;

        private StringBuilder _sb;
        /// <summary>
        /// Created once in Start so that OnDestroy can stop the same enumerator instance that
        /// ShowHud started on GameThreadManager.
        /// </summary>
        private IEnumerator _countdownTimer;
        /// <summary>
        /// One cached instance is yielded on every loop of the countdown.
        /// </summary>
        private readonly WaitForSeconds _waitOneSeconds = new WaitForSeconds(1f);

        private void Start()
        {
            // Only MultiTouch and Slider turn on an ability group; any other code leaves both
            // groups in their scene state.
            switch ((EControlsMode)LocalData.Instance.ControlsCode)
            {
                case EControlsMode.MultiTouch:
                    multiTouchGroup.gameObject.SetActive(true);
                    break;
                case EControlsMode.Slider:
                    sliderGroup.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            _sb = new StringBuilder();
            _countdownTimer = RefreshArenaTimer();

            EventManager.OnEscapeDown += HandleEscape;

            boostTimeImage.fillAmount = 0f;
            _settingsBtn.OnClick += OnSettingsBtnClick;
            
            _leaderboardTransform = leaderboardPanel.GetComponent<RectTransform>();

            // The designed positions are read before the widgets are moved to ±1200, because
            // ShowHud tweens back to these stored values.
            _settingBtnTargetX = _settingsBtn.RectTransform.anchoredPosition.x;
            _leaderboardTargetX = _leaderboardTransform.anchoredPosition.x;

            _settingsBtn.RectTransform.anchoredPosition = new Vector2(1200f, _settingsBtn.RectTransform.anchoredPosition.y);
            _leaderboardTransform.anchoredPosition = new Vector2(-1200f, _leaderboardTransform.anchoredPosition.y);
        }

        /// <summary>
        /// Needs Start to have run first.
        /// </summary>
        public void ShowHud()
        {
            float tweenTime = 0.2f;
            var hudSequence = DG.Tweening.DOTween.Sequence();
            // Both tweens are inserted at 0.2 s, so they start together after a 0.2 s delay and
            // finish at 0.4 s.
            hudSequence.Insert(tweenTime, _settingsBtn.RectTransform.DOAnchorPosX(_settingBtnTargetX, 0.2f));
            hudSequence.Insert(tweenTime, _leaderboardTransform.DOAnchorPosX(_leaderboardTargetX, 0.2f));
            hudSequence.Play();

            float reducerDiff = 3f;

            // Takes 3 s off only when more than 3 s are left.
            if ((LocalData.Instance.ArenaLifeTime - DateTime.MinValue).TotalSeconds > reducerDiff)
            {
                LocalData.Instance.ArenaLifeTime = LocalData.Instance.ArenaLifeTime.AddSeconds(-reducerDiff);
            }

            // The coroutine runs on GameThreadManager, not on this component.
            GameThreadManager.Instance.StartCoroutine(_countdownTimer);
        }
        /// <summary>
        /// ArenaLifeTime is a DateTime used as a duration measured from DateTime.MinValue. Each
        /// pass shows the current value and then takes off one second, so the label lags the stored
        /// value by one tick. For example, MinValue plus 125 s is shown as 02:05 and then stored as
        /// 02:04. The "mm:ss" format prints only the minute and second fields.
        /// </summary>
        private IEnumerator RefreshArenaTimer()
        {
            while (true)
            {
                _sb.Clear();

                _sb.AppendFormat("{0:mm:ss}", LocalData.Instance.ArenaLifeTime);
                levelLifetimeLabel.text = _sb.ToString();

                if (LocalData.Instance.ArenaLifeTime > DateTime.MinValue)
                {
                    // Counts down only while a whole second is left, so the value stops at 00:00.
                    if ((LocalData.Instance.ArenaLifeTime - DateTime.MinValue).TotalSeconds >= 1)
                    {
                        LocalData.Instance.ArenaLifeTime = LocalData.Instance.ArenaLifeTime.AddSeconds(-1);
                    }
                }

                yield return _waitOneSeconds;
            }
        }

        /// <summary>
        /// Removes everything Start and ShowHud set up: the coroutine on the other object and both
        /// event subscriptions.
        /// </summary>
        private void OnDestroy()
        {
            GameThreadManager.Instance.StopCoroutine(_countdownTimer);
            EventManager.OnEscapeDown -= HandleEscape;
            _settingsBtn.OnClick -= OnSettingsBtnClick;
        }

        public void SetNickname(string nickname)
        {
            _nicknameLabel.text = nickname;
            leaderboardPanel.playerNickname = nickname;
        }

        /// <summary>
        /// Reuses one builder and adds an "e" suffix, so "12" is shown as "12e".
        /// </summary>
        public void SetHudMass(string mass)
        {
            _massSb.Clear();
            _massSb.Append(mass);
            _massSb.Append("e");
            massLabel.text = _massSb.ToString();
        }


        /// <summary>
        /// The name contains "Popup", so UIManager loads it from the Popups resource folder. It is
        /// loaded before it is pushed.
        /// </summary>
        private void OnSettingsBtnClick()
        {
            UIView popup = UIManager.Instance.Init(nameof(GameSettingsPopup));

            popup.Load();

            UIManager.Instance.PopupNavigationController.Push(popup);
        }
        /// <summary>
        /// Escape does nothing while any popup is open, so a second confirm popup is never stacked
        /// on the first. The game closes only when the callback gets true.
        /// </summary>
        private void HandleEscape()
        {
            if (UIManager.Instance.PopupNavigationController.OpenedViewAmount > 0)
            {
                return;
            }

            var popup = (ConfirmPopup) UIManager.Instance.Init(nameof(ConfirmPopup));

            popup.Load(
                Network.RuntimeData.RemoteMutableData.localeData.response.locale.exitConfirmTitle,
                Network.RuntimeData.RemoteMutableData.localeData.response.locale.exitConfirmDescription,
                new Action<bool>((isQuit) => 
                    {
                        if(isQuit)
                            GameThreadManager.Instance.CloseGame();
                    }),
                Network.RuntimeData.RemoteMutableData.localeData.response.locale.exitConfirmCancelBtn,
                Network.RuntimeData.RemoteMutableData.localeData.response.locale.exitConfirmApplyBtn
            );
        
            UIManager.Instance.PopupNavigationController.Push(popup);
        }
        
        public void ShowBoost(EBuff buffType)
        {
            bool isOn = true;

            // Killing the old tween also drops its OnComplete, so an earlier boost cannot hide the
            // panel while a newer one is showing.
            if (_boostTweener != null)
                _boostTweener.Kill();

            boostTimeImage.fillAmount = 1f;
            Color32 color;
            // The library's boost duration; mass has none, so its fill tween runs for zero seconds.
            float reducerTime = 0;
            BoostDurationsData durations = Network.RuntimeData.RemoteMutableData.controlData.response.control.client.boostDurations;

            switch (buffType)
            {
                case EBuff.Spikes:
                    boostLabel.text = "SPIKES";
                    reducerTime = durations.rock;
                    boostIcon.sprite = _fireIcon;
                    ColorPF.HexToColor("ff4040", out color);
                    boostLabel.color = color;
                    break;
                case EBuff.Mass:
                    boostLabel.text = "GIRIA";
                    boostIcon.sprite = _giriaIcon;
                    ColorPF.HexToColor("c218b8", out color);
                    boostLabel.color = color;
                    break;
                case EBuff.Magnet:
                    boostLabel.text = "MAGNET";
                    reducerTime = durations.magnet;
                    boostIcon.sprite = _magnetIcon;
                    ColorPF.HexToColor("ffff00", out color);
                    boostLabel.color = color;
                    break;
                case EBuff.Shield:
                    boostLabel.text = "SHIELD";
                    reducerTime = durations.shield;
                    boostIcon.sprite = _shieldIcon;
                    ColorPF.HexToColor("80ff7f", out color);
                    boostLabel.color = color;
                    break;
                case EBuff.Stealth:
                    boostLabel.text = "STEALTH";
                    reducerTime = durations.stealth;
                    boostIcon.sprite = _stealthIcon;
                    ColorPF.HexToColor("a7b0b2", out color);
                    boostLabel.color = color;
                    break;
                default:
                    isOn = false;
                    boostTimeImage.fillAmount = 0;
                    break;
            }

            boostsPanel.gameObject.SetActive(isOn);

            if (isOn)
            {
                // Drains the fill linearly from 1 to 0 over the boost's duration and then hides
                // the panel. With a duration of 5, the fill is 0.5 at 2.5 s.
                _boostTweener = boostTimeImage.DOFillAmount(0, reducerTime).SetEase(Ease.Linear);
                _boostTweener.OnComplete(() => boostsPanel.gameObject.SetActive(false));
            }
        }

        /// <summary>
        /// Moves an indicator only when the world point is off-screen or behind the camera; an
        /// on-screen target leaves it where it was. A point behind the camera is mirrored and then
        /// shifted so the screen center is the origin.
        /// </summary>
        public void SetIndicatorPosition(GameObject indicator, Vector3 objectPos)
        {
            Vector3 ind = Camera.main.WorldToScreenPoint(objectPos);

            bool isInScreenBounds = ind.z > 0 && ind.x > 0 && ind.x < Screen.width && ind.y > 0
                                    && ind.y < Screen.height;

            if (!isInScreenBounds)
            {
                if (ind.z < 0)
                    ind *= -1;

                // Canvas offsets the screen to make it positive.
                Vector3 offSetPos = new Vector3(Screen.width, Screen.height, 0) / 2;

                ind -= offSetPos;

                float offSetAngle = Mathf.Atan2(ind.y, ind.x);
                // Subtracting 90° makes a rotation of zero point up. As a result, cosine equals
                // the y direction, sine equals the x direction, and slope is y/x.
                offSetAngle -= 90 * Mathf.Deg2Rad;

                float cosine = Mathf.Cos(offSetAngle);
                float sine = -Mathf.Sin(offSetAngle);
                
                float slope = cosine / sine;
                // The direction is first placed on the top or bottom edge of a box at 70% of the
                // half-screen, then clamped to a side edge. On 1920×1080 the box is ±672 by ±378.
                // A direction of (500, 100) gives x = 378/0.2 = 1890, which is clamped to (672,
                // 134.4).
                Vector3 screenBounds = offSetPos * 0.7f;

                ind = cosine > 0 ? new Vector3(screenBounds.y / slope, screenBounds.y, 0) : new Vector3(-screenBounds.y / slope, -screenBounds.y, 0);


                if (ind.x > screenBounds.x)
                {
                    ind = new Vector3(screenBounds.x, screenBounds.x *slope, 0);
                }
                else if (ind.x < -screenBounds.x)
                {
                    ind = new Vector3(-screenBounds.x, -screenBounds.x * slope, 0);
                }

                // The y value is replaced by a parabola in x that sits below center and is lowered
                // further by the local player's scale. That player must exist in GMatch.
                float characterYoffset = -140 - (FastSingleton<Match.GMatch>.Instance.levelController.LocalPlayer.visualContainer.transform.localScale.x * 100);

                float posY = (0.0015f * ind.x * ind.x) + characterYoffset;
                // With scale 1, x = 100 gives 15 − 240 = −225, which is kept. x = 672 gives 437.4,
                // which is above (378 − 280)/2 = 49, so it becomes −9999 and the indicator is
                // pushed far off-screen.
                if (posY > (screenBounds.y - 280) / 2)
                    posY = -9999;

                ind.y = posY;

                ind += offSetPos;

                indicator.transform.position = ind;
                // The indicator is rotated to face the target direction.
                indicator.transform.rotation = Quaternion.Euler(0, 0, offSetAngle * Mathf.Rad2Deg);
            }
        }
        /// <summary>
        /// The ultra-hand objects are null-checked, but the other four ability objects must be
        /// assigned.
        /// </summary>
        public void HideUI()
        {
            hudPanel.SetActive(false);
            _settingsBtn.gameObject.SetActive(false);

            _abilityLeftHand.SetActive(false);
            _abilitySliderLeftHand.SetActive(false);
            _abilityRightHand.SetActive(false);
            _abilitySliderRightHand.SetActive(false);

            if (_abilityUltraHand != null)
            {
                _abilityUltraHand.SetActive(false);
            }
            if (_abilitySliderUltraHand != null)
            {
                _abilitySliderUltraHand.SetActive(false);
            }
        }
    }
}
