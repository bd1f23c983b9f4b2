/*
 * Wraps SliderEpochGiftController for the epoch gift: it passes on the star target, the required
 * stars and the character's bought and unbought images.
 */
using System;
using Midabex.Configuration;
using UnityEngine;
// ReSharper disable All

public class PanelEpochGiftController : GUIController {
	public SliderEpochGiftController SliderEpochGiftController;

	/// <summary>
	/// Handlers attach straight to the slider's event, which forwards again to its animation
	/// component.
	/// </summary>
	public event EventHandler AnimationFinished {
		add { SliderEpochGiftController.AnimationFinished += value; }
		remove { SliderEpochGiftController.AnimationFinished -= value; }
	}

	public override bool Init () {
		return base.Init ()
		       && CheckCampo (SliderEpochGiftController, "SliderEpochGiftController");
	}

	public void SetMaxStars (int stars) {
		SliderEpochGiftController.SetMaxStars (stars);
	}

	public void SetPersonaje (PersonajeConfiguration personaje) {
		if (personaje == null) {
			SliderEpochGiftController.EnabledImageGift = null;
			SliderEpochGiftController.DisabledImageGift = null;
		}
		else {
			SliderEpochGiftController.EnabledImageGift = personaje.ImagenComprado;
			SliderEpochGiftController.DisabledImageGift = personaje.ImagenSinComprar;
		}
	}

	public void SetStars (int stars) {
		SliderEpochGiftController.AnimateTo (stars);
	}

	private void Start () {
		// The gift panel is hidden on Facil.
		if (GameMgr.Instance.Dificultad == EnmDificultad.Facil) {
			gameObject.SetActive (false);
		}
	}
}
