/*
 * Setup takes the slider's current value as the start and derives the end time from the distance
 * and Speed. It runs on enable and again whenever TargetValue changes, so a new target restarts
 * from wherever the slider is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Consigue realizar una animación suavizada independientemente del frame rate cambiando el valor de un slider
///     entre un valor inicial y un valor final a lo largo de un tiempo.
///     Requiere un componente slider en el mismo GameObject donde esté añadido este componente.
/// </summary>
[RequireComponent(typeof (Slider))]
public class SliderAnimation : GUIController
{
    [Tooltip("Al marcar este tick la velocidad introducida no es la que se tarda en llenar 1 unidad sino toda la barra")]
    public bool AbsoluteSpeed;
    [Tooltip("Valor objetivo de la animación")]
    public float TargetValue;
    [Tooltip("Velocidad a la que se mueve el slider en unidades de value por segundo")]
    public float Speed = 1;
    [Tooltip("Suavizar la animación")]
    public bool Smooth = true;
    
    private Slider _slider;
    private float _sourceValue;
    private float _currentTargetValue;
    private float _startingTime;
    private float _endingTime;
    
    public event EventHandler AnimationFinished;

    protected void FireAnimationFinished()
    {
        if (AnimationFinished != null)
        {
            AnimationFinished(this, EventArgs.Empty);
        }
    }

    public override bool Init()
    {
        return GetSlider() != null;
    }

    private Slider GetSlider()
    {
        return _slider ?? (_slider = GetComponent<Slider>());
    }

    void Awake()
    {
    }
    
    void OnEnable()
    {
        SetupAnimation();
    }

    public void SetupAnimation()
    {
        _sourceValue = GetSlider().value;
        _currentTargetValue = TargetValue;
        _startingTime = Time.time;
        // With AbsoluteSpeed, Speed is the number of seconds to cross the full range. For example,
        // a range of 0–10 with Speed 2 gives 5 units per second, so moving from 2 to 7 ends 1
        // second after start. Without it, moving 5 units at Speed 1 takes 5 seconds.
        var speed = AbsoluteSpeed ? (GetSlider().maxValue-GetSlider().minValue)/Speed : Speed;
        _endingTime = _startingTime + Math.Abs(_currentTargetValue - _sourceValue) / speed;
    }

    void Update()
    {
        if (_currentTargetValue != TargetValue)
        {
            SetupAnimation();
        }

        var slider = GetSlider();

        // InverseLerp clamps t to 0..1. A zero distance makes start and end equal, which gives t =
        // 0, and the value then already sits at the target.
        float t = Mathf.InverseLerp(_startingTime, _endingTime, Time.time);
        slider.value = Smooth ? Mathf.SmoothStep(_sourceValue, _currentTargetValue, t) : Mathf.Lerp(_sourceValue, _currentTargetValue, t);

        if (!Mathf.Approximately(slider.value, _currentTargetValue))
        {
            return;
        }

        slider.value = _currentTargetValue;
        // The slider is snapped to the target, and the event is raised on every Update in which
        // the value is at the target, not only the first.
        FireAnimationFinished();
    }

    public void SetValue(float value)
    {
        // Update rewrites the value each frame while the component is enabled.
        GetSlider().value = value;
    }
}
