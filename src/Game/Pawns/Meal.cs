/*
 * Holds a meal's data and caches its transform and body renderer in Awake. SetRadius scales the
 * meal uniformly and lowers it by twice the new scale. For example, a radius of 0.5 lowers it by 1
 * unit. Awake must run before SetRadius, and each call lowers the meal again.
 */
using Game.Entity;
using UnityEngine;

namespace Game.Pawns
{
    public class Meal : MonoBehaviour
    {
        public Transform body;

        private Transform _cachedTransform;
        private Renderer _renderer;
        public MealData data;

        public Meal()
        {
            // The data object exists from construction, so spawners can fill it in before Awake
            // runs.
            data = new MealData();
        }

        public Renderer BodyRenderer
        {
            get { return _renderer; }
        }

        private void Awake()
        {
            _cachedTransform = GetComponent<Transform>();
            _renderer = body.GetComponent<Renderer>();
        }

        public void SetRadius(float val)
        {
            data.radius = val;

            _cachedTransform.localScale = new Vector3(val, val, val);
            // The drop uses the scale just set, which equals val on every axis.
            _cachedTransform.position = new Vector3(_cachedTransform.position.x, _cachedTransform.position.y - _cachedTransform.localScale.y * 2,
                _cachedTransform.position.z);
        }
    }
}
