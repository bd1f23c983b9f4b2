/*
 * Event argument types for the profile controller's login and posting events; each one is set in
 * its constructor and read-only afterwards.
 */
using System;
using Soomla.Profile;

namespace Assets.Scripts.Social
{
    /// <summary>
    /// Carries the provider, action type, payload and error text of a failed social post.
    /// </summary>
    public class PostFailedEventArgs : EventArgs
    {
        public Provider Provider { get; private set; }
        public SocialActionType SocialActionType { get; private set; }
        public string Payload { get; private set; }
        public string Message { get; private set; }

        public PostFailedEventArgs(Provider provider, SocialActionType socialActionType, string payload, string message)
        {
            Provider = provider;
            SocialActionType = socialActionType;
            Payload = payload;
            Message = message;
        }
    }

    public class LoginSucceededEventArgs : EventArgs
    {
        public UserProfile UserProfile { get; private set; }
        public bool Autologin { get; private set; }
        public string Payload { get; private set; }

        public LoginSucceededEventArgs(UserProfile userProfile, bool autologin, string payload)
        {
            UserProfile = userProfile;
            Autologin = autologin;
            Payload = payload;
        }
    }

    /// <summary>
    /// The login handlers in SocialButtonComponent and SocialActionComponent log Provider and
    /// Message, then unsubscribe from both login events.
    /// </summary>
    public class LoginFailedEventArgs : EventArgs
    {
        public Provider Provider { get; private set; }
        public string Message { get; private set; }
        public bool Autologin { get; private set; }
        public string Payload { get; private set; }

        public LoginFailedEventArgs(Provider provider, string message, bool autologin, string payload)
        {
            Provider = provider;
            Message = message;
            Autologin = autologin;
            Payload = payload;
        }
    }

    public class LoggingInEventArgs : EventArgs
    {
        public Provider Provider { get; private set; }
        /// <summary>
        /// SocialButtonComponent treats Starting as meaning a login is now in progress and keeps
        /// its button disabled while it is true.
        /// </summary>
        public bool Starting { get; private set; }

        public LoggingInEventArgs(Provider provider, bool starting)
        {
            Provider = provider;
            Starting = starting;
        }
    }
}
