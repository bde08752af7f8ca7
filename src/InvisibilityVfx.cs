/*
 * Swaps a player's body and middle trail materials for the stealth material, carrying over the
 * body texture, and restores the saved materials on Stop. Other players' renderers are disabled as
 * well, so only the local player sees the stealth look.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenuAttribute(fileName = "InvisibilityVfx", menuName = "Game/Vfx/Invisibility", order = 1)]
public class InvisibilityVfx : BuffVfx
{
    public Material stealthMaterial;

    private Material _dballMaterial;
    private Material _trailMaterial;
    private Player _target;
    
    public override void PlayOn(Player target)
    {
        isPlayed = false;

        _target = target;

        // Saved before the swap so that Stop can restore them.
        _dballMaterial = target.bodyRenderer.material;
        _trailMaterial = target.trailMiddle.material;

        // stealthMaterial is one asset shared by every use, so each PlayOn overwrites the texture
        // for all players wearing it.
        stealthMaterial.SetTexture("_MainTex", target.bodyRenderer.material.GetTexture("_MainTex"));

        target.bodyRenderer.material = stealthMaterial;
        target.trailMiddle.material = stealthMaterial;

        if (!target.data.isLocal)
        {
            target.bodyRenderer.enabled = false;
            target.trailMiddle.enabled = false;
        }
    }

    public override void Stop()
    {
        if (isPlayed)
            return;
        if (_target == null)
            return;

        _target.bodyRenderer.material = _dballMaterial;
        _target.trailMiddle.material = _trailMaterial;

        if (!_target.data.isLocal)
        {
            _target.bodyRenderer.enabled = true;
            _target.trailMiddle.enabled = true;
        }

        isPlayed = true;
    }

    public override void InitializePool()
    {
     
    }
}
