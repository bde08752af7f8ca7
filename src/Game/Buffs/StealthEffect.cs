/*
 * Effect component that records the target ball's material in Apply and restores it in Unapply.
 * Unapply also stops any stored coroutine and stops the invisibility loop sound for a local
 * target. For a remote target, it re-enables the ball renderer and the middle trail. After the
 * duration, OnEnd resets BoostPower to 1 for a local target and then calls Unapply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Actors;
using Utils.Delegates.Shared;
using Utils.Optimizations;
using Game.Network;
using Game.Managers;
using Garmerel.Utils;

namespace Game.Buffs
{
    public class StealthEffect : MonoBehaviour, IBuffEffect<Player>
    {
        public Player Target { get; set; }

        public Material stealthMaterial;
        private Material _dballMaterial;

        private IEnumerator _process;

        public void Apply(Player target, EAbilityState abilityState)
        {
            // Unapply writes this saved material back, so Apply must run before it.
            _dballMaterial = target.ball.GetComponent<MeshRenderer>().material;
        }

        public void Unapply()
        {
            if (_process != null)
            {
                StopCoroutine(_process);
                _process = null;

                if (Target.data.isLocal)
                {
                    Singleton<AudioManager>.Instance.StopSfx("boost_invisible_loop");
                }
            }

            var ballRenderer = Target.ball.GetComponent<MeshRenderer>();
            ballRenderer.material = _dballMaterial;

            // Only remote players have their renderer and trail turned back on here.
            if (!Target.data.isLocal)
            {
                ballRenderer.enabled = true;
                Target.trailMiddle.enabled = true;
            }
        }

        private IEnumerator OnEnd(float duration)
        {
            yield return new WaitForSeconds(duration);

            if (Target.data.isLocal)
            {
                Target.BoostPower = 1.0f;
            }

            Unapply();
        }
    }
}
