/*
 * Base for social buttons: on click it logs in to the component's provider when needed, then hands
 * over to the subclass's onAction. The button is interactable only while three conditions hold
 * together: the device has internet reachability, the profile controller is not in the middle of a
 * login, and this button has no action of its own under way. Reachability is polled once per
 * second while the component is enabled, and again whenever the application regains focus. Login
 * progress comes from the controller's LoggingIn event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Scripts.Social;

namespace Assets.Scripts.Social {
    [RequireComponent(typeof(SocialDataComponent), typeof(Button), typeof(RectTransform))]
    public abstract class SocialButtonComponent : MonoBehaviour {
        /// <summary>
        /// Starts false, so the button stays disabled until the first reachability check. That
        /// check runs right away, because StartCoroutine executes the coroutine up to its first
        /// yield.
        /// </summary>
        private bool internetAvailable = false;
        private bool inLogging = false;
        private bool inAction = false;
        private IEnumerator inetCheckingCoroutine;

        private SocialDataComponent _socialDataComponent;

        protected SocialDataComponent.SocialProvider Provider {
            get
            {
                return _socialDataComponent.Provider;
            }
        }

        protected Soomla.Profile.Provider SoomlaProvider {
            get
            {
                return _socialDataComponent.SoomlaProvider;
            }
        }

        protected abstract void onAction();

        private void Start() {
            _socialDataComponent = GetComponent<SocialDataComponent>();
            Soomla.Profile.Provider soomlaProvider = _socialDataComponent.SoomlaProvider;

            Button boton = GetComponent<Button>();
            if(boton == null) {
                UnityEngine.Debug.LogError(gameObject.name + " no tiene el componente Button. PostComment no funcionará.");
                Destroy(this);
                return;
            }

            // Without support for the provider in the build, the whole GameObject is deactivated
            // and no click handler is attached.
            if(!MidabexProfileController.Instance.isAvailable(soomlaProvider)) {
                UnityEngine.Debug.LogError(gameObject.name +
                    ": no hay soporte para " + soomlaProvider + " en esta build. Deshabilito el botón.");

                gameObject.SetActive(false);
                return;
            }

            boton.onClick.AddListener(loginAndPost);
            updateInteractable();
        }

        private void OnApplicationFocus(bool focusStatus) {
            if(focusStatus) {
                updateInternetAvailability();
            }
        }

        private void OnEnable() {
            MidabexProfileController.Instance.LoggingIn += ProfileControllerOnLoggingIn;
            // Reads the current login state on enable, because a LoggingIn event raised while the
            // component was disabled was not received.
            inLogging = MidabexProfileController.Instance.CurrentLoggingIn;

            inetCheckingCoroutine = PeriodicallyCheckInternetConnection();
            StartCoroutine(inetCheckingCoroutine);

            updateInteractable();
        }

        private void OnDisable() {
            StopCoroutine(inetCheckingCoroutine);
            // Unsubscribes only when Instanciated() reports an existing controller, instead of
            // going through Instance.
            if(MidabexProfileController.Instanciated()) {
                MidabexProfileController.Instance.LoggingIn -= ProfileControllerOnLoggingIn;
            }
            if(inAction) {
                GameMgr.Warning("Deshabilitando " + gameObject.name + " cuando había una operación en marcha.");
            }
        }

        private void ProfileControllerOnLoggingIn(object sender, LoggingInEventArgs args) {
            inLogging = args.Starting;
            updateInteractable();
        }

        private void ProfileControllerOnLoginFailed(object sender, LoginFailedEventArgs args) {
            MidabexProfileController.Instance.LoginFailed -= ProfileControllerOnLoginFailed;
            MidabexProfileController.Instance.LoginSucceeded -= ProfileControllerOnLoginSucceeded;
            GameMgr.Warning("Login into " + args.Provider + " failed: " + args.Message);
            endAction();
            onLoginFailed();
        }

        private void ProfileControllerOnLoginSucceeded(object sender, LoginSucceededEventArgs loginSucceededEventArgs) {
            MidabexProfileController.Instance.LoginFailed -= ProfileControllerOnLoginFailed;
            MidabexProfileController.Instance.LoginSucceeded -= ProfileControllerOnLoginSucceeded;
            onAction();
        }

        /// <summary>
        /// Clears the in-progress flag and re-enables the button if the other two conditions allow
        /// it. The failed-login path calls it here; after onAction, the button stays disabled until
        /// the subclass calls endAction.
        /// </summary>
        protected void endAction() {
            inAction = false;
            updateInteractable();
        }

        /// <summary>
        /// Marks the action as under way before anything else, so repeated clicks are blocked. When
        /// not logged in, both login events are subscribed as a one-shot pair: whichever fires
        /// first removes both handlers, so a later login elsewhere does not trigger this button.
        /// </summary>
        private void loginAndPost() {
            inAction = true;
            updateInteractable();
            MidabexProfileController controller = MidabexProfileController.Instance;
            if(!controller.IsLoggedInProvider(SoomlaProvider)) {
                controller.LoginFailed += ProfileControllerOnLoginFailed;
                controller.LoginSucceeded += ProfileControllerOnLoginSucceeded;
                controller.ProfileLogIn(SoomlaProvider);
            } else {
                onAction();
            }
        }

        protected virtual void onLoginFailed() {
        }

        private IEnumerator PeriodicallyCheckInternetConnection() {
            while(true) {
                updateInternetAvailability();
                yield return new WaitForSeconds(1.0f);
            }
        }

        private void updateInternetAvailability() {
            bool newAvailable = Application.internetReachability != NetworkReachability.NotReachable;
            if(newAvailable != internetAvailable) {
                internetAvailable = newAvailable;
                updateInteractable();
            }
        }

        private void updateInteractable() {
            GetComponent<Button>().interactable = internetAvailable && !inLogging && !inAction;
        }
    }
}
