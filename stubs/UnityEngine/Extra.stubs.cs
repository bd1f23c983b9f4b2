// Stand-in for the Unity engine (not rebuilt): the sign-out that the Play Games stand-in gives the local user.
namespace UnityEngine.SocialPlatforms
{
    public partial class LocalUser
    {
        public void SignOut()
        {
            authenticated = false;
        }
    }
}
