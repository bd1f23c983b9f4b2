/*
 * Shows, every frame, the translated name of whichever toggle is on in the ToggleGroup of the
 * object tagged "Mapa". Start finds the Text on this object, the map and its group, and keeps the
 * LanguageManager instance. Update reads the first active toggle and writes either the
 * "GUI.Imperio" text or the territory name looked up by that toggle's object name.
 */
using System.Collections.Generic;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asociarlo a un texto para que muestre el nombre del territorio seleccionado en el mapa
/// </summary>
public class NombreEstadoController : MonoBehaviour {

    private Text _text;
    private ToggleGroup _toggleGroup;
    private SmartLocalization.LanguageManager translation;

	// Use this for initialization
	void Start ()
	{
	    _text = GetComponent<Text>();
	    if (_text == null)
	    {
	        Debug.LogError("Imposible encontrar el Text de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
	        Destroy(this);
	    }

	    var mapa = GameObject.FindGameObjectWithTag("Mapa");
	    if (mapa == null)
	    {
	        Debug.LogError("Imposible encontrar el mapa. Asegúrate que tiene la etiqueta 'Mapa'. De momento vamos a borrar este componente, pero va a petar...");
            Destroy(this);
	    }

	    _toggleGroup = mapa.GetComponent<ToggleGroup>();
	    if (_toggleGroup == null)
	    {
	        Debug.LogError("Imposible encontrar el componente ToggleGroup en el GO '" + mapa.name + "'. Borramos el actual y veremos lo que pasa...");
            Destroy(this);
	    }

	    translation = LanguageManager.Instance;

	}

    void Update()
    {
        // Only the first active toggle is used; with none active the text keeps its last value.
        IEnumerator<Toggle> activos = _toggleGroup.ActiveToggles().GetEnumerator();
        if (!activos.MoveNext())
        {
            return;
        }

        var toggle = activos.Current;
        var nombre = toggle.gameObject.name;
        // A toggle whose object is named "Mapa" gets the fixed "GUI.Imperio" text; any other
        // object name is passed as the key to GetTerritoryName.
        if (nombre == "Mapa")
        {
            _text.text = translation.GetTextValue("GUI.Imperio");
        }
        else
        {
            _text.text = translation.GetTerritoryName(nombre);
        }
    }

}
