using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class TogglePersonajeController : MonoBehaviour
{
    [HideInInspector] // || no funciona con [Header]
    public ShopMenuController ShopMenuController;
    [HideInInspector]
    public Sprite SpriteBloqueado;
    [HideInInspector] // || no funciona con [Header]
    public Sprite SpriteUsado;
    [HideInInspector]
    public Sprite SpriteCandado;
    public Image ImageToggle;
    public Image ImageOverlay;
    public Text TextTitulo;
    
    private Toggle _toggle;
    private PersonajeConfiguration _personaje;
    private Sprite _spriteImage;
    private Sprite _spriteOverlay;

    /// <summary>
    /// Fija la imagen de fondo del personaje, sólo si ha cambiado
    /// </summary>
    private Sprite SpriteImage
    {
        set
        {
            if (_spriteImage == value)
            { return; }

            _spriteImage = value;
            ImageToggle.sprite = value;
        }
    }

    /// <summary>
    /// Fija la imagen de superposición del personaje, sólo si ha cambiado
    /// </summary>
    public Sprite SpriteOverlay
    {
        set
        {
            if (_spriteOverlay == value)
            {
                return;
            }

            ForceSetSpriteOverlay(value);
        }
    }

    /// <summary>
    /// Fija la imagen de superposición del personaje, sin tener en cuenta si ha cambiado
    /// </summary>
    /// <param name="value"> El sprite a superponer </param>
    private void ForceSetSpriteOverlay(Sprite value)
    {
        _spriteOverlay = value;
        if (value == null)
        {
            ImageOverlay.gameObject.SetActive(false);
        }
        else
        {
            ImageOverlay.gameObject.SetActive(true);
            ImageOverlay.sprite = value;
        }
    }

    #region Unity Calls

    private void Awake()
    {
        if (ImageToggle == null)
        {
            this.DestroyComponent("No has asignado el ImageToggle en " + name + ".");
        }

        _toggle = this.CheckComponent<Toggle>(GameObjectChecker.FailAction.DestroyComponent);
    }

    private void Start()
    {
        if (SpriteBloqueado == null)
        {
            GameMgr.Warning("No se ha asignado el SpriteBloqueado en " + name + ". Haré como si no lo hubiera visto...");
        }

        if (SpriteUsado == null)
        {
            GameMgr.Warning("No se ha asignado el SpriteUsado en " + name + ". Haré como si no lo hubiera visto...");
        }

        if (SpriteCandado == null)
        {
            GameMgr.Warning("No se ha asignado el SpriteCandado en " + name + ". Haré como si no lo hubiera visto...");
        }

        if (ShopMenuController == null)
        {
            GameMgr.Warning("No se ha asignado el ShopMenuController en " + name + ". Haré como si no lo hubiera visto...");
        }

        ForceSetSpriteOverlay(null);
    }

    private void Update()
    {
        UpdateImage(_personaje.GetEstado());
        UpdateOverlay(_personaje.GetEstado());
    }

    #endregion

    /// <summary>
    /// El botón ha sido presionado 
    /// </summary>
    public void OnButtonClick()
    {
        ShopMenuController.SetCurrentPersonaje(_personaje);
        DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonNormal);
    }
    
    /// <summary>
    /// Fija el personaje elegido
    /// </summary>
    /// <param name="personaje"></param>
    public void SetPersonaje(PersonajeConfiguration personaje)
    {
        _personaje = personaje;
        TextTitulo.text = _personaje.Nombre;
        UpdateImage(_personaje.GetEstado());
        UpdateOverlay(_personaje.GetEstado());
    }
    
    #region Metodos de Apoyo
    
    /// <summary>
    /// Actualiza el estado de la superposición
    /// </summary>
    /// <param name="estadoPersonaje"> El estado del personaje </param>
    private void UpdateOverlay(PersonajeConfiguration.EstadoPersonaje estadoPersonaje)
    {
        if (_personaje.IsGift() && estadoPersonaje == PersonajeConfiguration.EstadoPersonaje.SinComprar)
        {
            SpriteOverlay = SpriteCandado;
        }
        else if (_personaje.IsOwned() && _personaje.Usado)
        {
            SpriteOverlay = SpriteUsado;
        }
        else
        {
            SpriteOverlay = null;
        }
    }
    
    /// <summary>
    /// Actualiza la imagen de fondo del personaje
    /// </summary>
    /// <param name="estadoPersonaje"> El estado del personaje </param>
    private void UpdateImage(PersonajeConfiguration.EstadoPersonaje estadoPersonaje)
    {
        if (estadoPersonaje == PersonajeConfiguration.EstadoPersonaje.Bloqueado)
        {
            SpriteImage = SpriteBloqueado;
            _toggle.interactable = false;
        }
        else if (_personaje.IsBuyable() && estadoPersonaje == PersonajeConfiguration.EstadoPersonaje.SinComprar)
        {
            SpriteImage = _personaje.ImagenSinComprar;
            _toggle.interactable = true;
        }
        else if (_personaje.IsGift() && estadoPersonaje == PersonajeConfiguration.EstadoPersonaje.SinComprar ||
                 _personaje.IsOwned())
        {
            SpriteImage = _personaje.ImagenComprado;
            _toggle.interactable = true;
        }
    }
    #endregion
}
