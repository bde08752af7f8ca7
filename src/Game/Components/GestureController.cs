/*
 * Turns touch input into steering for the match. Start loads tuning values from remote control
 * data, picks an IGesture implementation from the saved controls mode and hooks it to LeanTouch
 * finger events. It then starts a loop that reads the extra camera's yaw every 0.1 s and reports
 * it as a turn. The turn is sent to the game server only while a finger is on screen, but the tick
 * event fires on every pass. OnDestroy unhooks the same gesture.
 */
using System.Collections;
using Game.Managers;
using Game.Match;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.User;
using Lean;
using Garmerel.Network;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Components
{
    public class GestureController : MonoBehaviour
    {
        /// <summary>
        /// These are inspector defaults only; Start replaces all three with the remote client
        /// control values.
        /// </summary>
        [SerializeField] private float _minSwipeMagnitude = 20f;
        [SerializeField] private float _maxSwipeMagnitude = 500f;
        [SerializeField] private float _touchSensitivity = 5f;

        private IGesture _gesture;

        private LeanFinger _swipingFinger;
        
        private int _touchTime;
        private float _lastApplyAngle;
        
        // ROTATE POWER
        private float _rotatePower;

        private GPTurn _gpTurn;
        private NetPacket _cachedTurnGP;

        private IEnumerator _sendTurnUpdater;
        
        /// <summary>
        /// Cached so the send loop yields the same object on every pass instead of allocating a new
        /// one each time.
        /// </summary>
        private readonly WaitForSeconds _waitZZFiveSeconds = new WaitForSeconds(.1f); // wait time for next data send 
        
        void Start()
        {
            var data = RemoteMutableData.controlData.response.control.client;

            _minSwipeMagnitude = data.minSwipeMagnitude;
            _maxSwipeMagnitude = data.maxSwipeMagnitude;
            _touchSensitivity = data.touchSensitivity;

            // _gpTurn is reused for every send; only its a field changes.
            _gpTurn = new GPTurn();
            _cachedTurnGP = NetPool.Instance.CreatePacket();
            
            _rotatePower = RemoteMutableData.controlData.response.control.client.rotatePower;
            
            _sendTurnUpdater = SendTurnUpdate();
            
            // This must run before SubscribeTouchManager, which reads its handlers from _gesture.
            RefreshGesture(); // At differen modes use the different methods for calculate user input data   (Swipe Control || Modern Control || MultiTouch Control ...)
            SubscribeTouchManager(); // Using Lean touch Calculate the phases of Taps and passing EventArgs to _gesture controller
            
            StartCoroutine(_sendTurnUpdater);
        }
        
        void Update()
        { }
        
        /// <summary>
        /// Removes the handlers of whatever _gesture holds now, so swapping gestures after
        /// subscribing needs Unsubscribe first and Subscribe afterwards.
        /// </summary>
        void OnDestroy()
        {
            UnsubscribeTouchManager();
        }

        private IEnumerator SendTurnUpdate()
        {
            while (true)
            {
                yield return _waitZZFiveSeconds;

                // This is the negated yaw in radians: a local Y angle of 90 degrees gives about
                // -1.571.
                var turn = -FastSingleton<GMatch>.Instance.levelController.additionalCamGo.localRotation.eulerAngles.y * Mathf.Deg2Rad;

                UpdateTurn(turn);
            }
            
            // ReSharper disable once FunctionNeverReturns
        }

        public void UpdateTurn(float val)
        {
            _gpTurn.a = val;
                
            // No packet goes out without a touch, while the tick/sync event below is raised on
            // every call.
            if (Input.touchCount > 0)
            {
                Singleton<NetworkClientManager>.Instance.GameServer.Send(_gpTurn.ToPacket());
            }
            
            Singleton<EventManager>.Instance.CallOnTickOrSyncReceived();
        }
        
        public void RefreshGesture()
        {
            // A code that matches none of the four cases leaves _gesture unchanged.
            switch ((EControlsMode)(LocalData.Instance.ControlsCode))
            {
                case EControlsMode.SplitScreen:
                    SetGesture(new SplitScreenGesture());
                    break;
                case EControlsMode.Swipe:
                    SetGesture(new SwipeGesture());
                    break;
                case EControlsMode.MultiTouch:
                    SetGesture(new MultiTouchGesture());
                    break;
                case EControlsMode.Slider:
                    SetGesture(new SliderGesture());
                    break;
            }
        }

        #region Touch Controller

        public void SubscribeTouchManager()
        {
            LeanTouch.OnFingerDown += _gesture.OnFingerDown;
            LeanTouch.OnFingerSet += _gesture.OnFingerSet;
            LeanTouch.OnFingerUp += _gesture.OnFingerUp;
            LeanTouch.OnFingerSwipe += _gesture.OnFingerSwipe;
        }

        public void UnsubscribeTouchManager()
        {
            LeanTouch.OnFingerDown -= _gesture.OnFingerDown;
            LeanTouch.OnFingerSet -= _gesture.OnFingerSet;
            LeanTouch.OnFingerUp -= _gesture.OnFingerUp;
            LeanTouch.OnFingerSwipe -= _gesture.OnFingerSwipe;
        }


        private void SetGesture(IGesture gesture)
        {
            _gesture = gesture;
        }

        #endregion
    }
}
