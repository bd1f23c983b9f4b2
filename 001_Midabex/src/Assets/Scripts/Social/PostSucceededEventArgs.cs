/*
 * Carries the provider and social action type of a finished social action, raised by the profile
 * controller's PostSucceeded event.
 */
namespace Assets.Scripts.Social {
using System;
using Soomla.Profile;

public class PostSucceededEventArgs : EventArgs {
   public PostSucceededEventArgs(Provider provider, SocialActionType socialActionType) {
      Provider = provider;
      SocialActionType = socialActionType;
   }

   public Provider Provider { get; private set; }
   public SocialActionType SocialActionType { get; private set; }
}
}
