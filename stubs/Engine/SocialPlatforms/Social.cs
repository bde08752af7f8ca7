// Stands in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the user stays signed out.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform _active;

        public static ISocialPlatform Active
        {
            get { return _active ?? (_active = new SignedOutPlatform()); }
            set { _active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only authenticated and Authenticate(Action&lt;bool&gt;) are declared; Unity's ILocalUser
    /// also extends IUserProfile and declares friends, underage and LoadFriends.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    /// <summary>
    /// A user no service signs in: authentication always answers false.
    /// </summary>
    internal class SignedOutUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }
    }

    internal class SignedOutPlatform : ISocialPlatform
    {
        private readonly ILocalUser _localUser = new SignedOutUser();

        public ILocalUser localUser
        {
            get { return _localUser; }
        }
    }
}
