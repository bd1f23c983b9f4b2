/*
 * Story button that links to the store page on Facebook and to the app website on any other
 * provider, ignoring StoryUrl.
 */
using Assets.Scripts.Social;

namespace Assets.Scripts.Social {
    public class PostMainMenuButtonComponent : PostStoryComponent {
        protected override string formatStoryUrl(string url)
        {
            if(Provider == SocialDataComponent.SocialProvider.Facebook) {
                return Constants.APP_STORE_URL;
            }
            return Constants.APP_WEBSITE;
        }
    }
}
