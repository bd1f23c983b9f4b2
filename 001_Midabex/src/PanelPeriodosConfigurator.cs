/*
 * Maps periods onto the toggle buttons under this object, by index in child order.
 */
using System;
using System.Collections.Generic;
using Midabex.Configuration;
using UnityEngine;

public class PanelPeriodosConfigurator : MonoBehaviour {
	//  Lista de todos los botones
	private List<TogglePeriodoController> _botones;

	void Awake () {
		_botones = new List<TogglePeriodoController> ();
		// Keeps only direct children with a TogglePeriodoController; list index i is the button
		// for period index i.
		foreach (Transform child in transform) {
			TogglePeriodoController boton = child.GetComponent<TogglePeriodoController> ();
			if (boton != null) {
				_botones.Add (boton);
			}
		}
	}

	/// <summary>
	/// Configura todos los botones de periodo de las campañas
	/// </summary>
	public void ConfigureButtons () {
		GameMgr gameMgr = GameMgr.Instance;
		GameConfiguration gameConfig = gameMgr.GameConfiguration;
		GameMilestone milestone = gameMgr.Milestone;

		//  Activar los 4 primeros botones
		int limit = Math.Min (4, gameConfig.Periodos.Length);
		for (int i = 0; i < limit; i++) {
			Periodo periodo = gameConfig.Periodos [i];
			if ((milestone >= periodo.DisponibleDesde) && (periodo.Misiones.List.Count > 0)) {
				_botones [i].SetPeriodo (periodo, false);
			}
			else {
				_botones [i].SetPeriodo (null, false);
			}
		}
		//  Desactivar todos los demás
		for (int i = limit; i < _botones.Count; i++) {
			_botones [i].SetPeriodo (null, false);
		}
	}

	public void ActivatePeriod (Periodo.EnumPeriodId periodId) {
		// The enum value is the button index; ids without a button log a warning and are ignored.
		int periodIndex = (int) periodId;

		if (periodIndex >= _botones.Count) {
			GameMgr.Warning (
				"Intentando establecer un periodo para el que no hay botón (" + periodId + ")");
			return;
		}

		_botones [periodIndex].Activate(true);
	}
}
