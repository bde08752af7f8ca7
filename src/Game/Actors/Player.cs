/*
 * MonoBehaviour for a ball-shaped player. It smooths network positions into its visual container,
 * rolls and turns the visual to match its motion, and sets angular velocity from the camera
 * heading and the ground normal. Awake hooks the ground-change event, builds a behaviour for the
 * game mode, initializes every serialized buff asset and caches the server physics rate.
 * SetPosition supplies the target that LateUpdate interpolates toward. ApplyBuff maps an ability
 * code to one buff asset, unapplying the previous buff on activation. Remote players also get a
 * pooled enemy indicator and a nickname whose color compares their mass with the local player's.
 */
using System.Collections;
using UnityEngine;
using Game.Network;
using RuntimeData = Game.Network.RuntimeData;
using DG.Tweening;
using System;
using BulletSharp;
using BulletUnity;
using Utils.Delegates.Shared;
using Game.Managers;
using Game.Match;
using Game.Entity;
using Game.Components;
using Game.Network.SerializableData;
using Game.Vfx;
using Game.Buffs;
using Utils.Optimizations;
using Garmerel.Utils;
using Random = UnityEngine.Random;

namespace Game.Actors
{
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// containerRotationSpeed scales the per-frame lerp that turns the container toward its
        /// movement direction in UpdateLocalRotation.
        /// </summary>
        public float containerRotationSpeed = 10f,
            maxTilt = 20f,
            tiltSpeed = .25f;

        public Transform ball;
        public GameObject visualContainer;
        public GameObject body;
        public LocalReflection localReflection;

        [HideInInspector] public float turnMagnitude;
        [HideInInspector] public bool isTilt;

        [Header("UI"), Header("Visual")]
        public MeshRenderer bodyRenderer;

        public TrailRenderer trailMiddle;
        /// <summary>
        /// OnPoolSpawn fills these UI objects for remote players; for the local player it returns
        /// early and leaves them unset.
        /// </summary>
        [HideInInspector] public UINicknameItem uiNicknameItem;
        [HideInInspector] public GameObject uiEnemyIndicator;
        [HideInInspector] public MagnetBeamFx magnetBeamFx; 
        
        /// <summary>
        /// Supplies isLocal, IsGround, Mass and the OnGroundPropertyChanged event this class
        /// subscribes to in Awake.
        /// </summary>
        public PlayerData data = new PlayerData();

        /// <summary>
        /// The last position received through SetPosition; Start seeds it with the container's
        /// current position.
        /// </summary>
        private Vector3 _syncEndPos = Vector3.zero;
        public Vector3 SyncEndPos => _syncEndPos;

        /// <summary>
        /// The container position recorded by the previous UpdateLocalRotation call, used to get
        /// this frame's displacement.
        /// </summary>
        private Vector3 _prevPosition;
        private Vector3 _direction;

        private GPControl _gpControl;
        /// <summary>
        /// The highest container height reached while airborne; OnGroundPropertyChanged resets it
        /// to 0 on landing.
        /// </summary>
        private float _jumpY;
        private float _targetYAngle;
        /// <summary>
        /// Written on every Update whatever the ground state, so at landing it holds the most
        /// recent frame's height.
        /// </summary>
        private float _lastGroundHeight;

        public Vector3 Direction { get { return _direction; } }

        /// <summary>
        /// Setting this value also turns the level's additional camera object to the same yaw.
        /// </summary>
        public float TargetYAngle
        {
            get { return _targetYAngle; }
            set
            {
                _targetYAngle = value;
                GMatch.Instance.levelController.additionalCamGo.rotation = Quaternion.Euler(0f, _targetYAngle, 0f);
            }
        }

        public GestureController GestureController { get; set; }

        private const float GROUND_FX_BOUND = 1f;

        /// <summary>
        /// Server physics rate read in Awake; LateUpdate multiplies it by deltaTime to get its lerp
        /// factor.
        /// </summary>
        private float _serverFps;
        /// <summary>
        /// The latest sync target. Until the first SetPosition call it is the default struct, so
        /// LateUpdate eases toward the origin.
        /// </summary>
        private State _nextState;

        /// <summary>
        /// One serialized asset per buff. Awake calls Initialize on each of them, so every one must
        /// be assigned in the inspector.
        /// </summary>
        [Header("Buffs")] [SerializeField] private SonicBuff _sonicBuff;

        [SerializeField] private ShieldBuff _shieldBuff;
        [SerializeField] private HedgehogBuff _hedgehogBuff;
        [SerializeField] private VampirismBuff _vampirismBuff;
        [SerializeField] private MasherBuff _masherBuff;
        [SerializeField] private BumperBuff _bumperBuff;
        [SerializeField] private FreezingBuff _freezingBuff;
        [SerializeField] private JumpBuff _jumpBuff;
        [SerializeField] private SpikesBuff _spikesBuff;
        [SerializeField] private InvisibilityBuff _invisibilityBuff;
        [SerializeField] private TeleportBuff _teleportBuff;
        [SerializeField] private AccelerationBuff _accelerationBuff;

        [Header("Deprecated")] [SerializeField] private MagnetEffect _magnetBuff;

        /// <summary>
        /// The order matters: the ground event is hooked first, then the game-mode behaviour is
        /// built, the body generated, the buffs loaded and the server rate cached. Each buff
        /// Initialize reads the remote abilities data, so that data must already be loaded.
        /// </summary>
        private void Awake()
        {
            data.OnGroundPropertyChanged += OnGroundPropertyChanged;

            _behaviour = PlayerBehaviourFactory.Create(GMatch.Instance.gameMode);
            // The default ground normal points straight up, so CalculateAngulatVelocity starts
            // from flat ground.
            GroundNormal = new BulletSharp.Math.Vector3(0, 1, 0);
            GenerateBulletBody();

            _sonicBuff.Initialize();
            _shieldBuff.Initialize();
            _hedgehogBuff.Initialize();
            _vampirismBuff.Initialize();
            _masherBuff.Initialize();
            _bumperBuff.Initialize();
            _freezingBuff.Initialize();
            _jumpBuff.Initialize();
            _spikesBuff.Initialize();
            _invisibilityBuff.Initialize();
            _teleportBuff.Initialize();
            _accelerationBuff.Initialize();

            _lastBuff = null;

            _serverFps = RuntimeData.RemoteMutableData.controlData.response.control.client.physicsFps;
        }

        void Start()
        {
            _gpControl = new GPControl();
            _syncEndPos = visualContainer.transform.position;
        }

        private void Update()
        {
            UpdateLocalRotation();
            UpdateNicknameColor();

            // While airborne, this keeps the peak height that the landing-effect threshold is
            // measured against.
            if (!data.IsGround)
            {
                if (visualContainer.transform.position.y > _jumpY)
                    _jumpY = visualContainer.transform.position.y;
            }

            _lastGroundHeight = visualContainer.transform.position.y;

            // Everything below handles the enemy indicator and runs only for remote players.
            if (data.isLocal) return;

            var localPlayer = GMatch.Instance.levelController.LocalPlayer;
            // front is the reverse of the local player's movement, so a small angle means this
            // player lies behind the local player's heading.
            var front = -localPlayer._direction;
            var dir = (visualContainer.transform.position - localPlayer.visualContainer.transform.position).normalized;
            var angle = Vector3.Angle(front, dir);
            var distance = Vector3.Distance(localPlayer.visualContainer.transform.position,
                visualContainer.transform.position);

            // The indicator is shown only when the player is both within the configured distance
            // and within the configured angle; otherwise it is parked off-screen at 9999.
            if (distance > RuntimeData.RemoteMutableData.controlData.response.control.client.enemyIndicatorDistance ||
                angle > RuntimeData.RemoteMutableData.controlData.response.control.client.enemyIndicatorAngle)
                uiEnemyIndicator.transform.position = new Vector3(9999, 9999, 9999);
            else
                GMatch.Instance.levelController.uiGameController.SetIndicatorPosition(uiEnemyIndicator,
                    visualContainer.transform.position);
        }

        void LateUpdate()
        {
            // k is the server fps times the frame time; for example, 30 fps at 0.016 s gives 0.48,
            // which closes about half the remaining gap each frame. Lerp clamps k to 1, so a frame
            // longer than one server tick snaps straight to the target.
            var k = _serverFps * Time.deltaTime;
            var currPos = visualContainer.transform.position;
            var nextPos = _nextState.syncPos;

            visualContainer.transform.position =
                Vector3.Lerp(currPos, nextPos, k);
        }

        private void OnDestroy()
        {
            // Unsubscribes the handler that Awake added, so a destroyed player no longer receives
            // ground changes.
            data.OnGroundPropertyChanged -= OnGroundPropertyChanged;
        }

        #region buff

        /// <summary>
        /// The last code passed to ApplyBuff in any state; UpdateTrail and the landing effect
        /// compare it with Invisibility.
        /// </summary>
        private EAbilityCode _currentBuff;
        public EAbilityCode CurrentBuff => _currentBuff;
        public Buff LastBuff => _lastBuff;

        private Buff _lastBuff;

        /// <summary>
        /// In the Ready state, the local player raises the hand-ability event. In the Activation
        /// state, the previous buff is unapplied first; then the code is stored and mapped to its
        /// asset, and Apply starts that asset's sequence only on Activation. A code with no case
        /// leaves _lastBuff as it was, and that buff receives Apply again.
        /// </summary>
        public void ApplyBuff(EAbilityState abilityState, EAbilityCode abilityCode)
        {
            if (data.isLocal && abilityState == EAbilityState.Ready)
            {
                Singleton<EventManager>.Instance.CallOnHandAbilityReady((int)abilityCode);
            }

            if (abilityState == EAbilityState.Activation)
            {
                if (_lastBuff != null)
                {
                    // The old buff's coroutine and VFX are stopped here, before the same or a new
                    // asset starts its sequence.
                    _lastBuff.Unapply();
                }
            }

            _currentBuff = abilityCode;

            switch (abilityCode)
            {
                case EAbilityCode.Acceleration:
                {
                    _lastBuff = _accelerationBuff;
                    break;
                }
                case EAbilityCode.Sonic:
                {
                    _lastBuff = _sonicBuff;
                    break;
                }
                case EAbilityCode.Shield:
                {
                    _lastBuff = _shieldBuff;
                    break;
                }
                case EAbilityCode.Jump:
                {
                    _lastBuff = _jumpBuff;
                    break;
                }
                case EAbilityCode.Teleport:
                {
                    _lastBuff = _teleportBuff;
                    break;
                }
                case EAbilityCode.Hedgehog:
                {
                    _lastBuff = _hedgehogBuff;
                    break;
                }
                case EAbilityCode.Bumper:
                {
                    _lastBuff = _bumperBuff;
                    break;
                }
                case EAbilityCode.Invisibility:
                {
                    _lastBuff = _invisibilityBuff;
                    break;
                }
                case EAbilityCode.Vampirism:
                {
                    _lastBuff = _vampirismBuff;
                    break;
                }
                case EAbilityCode.Masher:
                {
                    _lastBuff = _masherBuff;
                    break;
                }
                case EAbilityCode.Freezing:
                {
                    _lastBuff = _freezingBuff;
                    break;
                }
                case EAbilityCode.Spikes:
                {
                    _lastBuff = _spikesBuff;
                    break;
                }

            }
            
            if (_lastBuff != null)
        {
            // States other than Activation still reach Apply, which then only sets Target.
            _lastBuff.Apply(this, abilityState);
        }
        }

        #endregion buff

        public void InputUpdate()
        {
            // Writes the angular velocity derived from the camera and the ground onto the rigid
            // body on each call.
            _bulletBody.AngularVelocity = CalculateAngulatVelocity();
        }

        /// <summary>
        /// Only records the target position; LateUpdate performs the actual movement over the
        /// following frames.
        /// </summary>
        public void SetPosition(Vector3 pos, bool isSync = false)
        {
            _syncEndPos = pos;
            _nextState = new State {syncPos = pos, timestamp = Time.time};
        }

        private BulletSharp.RigidBody _bulletBody;

        public BulletSharp.RigidBody BulletBody
        {
            get { return _bulletBody; }
        }

        public float Power { get; set; }
        public float BoostPower { get; set; }
        public BulletSharp.Math.Vector3 GroundNormal { get; set; }

        IPlayerBehaviour _behaviour;

        public void SetMass(float val, float radius)
        {
            // Delegates to the behaviour chosen for the game mode in Awake.
            _behaviour.SetMass(val, radius, this);
        }

        /// <summary>
        /// Above a scale of 1.4, a trail that is still on is switched off and the call returns
        /// without touching the widths; if it was already off, the widths are still set. At a scale
        /// of 1.4 or less, the trail is turned back on unless Invisibility is the current buff. The
        /// width is twice the scale and tapers by 0.1, so a scale of 1.2 gives 2.4 down to 2.3.
        /// </summary>
        public void UpdateTrail()
        {
            if (visualContainer.transform.localScale.x > 1.4f)
            {
                if (trailMiddle.enabled)
                {
                    trailMiddle.enabled = false;
                    return;
                }
            }
            else
            {
                if (!trailMiddle.enabled && _currentBuff != EAbilityCode.Invisibility)
                {
                    trailMiddle.enabled = true;
                }
            }

            trailMiddle.startWidth = visualContainer.transform.localScale.x * 2;
            trailMiddle.endWidth = trailMiddle.startWidth - .1f;
        }

        /// <summary>
        /// Remote players only: the nickname turns green when the local player is heavier, red when
        /// lighter, and white when the masses are equal.
        /// </summary>
        public void UpdateNicknameColor()
        {
            if (data.isLocal)
            {
                return;
            }

            var nicknameColor = Color.white;
            if (GMatch.Instance.levelController.LocalPlayer.data.Mass > data.Mass)
            {
                nicknameColor = Color.green;
            }
            else if (GMatch.Instance.levelController.LocalPlayer.data.Mass < data.Mass)
            {
                nicknameColor = Color.red;
            }

            uiNicknameItem.SetColor(nicknameColor);
        }

        /// <summary>
        /// Rim intensity climbs to 3 over 0.04 s and falls back to 0 by 0.08 s. Fresnel moves to 2
        /// during the first 0.04 s and to 5 between 0.2 s and 0.24 s.
        /// </summary>
        public void PlayRimAnimation()
        {
            var sequence = DOTween.Sequence();
            sequence.Append(bodyRenderer.material.DOFloat(3.0f, "_RimIntensity", .04f));
            sequence.Insert(0, bodyRenderer.material.DOFloat(2.0f, "_RimFresnel", .04f));
            sequence.Append(bodyRenderer.material.DOFloat(0.0f, "_RimIntensity", .04f));
            sequence.Insert(.2f, bodyRenderer.material.DOFloat(5.0f, "_RimFresnel", .04f));
            sequence.Play();
        }

        public void ShowDieEffect()
        {
            // Stops the current buff's sequence and VFX before the body is hidden.
            if (_lastBuff != null)
            {
                _lastBuff.Unapply();
            }

            bodyRenderer.enabled = false;

            PlayDieEffect();
        }

        public void ShowResurrectEffect()
        {
            // Resurrection shows the body again and reuses the same pooled death effect.
            bodyRenderer.enabled = true;

            PlayDieEffect();
        }

        private IEnumerator PlayDieEffectInternal()
        {
            // Spawns the level's death prefab at the container and returns it to the pool after
            // 1.2 s.
            var dieVfx = ObjectPool.Spawn(GMatch.Instance.levelController.LevelSettings.vfx.die.prefab,
                visualContainer.transform.position,
                Quaternion.identity);
            yield return new WaitForSeconds(1.2f);
            ObjectPool.Recycle(dieVfx);
            yield break;
        }

        public void PlayDieEffect()
        {
            StartCoroutine(PlayDieEffectInternal());
        }

        public void SetVisibilityParams(PlayerVisibilityController visibilityController, Canvas nicknameCanvas)
        {
            visibilityController.Initialize(this, nicknameCanvas, uiNicknameItem.GetComponent<RectTransform>());
        }

        /// <summary>
        /// The frame's displacement gives the direction; the container eases toward it, and the
        /// ball spins by distance divided by the scale, converted to degrees. For example, moving
        /// 0.5 at a scale of 1 rolls about 28.6 degrees.
        /// </summary>
        public void UpdateLocalRotation(bool emulateTilt = false)
        {
            var v = visualContainer.transform.position - _prevPosition;

            // With no motion the block is skipped, so _direction keeps its last value and the code
            // never divides by a zero magnitude.
            if (v != Vector3.zero)
            {
                // direction
                var magnitude = v.magnitude;
                _direction = v / magnitude;
                var lookRotation = Quaternion.LookRotation(_direction);

                // container
                visualContainer.transform.rotation = Quaternion.Lerp(visualContainer.transform.rotation, lookRotation,
                    Time.deltaTime * containerRotationSpeed);

                // ball
                var angle = magnitude / visualContainer.transform.localScale.x * Mathf.Rad2Deg;
                ball.transform.Rotate(0, 0, angle);
            }

            _prevPosition = visualContainer.transform.position;
        }

        private Color _bodyColor;

        /// <summary>
        /// A skin id of 0 is logged and replaced with 9 before the material lookup. The emission
        /// and rim colors take the body color, rim intensity starts at 0, and _bodyColor is kept
        /// for tinting the landing effect.
        /// </summary>
        public void SetSkin(int skinId, Color bodyColor)
        {
            if (data.isLocal)
            {
                Debug.Log("COLOR : " + bodyColor);
            }

            if (skinId == 0)
            {
                Debug.LogError("WARNING!!! skin id = 0");
                skinId = 9;
            }

            _bodyColor = bodyColor;

            bodyRenderer.material = GMatch.Instance.levelController.SkinSettings.GetMaterialBySkinId(skinId);
            bodyRenderer.material.SetColor("_EmissionColor", bodyColor);
            bodyRenderer.material.SetFloat("_RimIntensity", 0f);
            bodyRenderer.material.SetColor("_RimColor", bodyColor);
        }

        public void SetTrailsColor(Color bottomColor, Color middleColor)
        {
            // Only the middle trail is tinted, using middleColor.
            trailMiddle.material.SetColor("_TintColor", middleColor);
        }

        /// <summary>
        /// Treats mass as the volume of a sphere, V = 4/3·π·r³, and solves for r = (3m/4π)^(1/3); a
        /// mass of 4.19 gives a radius of about 1.
        /// </summary>
        public float CalculateRadius(float mass)
        {
            return Mathf.Pow(3f * mass / (4f * Mathf.PI), 1f / 3f);
        }

        public void UpdatePower(float radius)
        {
            var scale = RuntimeData.RemoteMutableData.controlData.response.control.client.scale;
            Power = 200;
            // Power is 200 times the scale divided by the circumference, so larger balls get less;
            // a scale of 1 with radius 1 gives 200/6.283 ≈ 31.8.
            Power = Power * scale / (2f * Mathf.PI * radius);
        }


        /// <summary>
        /// The sync target and the time at which SetPosition received it.
        /// </summary>
        private struct State
        {
            public Vector3 syncPos;
            public float timestamp;
        }

        /// <summary>
        /// Uses Rodrigues' formula to rotate v = (power, 0, 0) about the ground normal by the
        /// camera yaw plus 90 degrees, dividing by the normal's squared length so that a non-unit
        /// normal still works. The result is remapped to (−z, y, x). With flat ground and a yaw of
        /// 0, the rotated vector is (0, 0, −power), so the result is (power, 0, 0).
        /// </summary>
        private BulletSharp.Math.Vector3 CalculateAngulatVelocity()
        {
            var camRot = GMatch.Instance.levelController.camController.transform.eulerAngles.y;
            float angle = camRot * Mathf.Deg2Rad;
            double cos = System.Math.Cos(angle);
            double sin = System.Math.Sin(angle);

            // Power is multiplied by BoostPower, so a BoostPower of 0 produces no spin.
            float power = Power * BoostPower;
            float fz = 0;
            float fx = 0;

            float nx = GroundNormal.X;
            float ny = GroundNormal.Y;
            float nz = GroundNormal.Z;
            // These are the cosine and sine of the yaw plus 90 degrees, since cos(a+90°) = −sin a
            // and sin(a+90°) = cos a.
            double mCos = -sin;
            double mSin = cos;

            // k is the dot product n·v; because fz and fx are 0, only nx·power contributes.
            float k = nx * power + ny * fz + nz * fx;
            float sqrLen = nx * nx + ny * ny + nz * nz;
            double ax = k * (1 - mCos);
            double bx = sqrLen * mCos;

            double by = Mathf.Sqrt(sqrLen) * mSin;

            var xPower = (nx * ax + power * bx + (-nz * fz + ny * fx) * by) / sqrLen;
            var yPower = (ny * ax + fz * bx + (nz * power - nx * fx) * by) / sqrLen;
            var zPower = (nz * ax + fx * bx + (-ny * power + nx * fz) * by) / sqrLen;

            return new Vector3(-(float)zPower, (float)yPower, (float)xPower).ToBullet();
        }

        private void GenerateBulletBody()
        {
        }

        /// <summary>
        /// A landing effect plays only after a fall greater than 1 unit. For an invisible remote
        /// player it is suppressed. Every landing resets _jumpY.
        /// </summary>
        private void OnGroundPropertyChanged(bool flag)
        {
            // The fall height is the peak airborne height minus the last recorded height; for
            // example, a peak of 3.5 and a height of 2.0 give 1.5, which is above the bound.
            if (flag && _jumpY - _lastGroundHeight > GROUND_FX_BOUND)
            {
                if (CurrentBuff != EAbilityCode.Invisibility || data.isLocal)
                {
                    // The spawn point is lowered by the container's y scale.
                    var position = new Vector3(visualContainer.transform.position.x,
                        visualContainer.transform.position.y - visualContainer.transform.localScale.y,
                        visualContainer.transform.position.z);

                    // The pooled effect is rotated −90 degrees about x, tinted with the body
                    // color, and sized by the container's x scale.
                    var groundBoomFx = ObjectPool.Spawn(
                        GMatch.Instance.levelController.LevelSettings.vfx.groundBoom.prefab,
                        position, Quaternion.Euler(-90, 0, 0)).GetComponent<GroundBoomFx>();

                    groundBoomFx.SetColor(_bodyColor);
                    groundBoomFx.Play(visualContainer.transform.localScale.x);

                    if (data.isLocal)
                    {
                        // The impact sound plays only for the local player.
                        Singleton<AudioManager>.Instance.PlaySfx("clash_floor", false, null, 0.75f);
                    }
                }
            }

            if (flag) _jumpY = 0;
        }

        /// <summary>
        /// Remote players only: spawns the enemy indicator and the nickname from their pools and
        /// parks them at 9999 until they are positioned. It then parents them under the UI roots
        /// and hands the nickname to the body's visibility controller. OnPoolRecycle returns the
        /// same objects to the pool.
        /// </summary>
        public void OnPoolSpawn()
        {
            if (data.isLocal)
            {
                return;
            }

            uiEnemyIndicator = ObjectPool.Spawn(
                GMatch.Instance.levelController.LevelSettings.player.enemyIndicator.prefab,
                new Vector3(9999, 9999, 9999), Quaternion.identity);
            // Passing worldPositionStays as false keeps the object's local transform values under
            // the new parent.
            uiEnemyIndicator.transform.SetParent(GMatch.Instance.levelController.uiGameController.enemyIndicatorsRoot, false);

            var uiNicknameGO = ObjectPool.Spawn(
                GMatch.Instance.levelController.LevelSettings.player.nickname.prefab, Vector3.zero,
                Quaternion.identity);
            uiNicknameGO.transform.position = new Vector3(9999, 9999, 9999);
            uiNicknameItem = uiNicknameGO.GetComponent<UINicknameItem>();
            uiNicknameItem.transform.SetParent(GMatch.Instance.levelController.uiGameController.nicknameCanvas.transform,
                false);
            
            var visibilityController = body.GetComponent<PlayerVisibilityController>();
            SetVisibilityParams(visibilityController, GMatch.Instance.levelController.uiGameController.nicknameCanvas);
        }

        /// <summary>
        /// Remote players only, mirroring OnPoolSpawn: clears the nickname, recycles both UI
        /// objects, and recycles the magnet beam when one is set.
        /// </summary>
        public void OnPoolRecycle()
        {
            if (data.isLocal)
            {
                return;
            }

            uiNicknameItem.SetName(string.Empty);

            ObjectPool.Recycle(uiEnemyIndicator);
            ObjectPool.Recycle(uiNicknameItem.gameObject);
                
            if (magnetBeamFx != null)
            {
                ObjectPool.Recycle(magnetBeamFx);
            }
        }

        /// <summary>
        /// Searches the skin data for the id and returns the first match's systemName, or an empty
        /// string when nothing matches.
        /// </summary>
        private string GetSystemName(int skinId)
        {
            string systemName = string.Empty;
            for (int i = 0; i < RuntimeData.RemoteMutableData.skinData.response.skin.Length; i++)
            {
                if (skinId == RuntimeData.RemoteMutableData.skinData.response.skin[i].id)
                {
                    systemName = RuntimeData.RemoteMutableData.skinData.response.skin[i].systemName;
                    break;
                }
            }

            return systemName;
        }

        /// <summary>
        /// The multiplier steps with scale: 4 above 2, 3 above 1.5, 2 above 0.7, otherwise 1. The
        /// target distance is the scale times the multiplier plus the orbit base, tweened linearly
        /// over 0.4 s; a scale of 1.6 gives 4.8 plus the base.
        /// </summary>
        public void RecalculateCameraDistance()
        {
            float distance = 1.0f;

            if (visualContainer.transform.localScale.x > 2.0f)
            {
                distance = 4;
            }
            else if (visualContainer.transform.localScale.x > 1.5f)
            {
                distance = 3;
            }
            else if (visualContainer.transform.localScale.x > 0.7f)
            {
                distance = 2;
            }

            DOTween.To(() => GMatch.Instance.levelController.camController.distance,
                x => { GMatch.Instance.levelController.camController.distance = x; },
                visualContainer.transform.localScale.x * distance +
                RuntimeData.RemoteMutableData.controlData.response.control.client.orbitCamDistance,
                .4f).SetEase(Ease.Linear).Play();
        }

    }
}
