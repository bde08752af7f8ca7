/*
 * Contract for an effect applied to a target of type T for a given ability phase and later removed
 * with Unapply.
 */
using BulletSharp;
using DG.Tweening;
using UnityEngine;

public interface IBuffEffect<T>
{
    T Target { get; set; }

    void Apply(T target, EAbilityState abilityState);
    void Unapply();
}
