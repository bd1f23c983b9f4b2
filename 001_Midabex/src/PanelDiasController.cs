/*
 * Animates a daily gift progress slider and lights day shields to match. SetDiasJugados resets the
 * slider and every shield, then, for a nonzero day count, starts SliderAnimation towards that
 * count. While it runs, Update lights the shield for the slider's current whole value. When it
 * finishes, the handler lights the last one, stops the animation and unsubscribes. Init must run
 * first to collect the shields under PanelEscudos.
 */
using System.Collections.Generic;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PanelDiasController : GUIController {
    public Slider Slider;
    public SliderAnimation SliderAnimation;
    public GameObject PanelEscudos;
    public Text FeedbackText;
    List<ImageEscudoController> _imageEscudo;
	public int firstDay=1;
	int _posObj;
	int _posAct;
	int _diasJugados=0;
    #region Unity Overrides

    public override bool Init() {
        _imageEscudo = new List<ImageEscudoController>(6);
        foreach (Transform child in PanelEscudos.transform) {
            var imageController = child.GetComponent<ImageEscudoController>();
            if(imageController!=null) {
                imageController.Init();
                _imageEscudo.Add(imageController);
            }
        }

        return base.Init() && CheckCampo(Slider, "Slider") && CheckCampo(SliderAnimation, "SliderAnimation") 
            && CheckCampo(FeedbackText, "FeedbackText");
    }

    #endregion

    #region Set Days played

    public void SetDiasJugados(int dias) {
        Slider.value = 0;
        foreach (var image in _imageEscudo) {
            image.SetActiveDay(false);
        }
        _diasJugados= dias;
        if (_diasJugados == 0) {
            return;
        }
        Slider.value = 1.0f;
		SliderAnimation.TargetValue = dias;
		SliderAnimation.AnimationFinished+=SliderAnimationOnAnimationFinished;
        SliderAnimation.enabled = true;
    }

	void SliderAnimationOnAnimationFinished(object sender, System.EventArgs eventArgs) {
		UpdateEscudos();
		SliderAnimation.enabled=false;
		SliderAnimation.AnimationFinished-=SliderAnimationOnAnimationFinished;
        // More than five days shows the awarded subtitle in bold black.
        if(_diasJugados > 5) {
            FeedbackText.text = LanguageManager.Instance.GetTextValue("GUI.DailyGift.Subtitle.Awarded");
            FeedbackText.fontStyle = FontStyle.Bold;
            FeedbackText.color = Color.black;
        }
	}

    #endregion

	#region Update escudos

	void UpdateEscudos(){
        // A slider value of 3 lights shield index 2. Earlier shields stay lit from previous
        // frames, and values outside the shield count are ignored.
        int index = (int)Slider.value - 1;
        if(index >= 0 && index < _imageEscudo.Count) {
            _imageEscudo[index].SetActiveDay(true);
        }
    }

    #endregion
	
	// Update is called once per frame
	void Update () {
        if (SliderAnimation.enabled) {
            UpdateEscudos();
        }
	}
}
