/*
 * Builds one toggle per mission of the selected period inside a shared ToggleGroup and lets a
 * chosen mission be switched on and scrolled into view. SetPeriodo records each toggle with its
 * index under the mission's name, and ActivateMission looks that record up. A mission is enabled
 * only if it is first or the one before it was passed on the current difficulty.
 */
using System.Collections.Generic;
using Midabex.Configuration;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;


public class PanelCampanasController : MonoBehaviour {
	public GameObject ToggleCampanaPrefab;

	public GameObject CampanasContainer;

	public CampaignMenuController CampaignMenuController;

	[Tooltip ("Scrollbar para hacer visible la misión seleccionada")]
	public Scrollbar Scrollbar;

	//  Periodo contenido en el panel
	private Periodo _periodo;

	//  Grupo de toggles para las campañas/misiones
	private ToggleGroup _toggleGroup;

	//  Guarda los toggles -> index en el periodo
	private Dictionary<string, KeyValuePair<Toggle, int>> _toggleMissions;

	/// <summary>
	/// Any missing reference makes GameObjectChecker remove this component; the ToggleGroup is
	/// taken from CampanasContainer.
	/// </summary>
	private void Awake () {
		if (ToggleCampanaPrefab == null)
			GameObjectChecker.DestroyComponent (this,
				"No has asignado el ToggleCampanaPrefab en " + name + ".");
		if (CampanasContainer == null)
			GameObjectChecker.DestroyComponent (this,
				"No has asignado el CampanasContainer en " + name + ".");

		_toggleGroup =
			GameObjectChecker.CheckComponent<ToggleGroup> (CampanasContainer, GameObjectChecker.FailAction.DestroyComponent,
				this);
		if (CampaignMenuController == null)
			GameObjectChecker.DestroyComponent (this,
				"No has asignado el CampaignMenuController en " + name + ".");

		if (!Scrollbar) {
			GameObjectChecker.DestroyComponent (this,
				"No has asignado el Scrollbar en " + name + ".");
		}

		_toggleMissions = new Dictionary<string, KeyValuePair<Toggle, int>> ();
	}

	public void SetPeriodo (Periodo periodo) {
		// The same period returns at once, keeping the current toggles and selection.
		if (periodo == _periodo) return;
		_periodo = periodo;

		//  Vaciar
		foreach (Transform child in CampanasContainer.transform) {
			Destroy (child.gameObject);
		}

		_toggleMissions.Clear ();

		//  Rellenar
		bool isFirst = true;
		for (int i = 0; i < _periodo.Misiones.List.Count; i++) {
			RoundConfiguration mision = _periodo.Misiones.List [i];
			GameObject instance = Instantiate (ToggleCampanaPrefab);
			instance.transform.SetParent (CampanasContainer.transform);
			// Scale is reset after parenting, since SetParent keeps world scale by default.
			instance.transform.localScale = Vector3.one;

			Toggle toggle = GameObjectChecker.CheckComponent<Toggle> (instance,
				GameObjectChecker.FailAction.DestroyComponent, this);
			toggle.group = _toggleGroup;

			//  Guardar la visualización de esta misión
			_toggleMissions.Add (mision.name, new KeyValuePair<Toggle, int> (toggle, i));

			//  Configurar el campaña
			ToggleCampanaController toggleCampanaController =
				GameObjectChecker.CheckComponent<ToggleCampanaController> (instance,
					GameObjectChecker.FailAction.DestroyGameObject, null);
			toggleCampanaController.Init ();
			toggleCampanaController.CampaignMenuController = CampaignMenuController;
			toggleCampanaController.SetMision (mision);
			//  Habilitarla si es la primera campaña o si la anterior está superada
			toggleCampanaController.Enabled = isFirst;

			// Chains the enabling: with missions A, B, C where only A is passed, A and B are
			// enabled and C is not.
			isFirst = mision.Superado (GameMgr.Instance.Dificultad);
		}
	}

	/// <summary>
	/// Activa una misión concreta, para que aparezca en pantalla y el juego
	/// empieze una vez se pulse el botón
	/// </summary>
	/// <param name="mission"></param>
	public void ActivateMission (RoundConfiguration mission) {
		KeyValuePair<Toggle, int> keyVal;
		 // Missions not in the current list are ignored.
		 if (!_toggleMissions.TryGetValue (mission.name, out keyVal)) return;

		Toggle toggle = keyVal.Key;
		ToggleCampanaController controller = toggle.GetComponent<ToggleCampanaController> ();
		if (controller != null) controller.mute ();
		// The toggle is switched on between mute and unmute on its ToggleCampanaController.
		keyVal.Key.isOn = true;
		if (controller != null) controller.unmute ();

		// Index 0 maps to 1: with 5 missions, index 2 gives 0.5 and index 4 gives 0; a single
		// mission gives 1 without dividing by zero.
		if (_toggleMissions.Count > 1)
			Scrollbar.value = 1f - ((float) keyVal.Value / (_toggleMissions.Count - 1));
		else
			Scrollbar.value = 1f;
	}
}
