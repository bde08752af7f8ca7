using UnityEngine;

/// <summary>
/// An ability's effect object: shows the kind of effect it is asked for, for its duration.
/// </summary>
public class Vfx : MonoBehaviour
{
    public EAbilityVfx Type { get; private set; }
    public float Duration { get; private set; }

    public void SetAbilityType(EAbilityVfx type, float duration)
    {
        Type = type;
        Duration = duration;
    }
}
