/*
 * Sets up a gift screen: passes a character configuration to its description panel, sets the title
 * and subtitle texts, and toggles the subtitle's visibility.
 */
using Midabex.Configuration;
using UnityEngine.UI;

public class CanvasEpochGiftController : GUIController
{
    public PanelDescripcionPersonajeController DescripcionPersonaje;
    public Text Title;
    public Text Subtitle;

    public override bool Init()
    {
        // Because && stops at the first false, the panel's Init runs only after both earlier
        // checks pass.
        return base.Init() && CheckCampo(DescripcionPersonaje, "DescripcionPersonaje") && DescripcionPersonaje.Init();
    }

    public void SetPersonaje(PersonajeConfiguration personaje)
    {
        DescripcionPersonaje.SetPersonaje(personaje);
    }

    public void SetTitle(string title)
    {
        Title.text = title;
    }

    public void SetSubtitle(string subtitle)
    {
        Subtitle.text = subtitle;
    }

    public void ShowSubtitle(bool showSubtitle)
    {
        Subtitle.gameObject.SetActive(showSubtitle);
    }
}
