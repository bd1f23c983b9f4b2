/*
 * Button that publishes the localized Message as a status update on the component's provider and
 * passes ConfirmationMessage on unchanged. Unlike the story and screenshot buttons, it has no
 * formatting hook.
 */
using Assets.Scripts.Social;

namespace Assets.Scripts.Social {
    public class PostMessageComponent : BasePostButtonComponent {
        [UnityEngine.Tooltip("Mensaje a publicar. Vigila la longitud, especialmente si usas twitter")]
        public LocalizedString Message;

        [UnityEngine.Tooltip("[Twitter] Mensaje de confirmación mostrado al usuario. Si no se establece, no se pedirá confirmación (en twitter; facebook siempre la pide y no usa este mensaje)")]
        public LocalizedString ConfirmationMessage;

        protected override void doAction() {
            MidabexProfileController.Instance.PublishStatus(SoomlaProvider, Message, ConfirmationMessage);
        }
    }
}
