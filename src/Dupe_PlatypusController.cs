using UnityEngine;

/// <summary>
/// The body an ability drives: its rigid body's transform, its physics state's transform and the
/// signed transform that hears the ability's steps.
/// </summary>
public class Dupe_PlatypusController : MonoBehaviour
{
    /// <summary>
    /// Hears an ability's steps and keeps the body's measure.
    /// </summary>
    public class SignedTransform
    {
        public Ability CurrentAbility { get; private set; }
        public int Measure { get; private set; }

        public void OnBeginAbility(Ability ability) { CurrentAbility = ability; }
        public void OnEndPrecast(Ability ability) { }
        public void OnEndActivation(Ability ability) { }
        public void OnEndAbility(Ability ability) { CurrentAbility = null; }
        public void TryChangeMeasure(int measure) { Measure = measure; }
    }

    public Transform UnityRigidBody;
    public Transform physicsState;
    public SignedTransform SignedTransformComponent = new SignedTransform();
}
