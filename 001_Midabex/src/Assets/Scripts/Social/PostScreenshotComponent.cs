/*
 * Button that publishes the current screenshot on the component's provider. doAction runs
 * preDoAction before formatMessage, so a subclass can gather data in the first hook and use it in
 * the second; by default both hooks do nothing.
 */
using Midabex.Util;
using UnityEngine;
using Assets.Scripts.Social;

namespace Assets.Scripts.Social {
    public class PostScreenshotComponent : BasePostButtonComponent {
        [UnityEngine.Tooltip("Mensaje a publicar. Vigila la longitud, especialmente si usas twitter")]
        public LocalizedString Message;

        protected virtual void preDoAction() {
        }

        protected virtual string formatMessage(string message)
        {
            return message;
        }

        protected override void doAction() {
            preDoAction();
            MidabexProfileController.Instance.PublishCurrentScreenshot(this, SoomlaProvider, null, formatMessage(Message));
        }
    }
}
