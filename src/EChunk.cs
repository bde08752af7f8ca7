/// <summary>
/// Kinds of physics body, held in CollisionObject.UserIndex.
/// </summary>
public enum EChunk
{
    World = 1
}
