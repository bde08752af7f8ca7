/*
 * Effect component with an empty Apply. Unapply stops any stored coroutine, stops the armor loop
 * sound when the target is local, and then deactivates the GameObject. OnEnd calls Unapply after
 * the given duration.
 */
using System.Collections;
using UnityEngine;
using Game.Actors;
using Utils.Delegates.Shared;
using Game.Managers;
using Game.Vfx;
using Utils.Optimizations;
using Garmerel.Utils;

namespace Game.Buffs
{
    public class ShieldEffect : MonoBehaviour, IBuffEffect<Player>
    {
        public Player Target { get; set; }

        private IEnumerator _process;

        public void Apply(Player target, EAbilityState abilityState)
        {
          
        }

        public void Unapply()
        {
            if (_process != null)
            {
                StopCoroutine(_process);
                _process = null;

                if (Target.data.isLocal)
                {
                    Singleton<AudioManager>.Instance.StopSfx("boost_armor_loop");
                }
            }

            // Runs even when no coroutine was stored, so a repeated Unapply still leaves the
            // object inactive.
            gameObject.SetActive(false);
        }

        private IEnumerator OnEnd(float duration)
        {
            yield return new WaitForSeconds(duration);
            Unapply();
        }
    }
}
