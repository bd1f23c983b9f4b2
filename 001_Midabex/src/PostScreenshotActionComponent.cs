/*
 * Action that posts the current screenshot with a message. DoAction runs PreDoAction before
 * FormatMessage, which lets subclasses such as EndMissionPostScreenshotComponent gather data and
 * then build the text from it.
 */
using Midabex.Util;
using UnityEngine;
using Assets.Scripts.Social;

public class PostScreenshotActionComponent : BasePostActionComponent {
    [UnityEngine.Tooltip("Mensaje a publicar. Vigila la longitud, especialmente si usas twitter")]
    public LocalizedString Message;

    protected virtual void PreDoAction() {
    }

    protected virtual string FormatMessage(string message)
    {
        return message;
    }

    protected override void DoAction() {
        PreDoAction();
        Assets.Scripts.Social.MidabexProfileController.Instance.PublishCurrentScreenshot(this, SoomlaProvider, null, FormatMessage(Message));
    }
}
