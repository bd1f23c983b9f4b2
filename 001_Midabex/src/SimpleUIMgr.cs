/*
 * Shows one panel at a time out of a list looked up by GameObject name. Start builds the name
 * lookup and leaves active only the panel whose name matches _currentPanel. ShowPanel hides the
 * current panel and then shows the requested one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleUIMgr : MonoBehaviour {
	
	//-------------- Variables que poner en el inspector -----------------------------
	public string _currentPanel;
	public List<GameObject> _panelsList = new List<GameObject>();
	//--------------------------------------------------------------------------------

	//-------------- Variables internas ----------------------------------------------
	public Dictionary<string, GameObject> _panels = new Dictionary<string,GameObject>();
    //--------------------------------------------------------------------------------
	
	//--------------  Soporte de MonoBehaviour -------------------------------------
    void Start()
    {
        foreach (GameObject go in _panelsList)
        {
            // Two panels with the same name make Add throw.
            _panels.Add(go.name, go);
            go.SetActive(go.name == _currentPanel);
        }
    }
	
	public void ShowPanel(string panelName)
	{
		GameObject go;
		
		//primero oculto el actual si está
		if (_panels.TryGetValue(_currentPanel, out go))
		{
			go.SetActive(false);
			// Cleared here so an unknown panelName leaves no panel shown and none recorded as
			// current.
			_currentPanel = string.Empty;
		}
		
		//ahora muestro el nuevo
		if (_panels.TryGetValue(panelName, out go))
		{
			go.SetActive(true);
			_currentPanel = panelName;
		}
	}

    void Update()
    {

    }
}
