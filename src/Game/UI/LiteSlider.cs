/*
 * Turns a steering slider into a per-frame rotation of the local player. Value changes set a
 * rotation step, and Update adds that step to the player's target Y angle once the player-created
 * event has arrived. Releasing a drag snaps the slider back to its centre, which drops the step to
 * zero. The first strong left and right deflections are also reported to the tutorial through the
 * event manager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Managers;
using Game.Network;
using Game.Network.RuntimeData;
using Garmerel.Utils;

namespace Game.UI
{
    public class LiteSlider : Slider, IEndDragHandler
    {
        private SliderEvent _sliderEvent;
        /// <summary>
        /// This is both the centre and the rest value of the slider; values below it turn one way
        /// and values above it turn the other.
        /// </summary>
        private float _onEndDragValue = 0.5f;
        private float _rotatePower;
        private bool _isPlayerCreated;
        private bool _isLeftTutorialComplete;
        private bool _isRightTutorialComplete;

        protected override void Awake()
        {
            _sliderEvent = new SliderEvent();
            _sliderEvent.AddListener(OnSliderChanged);
            onValueChanged = _sliderEvent;
            this.value = _onEndDragValue;

            EventManager.OnPlayerCreated += OnPlayerCreated;
        }

        protected override void OnDestroy()
        {
            _sliderEvent.RemoveListener(OnSliderChanged);
            EventManager.OnPlayerCreated -= OnPlayerCreated;
        }

        private void OnSliderChanged(float input)
        {
            // The tutorial thresholds derive from the centre: with 0.5, a left turn counts below
            // 0.25 and a right turn above 0.75. Each tutorial event is raised at most once per
            // slider instance.
            if (input < _onEndDragValue)
            {
                // The step is the slider value passed through Remap over the range from minus to
                // plus the remotely configured rotatePower.
                _rotatePower = value.Remap(0, 1, -RemoteMutableData.controlData.response.control.client.rotatePower, RemoteMutableData.controlData.response.control.client.rotatePower);
                if (Singleton<TutorialManager>.Instance.TutorialAvailable && !_isLeftTutorialComplete && input < _onEndDragValue / 2)
                {
                    _isLeftTutorialComplete = true;
                    Singleton<EventManager>.Instance.CallOnLeftTurnCompleted();
                }
            }
            else if (input > _onEndDragValue)
            {
                _rotatePower = value.Remap(0, 1, -RemoteMutableData.controlData.response.control.client.rotatePower, RemoteMutableData.controlData.response.control.client.rotatePower);
                if (Singleton<TutorialManager>.Instance.TutorialAvailable && !_isRightTutorialComplete && input > _onEndDragValue * 1.5f)
                {
                    _isRightTutorialComplete = true;
                    Singleton<EventManager>.Instance.CallOnRightTurnCompleted();
                }
            }
            else
            {
                // Exactly at the centre the step is zero, and this includes the snap-back from
                // OnEndDrag.
                _rotatePower = 0f;
            }
        }

        void Update()
        {
            if (!_isPlayerCreated)
            {
                return;
            }
            // The step is added once per frame, without scaling by frame time, for as long as the
            // slider stays off centre.
            FastSingleton<Game.Match.GMatch>.Instance.levelController.LocalPlayer.TargetYAngle += _rotatePower;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Changing value raises onValueChanged, which goes through OnSliderChanged and zeroes
            // the step.
            value = _onEndDragValue;
        }

        private void OnPlayerCreated(Transform playerTransform)
        {
            _isPlayerCreated = true;
        }
    }
}
