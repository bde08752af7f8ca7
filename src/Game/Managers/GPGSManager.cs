/*
 * Sets up Google Play Games with saved games and an ID token request, makes it the active Social
 * platform, then starts sign-in. On success, its popups are moved to the bottom of the screen. The
 * optional callback gets the sign-in result whether it succeeded or not.
 */
using UnityEngine;
using Garmerel.Utils;
using Game.Ui;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using Game.Network;
using Game.Managers;
using System;
using Game.Handlers;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;
using Garmerel.Native.Crossplatform;
using Game.User;

namespace Game.Managers
{
    public class GPGSManager : Singleton<GPGSManager>
    {
        private bool _isInited = false;

        public void Initialize(Action<bool> callback = null)
        {
            Debug.LogFormat("GPGS init");
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .RequestServerAuthCode(false)
                .RequestIdToken()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            // This is set before the sign-in result arrives, so it marks that the platform was
            // activated, not that the user signed in.
            _isInited = true;
            Social.localUser.Authenticate((bool success) => 
            {                
                if(success)
                {
                    ((PlayGamesPlatform)Social.Active).SetGravityForPopups(Gravity.BOTTOM);
                }

                if (callback != null)
                    callback.Invoke(success);
            });
        }
    }
}
