/*
 * Builds the menu scene's shop hierarchy in code and wires its fields and button listeners by
 * hand, as the scene holds them. Build creates an inactive root that carries a SimpleManagedGUI
 * and a ShopMenuController, then hangs the panels, buttons and debug group under it. Descripcion
 * adds the description panel, and its row and effect templates go under the hidden Prefabs holder.
 * Inactive makes roots that start deactivated, so components added to them do not wake until the
 * root is activated after all wiring is done. Child makes nested objects whose activity follows
 * their parent's, and Sprite fetches the named sprites that the controllers and the tests compare.
 */
using System;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's objects in the menu scene, as the scene holds them: the GUIs "Tienda" (characters, description, buttons and
/// the debug panel of purchases and daily gifts) and "NagScreen" (the offer), for the menu's GUIManager (MenuScene.Register).
/// </summary>
public static class ShopScene
{
    /// <summary>
    /// GUI names the manager switches between: tests pass TIENDA to SetCurrentGUIName and compare
    /// NAG with CurrentGUIName.
    /// </summary>
    public const string TIENDA = "Tienda";
    public const string NAG = "NagScreen";

    // The offer for players who bought nothing.
    public static IManagedGUI Nag() => Inactive(NAG).AddComponent<SimpleManagedGUI>();

    // A scene sprite by name: Bloqueado, Usado, Candado, EscudoActivo, EscudoInactivo.
    public static Sprite Sprite(string name)
    {
        // Loads every sprite under the Tienda_SPRITE resource path on each call and returns the
        // first with that exact name; Array.Find gives null when none matches.
        return Array.Find(Resources.LoadAll<Sprite>("Tienda_SPRITE"), s => s.name == name);
    }

    /// <summary>
    /// Returns only the SimpleManagedGUI; the shop controller and its panels are reached through
    /// the fields set below.
    /// </summary>
    public static IManagedGUI Build()
    {
        var tienda = Inactive(TIENDA);
        var gui = tienda.AddComponent<SimpleManagedGUI>();
        var shop = tienda.AddComponent<ShopMenuController>();

        var prefabs = Child(tienda, "Prefabs");
        // Deactivating the holder keeps the templates under it out of view, and out of
        // FindObjectsOfType, which skips inactive objects; the shop tests count six toggles for
        // this reason.
        prefabs.SetActive(false);
        var toggle = Child(prefabs, "TogglePersonaje", typeof(Toggle), typeof(TogglePersonajeController));
        var toggleController = toggle.GetComponent<TogglePersonajeController>();
        toggleController.ImageToggle = Child(toggle, "Imagen", typeof(Image)).GetComponent<Image>();
        toggleController.ImageOverlay = Child(toggle, "Overlay", typeof(Image)).GetComponent<Image>();
        toggleController.TextTitulo = Child(toggle, "Titulo", typeof(Text)).GetComponent<Text>();
        // The listener ignores the new value, so a toggle calls OnButtonClick both when switched
        // on and when the group switches it off.
        toggle.GetComponent<Toggle>().onValueChanged.AddListener(on => toggleController.OnButtonClick());

        var personajes = Child(tienda, "PanelPersonajes", typeof(PanelPersonajesController)).GetComponent<PanelPersonajesController>();
        personajes.PersonajesContainer = Child(personajes.gameObject, "Personajes", typeof(ToggleGroup));
        personajes.TogglePersonajePrefab = toggle;
        personajes.SpriteBloqueado = Sprite("Bloqueado");
        personajes.SpriteUsado = Sprite("Usado");
        personajes.SpriteCandado = Sprite("Candado");
        // Panel and controller are linked both ways, so each can reach the other when a character
        // is picked.
        personajes.ShopMenuController = shop;
        shop.PanelPersonajesController = personajes;
        // The description panel sits under the shop root, while its row templates go under the
        // inactive Prefabs holder passed along.
        shop.PanelDescripcionPersonajeController = Descripcion(tienda, prefabs);

        var seleccionar = Child(tienda, "ButtonSeleccionar", typeof(Button), typeof(ButtonSeleccionarController));
        Child(seleccionar, "Text", typeof(Text));
        // The tests show this click sending an unbought character to the market and adding an
        // owned one to the allies.
        seleccionar.GetComponent<Button>().onClick.AddListener(shop.ActivarPersonajeActual);
        shop.ButtonSeleccionarController = seleccionar.GetComponent<ButtonSeleccionarController>();
        var info = Child(tienda, "ButtonInfo", typeof(Button), typeof(OpenUrlComponent));
        // The same OpenUrlComponent answers the click and is handed to the controller, whose
        // changes to its Url decide which page opens.
        info.GetComponent<Button>().onClick.AddListener(info.GetComponent<OpenUrlComponent>().OpenUrl);
        shop.OpenUrlComponent = info.GetComponent<OpenUrlComponent>();
        var restaurar = Child(tienda, "ButtonRestaurarCompras", typeof(Button), typeof(ButtonRestaurarCompras));
        restaurar.GetComponent<Button>().onClick.AddListener(restaurar.GetComponent<ButtonRestaurarCompras>().onRestaurarCompras);

        // The debug children are built like the rest; whether they show is left to the
        // OnlyInDebugBuild component.
        var debug = Child(tienda, "Debug", typeof(OnlyInDebugBuild));
        var reiniciar = Child(debug, "ButtonReiniciar", typeof(Button), typeof(DebugReiniciarCompras));
        reiniciar.GetComponent<Button>().onClick.AddListener(reiniciar.GetComponent<DebugReiniciarCompras>().ReiniciarPersonajes);
        Child(Child(debug, "Milestone", typeof(DebugCurrentMilestone)), "Text", typeof(Text));
        var dias = Child(debug, "Dias");
        // Seven day buttons, Dia1 to Dia7, each with its own DebugButtonDias handling its click.
        for (int i = 1; i <= 7; i++)
        {
            var dia = Child(dias, "Dia" + i, typeof(Image), typeof(Button), typeof(DebugButtonDias));
            Child(dia, "Text", typeof(Text));
            dia.GetComponent<Button>().onClick.AddListener(dia.GetComponent<DebugButtonDias>().OnButtonClicked);
        }
        return gui;
    }

    // A character's description with its advantages: one row per territory, one effect per modifier.
    public static PanelDescripcionPersonajeController Descripcion(GameObject parent, GameObject prefabs)
    {
        // The effect template is an image with a tooltip and a Cantidad image child; it becomes
        // PanelEfectosController's PrefabEfecto.
        var efecto = Child(prefabs, "Efecto", typeof(Image), typeof(TooltipActivator));
        Child(efecto, "Cantidad", typeof(Image));
        var ventaja = Child(prefabs, "VentajaPersonaje", typeof(VentajaPersonajeController));
        var ventajaController = ventaja.GetComponent<VentajaPersonajeController>();
        ventajaController.TextTerritorio = Child(ventaja, "Territorio", typeof(Text)).GetComponent<Text>();
        ventajaController.PanelEfectosController = Child(ventaja, "Efectos", typeof(PanelEfectosController)).GetComponent<PanelEfectosController>();
        ventajaController.PanelEfectosController.PrefabEfecto = efecto;

        // The panel itself goes under parent, while the Efecto and VentajaPersonaje templates
        // above stay under the inactive prefabs holder.
        var panel = Child(parent, "PanelDescripcion", typeof(PanelDescripcionPersonajeController)).GetComponent<PanelDescripcionPersonajeController>();
        panel.TextNombre = Child(panel.gameObject, "Nombre", typeof(Text)).GetComponent<Text>();
        panel.ImagePersonaje = Child(panel.gameObject, "Imagen", typeof(Image)).GetComponent<Image>();
        panel.TextDescripcion = Child(panel.gameObject, "Descripcion", typeof(Text)).GetComponent<Text>();
        panel.ContenedorVentajasController = Child(panel.gameObject, "Ventajas", typeof(ContenedorVentajasController)).GetComponent<ContenedorVentajasController>();
        panel.ContenedorVentajasController.PrefabVentajaPersonaje = ventaja;
        panel.SpriteBloqueado = Sprite("Bloqueado");
        return panel;
    }

    // A root object whose components wake together when it is activated, as a scene's objects do.
    public static GameObject Inactive(string name, params Type[] components)
    {
        // RectTransform is given to the constructor so UI components can be added. Deactivating
        // before AddComponent keeps their Awake and OnEnable from running on half-wired objects.
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // Passing false keeps local rather than world values, so the new object sits at its
        // parent's origin.
        go.transform.SetParent(parent.transform, false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }
}
