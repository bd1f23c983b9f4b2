/*
 * Shows an achievement count with on and off star sprites loaded from ResourcesHelper in Init.
 */
using Midabex.Configuration;
using Midabex.Store;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;
// ReSharper disable All

public class PanelLogrosController : GUIController {

	public Image[] Stars;

	private Sprite _spriteOn;

	private Sprite _spriteOff;


	public override bool Init () {
		_spriteOn = ResourcesHelper.EstrellaOn;
		_spriteOff = ResourcesHelper.EstrellaOff;
		return base.Init ();
	}

	public void SetEstrellas (int estrellas) {

		// Lights the first n images: 2 of 3 gives on, on, off, and zero or less turns all off.
		foreach (Image star in Stars) {
			star.sprite = estrellas > 0 ? _spriteOn : _spriteOff;
			--estrellas;
		}
	}
}
