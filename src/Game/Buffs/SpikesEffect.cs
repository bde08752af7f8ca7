/*
 * Effect component with an empty Apply. Unapply stops any stored coroutine, stops the spike sound
 * for a local target, and deactivates the GameObject. OnEnd calls Unapply once the duration has
 * passed.
 */
using System.Collections;
using UnityEngine;
using Game.Actors;
using Game.Managers;
using Garmerel.Utils;

namespace Game.Buffs
{
    public class SpikesEffect : MonoBehaviour, IBuffEffect<Player>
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

                // The sound is stopped only for the local player, and only when a coroutine was
                // running.
                if (Target.data.isLocal)
                {
                    Singleton<AudioManager>.Instance.StopSfx("boost_spike");
                }
            }

            gameObject.SetActive(false);
        }

        private IEnumerator OnEnd(float duration)
        {
            yield return new WaitForSeconds(duration);
            Unapply();
        }
    }
}
