using UnityEngine;
using Utils.Optimizations;

namespace Game.Vfx
{
    /// <summary>
    /// The beam drawn from a magnet ball to a meal it pulls; Stop ends it and returns it to its pool.
    /// </summary>
    public class MagnetBeamFx : MonoBehaviour
    {
        [SerializeField] private ParticleSystem _particles;

        public void Stop()
        {
            _particles.Stop();
            ObjectPool.Recycle(gameObject);
        }
    }
}
