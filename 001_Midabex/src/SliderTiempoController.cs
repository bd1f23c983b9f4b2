/*
 * Shows how far the simulation clock has run as a 0..1 slider value. It tints the slider's fill
 * image from blue at the start to red at the end.
 */
using Midabex.Model;
using Midabex.Util;

using UnityEngine;
using UnityEngine.UI;

using Error = Midabex.Util.GameObjectChecker.FailAction;

public class SliderTiempoController : MonoBehaviour {
    private Slider _slider;
    private TimeManagement _time;
    private Image _barraImage;

    private void Start() {
        // cogemos el slider
        _slider = GetComponent<Slider>();
        if (_slider == null) {
            Debug.LogError("Imposible encontrar el Slider de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
            Destroy(this);
        }

        _barraImage = _slider.fillRect.GetComponent<Image>();
        if (_barraImage == null) {
            Debug.LogError("Imposible encontrar la Image del Fill Rect de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
            Destroy(this);
        }

        _time = GameMgr.Instance.GameModel.Simulation.TimeManagement;
    }

    private void Update() {
        // The slider value is the current time over the total duration in seconds, e.g. 30 of 120
        // gives 0.25.
        _slider.value = _time.CurrentTimeSeconds / _time.DurationInSeconds;

        // Color.Lerp clamps the factor, so at 0.5 the bar is an even mix of blue and red.
        _barraImage.color = Color.Lerp(Color.blue, Color.red, _slider.value);
    }
}
