using UnityEngine;

/// <summary>
/// A ball's reflection on the floor, inside the level's reflection box; the renderer draws
/// nothing here, so it only keeps the box.
/// </summary>
public class LocalReflection : MonoBehaviour
{
    public GameObject reflectionBox;
}
