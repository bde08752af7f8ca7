/*
 * Effect component whose Apply and Unapply are empty. Its Update rolls the object about z at half
 * the target ball's z rotation, and OnEnd calls Unapply after the given duration.
 */
using UnityEngine;
using Game.Actors;
using Utils.Optimizations;
using System.Collections;

namespace Game.Buffs
{
    public class MassEffect : MonoBehaviour, IBuffEffect<Player>
    {
        private IEnumerator _process;

        public Player Target { get; set; }

        public void Apply(Player target, EAbilityState abilityState)
        {
            
        }

        public void Unapply()
        {
        }

        private IEnumerator OnEnd(float duration)
        {
            yield return new WaitForSeconds(duration);
            Unapply();
        }

        private void Update()
        {
            if (Target != null)
            {
                // Keeps x and y and sets z to half the ball's z angle; a ball at 90 degrees gives
                // 45.
                transform.eulerAngles = new Vector3(
                    transform.eulerAngles.x, transform.eulerAngles.y,
                    Target.ball.rotation.eulerAngles.z / 2.0f);
            }
        }
    }
}
