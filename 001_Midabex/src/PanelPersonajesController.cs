/*
 * Builds the shop's character list as toggles inside one container. AddPersonaje instantiates the
 * prefab there and joins it to the container's ToggleGroup, so at most one character is on. It
 * hands the shared sprites and shop controller to the toggle's TogglePersonajeController before
 * assigning the character. Clear removes every entry.
 */
using Midabex.Configuration;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

public class PanelPersonajesController : GUIController
{
    public GameObject TogglePersonajePrefab;
    public GameObject PersonajesContainer;
    private ToggleGroup _toggleGroup;
    public Sprite SpriteBloqueado;
    public Sprite SpriteUsado;
    public Sprite SpriteCandado;
    public ShopMenuController ShopMenuController;

    public override bool Init()
    {
        _toggleGroup = PersonajesContainer.CheckComponent<ToggleGroup>(GameObjectChecker.FailAction.DestroyComponent, this);

        // Init fails when the container has no ToggleGroup or when any listed field is unassigned.
        return base.Init()
               && _toggleGroup != null
               && CheckCampo(TogglePersonajePrefab, "TogglePersonajePrefab")
               && CheckCampo(PersonajesContainer, "PersonajesContainer")
               && CheckCampo(SpriteBloqueado, "SpriteBloqueado")
               && CheckCampo(SpriteUsado, "SpriteUsado")
               && CheckCampo(SpriteCandado, "SpriteCandado");
    }

    internal Toggle AddPersonaje(PersonajeConfiguration personaje)
    {
        GameObject newTogglePersonaje = Instantiate(TogglePersonajePrefab);
        newTogglePersonaje.transform.SetParent(PersonajesContainer.transform);
        // SetParent keeps world scale by default, so the scale is reset to match the container.
        newTogglePersonaje.transform.localScale = Vector3.one;

        Toggle toggle = newTogglePersonaje.CheckComponent<Toggle>(GameObjectChecker.FailAction.DestroyGameObject, null);
        toggle.group = _toggleGroup;

        TogglePersonajeController controller =
            newTogglePersonaje.CheckComponent<TogglePersonajeController>(GameObjectChecker.FailAction.DestroyGameObject, null);
        // These must be set before SetPersonaje, which picks the images from them immediately.
        controller.SpriteBloqueado = SpriteBloqueado;
        controller.SpriteUsado = SpriteUsado;
        controller.SpriteCandado = SpriteCandado;
        controller.ShopMenuController = ShopMenuController;
        controller.SetPersonaje(personaje);

        return toggle;
    }

    internal void Clear()
    {
        // Destroy takes effect at the end of the frame, so the old children still exist until
        // then.
        foreach (Transform child in PersonajesContainer.transform)
            Destroy(child.gameObject);
    }
}
