/*
 * Keeps a social button interactable only while the internet is reachable, no profile login is in
 * progress and no action is running. Start hides the object when the build has no support for the
 * provider. While the component is enabled, a coroutine polls reachability every second and the
 * login event updates the login flag. Each change recomputes the Button's interactable state.
 */
using System.Collections;
using Assets.Scripts.Social;
using Soomla.Profile;
using UnityEngine;

// ReSharper disable once CheckNamespace
/// <summary>
/// Componente para activar/desactivar el botón si no es posible interactuar con Facebook/Twitter (no hay Internet)
/// </summary>
[RequireComponent(typeof(SocialDataComponent), typeof(UnityEngine.UI.Button), typeof(RectTransform))]
public class SocialButtonEnabler : MonoBehaviour
{
    protected SocialDataComponent.SocialProvider Provider { get { return _socialDataComponent.Provider; } }
    protected Provider SoomlaProvider { get { return _socialDataComponent.SoomlaProvider; } }

    /// <summary>
    /// Starts false, so the button stays non-interactable until a check finds a connection.
    /// </summary>
    private bool internetAvailable;
    private bool inLogging;
    private bool inAction;
    private IEnumerator inetCheckingCoroutine;

    private SocialDataComponent _socialDataComponent;


    // Use this for initialization
    private void Start ()
    {
        _socialDataComponent = GetComponent<SocialDataComponent>();

        UnityEngine.UI.Button b = GetComponent<UnityEngine.UI.Button>();
        if (b == null)
        {
            Debug.LogError(gameObject.name + " no tiene el componente Button. PostComment no funcionará.");
            Destroy(this);
            return;
        }

        // Si el perfil no está soportado por el Soomla, deshabilito el botón
        if (!MidabexProfileController.Instance.isAvailable(SoomlaProvider))
        {
            Debug.LogError(gameObject.name + ": no hay soporte para " + Provider + " en esta build. Deshabilito el botón.");
            gameObject.SetActive(false);
            return;
        }

        // El objeto se deshabilita/habilita automáticamente con OnEnable y OnDisable
        updateInteractable();
    }


    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            updateInternetAvailability();
        }
    }


    private void OnEnable()
    {
        MidabexProfileController.Instance.LoggingIn += ProfileControllerOnLoggingIn;
        // Reads the current state because a login may already be running before this subscription.
        inLogging = MidabexProfileController.Instance.CurrentLoggingIn;

        // The enumerator is kept so that OnDisable can stop this exact coroutine.
        inetCheckingCoroutine = PeriodicallyCheckInternetConnection();
        StartCoroutine(inetCheckingCoroutine);

        updateInteractable();
    }

    private void OnDisable()
    {
        StopCoroutine(inetCheckingCoroutine);

        // Unsubscribes only when Instanciated reports a controller, instead of going through
        // Instance unconditionally.
        if (MidabexProfileController.Instanciated())
        {
            MidabexProfileController.Instance.LoggingIn -= ProfileControllerOnLoggingIn;
        }

        if (inAction)
        {
            GameMgr.Warning("Deshabilitando " + gameObject.name + " cuando había una operación en marcha.");
        }
    }

    private void ProfileControllerOnLoggingIn(object sender, LoggingInEventArgs args)
    {
        inLogging = args.Starting;
        updateInteractable();
    }


    private IEnumerator PeriodicallyCheckInternetConnection()
    {
        while (true)
        {
            updateInternetAvailability();
            yield return new WaitForSeconds(1.0f);
        }
    }


    private void updateInternetAvailability()
    {
        // Any reachability other than NotReachable, whether carrier data or local network, counts
        // as available.
        bool newInetStatus = !(Application.internetReachability == NetworkReachability.NotReachable);
        // The interactable state is recomputed only when availability changes, not on every poll.
        if (newInetStatus != internetAvailable)
        {
            internetAvailable = newInetStatus;
            updateInteractable();
        }
    }

    private void updateInteractable()
    {
        // All three conditions must hold. For example, being online while a login is in progress
        // gives false.
        GetComponent<UnityEngine.UI.Button>().interactable = internetAvailable
                                                             && !inLogging && !inAction;
    }
}
