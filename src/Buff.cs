/*
 * Base ScriptableObject for a buff that plays a timed series of VFX on one target player.
 * Initialize loads VfxData by uniqueName from the runtime abilities data. Apply, in the Activation
 * state only, starts PlaySequence as a coroutine on the shared GameThreadManager. Unapply clears
 * the play flag, stops that coroutine, and stops and forgets every VFX the sequence collected.
 * Initialize has to run before Apply, because PlaySequence reads VfxData.Length.
 */
using System.Collections;
using UnityEngine;
using Utils.Optimizations;
using Game.Actors;
using Game.Match;
using Game.Managers;
using Game.Network.SerializableData;
using Game.Vfx;
using Game.Network;
using RuntimeData = Game.Network.RuntimeData;
using Garmerel.Utils;

public abstract class Buff : ScriptableObject
{
    /// <summary>
    /// PlaySequence sets this flag and Unapply clears it; the loop checks it before fetching each
    /// next VFX.
    /// </summary>
    private bool _isPlayed;
    public Coroutine _buffCoroutine;
    public string uniqueName;
    protected IEnumerator lastSequence;
    public Player Target { get; set; }
    private readonly System.Collections.Generic.List<BuffVfx> _vfxs = new System.Collections.Generic.List<BuffVfx>();

    public AbilitiesVfxData[] VfxData { get; protected set; }

    public virtual void Apply(Player target, EAbilityState abilityState)
    {
        this.Target = target;

        if (abilityState == EAbilityState.Activation)
        {
            lastSequence = PlaySequence(target);
            _buffCoroutine = Singleton<GameThreadManager>.Instance.StartCoroutine(lastSequence);
        }
    }

    public virtual void Unapply()
    {
        _isPlayed = false;

        if (_buffCoroutine != null)
        {
            Singleton<GameThreadManager>.Instance.StopCoroutine(_buffCoroutine);
            _buffCoroutine = null;
        }

        for (int i = 0; i < _vfxs.Count; i++)
        {
            _vfxs[i].Stop();
        }

        _vfxs.Clear();
    }

    private void RefreshVfxData()
    {
        var list = RuntimeData.RemoteMutableData.abilitiesData.response.abilities;
        VfxData = AbilitiesLibData.GetByName(uniqueName, list).vfx;
    }

    public void Initialize()
    {
        RefreshVfxData();
    }

    public IEnumerator PlaySequence(Player target)
    {
        _isPlayed = true;

        for (int i = 0; i < VfxData.Length; i++)
        {
            if (!_isPlayed) break;
            
            var vfx = GMatch.Instance.levelController.BuffSettings.GetVfx(VfxData[i].id);
            // Each VFX that starts is recorded here, so Unapply can still stop one that was cut
            // off during its wait.
            _vfxs.Add(vfx);
            
            vfx.PlayOn(target);

            // Each entry plays for its own durations seconds and is stopped before the next one
            // begins; for example, entries of 1 s and 2 s run for 3 s in total.
            yield return new WaitForSeconds(VfxData[i].durations);
            
            vfx.Stop();
        }

        yield break;
    }
}
