/*
 * Teleport ability: each phase slides the body forward over a third of disposition_duration, then
 * adds the Teleport effect and waits out the rest.
 */
using System.Collections;
using BulletSharp;
using UnityEngine;
using DG.Tweening;

public class Dupe_Ability_Teleport : Ability
{
    protected override IEnumerator performance_cor(EAbilityState state)
    {
        // The target is one body-scale length along the body's forward axis, so an X scale of 2
        // moves it 2 units.
        Vector3 temp_position = owner.UnityRigidBody.transform.localPosition + owner.UnityRigidBody.transform.forward * owner.UnityRigidBody.transform.localScale.x ;
        owner.UnityRigidBody.transform.DOLocalMove(temp_position, disposition_duration * 0.333f);
        // Subtracting one frame time lets the next step begin within the same third.
        yield return new WaitForSeconds(disposition_duration * 0.333f - Time.deltaTime);
        appendVfx(EAbilityVfx.Teleport, disposition_duration * 0.333f);
        yield return new WaitForSeconds(disposition_duration * 0.333f * 2 - Time.deltaTime);
    }
}
