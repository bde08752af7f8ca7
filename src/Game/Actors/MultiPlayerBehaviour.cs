/*
 * Sets a player's mass in a networked match. It derives a second radius from the mass and a scale
 * in RemoteMutableData control data, shows the mass on the HUD for the local player, and tweens
 * the visual to the passed radius. When the tween ends, it refreshes the camera and the trail.
 */
using System;
using DG.Tweening;
using Garmerel.Utils;
using Game.Match;
using Game.Network.RuntimeData;
using RuntimeData = Game.Network.RuntimeData;
using UnityEngine;

namespace Game.Actors
{
    public class MultiPlayerBehaviour : IPlayerBehaviour
    {
        private float _distancePerScale;
        private Player _player;

        public void SetMass(float val, float radius, Player applyTo)
        {
            applyTo.data.Mass = val;

            // radius2 is the CalculateRadius result times the remote client scale; it, not the
            // radius argument, goes to UpdatePower and data.radius.
            float radius2 = applyTo.CalculateRadius(applyTo.data.Mass) * RuntimeData.RemoteMutableData.controlData.response.control.client.scale;
            applyTo.UpdatePower(radius2);
            if (applyTo.data.isLocal)
            {
                FastSingleton<GMatch>.Instance.levelController.uiGameController.SetHudMass(Mathf.RoundToInt(applyTo.data.Mass * 100f).ToString());
            }
            // Set once, on the first call that still finds it near zero: camera distance divided
            // by radius2.
            if (Math.Abs(_distancePerScale) < 0.001f)
            {
                _distancePerScale = FastSingleton<GMatch>.Instance.levelController.camController.distance/radius2;
            }
            applyTo.data.radius = radius2;

            // _player holds the player from the latest call, and OnSetRadiusComplete reads it when
            // the 0.2 s tween ends.
            _player = applyTo;
            applyTo.visualContainer.transform.DOScale(radius, 0.2f).SetEase(Ease.Linear).OnComplete(OnSetRadiusComplete).Play();
        }

        void OnSetRadiusComplete()
        {
            if (_player.data.isLocal)
            {
                _player.RecalculateCameraDistance();
            }
            _player.UpdateTrail();
        }
    }
}
