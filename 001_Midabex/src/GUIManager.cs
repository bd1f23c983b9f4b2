/*
 * Switches which registered screen is current. Screens are indexed by Name in Awake, and assigning
 * CurrentGUI or CurrentGUIName hides the old screen and shows the new one. Before Start,
 * assignments are only remembered. Start then hides every screen in GUIS, shows InitialGUI and
 * applies any remembered request. While Locked is true, switch requests are dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GUIManager : MonoBehaviour
{
    public static GUIManager Instance {get; private set;}

    public IManagedGUI[] GUIS;
    /// <summary>
    /// Name-to-screen index used by CurrentGUIName; filled by AddGUI and shrunk by RemoveGUI.
    /// </summary>
    private Dictionary<string, IManagedGUI> _guisIdx;

    private bool _started;
    private IManagedGUI _startingGUI;

    public IManagedGUI InitialGUI;
    public bool Locked;

    private IManagedGUI _currentGUI;
    public IManagedGUI CurrentGUI
    {
        get { return _currentGUI; }
        set
        {
            if (!_started)
            {
                // Only the last request made before Start is kept.
                _startingGUI = value;
                return;
            }

            if (Locked) return;
            // Re-assigning the current screen does nothing, so OnShow is not called twice.
            if (value == _currentGUI) return;
            if (_currentGUI != null)
            {
                _currentGUI.OnHide();
            }
            _currentGUI = value;
            if (_currentGUI != null)
            {
                _currentGUI.OnShow();
            }
        }
    }

    public string CurrentGUIName
    {
        get { return _currentGUI == null ? null : _currentGUI.Name; }
        set
        {
            IManagedGUI newGui;
            // An unknown name logs a warning and leaves the current screen unchanged.
            if (!_guisIdx.TryGetValue(value, out newGui))
            {
                GameMgr.Warning("No encuentro el GUI " + value + " para abrirlo");
                return;
            }
            CurrentGUI = newGui;
        }
    }

    public void SetCurrentGUI(IManagedGUI gui)
    {
        CurrentGUI = gui;
    }

    public void SetCurrentGUI(GameObject go)
    {
        var gui = go.GetComponent<IManagedGUI>();
        if(gui != null)
            CurrentGUI = gui;
    }

    public void SetCurrentGUIName(string guiName)
    {
        CurrentGUIName = guiName;
    }
    
    void Awake()
    {
        _guisIdx = new Dictionary<string, IManagedGUI>();
        foreach (var gui in GUIS)
        {
            AddGUI(gui);
        }

        Instance = this;
    }

    internal void AddGUI(IManagedGUI gui)
    {
        // Passing true includes inactive children. All stops at the first Init that returns false,
        // so later controllers are not initialized and the screen is not indexed. A screen whose
        // name is already indexed is ignored.
        var guiControllers = gui.gameObject.GetComponentsInChildren<GUIController>(true);
        if(guiControllers.All(controller => controller.Init()))
            if (!_guisIdx.ContainsKey(gui.Name))
            _guisIdx.Add(gui.Name, gui);
    }

    internal bool ContainsGUI(string guiName)
    {
        return _guisIdx.ContainsKey(guiName);
    }

    internal void RemoveGUI(IManagedGUI gui)
    {
        _guisIdx.Remove(gui.Name);
    }

    private void Start()
    {
        GameMgr.Instance.GUIManager = this;
        _started = true;
        foreach (var iManagedGUI in GUIS)
        {
            iManagedGUI.OnHide();
        }
        // Cleared so the InitialGUI assignment is not skipped by the same-screen check and sends
        // no extra OnHide, since every screen was just hidden.
        _currentGUI = null;
        CurrentGUI = InitialGUI;
        if (_startingGUI != null)
            CurrentGUI = _startingGUI;
    }
}
