/*
 * A panel that, on registration, runs the base registration and then prepares its UI transition;
 * it adds nothing else.
 */
using UnityEngine;
using Game.Managers;
using UnityEngine.UI;
using Game.User;
using Garmerel.Utils;
using UnityEngine.Events;
using DG.Tweening;
using Game.Network;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;


namespace Game.UI
{
    public class MenuRootPanel : Panel
    {
        public override void OnRegister()
        {
            base.OnRegister();
            UiTransition.Initialize();
        }
    }
}
