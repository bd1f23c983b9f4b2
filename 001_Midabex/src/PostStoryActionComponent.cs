/*
 * Non-button counterpart of PostStoryComponent, built on BasePostActionComponent, with PascalCase
 * hooks. DoAction calls PreDoAction, then passes each inspector field through its Format hook in
 * argument order and publishes the story on the component's provider. By default every hook
 * returns its input.
 */
using Midabex.Util;
using UnityEngine;
using Assets.Scripts.Social;

public class PostStoryActionComponent : BasePostActionComponent {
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
    /// Hook run once per action, before any formatting; it does nothing here.
    /// </summary>
    protected virtual void PreDoAction() {
    }

    protected virtual string FormatMessage(string message)
    {
        return message;
    }

    protected virtual string FormatStoryName(string message)
    {
        return message;
    }

    protected virtual string FormatStoryCaption(string message)
    {
        return message;
    }

    protected virtual string FormatStoryUrl(string url)
    {
        return url;
    }

    protected virtual string FormatImageUrl(string url)
    {
        return url;
    }

    /// <summary>
    /// The fifth argument is always null, and ConfirmationMessage bypasses formatting.
    /// EndMissionPostStoryActionComponent relies on PreDoAction running before its Format overrides
    /// read the captured fields.
    /// </summary>
    protected override void DoAction() {
        PreDoAction();
        MidabexProfileController.Instance.PublishStory(SoomlaProvider, FormatMessage(Message), FormatStoryName(StoryName), FormatStoryCaption(StoryCaption), null, FormatStoryUrl(StoryUrl), FormatImageUrl(ImageUrl), ConfirmationMessage);
    }
}
