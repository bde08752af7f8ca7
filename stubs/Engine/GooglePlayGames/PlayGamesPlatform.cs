// Stands in for the Google Play Games plug-in's platform (GooglePlayGames.PlayGamesPlatform): sign-in stays signed out.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;

        private readonly ILocalUser _localUser = new SignedOutUser();

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        /// <summary>
        /// Makes this platform UnityEngine.Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            _localUser.Authenticate(callback);
        }

        /// <summary>
        /// Nobody is signed in, so there is no token.
        /// </summary>
        public string GetIdToken()
        {
            return string.Empty;
        }

        public void SignOut() { }

        /// <summary>
        /// The plug-in's Gravity enum is in src (GooglePlayGames.BasicApi), out of this assembly's reach.
        /// </summary>
        public void SetGravityForPopups(Enum gravity) { }
    }
}
