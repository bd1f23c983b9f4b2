/*
 * Shows the objectives and map of the selected mission, with the start button usable only while a
 * mission is set.
 */
using Midabex.Configuration;
using UnityEngine;
using UnityEngine.UI;

public class PanelDescripcionCampanaController : MonoBehaviour {

	public Image ImageMapa;

	public Text TextObjetivo;

	public Button StartButton;

	// Use this for initialization
	void Start () {
		// Each missing reference logs an error and destroys this component.
		if (TextObjetivo == null) {
			Debug.LogError ("No encuentro el NameText de '" + name + "'. Destruyo el componente para que no pete, pero no te hagas ilusiones...");
			Destroy (this);
		}

		if (StartButton == null) {
			Debug.LogError ("No encuentro el StartButton de '" + name + "'. Destruyo el componente para que no pete, pero no te hagas ilusiones...");
			Destroy (this);
		}

		if (!ImageMapa) {
			Debug.LogError ("No encuentro el ImageMapa de '" + name + "'. Destruyo el componente para que no pete, pero no te hagas ilusiones...");
			Destroy (this);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetCampana (RoundConfiguration mision) {
		// Null empties the objective text and disables the start button; ImageMapa keeps its last
		// sprite.
		if (mision == null) {
			TextObjetivo.text = string.Empty;
			StartButton.interactable = false;
		} else {
			TextObjetivo.text = mision.Objetivos;
			StartButton.interactable = true;
			ImageMapa.sprite = mision.SpriteMapa;
		}
	}
}
