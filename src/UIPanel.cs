using UnityEngine;

/// <summary>
/// A screen shown at a place in the world; OnShow gets that place.
/// </summary>
public class UIPanel : MonoBehaviour
{
    public virtual void OnShow(Vector3 position, Vector3 rotation)
    {
    }
}
