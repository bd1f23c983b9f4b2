/*
 * Wraps Soomla Profile in a scene singleton that tracks which providers are available and logged
 * in, and turns Soomla's callbacks into C# events. Start subscribes to ProfileEvents and
 * initializes Soomla; the initialized callback probes Facebook and Twitter, records existing
 * logins and sets Initialized. ProfileLogIn reuses a known login or starts one, with _loggingIn
 * allowing one pending login at a time. Publish calls only send a request and report whether it
 * was sent; the outcome arrives later as PostSucceeded or PostFailed. OnDestroy unsubscribes.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Analytics;
using UnityEngine;
using Soomla.Profile;

namespace Assets.Scripts.Social {
public class MidabexProfileController : MonoBehaviour {
   #region Variables.
   /// <summary>
   /// Set by the first Awake, and cleared in OnDestroy only if it still points to this object.
   /// </summary>
   private static MidabexProfileController _instance;
   #endregion

   #region State.
   /// <summary>
   /// Cached login state per provider, lazily created through LoggedIn. A login sets its entry to
   /// true and a finished logout sets it back to false.
   /// </summary>
   private Dictionary<Provider, bool> _loggedIn;

   /// <summary>
   /// True while a Soomla login started by ProfileLogIn is pending; blocks any second login.
   /// </summary>
   private bool _loggingIn;

   public event EventHandler<LoginFailedEventArgs>       LoginFailed;
   public event EventHandler<LoginSucceededEventArgs>    LoginSucceeded;
   public event EventHandler<PostSucceededEventArgs>     PostSucceeded;
   public event EventHandler<PostFailedEventArgs>        PostFailed;
   public event EventHandler<LoggingInEventArgs>         LoggingIn;

   private Dictionary<Provider, bool> LoggedIn {
      get { return _loggedIn ?? (_loggedIn = new Dictionary<Provider, bool>()); }
   }
   public bool CurrentLoggingIn { get { return _loggingIn; } }
   #endregion

   #region Accessing.
   public static bool Instanciated() {
      return _instance != null;
   }

   /// <summary>
   /// Logs an error and returns null when no controller exists; Instanciated() tests for one
   /// without the error.
   /// </summary>
   public static MidabexProfileController Instance {
      get {
         if (_instance == null) {
            GameMgr.Error("MidabexProfileController no instanciado.");
            return null;
         }
         return _instance;
      }
   }

   // Use this for initialization
   protected void Awake() {
      // A second controller destroys only this component, not its GameObject, and the first
      // instance is kept.
      if (_instance != null) {
         Destroy(this);
         return;
      } 
      _instance = this;
   }

   // Cleanup
   protected void OnDestroy() {
      if (this == _instance) {
         _instance = null;
      }
      ProfileEvents.OnSoomlaProfileInitialized     -= OnSoomlaProfileInitialized;
      ProfileEvents.OnUserRatingEvent              -= OnUserRatingEvent;
      ProfileEvents.OnUserProfileUpdated           -= OnUserProfileUpdated;
      ProfileEvents.OnLoginStarted                 -= OnLoginStarted;
      ProfileEvents.OnLoginFinished                -= OnLoginFinished;
      ProfileEvents.OnLoginCancelled               -= OnLoginCancelled;
      ProfileEvents.OnLoginFailed                  -= OnLoginFailed;
      ProfileEvents.OnLogoutStarted                -= OnLogoutStarted;
      ProfileEvents.OnLogoutFinished               -= OnLogoutFinished;
      ProfileEvents.OnLogoutFailed                 -= OnLogoutFailed;
      ProfileEvents.OnSocialActionStarted          -= OnSocialActionStarted;
      ProfileEvents.OnSocialActionFinished         -= OnSocialActionFinished;
      ProfileEvents.OnSocialActionCancelled        -= OnSocialActionCancelled;
      ProfileEvents.OnSocialActionFailed           -= OnSocialActionFailed;
   }

   /// <summary>
   /// Set once OnSoomlaProfileInitialized has probed both providers.
   /// </summary>
   public bool Initialized { get; private set; }

   #endregion

   #region Twitter.
   public bool TwitterAvailable { get; private set; }
   #endregion
   #region Facebook.
   public bool FacebookAvailable { get; private set; }
   #endregion

   #region Availability.
   /// <summary>
   /// Reports false for any provider other than Facebook and Twitter.
   /// </summary>
   public bool isAvailable(Provider provider) {
      if (provider == Provider.FACEBOOK) {
         return FacebookAvailable;
      } else if (provider == Provider.TWITTER) {
         return TwitterAvailable;
      }
      return false;
   }

   private void setAvailable(Provider provider, bool newValue) {
      if (provider == Provider.FACEBOOK) {
         FacebookAvailable = newValue;
      } else if (provider == Provider.TWITTER) {
         TwitterAvailable = newValue;
      }
   }
   #endregion

   private void Start() {
      // Handlers are attached before Initialize so the initialized callback and any early login
      // events are not missed.
      ProfileEvents.OnSoomlaProfileInitialized     += OnSoomlaProfileInitialized;
      ProfileEvents.OnUserRatingEvent              += OnUserRatingEvent;
      ProfileEvents.OnUserProfileUpdated           += OnUserProfileUpdated;
      ProfileEvents.OnLoginStarted                 += OnLoginStarted;
      ProfileEvents.OnLoginFinished                += OnLoginFinished;
      ProfileEvents.OnLoginCancelled               += OnLoginCancelled;
      ProfileEvents.OnLoginFailed                  += OnLoginFailed;
      ProfileEvents.OnLogoutStarted                += OnLogoutStarted;
      ProfileEvents.OnLogoutFinished               += OnLogoutFinished;
      ProfileEvents.OnLogoutFailed                 += OnLogoutFailed;
      ProfileEvents.OnSocialActionStarted          += OnSocialActionStarted;
      ProfileEvents.OnSocialActionFinished         += OnSocialActionFinished;
      ProfileEvents.OnSocialActionCancelled        += OnSocialActionCancelled;
      ProfileEvents.OnSocialActionFailed           += OnSocialActionFailed;

      // A failure to initialize is only logged, and Start continues.
      try {
         SoomlaProfile.Initialize();
      }  catch (Exception e) {
         UnityEngine.Debug.LogException(e);
      }

      _loggingIn = false;
   }

   /// <summary>
   /// There are three paths. A login already cached here succeeds at once with the stored profile.
   /// A login Soomla already has is cached and succeeds the same way. Otherwise LoggingIn fires
   /// with true and a Soomla login starts, whose outcome arrives through OnLoginFinished,
   /// OnLoginFailed or OnLoginCancelled. While one login is pending, further calls fail at once
   /// without affecting it.
   /// </summary>
   public void ProfileLogIn(Provider provider) {
      if (_loggingIn) {
         OnProfileLoginFailed(new LoginFailedEventArgs(provider, "Already logging in a different provider", false, string.Empty));
         return;
      }
      
      if (IsLoggedInProvider(provider)) {
         UserProfile storedUserProfile = SoomlaProfile.GetStoredUserProfile(provider);
         OnProfileLoginSucceeded(new LoginSucceededEventArgs(storedUserProfile, false, string.Empty));
      } else if (SoomlaProfile.IsLoggedIn(provider)) {
         SetLoggedIn(provider);
         UserProfile userProfile = SoomlaProfile.GetStoredUserProfile(provider);
         OnProfileLoginSucceeded(new LoginSucceededEventArgs(userProfile, false, string.Empty));
      } else {
         OnLoggingIn(new LoggingInEventArgs(provider, true));

         // Set just before the Soomla call, which reports back later through the login callbacks.
         _loggingIn = true;
         SoomlaProfile.Login(provider, string.Empty);
      }
   }

   /// <summary>
   /// Reads only the local cache. It stays false until a login is seen here or found by the
   /// initialization probe.
   /// </summary>
   public bool IsLoggedInProvider(Provider provider) {
      bool loggedIn;
      return LoggedIn.TryGetValue(provider, out loggedIn) && loggedIn;
   }

   #region Login.
   private void OnLoginStarted (Provider provider, bool autoLogin, string payload) {
      
   }
   
   /// <summary>
   /// Failure and cancel both clear the pending flag, fire LoggingIn with false and then raise
   /// LoginFailed; a cancel uses a fixed message.
   /// </summary>
   private void OnLoginFailed (Provider provider, string message, bool autoLogin, string payload) {
      _loggingIn = false;
      OnLoggingIn(new LoggingInEventArgs(provider, false));

      OnProfileLoginFailed(new LoginFailedEventArgs(provider, message, autoLogin, payload));
   }
   
   private void OnLoginCancelled (Provider provider, bool autoLogin, string payload) {
      _loggingIn = false;
      OnLoggingIn(new LoggingInEventArgs(provider, false));

      OnProfileLoginFailed(new LoginFailedEventArgs(provider, "User cancelled", autoLogin, payload));
   }

   /// <summary>
   /// Caches the login before clearing the flag, so LoginSucceeded handlers already see
   /// IsLoggedInProvider as true.
   /// </summary>
   private void OnLoginFinished (UserProfile userProfile, bool autoLogin, string payload) {
      SetLoggedIn(userProfile.Provider);

      _loggingIn = false;
      OnLoggingIn(new LoggingInEventArgs(userProfile.Provider, false));

      OnProfileLoginSucceeded(new LoginSucceededEventArgs(userProfile, autoLogin, payload));
   }

   protected virtual void OnProfileLoginFailed(LoginFailedEventArgs e) {
      if (LoginFailed != null) {
         LoginFailed(this, e);
      }
   }

   protected virtual void OnProfileLoginSucceeded(LoginSucceededEventArgs e) {
      if (LoginSucceeded != null) {
         LoginSucceeded(this, e);
      }
   }

   protected virtual void OnLoggingIn(LoggingInEventArgs e) {
      if (LoggingIn != null) {
         LoggingIn(this, e);
      }
   }
   #endregion

   #region Post status.
   /// <summary>
   /// Publica un mensaje de estado en el proveedor indicado.
   /// </summary>
   /// <param name="provider"></param>
   /// <param name="message"></param>
   /// <param name="confirmationMessage"></param>
   /// <returns></returns>
   public bool PublishStatus(Provider provider, string message, string confirmationMessage = null) {
      // Returns false without calling Soomla when the provider isn't cached as logged in or the
      // message is null or empty. True only means the request was sent.
      if (!IsLoggedInProvider(provider)) {
         return false;
      }

      if (String.IsNullOrEmpty(message)) {
         GameMgr.Warning("MidabexProfileController: PublishStatus con mensaje vacío. No se hace nada.");
         return false;
      }

      // A confirmation message switches to the variant that shows it; an empty one counts as none.
      if (String.IsNullOrEmpty(confirmationMessage)) {
         SoomlaProfile.UpdateStatus(provider, message);
      } else {
         SoomlaProfile.UpdateStatusWithConfirmation(provider, message, string.Empty, null, confirmationMessage);
      }

      return true;
   }

   public bool FacebookPublishStatus(string message, string confirmationMessage) {
      return PublishStatus(Provider.FACEBOOK, message, confirmationMessage);
   }
   public bool TwitterPublishStatus(string message, string confirmationMessage) {
      return PublishStatus(Provider.TWITTER, message, confirmationMessage);
   }

   /// <summary>
   /// Unlike PublishStatus, only a null message is rejected, so an empty one is posted. Null
   /// optional fields are sent as empty strings.
   /// </summary>
   public bool PublishStory(Provider provider, string message,
                            string storyName, string storyCaption, string storyDescription,
                            string link, string imageUrl, string confirmationMessage = null) {
      if (!IsLoggedInProvider(provider)) {
         return false;
      }

      if (message == null) {
         GameMgr.Warning("MidabexProfileController: PublishStory con mensaje vacío. No se hace nada.");
         return false;
      }

      if (string.IsNullOrEmpty(confirmationMessage)) {
         SoomlaProfile.UpdateStory(provider, message,
            storyName ?? string.Empty, storyCaption ?? string.Empty, storyDescription ?? string.Empty,
            link ?? string.Empty, imageUrl ?? string.Empty);
      } else {
         SoomlaProfile.UpdateStoryWithConfirmation(provider, message,
            storyName ?? string.Empty, storyCaption ?? string.Empty, storyDescription ?? string.Empty,
            link ?? string.Empty, imageUrl ?? string.Empty, null, null, confirmationMessage);
      }

      return true;
   }

   public bool FacebookPublishStory(string message,
                                    string storyName, string storyCaption, string storyDescription,
                                    string link, string imageUrl, string confirmationMessage) {
      return PublishStory(Provider.FACEBOOK, message, storyName, storyCaption, storyDescription, link, imageUrl, confirmationMessage);
   }
   public bool TwitterPublishStory(string message,
                                   string storyName, string storyCaption, string storyDescription,
                                   string link, string imageUrl, string confirmationMessage) {
      return PublishStory(Provider.TWITTER, message, storyName, storyCaption, storyDescription, link, imageUrl, confirmationMessage);
   }

   /// <summary>
   /// Publica la captura de pantalla mediante el proveedor indicado.
   /// </summary>
   /// <param name="mb"></param>
   /// <param name="provider"></param>
   /// <param name="title"></param>
   /// <param name="message"></param>
   /// <returns></returns>
   public bool PublishCurrentScreenshot(MonoBehaviour mb, Provider provider, string title, string message) {
      // Same logged-in check; a null title or message becomes an empty string, and mb is handed to
      // Soomla for the capture.
      if (!IsLoggedInProvider(provider)) {
         return false;
      }

      SoomlaProfile.UploadCurrentScreenShot(mb, provider, title ?? string.Empty, message ?? string.Empty);

      return true;
   }
   #endregion

   #region Social Actions.
   /// <summary>
   /// Failures and cancels both reach PostFailed; a cancel carries a null message.
   /// </summary>
   private void OnSocialActionFailed (Provider provider, SocialActionType socialActionType, string message, string payload) {
      OnPostFailed(new PostFailedEventArgs(provider, socialActionType, payload, message));
   }
   
   private void OnSocialActionCancelled (Provider provider, SocialActionType socialActionType, string payload) {
      OnPostFailed(new PostFailedEventArgs(provider, socialActionType, payload, null));
   }
   
   /// <summary>
   /// Every finished Soomla social action counts as a successful post, whatever its type.
   /// </summary>
   private void OnSocialActionFinished (Provider provider, SocialActionType socialActionType, string payload) {
      OnPostSucceeded(new PostSucceededEventArgs(provider, socialActionType));
   }

   private void OnSocialActionStarted (Provider provider, SocialActionType socialActionType, string payload) {

   }
   #endregion

   #region Logout.
   private void OnLogoutFailed (Provider provider, string message) {
      
   }
   
   private void OnLogoutFinished (Provider provider) {
      LoggedIn[provider] = false;
   }
   
   private void OnLogoutStarted (Provider provider) {
      
   }
   #endregion

   private void OnUserProfileUpdated(UserProfile userProfile) {
      
   }

   private void OnUserRatingEvent() {

   }

   /// <summary>
   /// A provider counts as available when asking Soomla whether it is logged in doesn't throw, and
   /// a logged-in one is also cached. Stored profiles are then checked for available providers
   /// only, and Initialized is set last.
   /// </summary>
   private void OnSoomlaProfileInitialized() {
      try {
         if (SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)) {
            SetLoggedIn(Provider.FACEBOOK);
         }
         FacebookAvailable = true;
      } catch (Exception) {
         FacebookAvailable = false;
      }

      try {
         if (SoomlaProfile.IsLoggedIn(Provider.TWITTER)) {
            SetLoggedIn(Provider.TWITTER);
         }
         TwitterAvailable = true;
      } catch (Exception) {
         TwitterAvailable = false;
      }

      if (FacebookAvailable) {
         checkStoredProfile(Provider.FACEBOOK);
      }
      if (TwitterAvailable) {
         checkStoredProfile(Provider.TWITTER);
      }

      Initialized = true;
   }

   /// <summary>
   /// Adds or overwrites the cache entry, so a repeated login for the same provider keeps a single
   /// entry.
   /// </summary>
   private void SetLoggedIn(Provider provider) {
      Dictionary<Provider,bool> loggedIn = LoggedIn;
      if (loggedIn.ContainsKey(provider)) {
         loggedIn[provider] = true;
      } else {
         loggedIn.Add(provider, true);
      }
   }

   #region Posting.
   /// <summary>
   /// When the analytics controller exists, counts the publication per provider before raising
   /// PostSucceeded. Providers other than Facebook and Twitter are not counted.
   /// </summary>
   protected virtual void OnPostSucceeded(PostSucceededEventArgs args) {
      var analyticsController = MidabexAnalyticsController.Instance;
      if (analyticsController != null) {
         if (args.Provider == Provider.FACEBOOK) {
            analyticsController.SendFacebookPublication();
         } else if (args.Provider == Provider.TWITTER) {
            analyticsController.SendTwitterPublication();
         }
      }

      if (PostSucceeded != null) {
         PostSucceeded(this, args);
      }
   }
   
   protected virtual void OnPostFailed(PostFailedEventArgs args) {
      if (PostFailed != null) {
         PostFailed(this, args);
      }
   }
   #endregion

   /// <summary>
   /// Looks up the stored profile and passes it on only when one exists.
   /// </summary>
   private void checkStoredProfile(Provider provider) {
      UserProfile userProfile = SoomlaProfile.GetStoredUserProfile(provider);
      if (userProfile != null) {
         updateUserAnalytics(userProfile);
      }
   }

   private string userProfile2str(UserProfile userProfile) {
      if (userProfile == null) {
         return "<null>";
      }
      return string.Format("\tUser Name: {0} {1} \tGender: '{2}' \tBirthday: '{3}' ", userProfile.FirstName, userProfile.LastName, userProfile.Gender, userProfile.Birthday);
   }

   private void updateUserAnalytics(UserProfile userProfile) {
      // Ya no se usa el analytics propietario de Soomla para nada
   }
}
}
