/*
 * Mirrors the ally button's character slot onto the Animator. The HasPersonaje bool is true while
 * a character is assigned and false when the slot is empty. It is set once in Awake and again on
 * each PersonajeChanged event.
 */
using Midabex.Configuration;
using UnityEngine;

[RequireComponent(typeof(BotonAliadosController), typeof(Animator))]
public class BotonAliadosAnimatorController : MonoBehaviour
{
    private Animator _animator;
    private BotonAliadosController _botonAliadosController;

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _botonAliadosController = GetComponent<BotonAliadosController>();
        
        // The current state is applied before subscribing, because the event only reports later
        // changes.
        var personaje = _botonAliadosController.GetPersonaje();
        UpdateAnimation(personaje);
        _botonAliadosController.PersonajeChanged += BotonAliadosControllerOnPersonajeChanged;
    }

    void BotonAliadosControllerOnPersonajeChanged(PersonajeConfiguration personaje)
    {
        UpdateAnimation(personaje);
    }

    void UpdateAnimation(PersonajeConfiguration personaje)
    {
        _animator.SetBool("HasPersonaje", personaje!=null);
    }
}
