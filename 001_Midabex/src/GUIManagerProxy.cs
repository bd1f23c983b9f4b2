/*
 * Lets extra screens join the shared GUIManager: its GUIS are added in Start, after
 * GUIManager.Awake has set Instance. On destroy, each screen is removed by name, switching back to
 * InitialGUI first if it was current. Its properties forward to GUIManager.Instance.
 */
using UnityEngine;

public class GUIManagerProxy : MonoBehaviour {

    public IManagedGUI[] GUIS;

    public IManagedGUI CurrentGUI
    {
        get { return GUIManager.Instance.CurrentGUI; }
        set { GUIManager.Instance.CurrentGUI = value; }
    }

    public string CurrentGUIName
    {
        get { return GUIManager.Instance.CurrentGUIName; }
        set { GUIManager.Instance.CurrentGUIName = value; }
    }

    private void Start()
    {
        foreach (var gui in GUIS)
        {
            GUIManager.Instance.AddGUI(gui);
        }
    }
    private void OnDestroy()
    {
        var guiManager = GUIManager.Instance;
        foreach (var gui in GUIS)
        {
            if(guiManager.CurrentGUI == gui)
                guiManager.CurrentGUI = guiManager.InitialGUI;
            guiManager.RemoveGUI(gui);
        }
    }
}
