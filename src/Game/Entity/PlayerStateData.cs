namespace Game.Entity
{
    /// <summary>
    /// A ball's mass and radius from a state update.
    /// </summary>
    public class PlayerStateData
    {
        public int id;
        public float mass;
        public float radius;
    }
}
