/*
 * Ally button that holds one character configuration and shows it on its Image, using the bought
 * image or the empty-slot sprite. Each assignment raises PersonajeChanged so that listeners such
 * as the animator controller can react.
 */
using System;
using Midabex.Configuration;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (Image))]
public class BotonAliadosController : GUIController
{
    public Sprite SpriteAliadoVacio;
    
    public event Action<PersonajeConfiguration> PersonajeChanged;
    
    private Image _image;
    private PersonajeConfiguration _personaje;

    public override bool Init()
    {
        _image = GetComponent<Image>();
        return base.Init() && CheckCampo(_image, "Button");
    }

    public void SetPersonaje(PersonajeConfiguration personaje)
    {
        _personaje = personaje;
        // If Init has not run yet, only the field and the event are updated.
        if (_image != null)
        {
            _image.sprite = _personaje == null ? SpriteAliadoVacio : _personaje.ImagenComprado;
        }
        OnPersonajeChanged(_personaje);
    }

    public PersonajeConfiguration GetPersonaje()
    {
        return _personaje;
    }

    protected virtual void OnPersonajeChanged(PersonajeConfiguration personaje)
    {
        // Copying the delegate first makes the null check and the call use the same list of
        // handlers.
        var handler = PersonajeChanged;
        if (handler != null)
        {
            handler(personaje);
        }
    }
}
