/*
 * Button counterpart of the post action base. onAction subscribes to the profile controller's post
 * results and runs the subclass's doAction. On the first result it unsubscribes, logs any failure,
 * calls the overridable hook and then calls endAction.
 */
using UnityEngine;
using Assets.Scripts.Social;

namespace Assets.Scripts.Social {
public abstract class BasePostButtonComponent : SocialButtonComponent {

   #region Actions.
   protected abstract void doAction();
   #endregion

   #region Events.
   /// <summary>
   /// Acción realizada si el post se ha completado.
   /// </summary>
   protected virtual void onPostSucceeded() {

   }

   /// <summary>
   /// Acción a realizar si el post falla.
   /// </summary>
   /// <param name="message"></param>
   protected virtual void onPostFailed(string message) {

   }
   #endregion

   #region MonoBehaviour.
   protected override void onAction() {
      // Handlers are attached before doAction, so a result raised during it is not missed.
      MidabexProfileController.Instance.PostFailed    += ProfileControllerOnPostFailed;
      MidabexProfileController.Instance.PostSucceeded += ProfileControllerOnPostSucceeded;

      doAction();
   }

   private void ProfileControllerOnPostFailed(object sender, PostFailedEventArgs args) {
      unregisterProfileController();

      GameMgr.Warning("Posting into "+args.Provider+" failed: "+args.Message);
      onPostFailed(args.Message);
      // endAction runs after the hook on both paths, so overrides always run before it.
      endAction();
   }

   private void ProfileControllerOnPostSucceeded(object sender, PostSucceededEventArgs args) {
      unregisterProfileController();

      onPostSucceeded();
      endAction();
   }

   private void unregisterProfileController() {
      MidabexProfileController.Instance.PostFailed    -= ProfileControllerOnPostFailed;
      MidabexProfileController.Instance.PostSucceeded -= ProfileControllerOnPostSucceeded;
   }
   #endregion
}
}
