// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform). The service is not
// rebuilt: Authenticate signs in the user that the start names (SocialUsers.GoogleId,
// SocialUsers.GoogleName) and fails when none is set; SignOut signs out.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        class LocalUser : ILocalUser
        {
            public string userName { get; set; }

            public string id { get; set; }

            public bool authenticated { get; set; }
        }

        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        readonly LocalUser user = new LocalUser();

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void Authenticate(Action<bool> callback)
        {
            user.authenticated = !string.IsNullOrEmpty(SocialUsers.GoogleId);
            user.id = user.authenticated ? SocialUsers.GoogleId : string.Empty;
            user.userName = user.authenticated ? SocialUsers.GoogleName : string.Empty;
            Engine.Post(() => callback(user.authenticated));
        }

        public void SignOut()
        {
            user.authenticated = false;
            user.id = user.userName = string.Empty;
        }

        public string GetUserImageUrl()
        {
            return null;
        }
    }
}
