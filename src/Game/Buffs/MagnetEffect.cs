/*
 * Effect component whose Apply does nothing. Unapply stops the stored coroutine if there is one,
 * stops the magnet loop sound for a local target, and deactivates the GameObject. OnEnd waits for
 * the given duration and then calls Unapply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Actors;
using Utils.Delegates.Shared;
using Utils.Optimizations;
using Game.Network;
using Game.Vfx;
using Game.Managers;
using Garmerel.Utils;

namespace Game.Buffs
{
    public class MagnetEffect : MonoBehaviour, IBuffEffect<Player>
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

                // Target is dereferenced here, so it must be set whenever a coroutine is stored.
                if (Target.data.isLocal)
                {
                    Singleton<AudioManager>.Instance.StopSfx("boost_magnet_loop");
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
