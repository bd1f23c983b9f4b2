/*
 * The stars of the end-of-mission screen. SetStars plays the animation of the first N stars one
 * after another: each EstrellaController starts when the previous one raises AnimationFinished
 * (reported by FinishStarAnimation at the end of its state machine). The other stars stay as
 * they are.
 */
using System;
using UnityEngine;

public class PanelEstrellasController : GUIController
{
    [Tooltip("Estrellas en el orden en que se animan")]
    public EstrellaController[] Estrellas;

    private int _estrellas;
    private int _siguiente;

    public override bool Init()
    {
        if (!base.Init() || !CheckCampo(Estrellas, "Estrellas"))
            return false;

        foreach (EstrellaController estrella in Estrellas)
        {
            if (!CheckCampo(estrella, "Estrellas") || !estrella.Init())
                return false;

            // Init se llama varias veces: quitamos antes la suscripción para no duplicarla
            estrella.AnimationFinished -= OnEstrellaAnimationFinished;
            estrella.AnimationFinished += OnEstrellaAnimationFinished;
        }
        return true;
    }

    public void SetStars(int estrellas)
    {
        _estrellas = Mathf.Min(estrellas, Estrellas.Length);
        _siguiente = 0;
        AnimarSiguiente();
    }

    private void OnEstrellaAnimationFinished(object sender, EventArgs e)
    {
        AnimarSiguiente();
    }

    private void AnimarSiguiente()
    {
        if (_siguiente >= _estrellas)
            return;

        Estrellas[_siguiente++].StartAnimation();
    }
}
