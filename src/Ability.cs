/*
 * Base behaviour for a player's ability. invokeCast first calls switchCurrentCast, which picks an
 * entry in metadata.casts and sets the cast index, mode and precast time. It then starts a
 * coroutine that waits out the server's network delay, waits the precast and runs the subclass's
 * performance_cor for Activation and then Finishing, notifying the owner's
 * SignedTransformComponent between phases. In mode 0, FixedUpdate counts down the chosen cast's
 * integrity and marks the ability Ready. appendVfx spawns a copy of the shared BaseVfx prefab on
 * the owner and destroys it after the given duration.
 */
using System.CodeDom;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using BulletSharp;
using DG.Tweening;

public abstract class Ability : MonoBehaviour
{
    /// <summary>
    /// Static prefab shared by every ability; appendVfx_cor instantiates it, so it must be assigned
    /// before any effect is appended.
    /// </summary>
    public static GameObject BaseVfx;

    /// <summary>
    /// Index into metadata.casts set by switchCurrentCast; pipeline_cor and FixedUpdate both read
    /// it.
    /// </summary>
    private int cast_index;


    // / / / / / / / / / / / / / / / / / /

    public AmmoData ammo;

    public EAbilityCode Code;
    public EAbilityState State;

    public AbilityData metadata;

    public float disposition_duration;



    // / / / / / / / / / / / / / / / / / /

    public Dupe_PlatypusController owner;
    public BeginOfAppDataInit.ability Config;

    


    // / / / / / / / / / / / / / / / / / /
    public virtual void invokeCast(int number)
    {
        switchCurrentCast(number);
        StartCoroutine(pipeline_cor());
    }

    protected virtual IEnumerator pipeline_cor()
    {
        // The pipeline starts only after the network delay from EntryPoint.ServerData has passed.
        yield return new WaitForSeconds(EntryPoint.ServerData.temporal.networkDelay);
        owner.SignedTransformComponent.OnBeginAbility(this);
        yield return StartCoroutine(make_precast());
        owner.SignedTransformComponent.OnEndPrecast(this);
        yield return StartCoroutine(performance_cor(EAbilityState.Activation));

        owner.SignedTransformComponent.OnEndActivation(this);

        // Runs between the Activation and Finishing phases with the current cast index; the base
        // version does nothing.
        action_up_cast(cast_index);

        yield return StartCoroutine(performance_cor(EAbilityState.Finishing));


        if (ability_mode == 1) owner.SignedTransformComponent.TryChangeMeasure(0);

        // Only cast 0 reports the end of the ability; any other cast calls ready(), which is empty
        // in the base class.
        if (cast_index == 0) owner.SignedTransformComponent.OnEndAbility(this); else ready();

    }

    protected abstract IEnumerator performance_cor( EAbilityState state);
    
    // / / / PRE CAST / / / /

    protected IEnumerator make_precast()
    {
        State = EAbilityState.Precast;
        // The wait is 0 when metadata has no casts, because switchCurrentCast resets
        // currently_precast before returning early.
        yield return new WaitForSeconds(currently_precast);
    }

    // / / / HELPERS / / / /
    protected void appendVfx(EAbilityVfx Vfx, float duration)
    {
        StartCoroutine(appendVfx_cor(Vfx, duration));
    }

    // / / / PRIVATE / / / /

    private IEnumerator appendVfx_cor(EAbilityVfx Vfx, float duration)
    {
        yield return new WaitForSeconds(0.05f);
        GameObject gameObject_vfx = Instantiate(BaseVfx, Vector3.zero, Quaternion.identity) as GameObject;

        // Hedgehog effects follow the rigid body's transform, and all other effects follow
        // physicsState's transform.
        if (Vfx == EAbilityVfx.Hedgehog)
        {
            gameObject_vfx.transform.parent = owner.UnityRigidBody.transform;
        }
        else
        {
            gameObject_vfx.transform.parent = owner.physicsState.transform;
        }
        gameObject_vfx.transform.localPosition = Vector3.up * 0.25f;

        if (Vfx == EAbilityVfx.Precast)
        {
            // The owner's world rotation plus a 90-degree turn about Y is written into local
            // angles.
            gameObject_vfx.transform.localEulerAngles = owner.physicsState.transform.rotation.eulerAngles + Vector3.up * 90;
        }
        else
        {
            gameObject_vfx.transform.localEulerAngles = Vector3.zero;
        }

        gameObject_vfx.transform.localScale = Vector3.one;

        global::Vfx vfx_component = gameObject_vfx.GetComponent<global::Vfx>();
        if (vfx_component != null)
            vfx_component.SetAbilityType(Vfx, duration);

        // The null check covers the instance having been destroyed during the wait, for example
        // together with its parent.
        yield return new WaitForSeconds(duration);
        if (gameObject_vfx != null)
            Destroy(gameObject_vfx);
    }






    private float currently_precast;
    private int ability_mode;
    private float decrease;


    public void switchCurrentCast(int number)
    {
        cast_index = number;

        currently_precast = 0f;
        decrease = 0f;

        // With no casts, precast and decrease stay 0 and ability_mode keeps whatever value it had
        // before.
        if (metadata.casts.Length == 0)
            return;

        ability_mode = metadata.casts[cast_index].mode;
        currently_precast = metadata.casts[cast_index].precast; //precast
        // In mode 0, decrease is 7% of IntegrityTime, so an IntegrityTime of 10 gives 0.7. Other
        // modes call speed_change instead.
        if (ability_mode == 0)
            decrease = metadata.IntegrityTime * 0.07f;
        else
            speed_change();
    }

    public virtual void speed_change() { }
    public virtual void action_up_cast(int cast_index) { }


    public virtual void ready() { }
    public virtual void FixedUpdate()
    {
        if (ability_mode == 0 && metadata.casts.Length > 0)
        {
            // Integrity only goes below zero on the step that overshoots. With 0.01 left and a
            // step of 0.02 it reaches -0.01, and the next step clamps it to 0 and sets Ready. A
            // value of exactly 0 changes nothing.
            if (metadata.casts[cast_index].integrity > 0)
                metadata.casts[cast_index].integrity -= Time.fixedDeltaTime;
            else if (metadata.casts[cast_index].integrity < 0)
            {
                metadata.casts[cast_index].integrity = 0f;
                State = EAbilityState.Ready;
            }
        }

    }

}
