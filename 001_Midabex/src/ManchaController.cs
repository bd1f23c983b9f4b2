/*
 * Fades the Image's alpha from 1 to 0 over Duration in simulation time. Once the elapsed time
 * reaches Duration, it raises AnimationFinished on every frame until a listener removes it.
 */
using Midabex.Model;
using Midabex.Util;

using UnityEngine;
using UnityEngine.UI;

using Error = Midabex.Util.GameObjectChecker.FailAction;

[RequireComponent(typeof(Image))]
public class ManchaController : AnimatedElement {

    public float Duration;
    private Image _image;
    private TimeManagement _time;

    private float _timeElapsed;

    void Start() {
        _image = GetComponent<Image>();

        _time =GameMgr.Instance.GameModel.Simulation.TimeManagement;

        _timeElapsed = 0;
    }

    private void Update() {
        Color currentColor = _image.color;

        // Alpha is computed before time is added, so the first frame is fully opaque. Mathf.Lerp
        // clamps, so alpha stays at 0 once the ratio passes 1.
        currentColor.a = Mathf.Lerp(1.0f, 0f, _timeElapsed/Duration);

        _image.color = currentColor;

        _timeElapsed += _time.Delta;

        if (_timeElapsed >= Duration) { // llamamos a que han terminado la animación
            FireAnimationFinished();
        }
    }
}
