/*
 * Base for a social action that posts through the profile controller and reacts to the outcome.
 * OnAction subscribes to the controller's PostFailed and PostSucceeded events, then calls the
 * subclass's DoAction. Whichever result arrives first unsubscribes both handlers and calls the
 * matching overridable hook, so each action handles one outcome.
 */
using UnityEngine;

public abstract class BasePostActionComponent : SocialActionComponent {
   #region Actions.
   protected abstract void DoAction();
   #endregion

   #region Events.
   /// <summary>
   /// Acción realizada si el post se ha completado.
   /// </summary>
   protected virtual void OnPostSucceeded() {

   }

   /// <summary>
   /// Acción a realizar si el post falla.
   /// </summary>
   /// <param name="message"></param>
   protected virtual void OnPostFailed(string message) {

   }
   #endregion

   #region MonoBehaviour.
   protected override void OnAction() {
      // Subscribing before DoAction catches a result raised during the call itself. Any post
      // result from the controller is taken as this action's.
      Assets.Scripts.Social.MidabexProfileController.Instance.PostFailed    += profileControllerOnPostFailed;
      Assets.Scripts.Social.MidabexProfileController.Instance.PostSucceeded += profileControllerOnPostSucceeded;

      DoAction();
   }

   private void profileControllerOnPostFailed(object sender, Assets.Scripts.Social.PostFailedEventArgs args) {
      unregisterProfileController();

      // Cancelled posts arrive here with a null message.
      GameMgr.Warning("Posting into "+args.Provider+" failed: "+args.Message);
      OnPostFailed(args.Message);
   }

   private void profileControllerOnPostSucceeded(object sender, Assets.Scripts.Social.PostSucceededEventArgs args) {
      unregisterProfileController();

      OnPostSucceeded();
   }

   private void unregisterProfileController() {
      Assets.Scripts.Social.MidabexProfileController.Instance.PostFailed    -= profileControllerOnPostFailed;
      Assets.Scripts.Social.MidabexProfileController.Instance.PostSucceeded -= profileControllerOnPostSucceeded;
   }
   #endregion
}
