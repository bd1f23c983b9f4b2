// Stand-in for the Google Play Games plugin for Unity (sign-in and achievements service, not rebuilt): the platform
// that Activate puts behind Unity's Social API; it signs its local user in and out and records reports as the
// stand-in's local platform does.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public void SignOut()
        {
            ((LocalUser)localUser).SignOut();
        }
    }
}
