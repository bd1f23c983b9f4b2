/*
 * Fills a fixed row of ally buttons with the characters in the list's Usados collection and raises
 * PersonajeClicked with the character behind a pressed button. Awake runs Init to cache the list;
 * while enabled, the panel refreshes on every UsadosListChange event.
 */
using System;
using Midabex.Configuration;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;
// ReSharper disable All

public class PanelAliadosController : GUIController {

	public Sprite SpriteAliadoVacio;

	public BotonAliadosController[] BotonAliadosControllers;

	private PersonajeList _personajeList;

	/// <summary>
	/// Succeeds only with a character list, at least one button and every button's Init returning
	/// true; All stops at the first false.
	/// </summary>
	public override bool Init () {
		_personajeList = GameMgr.Instance.GameConfiguration.Personajes;

		return CheckCampo (_personajeList, "No hay lista de personajes")
		       && BotonAliadosControllers.Length > 0
		       && BotonAliadosControllers.All (controller => controller.Init ());
	}

	void Awake () {
		Init ();
	}

	private void OnEnable () {
		UpdatePersonajesUsados ();
		_personajeList.UsadosListChange += PersonajesOnUsadosListChange;
	}

	private void OnDisable () {
		_personajeList.UsadosListChange -= PersonajesOnUsadosListChange;
	}

	private void PersonajesOnUsadosListChange (object sender, EventArgs eventArgs) { UpdatePersonajesUsados (); }

	private void UpdatePersonajesUsados () {
		if (_personajeList == null) GameMgr.Warning ("No hay lista de personajes");
		if (_personajeList.Usados == null) GameMgr.Warning ("No hay usados");

		var usados = _personajeList.Usados;
		// Pairs buttons and characters in order. With 3 characters and 5 buttons, buttons 0 to 2
		// get a character and a listener, while 3 and 4 get null and none. Old listeners are
		// removed first so refreshes do not stack them.
		var personajesEnumerator = usados.GetEnumerator ();
		foreach (BotonAliadosController botonAliadosController in BotonAliadosControllers) {
			botonAliadosController.GetComponent<Button> ().onClick.RemoveAllListeners ();
			if (personajesEnumerator.MoveNext ()) {
				PersonajeConfiguration personaje = personajesEnumerator.Current;
				botonAliadosController.SetPersonaje (personaje);

				Button button = botonAliadosController.GetComponent<Button> ();
				// personaje is a new local in each pass, so each listener keeps its own character.
				button.onClick.AddListener (() => { OnPersonajeClicked (personaje); });
			}
			else botonAliadosController.SetPersonaje (null);
		}
	}

	private void BotonAliadosControllerOnPersonajeClicked (
		PersonajeConfiguration personaje
	) { OnPersonajeClicked (personaje); }


	public event Action<PersonajeConfiguration> PersonajeClicked;

	/// <summary>
	/// Manda el personaje que ha sido clickado
	/// </summary>
	/// <param name="personaje"></param>
	protected virtual void OnPersonajeClicked (PersonajeConfiguration personaje) {
		var handler = PersonajeClicked;
		if (handler != null) {
			handler (personaje);
		}
	}
}
