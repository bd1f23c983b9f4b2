/*
 * Popup screen that, when shown, also activates every background canvas listed in ActiveCanvases.
 */
using UnityEngine;

public class PopupManagedGUI : IManagedGUI
{
    public GameObject[] ActiveCanvases;

    private void Awake()
    {
        // An empty list only logs a warning; the popup is still shown and hidden.
        if (ActiveCanvases.Length == 0)
        {
            GameMgr.Warning("No has asignado ningún canvas de fondo en " + name + ".");
        }
    }

    public override string Name {get { return name; }}

    public override void OnShow()
    {
        gameObject.SetActive(true);
        foreach (var activeCanvas in ActiveCanvases)
        {
            activeCanvas.SetActive(true);
        }
    }

    /// <summary>
    /// Only the popup is deactivated; the background canvases stay active.
    /// </summary>
    public override void OnHide()
    {
        gameObject.SetActive(false);
    }
}
