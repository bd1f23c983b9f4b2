/*
 * Button that publishes a story (message, title, caption, link and image) on the component's
 * provider. doAction calls preDoAction before any format hook, then passes each inspector field
 * through its own hook. Subclasses can therefore gather data once and rewrite any part of the
 * story; by default everything passes through unchanged.
 */
using UnityEngine;
using Midabex.Util;

namespace Assets.Scripts.Social {
    public class PostStoryComponent : BasePostButtonComponent {
        [UnityEngine.Tooltip("Mensaje a publicar. Vigila la longitud, especialmente si usas twitter (resta el StoryLink)")]
        public LocalizedString Message;

        [UnityEngine.Tooltip("Nombre de la 'historia' a modo de cabecera (sólo Facebook)")]
        public LocalizedString StoryName;

        [UnityEngine.Tooltip("Pie de la 'historia' a modo de cabecera (sólo Facebook)")]
        public LocalizedString StoryCaption;

        [UnityEngine.Tooltip("URL asociado. En Twitter se concatena a Meesage. En Facebook todo el post es un enlace a esta URL")]
        public string StoryUrl;

        [UnityEngine.Tooltip("URL a la imagen asociada al post (sólo Facebook)")]
        public string ImageUrl;

        [UnityEngine.Tooltip("[Twitter] Mensaje de confirmación mostrado al usuario. Si no se establece, no se pedirá confirmación (en twitter; facebook siempre la pide y no usa este mensaje)")]
        public LocalizedString ConfirmationMessage;

        /// <summary>
        /// Runs once per click, before any format hook.
        /// </summary>
        protected virtual void preDoAction() {
        }

        protected virtual string formatMessage(string message) {
            return message;
        }

        protected virtual string formatStoryName(string message) {
            return message;
        }

        protected virtual string formatStoryCaption(string message) {
            return message;
        }

        protected virtual string formatStoryUrl(string url) {
            return url;
        }

        protected virtual string formatImageUrl(string url) {
            return url;
        }

        /// <summary>
        /// The fifth argument is always null, and ConfirmationMessage is passed without a hook.
        /// Arguments are evaluated left to right, so formatMessage runs before formatStoryName, and
        /// so on down the list.
        /// </summary>
        protected override void doAction() {
            preDoAction();
            MidabexProfileController.Instance.PublishStory(
                SoomlaProvider,
                formatMessage(Message),
                formatStoryName(StoryName),
                formatStoryCaption(StoryCaption),
                null,
                formatStoryUrl(StoryUrl),
                formatImageUrl(ImageUrl),
                ConfirmationMessage);
        }
    }
}
