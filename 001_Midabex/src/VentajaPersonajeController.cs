/*
 * Shows one territory bonus of a character: SetValue writes the localized territory name into the
 * label and passes the modifier list to the effects panel. Init fails unless both fields are
 * assigned.
 */
using System.Collections.Generic;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class VentajaPersonajeController : GUIController
{
    public Text TextTerritorio;
    public PanelEfectosController PanelEfectosController;

    public override bool Init()
    {
        return base.Init()
               && CheckCampo(TextTerritorio, "TextTerritorio")
               && CheckCampo(PanelEfectosController, "PanelEfectosController");
    }

	// Use this for initialization
	private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

    public void SetValue(SimulationModel.TerritoryNames territoryName, List<ModifierConfiguration> modifiers)
    {
        TextTerritorio.text = LanguageManager.Instance.GetTerritoryName(territoryName);

        PanelEfectosController.SetEfectos(modifiers);
    }
}
