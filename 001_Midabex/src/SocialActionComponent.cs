/*
 * Base for social actions started from code rather than by a button. LoginAndAction logs in to the
 * component's provider if needed, then calls the subclass's OnAction. Unlike
 * SocialButtonComponent, it keeps no interactable or in-progress state.
 */
using UnityEngine;
using Assets.Scripts.Social;

[RequireComponent(typeof(SocialDataComponent))]
public abstract class SocialActionComponent : MonoBehaviour {
    private SocialDataComponent _socialDataComponent;

    public void LoginAndAction()
    {
        var controller = MidabexProfileController.Instance;
        // When not logged in, both login events are subscribed as a one-shot pair; whichever fires
        // first removes both handlers before going on.
        if(!controller.IsLoggedInProvider(SoomlaProvider)) {
            controller.LoginFailed += ProfileControllerOnLoginFailed;
            controller.LoginSucceeded += ProfileControllerOnLoginSucceeded;
            controller.ProfileLogIn(SoomlaProvider);
        } else {
            OnAction();
        }
    }

    /// <summary>
    /// Provider and SoomlaProvider read this cached component, so they can be used only after Awake
    /// has run.
    /// </summary>
    private void Awake() {
        _socialDataComponent = GetComponent<SocialDataComponent>();
    }

    private void ProfileControllerOnLoginFailed(object sender, LoginFailedEventArgs args) {
        MidabexProfileController.Instance.LoginFailed -= ProfileControllerOnLoginFailed;
        MidabexProfileController.Instance.LoginSucceeded -= ProfileControllerOnLoginSucceeded;
        GameMgr.Warning("Login into " + args.Provider + " failed: " + args.Message);
        OnLoginFailed();
    }

    private void ProfileControllerOnLoginSucceeded(object sender, LoginSucceededEventArgs args) {
        MidabexProfileController.Instance.LoginFailed -= ProfileControllerOnLoginFailed;
        MidabexProfileController.Instance.LoginSucceeded -= ProfileControllerOnLoginSucceeded;
        OnAction();
    }

    protected abstract void OnAction();

    /// <summary>
    /// Called after a failed login has been logged; it does nothing unless overridden.
    /// </summary>
    protected virtual void OnLoginFailed() {
    }


    protected SocialDataComponent.SocialProvider Provider {
        get {
            return _socialDataComponent.Provider;
        }
    }

    protected Soomla.Profile.Provider SoomlaProvider {
        get {
            return _socialDataComponent.SoomlaProvider;
        }
    }
}
