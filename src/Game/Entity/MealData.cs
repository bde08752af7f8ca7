using UnityEngine;

namespace Game.Entity
{
    /// <summary>
    /// A meal's state in the match; an animated meal slides from animatedPos to targetPos.
    /// </summary>
    public class MealData
    {
        public int id;
        public EMeal type;
        public float mass;
        public float radius;
        public bool isAnimated;
        public Vector3 targetPos;
        public Vector3 animatedPos;
    }
}
