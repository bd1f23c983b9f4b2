/*
 * A tack on the map holding the power points of its territory. Clicking its Button raises
 * ChinchetaPicked; when Duracion seconds have passed (scaled by the Animator speed, so a faster
 * animation also ends sooner) it raises ChinchetaMissed. ChinchetaController fills the data and
 * handles both events.
 */
using System;
using Midabex.Model;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Button))]
public class ChinchetaComponent : MonoBehaviour
{
    public event EventHandler ChinchetaPicked;
    public event EventHandler ChinchetaMissed;

    public Image ChinchetaImage;
    [Tooltip("Segundos que dura la chincheta en el mapa a velocidad 1")]
    public float Duracion = 5f;

    [HideInInspector]
    public Territory Territory;
    [HideInInspector]
    public int Puntos;
    [HideInInspector]
    public ChinchetaController Controller;

    private Animator _animator;
    private float _tiempo;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        GetComponent<Button>().onClick.AddListener(() => Fire(ChinchetaPicked));
    }

    public void SetAnimatorSpeed(float speed)
    {
        _animator.speed = speed;
    }

    private void Update()
    {
        _tiempo += Time.deltaTime * _animator.speed;
        if (_tiempo >= Duracion)
        {
            Fire(ChinchetaMissed);
        }
    }

    private void Fire(EventHandler handler)
    {
        if (handler != null) handler(this, EventArgs.Empty);
    }
}
