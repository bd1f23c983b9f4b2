// Stand-in for Soomla Profile (social sign-in and posting service, not rebuilt): a provider logs in as the local user
// (kept in Soomla's key-value storage), each status, story and screenshot post is recorded in Posts, and the profile
// events fire as the service would fire them. A provider in FailingProviders fails its logins and posts.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
    public static class ProfileSettings
    {
        public static string TwitterConsumerKey = "";
        public static string TwitterConsumerSecret = "";
    }

    public sealed class Provider
    {
        public static readonly Provider FACEBOOK = new Provider("facebook");
        public static readonly Provider TWITTER = new Provider("twitter");

        readonly string name;

        Provider(string name) { this.name = name; }

        public override string ToString() => name;
    }

    public enum SocialActionType { UPDATE_STATUS, UPDATE_STORY, UPLOAD_IMAGE }

    public class UserProfile
    {
        public Provider Provider { get; }
        public string FirstName { get; }
        /// <summary>
        /// In this stub LastName, Gender and Birthday are always empty and FirstName is the local
        /// account name; the real Soomla profile fills them from the provider's account.
        /// </summary>
        public string LastName => "";
        public string Gender => "";
        public string Birthday => "";

        internal UserProfile(Provider provider, string firstName)
        {
            Provider = provider;
            FirstName = firstName;
        }
    }

    // One post that reached the provider: the message, then the other texts of the action (story name, caption,
    // description, link, picture; screenshot title).
    public class SocialPost
    {
        public Provider Provider { get; }
        public SocialActionType Type { get; }
        public string Message { get; }
        public string[] Details { get; }

        internal SocialPost(Provider provider, SocialActionType type, string message, string[] details)
        {
            Provider = provider;
            Type = type;
            Message = message;
            Details = details;
        }
    }

    public static class ProfileEvents
    {
        public static Action OnSoomlaProfileInitialized = delegate { };
        public static Action<UserProfile> OnUserProfileUpdated = delegate { };
        public static Action<Provider, bool, string> OnLoginStarted = delegate { };
        public static Action<UserProfile, bool, string> OnLoginFinished = delegate { };
        public static Action<Provider, string, bool, string> OnLoginFailed = delegate { };
        public static Action<Provider> OnLogoutStarted = delegate { };
        public static Action<Provider> OnLogoutFinished = delegate { };
        public static Action<Provider, SocialActionType, string> OnSocialActionStarted = delegate { };
        public static Action<Provider, SocialActionType, string> OnSocialActionFinished = delegate { };
        public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed = delegate { };
        // Raised by nothing here (no rating page, no user to cancel, a local logout cannot fail): present for their
        // subscribers.
        public static Action OnUserRatingEvent = delegate { };
        public static Action<Provider, bool, string> OnLoginCancelled = delegate { };
        public static Action<Provider, string> OnLogoutFailed = delegate { };
        public static Action<Provider, SocialActionType, string> OnSocialActionCancelled = delegate { };
    }

    public static class SoomlaProfile
    {
        public static readonly HashSet<Provider> FailingProviders = new HashSet<Provider>();
        public static readonly List<SocialPost> Posts = new List<SocialPost>();

        static string ProfileKey(Provider provider) => "profile." + provider + ".user";

        public static void Initialize()
        {
            // In this stub this only raises the initialized event; the real
            // SoomlaProfile.Initialize also sets up the configured social providers.
            ProfileEvents.OnSoomlaProfileInitialized();
        }

        public static bool IsLoggedIn(Provider provider) => GetStoredUserProfile(provider) != null;

        // Null when the provider has no logged-in user.
        public static UserProfile GetStoredUserProfile(Provider provider)
        {
            string user = KeyValueStorage.GetValue(ProfileKey(provider));
            return user == null ? null : new UserProfile(provider, user);
        }

        public static void Login(Provider provider, string payload = "")
        {
            ProfileEvents.OnLoginStarted(provider, false, payload);
            if (FailingProviders.Contains(provider))
            {
                ProfileEvents.OnLoginFailed(provider, "Login to " + provider + " failed", false, payload);
                return;
            }
            // Stores the operating system's user name as the logged-in user without contacting the
            // provider, unlike the real service, which signs in through the provider's own login
            // flow.
            KeyValueStorage.SetValue(ProfileKey(provider), Environment.UserName);
            UserProfile profile = GetStoredUserProfile(provider);
            Debug.Log("Soomla Profile: " + profile.FirstName + " logged in to " + provider);
            ProfileEvents.OnUserProfileUpdated(profile);
            ProfileEvents.OnLoginFinished(profile, false, payload);
        }

        public static void Logout(Provider provider)
        {
            ProfileEvents.OnLogoutStarted(provider);
            KeyValueStorage.DeleteKeyValue(ProfileKey(provider));
            ProfileEvents.OnLogoutFinished(provider);
        }

        public static void UpdateStatus(Provider provider, string status)
        {
            Post(provider, SocialActionType.UPDATE_STATUS, "", status);
        }

        // The user is taken to confirm the shown message; the reward (none from the game) is not given.
        public static void UpdateStatusWithConfirmation(Provider provider, string status, string payload, Reward reward, string customMessage)
        {
            Debug.Log("Soomla Profile: confirmed \"" + customMessage + "\"");
            Post(provider, SocialActionType.UPDATE_STATUS, payload, status);
        }

        public static void UpdateStory(Provider provider, string message, string name, string caption, string description, string link, string picture)
        {
            Post(provider, SocialActionType.UPDATE_STORY, "", message, name, caption, description, link, picture);
        }

        public static void UpdateStoryWithConfirmation(Provider provider, string message, string name, string caption, string description,
            string link, string picture, string payload, Reward reward, string customMessage)
        {
            Debug.Log("Soomla Profile: confirmed \"" + customMessage + "\"");
            Post(provider, SocialActionType.UPDATE_STORY, payload, message, name, caption, description, link, picture);
        }

        // The screen is taken at the end of the frame, on a coroutine of the given behaviour, then uploaded.
        public static void UploadCurrentScreenShot(MonoBehaviour mb, Provider provider, string title, string message)
        {
            mb.StartCoroutine(UploadAtEndOfFrame(provider, title, message));
        }

        static IEnumerator UploadAtEndOfFrame(Provider provider, string title, string message)
        {
            yield return new WaitForEndOfFrame();
            Post(provider, SocialActionType.UPLOAD_IMAGE, "", message, title);
        }

        static void Post(Provider provider, SocialActionType type, string payload, string message, params string[] details)
        {
            ProfileEvents.OnSocialActionStarted(provider, type, payload ?? "");
            if (!IsLoggedIn(provider) || FailingProviders.Contains(provider))
            {
                ProfileEvents.OnSocialActionFailed(provider, type, type + " on " + provider + " failed", payload ?? "");
                return;
            }
            Posts.Add(new SocialPost(provider, type, message, details));
            Debug.Log("Soomla Profile: " + type + " on " + provider + ": " + message);
            ProfileEvents.OnSocialActionFinished(provider, type, payload ?? "");
        }
    }
}
