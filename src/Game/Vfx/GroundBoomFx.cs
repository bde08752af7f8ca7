using System.Collections;
using UnityEngine;
using Utils.Optimizations;

namespace Game.Vfx
{
    /// <summary>
    /// The shock ring a ball leaves where it lands: tinted with the ball's colour, sized to the
    /// ball, and recycled to its pool when its particles end.
    /// </summary>
    public class GroundBoomFx : MonoBehaviour
    {
        [SerializeField] private ParticleSystem _particles;
        [SerializeField] private float _lifetime = 1f;

        public Color Color { get; private set; }

        public void SetColor(Color color)
        {
            Color = color;
        }

        public void Play(float scale)
        {
            transform.localScale = Vector3.one * scale;
            _particles.Play();
            StopAllCoroutines();
            StartCoroutine(Recycle());
        }

        IEnumerator Recycle()
        {
            yield return new WaitForSeconds(_lifetime);
            ObjectPool.Recycle(gameObject);
        }
    }
}
