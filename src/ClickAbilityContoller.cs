using UnityEngine;

/// <summary>
/// Holds the ability a clicker shows, and whether the tutorial that hides it is over.
/// </summary>
public class ClickAbilityContoller : MonoBehaviour
{
    public Ability assetAbility;
    public bool TutorialFinished;
}
